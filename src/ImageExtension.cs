using UnityEngine;
using UnityEngine.UI;

public static class ImageExtension
{
    // 若圖片是空的，則關掉 Image 功能
    public static void ExSetSprite(this Image image, Sprite sprite, bool isNativeSize = true)
    {
        if (image == null)
        {
            return;
        }

        if (sprite != null)
        {
            // 將 Sprite 進行變更
            image.sprite = sprite;
            // 以原 Sprite 的大小來進行縮放
            if (isNativeSize)
            {
                // Runs after the sprite is assigned, so the new sprite's size is used.
                image.SetNativeSize();
            }

            // 打開Image 物件的 啓用功能
            image.enabled = true;
        }
        else
        {
            // 關掉Image 物件的 啓用功能
            image.enabled = false;
        }
    }
}
