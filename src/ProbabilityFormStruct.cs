/*
 * Pairs a resource item with a probability tier and turns that tier into a colored rich-text label
 * for display. The constructor sets both properties, and ProbabilityName reads ProbabilityType on
 * every access, so changing the tier later changes the label.
 */
using Common.Resource;
using UnityEngine;

public class ProbabilityFormStruct
{
    public IResourceItem ResourceItem { get; set; }

    public ProbabilityType ProbabilityType { get; set; }

    public string ProbabilityName
    {
        get
        {
            // Each tier gets its own color tag around a fixed label; an enum value outside the six
            // listed cases yields an empty string.
            switch (this.ProbabilityType)
            {
                case ProbabilityType.VERY_HIGH:
                    return string.Format("<color=#eb2300>{0}</color>", "極高");
                case ProbabilityType.HIGH:
                    return string.Format("<color=#eb6100>{0}</color>", "高");
                case ProbabilityType.NORMAL:
                    return string.Format("<color=#fff45c>{0}</color>", "普通");
                case ProbabilityType.LITTLE_LOW:
                    return string.Format("<color=#7cec4b>{0}</color>", "略低");
                case ProbabilityType.LOW:
                    return string.Format("<color=#0dc75c>{0}</color>", "低");
                case ProbabilityType.VERY_LOW:
                    return string.Format("<color=#4becd0>{0}</color>", "極低");
                default:
                    return string.Empty;
            }
        }
    }

    public ProbabilityFormStruct(IResourceItem resourceItem, ProbabilityType probabilityType)
    {
        this.ResourceItem = resourceItem;
        this.ProbabilityType = probabilityType;
    }
}
