/*
 * Carries no data; a field is marked by the attribute's presence alone.
 */
using UnityEngine;

namespace EngineU5.RenroNex.Attributes
{
    public class DisableAttribute : PropertyAttribute
    {
    }
}
