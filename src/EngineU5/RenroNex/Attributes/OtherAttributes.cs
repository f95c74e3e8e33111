/*
 * Declares four Unity property attributes, each holding only its constructor arguments: an indent
 * level, scene-name options, callback names and a property name. None contains logic of its own.
 */
using UnityEngine;

namespace EngineU5.RenroNex.Attributes
{
    using UnityEngine;

    #region GameObjectBase

    public class IndentAttribute : PropertyAttribute
    {
        public int indent { get; private set; }


        public IndentAttribute(int indent)
        {
            this.indent = indent;
        }
    }


    public class SceneNameAttribute : PropertyAttribute
    {
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int selectedValue;
        /// <summary>
        /// True is the default both here and in the constructor argument, so omitting the argument
        /// keeps true.
        /// </summary>
        public bool enableOnly = true;

        public SceneNameAttribute(bool enableOnly = true)
        {
            this.enableOnly = enableOnly;
        }
    }

    public class SetMethodAttribute : PropertyAttribute
    {
        public string[] callbackNames;

        /// <summary>
        /// With params, calling with no names yields an empty array.
        /// </summary>
        public SetMethodAttribute(params string[] callbackNames)
        {
            this.callbackNames = callbackNames;
        }
    }

    public class SetPropertyAttribute : PropertyAttribute
    {
        public string Name { get; private set; }

        public SetPropertyAttribute(string name)
        {
            Name = name;
        }
    }

    #endregion
}
