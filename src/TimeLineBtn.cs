/*
 * Each time it is enabled while connected to the server, shows the tip marker, and the effect
 * object when one is assigned, only if the timeline data reports any reward.
 */
using Common.Data;
using UnityEngine;

public class TimeLineBtn : MonoBehaviour
{
    public GameObject Tip;
    public GameObject Efffect;

    public void OnEnable()
    {
        if (!Engine.Net.NetManager.IsConnectToServer())
            return;

        Tip.SetActive(((Assets.Common.Scripts.Datas.UIData.TimelineUIData)PBDatas.UIDatas.UI(SID.TimelineController)).HasAnyReward);
        if (Efffect)
            Efffect.SetActive(((Assets.Common.Scripts.Datas.UIData.TimelineUIData)PBDatas.UIDatas.UI(SID.TimelineController)).HasAnyReward);
    }

}
