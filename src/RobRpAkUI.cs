/*
 * Shows the lineup detail of one rob battle report. addObject creates the prefab under a parent,
 * and init clears the view, adds a title bar whose return action rebuilds the report list, and
 * starts a request coroutine. When the server answers with status 0, setData builds the attacking
 * team from the JSON and updateUserInfo fills in the name and the result icon. The parent and
 * index are kept only so that the return action can recreate the list in the same place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Engine.Utility;
using HeavyDutyInspector;
using Engine;
using Engine.Net;
using Engine.Resource;
using Common;
using Common.Data;
using Common.Players;
using Common.Settings;
using Settings = Common.Settings;
using Common.Settings.TablesV3;
using Common.UI;

/// <summary>
/// 搶奪戰報戰鬥詳情
/// </summary>
public class RobRpAkUI : MonoBehaviour
{
    /// <summary>
    /// 勝負ICON
    /// </summary>
    [Comment("勝負ICON", CommentType.Info)]
    public GameObject[] ResultObj;

    /// <summary>
    /// 名字
    /// </summary>
    [Comment("名字", CommentType.Info)]
    public Text NameTxt;

    /// <summary>
    /// 陣容位置
    /// </summary>
    [Comment("陣容位置", CommentType.Info)]
    public GameObject AttackPos;

    /// <summary>
    /// 上一頁物件
    /// </summary>
    private GameObject _pos;

    /// <summary>
    /// index
    /// </summary>
    private int _index = 0;
    

    /// <summary>
    /// 產生物件
    /// </summary>
    /// <param name="parent">放置父物件</param>
    ///<param name="id">戰報Id</param>
    public static GameObject addObject(GameObject parent,string id, int index)
    {
        const string path = "Rob/Prefab/RobRpAkUI";
        
        GameObject obj = Resources.Load(path, typeof(GameObject)) as GameObject;
        
        GameObject go = parent.ExAddChild(obj);
        
        // init must run right after the prefab is created, because it resets any leftover name,
        // icons and lineup before the reply fills them.
        go.transform.GetComponent<RobRpAkUI>().init(parent, id, index);

        return go;
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    private void init(GameObject parent, string id, int index)
    {
        _index = index;
        AttackPos.ExRemoveAllChildren();
        NameTxt.text = string.Empty;

        ResultObj.ForEach<GameObject>(x => { x.SetActive(false); });
        _pos = parent;
        


        UITitle.CreateTitle(gameObject, Settings.PBSettingsV3.String[1752].Msg, OnReturn);
      

        // The view stays empty until the reply arrives. OnReturn stops this coroutine, so a late
        // reply never fills a destroyed view.
        CoroutineV2.Single(GetRobReportInfoDetail(id)).Start(this);
    }

    public Action OnReturn
    {
        get
        {
            return () =>
            {
                CoroutineV2.StopCoroutinesBy(this);
                GameObject.Destroy(gameObject);
                // The report list is rebuilt under the stored parent with the stored index, after
                // this view's coroutines are stopped and the view is destroyed.
                RobReportUI.addObject(_pos, _index);
            };
        }
    }


    /// <summary>
    /// 更新玩家資訊
    /// </summary>
    /// <param name="data"></param>
    private void updateUserInfo(Json data)
    {
        NameTxt.text = (string)data[0];

        ResultObj.ForEach<GameObject>(x => { x.SetActive(false); });

        // data[1] chooses the one icon shown after all icons are hidden, so it must be a valid
        // index into ResultObj. For example, 1 shows only ResultObj[1].
        ResultObj[(int)data[1]].SetActive(true);
    }


    /// <summary>
    /// 設定陣容
    /// </summary>
    /// <param name="data"></param>
    private void setData(Json data)
    {
        //清除攻擊與防守
        AttackPos.ExRemoveAllChildren();

        List<PlayerDB> m_pAttack = new List<PlayerDB>();

        //物品
        Json items = data["b"];
        IResourceItem[] attackResourceItem = null;
        if (items != null)
        {
            // The items are parsed once, and the same array is passed to every team member below.
            // When "b" is missing, every member gets null.
            attackResourceItem = ResourceManager.GetResoureItemsFromServer(items);
        }

        //隊伍
        Json members = data["d"];
        int count = members.Count;
        for (int index = 0; index < count; index++)
        {
            m_pAttack.Add(new ThirdPersonDB(string.Empty, members[index], attackResourceItem));
        }

        //英雄
        if (data["f"] != null)
        {
            // The "f" entry, when present, is added after all "d" members, so it is always the
            // last element of the list.
            m_pAttack.Add(new ThirdPersonDB(data["f"]));
        }

        WarTeamGroup.addObject(AttackPos, m_pAttack, (int)data["w"],true);

        //設定玩家資訊
        updateUserInfo(data["u"]);
    }

    /// <summary>
    ///發出要求
    /// </summary>
    private IEnumerator GetRobReportInfoDetail(string id)
    {
        DebugEx.Log("SendRID157 : 戰報資訊");
        RID157Request req = new RID157Request(id);

        yield return NetManager.Send(req);

        //發送成功
        if (req.IsResultCorrect())
        {
            //成功
            if (req.Status == 0)
            {

                // Only a correct result with status 0 fills the view. Other statuses show a
                // message box, and an incorrect result leaves the view empty.
                Json data = req.Result;
                setData(data);
            }
            else
            {
                const int error = 16004;
                CommonMessage.createOkUI(Settings.PBSettingsV3.String[error].Msg);
            }
            
            
        }
    }
}
