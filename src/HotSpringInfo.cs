/*
 * Shows ReceiveIcon whenever the map's hot spring data reports something to receive. The listener
 * is added in OnEnable and removed in OnDisable, both only while connected to the server.
 */
using Assets.Common.Scripts.Datas.UIData;
using static Common.Data.PBDatas;
using Engine;
using HeavyDutyInspector;
using UnityEngine;

public class HotSpringInfo : MonoBehaviour
{
    [Comment("領取提示ICON",CommentType.Info)]
    public GameObject ReceiveIcon;
    void OnEnable(){
        if (Engine.Net.NetManager.IsConnectToServer()) {
            Map.HotSpring.AddListener(this, updateInfo);
        }
    }
    void OnDisable(){
        if (Engine.Net.NetManager.IsConnectToServer()) {
            Map.HotSpring.RemoveListener(this, updateInfo);
        }
    }
    private MapUIData Map {
        get { return (MapUIData)Common.Data.PBDatas.UIDatas.UI(SID.MapController); }
    }
    private void updateInfo(bool canReceive){
        // Unity's null check also skips the update once ReceiveIcon has been destroyed.
        if(ReceiveIcon){
            ReceiveIcon.SetActive(canReceive);
        }
    }
}
