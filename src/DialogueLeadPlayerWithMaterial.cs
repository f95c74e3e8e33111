/*
 * Extends the tinted unit so parts also listed in ImgChangeMaterial swap material along with the
 * color. Awake builds this instance's own copy of MSource once and applies white. SetColor gives a
 * listed part that copy when red is exactly 1 and clears its material otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueLeadPlayerWithMaterial : DialogueLeadPlayer
{
    //B主角模式材質
    public Material MSource;
    //改變材質的部位
    public Image[] ImgChangeMaterial;
    //新指派之材質
    public Material NewImageMaterial { get; private set; }

    private void Awake()
    {
        if (NewImageMaterial == null)
        {
            this.NewImageMaterial = new Material(this.MSource);
            this.NewImageMaterial.shader = Shader.Find(this.MSource.shader.name);
            this.SetColor(Color.white);
        }
    }

    public override void SetColor(Color color)
    {
        int index = -1;
        foreach (Image img in ImgPart)
        {
            // Parts absent from ImgChangeMaterial give -1 and only receive the color.
            index = System.Array.IndexOf(ImgChangeMaterial, img);
            //判斷[改變材質]的部位容器中，是否有要變色的部位存在
            if (index != -1)
            {
                //判斷帶入顏色的R值是否為高亮
                if (color.r == 1.0f)
                {
                    ImgChangeMaterial[index].material = NewImageMaterial;
                }
                else
                {
                    ImgChangeMaterial[index].material = null;
                }
            }
            img.color = color;
        }
    }
}
