/*
 * Shows a reward popup. addObject loads the prefab under the current canvas, fills it with one
 * resource item's icon and name, and plays the reward sound. OnClose destroys the panel only after
 * AfterMotion has run, which AdsRewardMotion triggers by message when its animation ends, so a
 * close before then does nothing.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;
using Common.Data;
using Common.Players;
using Assets.Common.Scripts.Datas.UIData;
using Engine.Resource;
using static Common.Data.PBDatas;

public class ADsRewardPanel : MonoBehaviour
{
    [Comment("Reward容器", CommentType.Info)]
    public GameObject RewardContainer;
    [Comment("Reward Name", CommentType.Info)]
    public Text RewardTxt;

    /// <summary>
    /// False from init until AfterMotion runs. OnClose checks it before destroying the panel.
    /// </summary>
    private bool _cancel;

    public static void addObject(IResourceItem item)
    {
        var _templete = Resources.Load("City/prefabs/ADsRewardPanel", typeof(GameObject)) as GameObject;
        GameObject _gameObject = MainControl.NowCanvas.ExAddChild(_templete);
        _gameObject.transform.GetComponent<ADsRewardPanel>().init(item);
    }

    private void init(IResourceItem item)
    {
        _cancel = false;
        RewardContainer.ExRemoveAllChildren();
        item.AddIconObj(RewardContainer);
        RewardTxt.text = item.ResourceName;
        PBAudio.Play(AudioID.ReceiveReward);
    }

    public void OnClose()
    {
        if (_cancel)
        {
            Destroy(this.gameObject);
        }
    }

    public void AfterMotion()
    {
        _cancel = true;
    }
}
