// Stand-in for the HeavyDutyInspector plug-in's field attributes: they only carry inspector hints.
using UnityEngine;

namespace HeavyDutyInspector
{
    public enum CommentType
    {
        Info,
        None,
        Warning,
        Error,
    }

    public class CommentAttribute : PropertyAttribute
    {
        public string comment;
        public CommentType messageType;
        public int order;

        public CommentAttribute(string comment, CommentType messageType = CommentType.Info, int order = 0)
        {
            this.comment = comment;
            this.messageType = messageType;
            this.order = order;
        }
    }

    public class BackgroundAttribute : PropertyAttribute
    {
        // The colour is the game's own ColorEnum value.
        public object color;

        public BackgroundAttribute(object color)
        {
            this.color = color;
        }
    }

    public class ComponentSelectionAttribute : PropertyAttribute
    {
    }
}
