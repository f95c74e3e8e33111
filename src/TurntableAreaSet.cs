/*
 * Manages four player slots on the turntable and a total-count label. AddHero places a player in
 * the slot whose index TurntableData reports for that player's id. ReSetIndex takes a snapshot of
 * the occupied slots, resets every slot, and then adds each player back, so slot positions follow
 * the current data. While doing this it replaces the matching entries in the caller's list.
 */
using static Common.Data.PBDatas;
using Common.Players;
using HeavyDutyInspector;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 官廳抽選位置的 Prefab
/// </summary>
public class TurntableAreaSet : MonoBehaviour {

    [Comment("站標容器", CommentType.Info)]
    public GameObject StopContainer;

    [Comment("角色Item - 四個", CommentType.Info)]
    public TurntablePlayerItemNew[] _playerItemList;
    int nPlayerMax = 4;

    [Comment("TotalObj", CommentType.Info)]
    public GameObject TotalObj;
    [Comment("Total Taxt", CommentType.Info)]
    public Text TotalTxt;

    /// /////////////////////////////////////// method

    /// <summary> 隱藏總努力次數</summary>
    public void HideTotalObj() {
        TotalObj.SetActive(false);
    }

    public void ShowTotal(int nAmount) {
        TotalTxt.text = nAmount.ToString();
        TotalObj.SetActive(true);
    }

    public void ShowTotalString(string nAmount) {
        TotalTxt.text = nAmount;
        TotalObj.SetActive(true);
    }

    public TurntablePlayerItemNew AddHero(PlayerDB worker, int nMove) {
        // The index comes from TurntableData, not from this array, so it must fall within
        // _playerItemList's bounds.
        int nIndex = OfficeData.TurntableData.GetIndexByPid(worker.PlayerId);
       
        TurntablePlayerItemNew hItem = _playerItemList[nIndex];
        hItem.SetItem(worker, nMove, nIndex);

        return hItem;
    }

    /// <summary>
    ///  重新整理官廳Index : 為避免lag, 所以需要等到人停下後重排. 把當前轉盤上的官廳Index重整為現有順序index
    /// </summary>
    public void ReSetIndex(List<TurntablePlayerItemNew> ownPlayerList) {
        if (CurrentAmount == 0)
            return; // 如果沒有角色上轉盤,則不處理

        // Occupied slots are read in array order, and this snapshot must be taken before Initial
        // below resets them.
        List<TurntablePlayerItemNew> onlyPlayerList = _playerItemList.Where(c => c.player != null).ToList(); // 找出現有的角色, 順序是 player1, player2,player3,player4 , 然後拿出來給之後的方法處理.

        List<PlayerDB> herosDB = new List<PlayerDB>();  // 角色在Container種的順序就是 去conatiner, 然後 childCountt遍歷,每個角色的 player
        List<int> heroMove = new List<int>();
        for (int i = 0; i < onlyPlayerList.Count; i++) {
            // 1. 找出將要處理的角色 及 角色的數值
            herosDB.Add(onlyPlayerList[i].player);  // 角色在Container種的順序就是 去conatiner, 然後 childCountt遍歷,每個角色的 player
            // Move is stored alongside each player at the same position, so herosDB[i] and
            // heroMove[i] stay paired when the player is re-added.
            heroMove.Add(onlyPlayerList[i].Move);
        }

        // 清除要移動的角色
        _playerItemList.ForEach(c => {
            // Every slot is reset, including occupied ones, so each player can be placed again at
            // its current index.
            c.Initial();
        });

        // 將清除的角色, 一一重新塞回
        for (int i = 0; i < herosDB.Count; i++) {
            // 先清除上一個角色
            ownPlayerList.RemoveAll(c => c.PID == herosDB[i].PlayerId);

            int temp = OfficeData.TurntableData.GetIndexByPid(herosDB[i].PlayerId);

            ownPlayerList.Add(AddHero(herosDB[i], heroMove[i]));
        }
    }

    public void Clear() {
        _playerItemList.ForEach(c => {
            c.Clear();
        });
        HideTotalObj();
    }

    /// <summary> 當前官廳內有多少角色上陣</summary>
    public int CurrentAmount
    {
        // Counts slots whose player is not null, and a result of zero makes ReSetIndex return
        // early.
        get { return _playerItemList.Where(c => c.player != null).ToList().Count; }
    }


    /* getter setter*/
    Assets.Common.Scripts.Datas.UIData.OfficeUIData OfficeData { get { return (Assets.Common.Scripts.Datas.UIData.OfficeUIData)Common.Data.PBDatas.UIDatas.UI(SID.OfficeController); } }

}
