/*
 * Shows the screen for a player with no alliance, switching UIPos between a recommendation list
 * and an invitation list. init opens the invitation view when the cached invite list has entries
 * and the recommendation view otherwise. OnSwitchType, which buttons can call with an int, stores
 * the mode and rebuilds the content through updateUI.
 */
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;
using HeavyDutyInspector;
using UnityEngine;

public class AllianceNoneUI : MonoBehaviour
{


    [Comment("UI容器", CommentType.Info)]
    public GameObject UIPos;

    [Comment("模式按鈕", CommentType.Info)]
    public GameObject[] ModeBtns;

    [Comment("邀請提示", CommentType.Info)]
    public GameObject InviteHintObj;


    private NoneUIType _mode;

    static public GameObject addObject(GameObject parent)
    {
        GameObject asset = Resources.Load("Alliance/Prefab/AllianceNoneUI", typeof(GameObject)) as GameObject;
        if (asset == null) return null;

        //載入
        GameObject go = parent.ExAddChild(asset);
        go.transform.GetComponent<AllianceNoneUI>().init();
        return go;
    }

    private void init()
    {
        NoneUIType type = AllianceConfig.ThisUIData.InvitePageData.ListLength <= 0 ? NoneUIType.RECOMMAND : NoneUIType.INVITE;
        OnSwitchType((int)type);
    }

    //更新UI
    private void updateUI()
    {
        //打開、關掉特定UI
        ModeBtns.ForEach(x => { x.SetActive(false); });
        UIPos.ExRemoveAllChildren();
        switch(_mode)
        {
            case NoneUIType.RECOMMAND:  AllianceRecommandUI.addObject(UIPos);   break;
            case NoneUIType.INVITE:     AllianceInvitUI.addObject(UIPos);       break;
        }
        // Mode buttons are indexed by enum value minus one, e.g. a mode whose value is 1 lights
        // ModeBtns[0].
        ModeBtns[(int)(_mode - 1)].SetActive(true);
        // The hint follows the cached invite count whichever mode is shown.
        InviteHintObj.SetActive(AllianceConfig.ThisUIData.InvitePageData.ListLength > 0);
    }

    public void OnSwitchType(int type)
    {
        _mode = (NoneUIType)type;
        updateUI();
    }
}
