/*
 * Drop-down for choosing the reward type. OpenUI shows the panel, stores the callback and labels
 * each text with a prefix that marks the current type. SetType passes the chosen number to the
 * callback and hides the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Cyrevio.Common.Settings;
using Common.Settings;

public class CrossRewardTypeDownPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("文字欄位", HeavyDutyInspector.CommentType.Info)]
    public Text[] AllText;

    private CrossRankRewardType _type;
    private System.Action<CrossRankRewardType> _callBack;

    public void OpenUI(CrossRankRewardType type, System.Action<CrossRankRewardType> callback)
    {
        this.gameObject.SetActive(true);

        _type = type;
        _callBack = callback;
        int max = AllText.Length;
        string msg = string.Empty;
        int index = 0;

        for (int i = 0; i < max; i++)
        {
            // Text i stands for reward type i. The current type gets the ChangeClickw prefix and
            // the others get ChangeClick, each joined with the name string at
            // RankRewardWeekWinHead plus i.
            index = _type == (CrossRankRewardType)i ? (int)CrossStringIndex.ChangeClickw : (int)CrossStringIndex.ChangeClick;
            msg = PBSettingsV3.Cross.String[index].Msg;
            AllText[i].text = msg.ExCombineString(PBSettingsV3.Cross.String[(int)CrossStringIndex.RankRewardWeekWinHead+i].Msg);
        }
    }

    public void SetType(int type)
    {
        // A null callback is skipped, but the panel still closes.
        if(_callBack != null)
        {
            _callBack((CrossRankRewardType)type);
        }

        CloseUI();
    }

    public void CloseUI()
    {
        this.gameObject.SetActive(false);
    }

}
