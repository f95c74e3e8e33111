/*
 * Builds and manages the top bar widgets, one BaseTopBarObj per TopBarObj type. Awake fills the
 * dictionary from AddObjs. AwakeStage calls Initial and then ResetObj on each widget so it
 * subscribes and draws current values, and EndStage calls Delect on each one. ShowTopBarObj
 * chooses which widgets are visible, and the back and home handlers start scene changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Engine.Net;
using HeavyDutyInspector;
using Engine.Stage;

public class TopBar : BaseStage
{
    [Comment("要添加的物件種類\n" +
    "返回鍵 - <TopBarReturnObj>\n" +
    "元寶 - <TopBarGoldObj>\n" +
    "銀幣 - <TopBarMoneyObj>\n" +
    "等級經驗 - <TopBarLevelObj>\n" +
    "行動力 - <TopBarStaminaObj>\n", CommentType.Info
   )]
    public TopBarObj[] AddObjs;

    /// <summary>
    /// 儲存各功能按鈕
    /// </summary>
    protected IDictionary<TopBarObj, BaseTopBarObj> Objs;

    protected virtual void Awake()
    {
        NewObjs();
    }

    private void NewObjs()
    {
        Objs = new Dictionary<TopBarObj, BaseTopBarObj>();
        for (int i = 0; i < AddObjs.Length; ++i)
        {
            AddTopBarObj(AddObjs[i]);
        }
    }

    public override void AwakeStage()
    {
        // Builds the widgets here if the stage starts before Awake has created them.
        if (Objs == null)
        {
            NewObjs();
        }
        foreach (KeyValuePair<TopBarObj, BaseTopBarObj> obj in Objs)
        {
            obj.Value.Initial();
            obj.Value.ResetObj();
        }
    }

    public override void EndStage()
    {
        foreach (KeyValuePair<TopBarObj, BaseTopBarObj> obj in Objs)
        {
            obj.Value.Delect();
        }
    }

    /// <summary>
    /// 新增TopBar按鈕
    /// </summary>
    /// <param name="type"></param>
    public void AddTopBarObj(TopBarObj type)
    {
        // A duplicate type is only logged, so the first widget for that type is kept.
        if (Objs.ContainsKey(type))
        {
            DebugEx.LogWarning("重複的Type: " + type);
        }
        else
        {
            // A child named after the enum value is used first. If there is none, the prefab with
            // that name under Resources TopBar/Prefab is added as a child.
            var obj = transform.ExBindGameObject(type.ToString());
            if (obj == null)
            {
                // 如果場景中僅放了 TopBar 物件、但沒有放入子物件，補充載入預置物的部分
                var obj_prefab = Resources.Load("TopBar/Prefab/" + type.ToString(), typeof(GameObject)) as GameObject;
                obj = gameObject.ExAddChild(obj_prefab);
            }

            Objs.Add(type, obj.GetComponent<BaseTopBarObj>());
        }
    }

    /// <summary>
    /// 取得TopBar按鈕
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public BaseTopBarObj GetTopBarObj(TopBarObj type)
    {
        // Returns null for types that were never added or have been removed.
        if (!Objs.ContainsKey(type))
        {
            return null;
        }
        return Objs[type];
    }

    /// <summary>
    /// 刪除TopBar按鈕
    /// </summary>
    /// <param name="type"></param>
    public void DelectTopBarObj(TopBarObj type)
    {
        if (Objs.ContainsKey(type))
        {
            // The entry is dropped as well, so EndStage no longer calls Delect on this widget.
            Destroy(Objs[type].gameObject);
            Objs.Remove(type);
        }
    }

    /// <summary>
    /// 顯示指定按鈕
    /// </summary>
    /// <param name="types"></param>
    public void ShowTopBarObj(params TopBarObj[] types)
    {
        // All widgets are hidden first and then only the listed ones are shown; an empty call
        // hides everything and unknown types are ignored.
        foreach (KeyValuePair<TopBarObj, BaseTopBarObj> pair in Objs)
        {
            pair.Value.gameObject.SetActive(false);
        }

        for (int i = 0; i < types.Length; ++i)
        {
            if (Objs.ContainsKey(types[i]))
            {
                Objs[types[i]].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 返回按鈕事件
    /// </summary>
    public virtual void OnSendTopBarBackMessage()
    {
        CoroutineV2.Serial(PBStage.ExRestoreLastScene()).Start();
    }

    /// <summary>
    /// 主功能表按鈕事件
    /// </summary>
    public virtual void OnSendTopBarHomeMessage()
    {
        CoroutineV2.Serial(PBStage.ExChangeScene(SID.MainMenuController)).Start();
    }
}
