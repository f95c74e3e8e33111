using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Audio;
using Common.Data;
using Common.Players;
using Common.MaterialItem;
using HeavyDutyInspector;
using Engine;
using Engine.Datas;
using Cyrevio.UI;
using Assets.Common.Scripts.Datas.UIData;

/// <summary>
/// 據點 UI 基礎
/// 2016.02.22
/// </summary>
public class FootholdUIBase : MonoBehaviour
{
    [Comment("關卡名稱", CommentType.Info)]
    public Text Title;
    [Comment("主線/支線", CommentType.Info)]
    public Text TypeTxt;
    [Comment("主線/支線", CommentType.Info)]
    public Image TypeBg;

    /// <summary>
    /// Set by init before anything else reads it; CheckUpdate, the request and the long press all
    /// dereference it.
    /// </summary>
    protected FootholdData _info;

    /// <summary>
    /// 初始化資料
    /// </summary>
    /// <param name="data"></param>
    public virtual void init(FootholdData data)
    {
        _info = data;

        #region UI初始化
        // Boss stages show no type badge. The text is cleared and the background hidden, so
        // nothing from a previous init stays visible.
        if( _info.Kind != (int)JigsawType.BOSS )
        {
            TypeBg.gameObject.SetActive( true );
            TypeTxt.text = ( ( _info.Kind == (int)JigsawType.MAIN ) ?
                PBSettingsV3.String[ 1564 ].Msg : PBSettingsV3.String[ 1565 ].Msg );
            JigsawController.Instance.SourceManager.JgBgSetting.Set( TypeBg, ( JigsawType )_info.Kind);
        }
        else
        {
            TypeTxt.text = string.Empty;
            TypeBg.gameObject.SetActive( false );
        }

        Title.text = _info.Name;
        #endregion

        if ( CheckUpdate )
        {
            //達紀錄增量更新的條件時，向 Server request 資料
            SendRequestToServer();
        }
        else
        {
            //不告知 server 時的 UI 初始化流程(例如無須登入)
            AfterInit();
        }
    }

    /// <summary>
    /// Send request to server
    /// </summary>
    protected void SendRequestToServer()
    {
        // The request runs on this component, so OnDisable's StopCoroutinesBy ends it. If the
        // object is disabled before the request finishes, AfterInit never runs.
        CoroutineV2.Single(RequestFootholdData()).Start(this);
    }

    /// <summary>
    /// 是否啟用增量更新功能
    /// true  : set jigsaw data to the server(for refreshing incremental update)
    /// false : launch AfterInit()
    /// </summary>
    protected virtual bool CheckUpdate
    {
        get
        {
            return _info.Update.Tag;
        }
    }



    #region GatewayServer command method

    /// <summary>
    /// 增量更新 : 根據主題拼圖內的據點列表進行更新
    /// </summary>
    private IEnumerator RequestFootholdData()
    {
        //request building up id in jigsaw footholdlist
        List<int> af_Id = new List<int>();
        af_Id.Add( _info.JigsawId );
        // AfterInit is called only after this call completes. Both the request path and the direct
        // path end in AfterInit, the one hook subclasses get.
        yield return CoroutineV2.Single( JigsawController.GetFootholdInfo( af_Id, null, 1 ) ).Start( this );

        AfterInit();
    }
    #endregion



    /// <summary>
    /// 在呼叫據點UI初始化後，執行的方法
    /// </summary>
    protected virtual void AfterInit()
    {

    }


    /// <summary>
    /// P10.Jigsaw拼圖關卡頁，新版呼叫端用
    /// </summary>
    protected JigsawUIData GetJigsawUIData
    {
        get
        {
            return PBDatas.UIDatas.UI( SID.JigsawController ) as JigsawUIData;
        }
    }


    #region 結束清理相關

    /// <summary>
    /// 任何情況結束時，需要維護的CoroutineV2(含異常中斷)，在這邊統一清除
    /// 不適合用在自己的CoroutineV2
    /// </summary>
    void OnDisable()
    {
        CoroutineV2.StopCoroutinesBy( this, true );
    }

    /// <summary>
    /// 關閉 UI
    /// </summary>
    public virtual void OnClose()
    {
        Destroy( gameObject );
    }
    #endregion


    #region 长按显示对应的卡片信息方法
    //長按開啟小卡片
    public void OnLongPressBigCard()
    {
        // The hero table is indexed by foothold Id, so every foothold that allows a long press
        // needs a row there.
        PlayerBase playerbase = new PlayerBase( PBSettingsV3.FootholdBattle.Hero[ _info.Id ].HeroId );
        playerbase.AddBigCardObj( MainControl.NowCanvas );
    }
    #endregion

}
