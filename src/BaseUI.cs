/*
 * Base MonoBehaviour that gives UI scripts helpers for setting text, colors, sprites and remote
 * textures, and for showing or hiding graphics. Every helper except SetImageSprite returns early
 * on a null target, and textures load through ExSetTexture with WeakSave storage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Unlike the other helpers, this one has no null check, so a null image goes straight to
    /// ExSetSprite.
    /// </summary>
    protected void SetImageSprite(Image image, Sprite sprite, bool isNativeSize = true)
    {
        image.ExSetSprite(sprite, isNativeSize);
    }

    protected void SetTextContent(Text text, string content)
    {
        if (null == text)
        {
            return;
        }

        text.text = content;
        // Setting content also activates the text's GameObject, so a label hidden by ClearObj
        // shows again.
        text.gameObject.SetActive(true);
    }

    protected void SetTextColor(Text text, Color color)
    {
        if (null == text)
        {
            return;
        }

        text.color = color;
    }

    protected void ShowObj(MaskableGraphic obj)
    {
        if (null == obj)
        {
            return;
        }
        obj.gameObject.SetActive(true);
    }

    protected void ClearObj(MaskableGraphic obj)
    {
        if (null == obj)
        {
            return;
        }
        obj.gameObject.SetActive(false);
    }

    protected void SetTexture(RawImage image, string url, int ver = 1)
    {
        if (null == image)
        {
            return;
        }
        image.ExSetTexture(url, ver, Engine.Datas.StorageType.WeakSave, null);
    }

    /// <summary>
    /// Coroutine form of SetTexture: the same call runs on the first MoveNext, and the enumerator
    /// then ends without yielding a value.
    /// </summary>
    public IEnumerator RequestTexture(RawImage image, string url, int ver = 1)
    {
        if (null == image)
        {
            yield break;
        }
        image.ExSetTexture(url, ver, Engine.Datas.StorageType.WeakSave, null);
    }

    public void ClearTexture(RawImage image)
    {
        if (null == image)
        {
            return;
        }
        image.texture = null;
        // This disables the component, not the GameObject, so other components on the object stay
        // active.
        image.enabled = false;
    }
}
