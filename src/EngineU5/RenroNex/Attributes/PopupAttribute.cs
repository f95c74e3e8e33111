/*
 * Holds popup choices of any type, passed inline as constructor arguments.
 */
using UnityEngine;

namespace EngineU5.RenroNex.Attributes
{
    public class PopupAttribute : PropertyAttribute
    {
        public object[] list;

        public PopupAttribute(params object[] list)
        {
            this.list = list;
        }
    }
}
