/*
 * Puts a reward panel on MainControl.NowCanvas, shows one item's icon and name, and plays the
 * reward sound.
 */
using System.Collections;
using Common.Audio;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 單一獎勵面版: shows one reward; the coroutine from addObject ends when the player closes it.
/// </summary>
public class SingleRewardPanel : MonoBehaviour
{
    [Comment("Reward容器", CommentType.Info)]
    public GameObject RewardContainer;

    [Comment("Reward Name", CommentType.Info)]
    public Text RewardTxt;

    public static IEnumerator addObject(IResourceItem item)
    {
        GameObject prefab = Resources.Load("Common/Prefab/SingleRewardPanel", typeof(GameObject)) as GameObject;
        GameObject go = MainControl.NowCanvas.ExAddChild(prefab);
        go.GetComponent<SingleRewardPanel>().init(item);
        // Unity compares a destroyed object equal to null, and Destroy takes effect at the end of
        // the frame, so the loop ends one frame after OnClose.
        while (go != null)
        {
            yield return null;
        }
    }

    private void init(IResourceItem item)
    {
        // Clears the prefab's container so that only this item's icon is shown.
        RewardContainer.ExRemoveAllChildren();
        item.AddIconObj(RewardContainer);
        RewardTxt.text = item.ResourceName;
        PBAudio.Play(AudioID.ReceiveReward);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
