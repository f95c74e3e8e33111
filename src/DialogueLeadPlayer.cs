/*
 * Tints every image in ImgPart with one color; subclasses override SetColor to add material
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帶色對話單位
/// </summary>
public class DialogueLeadPlayer : MonoBehaviour
{
    //部位的集合
    public Image[] ImgPart;

    //設置外觀顏色
    public virtual void SetColor(Color color)
    {
        foreach (Image img in ImgPart)
        {
            img.color = color;
        }
    }
}
