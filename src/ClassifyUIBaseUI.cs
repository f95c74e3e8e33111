using UnityEngine;

/// <summary>
/// 分類介面的基底; StartIndex is the first SelectSort value its sort buttons offer.
/// </summary>
public class ClassifyUIBaseUI : MonoBehaviour
{
    public virtual int StartIndex
    {
        get { return (int)SelectSort.STAR; }
    }
}
