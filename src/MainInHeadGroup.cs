/*
 * Holds one team slot: a player id, the slot index and a click callback. It rebuilds a MainInHead
 * inside itself whenever its selected state changes. Taps forward the id and index to the
 * callback. Long presses open the player's big card.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using static Common.Data.PBDatas;
using Common.Players;
using Assets.Edit.Scripts;

public class MainInHeadGroup : MonoBehaviour
{
    public Action<string, int> Click;

    private string _pid;
    private int _index;

    private GameObject head;


    public string PID { get; private set; }

    /// <summary>
    /// Must run before updateUI or the click handlers, because they read _pid and Click.
    /// </summary>
    public void init(string pid, int index, Action<string, int> click)
    {
        _pid = pid;
        PID = _pid;
        _index = index;
        Click = click;
    }

    public void updateUI(bool value = false)
    {
        // The previous head is destroyed before a new one is created, so the slot holds one head
        // at a time.
        if (head != null) Destroy(head);
        head = MainInHead.addObject(this.gameObject, _pid, value);
    }

    public void OnHeadClick()
    {
        Click(_pid,_index);
    }

    public void OnLongPress()
    {
        // An empty slot has nothing to show, so the long press is ignored.
        if (_pid.ExIsNullOrEmpty())
            return;

        PlayerDB player = PlayerData.GetPlayerByPlayerId(_pid);
        player.AddBigCardObj(MainControl.NowCanvas);
    }

    #region Static
    public static GameObject addObject(GameObject parent, string pid, int index, Action<string, int> click)
    {
        GameObject PrefabItem = Resources.Load("Main/Prefab/MainInHeadGroup", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(PrefabItem);
        obj.transform.GetComponent<MainInHeadGroup>().init(pid,index, click);
        return obj;
    }
    #endregion
}
