/*
 * Filter drop-down: OpenUI shows the panel, removes the buttons from the last opening, sizes the
 * background and button area to the number of filters, and adds one DailyFilterButton per filter
 * with the click callback. CloseUI only hides the panel, and the buttons are removed at the next
 * OpenUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using System;
using HeavyDutyInspector;

public class DailyFilterPanel : MonoBehaviour
{
    /// <summary>
    /// Height in units of each filter button.
    /// </summary>
    const int BaseHeight = 90;

    [Comment("底圖", CommentType.Info)]
    public GameObject BgObj;

    [Comment("按鈕位置", CommentType.Info)]
    public GameObject BtnPos;


    public void OpenUI(Action<int> clickCallBack)
    {
        gameObject.SetActive(true);

        BtnPos.ExRemoveAllChildren();

        int FilterNum = getFilterNum;

        // E.g. 4 filters give a 360-high button area and a 380-high background; both are 170 wide.
        float NowExtHeight = FilterNum * BaseHeight;

        Vector2 BgSize = new Vector2(170f, NowExtHeight + 20f);

        RectTransform BgRect = BgObj.GetComponent<RectTransform>();
        BgRect.sizeDelta = BgSize;

        RectTransform BtnRect = BtnPos.GetComponent<RectTransform>();
        Vector2 BtnSize = new Vector2(170f, NowExtHeight);

        BtnRect.sizeDelta = BtnSize;

        for (int i = 0; i < FilterNum; i++)
        {
           // Buttons get the consecutive indexes 0 to FilterNum - 1; only the last one hides its
           // divider.
           DailyFilterButton.addObject(BtnPos, i, clickCallBack, i == FilterNum - 1);
        }


    }

    int getFilterNum
    {
        get
        {
            int nowCount = 0;
            // Counts the entries among DailyTask.String[0] to [9] that are not null by ExIsNull.
            for (int i = 0; i < 10; i++)
            {
                if (PBSettingsV3.DailyTask.String[i].ExIsNull()) continue;
                nowCount++;
            }

            return nowCount;
        }
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);
    }


    

}
