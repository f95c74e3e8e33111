/*
 * At Awake, widens the camera's orthographic view so a GameWidth by GameHeight design area fits.
 * It scales the screen's pixel width by the height ratio, and if that falls short of GameWidth it
 * enlarges orthographicSize by the shortfall.
 */
using UnityEngine;

public class AutoRectifyScreen : MonoBehaviour
{
    public float GameWidth;
    public float GameHeight;

    void Awake()
    {
        if (GameWidth > 0 && GameHeight > 0)
        {
            DebugEx.Log("orthographicSize ", GetComponent<Camera>().orthographicSize);
            DebugEx.Log("屏幕寬 ", GetComponent<Camera>().pixelWidth);
            DebugEx.Log("屏幕高 ", GetComponent<Camera>().pixelHeight);

            // 烤出螢幕縮放比例
            float heightRatio = GameHeight / GetComponent<Camera>().pixelHeight;
            DebugEx.Log("屏幕縮放比例(以高為準) ", heightRatio);

            // 螢幕依照縮放比後，宽自然也會放到該比例。如果要求 1280 * 720　
            // 現在假設螢幕高先達到720， 那當比例縮放到 1280 * a ＝ 720時，
            // 寬會達到 1280 *a = 1280 * 720 / 寬。 也就是所有走這邊的寬都會是 1280。
            float widthRatio = heightRatio * GetComponent<Camera>().pixelWidth;
            DebugEx.Log("寬度範圍 ", widthRatio);

            // 如果真實寬度小於所需寬度。那需要調整 Camera 的 orthographicSize。去將寬調大。
            if (widthRatio < GameWidth)
            {
                // Example: a 1280 by 720 design on a 960 by 720 pixel screen gives heightRatio 1
                // and widthRatio 960. Then ratia is 1280 / 960, about 1.33, and orthographicSize
                // grows by that factor.
                DebugEx.LogWarning("圖會被咖到!!調適開始~~");
                // 先取得倍率
                float ratia = GameWidth / widthRatio;
                // 寬的範圍增加了 ratia 倍
                GetComponent<Camera>().orthographicSize *= ratia;
            }
           
        }
    }
}
