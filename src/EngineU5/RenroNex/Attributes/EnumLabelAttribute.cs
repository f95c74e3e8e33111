/*
 * Attaches a display string to an enum type or enum field, kept in the public label field.
 */
using UnityEngine;

namespace EngineU5.RenroNex.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Enum | System.AttributeTargets.Field)]
    public class EnumLabelAttribute : PropertyAttribute
    {
        public string label;


        /// <summary>
        /// Stores the text as given; null or empty text is not rejected.
        /// </summary>
        public EnumLabelAttribute(string label)
        {
            this.label = label;
        }
    }
}
