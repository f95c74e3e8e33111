/*
 * Shows a single sub-stage star that is hidden until the stage opens, then shows a cleared or
 * uncleared sprite.
 */
using System.Collections.Generic;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;

public class FootholdStar : MonoBehaviour 
{
    [HeavyDutyInspector.Comment("星星狀態", HeavyDutyInspector.CommentType.Info)]
    public Image StarImg;
    [HeavyDutyInspector.Comment("星星狀態", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] StarImgResource;

    public void Init()
    {
        StarImg.gameObject.SetActive(false);
    }

    public void SetData(string key,Json data)
    {
        Json stars = new Json();
        stars.IsArray = true;
        // data[0] is read as the open flag and data[1] as the set of results checked by Clear.
        stars = data[1] as Json;
        var clear = Clear(stars);
        if (!(bool)data[0])
        {           //當前子關卡尚未開啟，顯示為關卡關閉顯示
            StarImg.gameObject.SetActive(false);
        }
        else
        {           //當前子關卡已開啟(已出現)，顯示子關卡內容
            StarImg.gameObject.SetActive(true);
            //根據已過關的任務數量，顯示子關卡的過關狀態 
            int num = !clear? 0:1;
            // Index 1 is the cleared sprite and index 0 the uncleared one.
            StarImg.ExSetSprite(StarImgResource[num]);
        }
    }

    private bool Clear(Json stars)
    {
        int num = 0;
        foreach (KeyValuePair<string, Json> item in stars)
        {
            var result = (int)item.Value;
            if (result == 1)
            {
                num++;
            }
        }
        // Counts as cleared when every entry equals 1: results 1, 1, 0 count 2 of 3 and fail,
        // while an empty set counts 0 of 0 and passes.
        if (num >= stars.Count)
            return true;
        else
            return false;
    }
}
