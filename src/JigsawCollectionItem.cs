/*
 * Fills one card in the jigsaw collection list for a single jigsaw id, combining its settings row
 * with the player's progress. SetJigsawData sets the index, rate, type, name and main-stage texts,
 * sizes the inner unlock-condition list, and, only for unlocked jigsaws, shows the attribute
 * background and loads the jigsaw prefab. SetItemBox is the inner list's per-slot callback,
 * passing the jigsaw and achievement ids to JigsawCollectionUnlock. GoToJigsaw destroys the
 * collection panel passed in as container before opening the map at this jigsaw's index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.MaterialItem;
using Engine;
using Common.Data;

public class JigsawCollectionItem : MonoBehaviour
{
	[Comment("選單物件",CommentType.Info)]
	public ScrollRectV2_Resource LayoutGroup;
	[Comment("背景-主線/支線",CommentType.Info)]
	public Image UITyp;
	public Sprite[] TypeSource;
	[Comment("拼圖編號",CommentType.Info)]
	public Text JsIndexTxt;
	[Comment("拼圖每片攻略度",CommentType.Info)]
	public Text JsRateTxt;
	[Comment("拼圖每片攻略度(灰階)",CommentType.Info)]
	public Text JsRateTxt2;
	[Comment("拼圖每片攻略度圖片(灰階)",CommentType.Info)]
	public GameObject JsRateObj;
	[Comment("主線/支線",CommentType.Info)]
	public Text JsTypeTxt;
	[Comment("拼圖名稱",CommentType.Info)]
	public Text JsNameTxt;
	[Comment("主線關顯示(全星達成關數/關數)",CommentType.Info)]
	public Text JsMainTxt;
	[Comment("小於等於兩個條件時啟用",CommentType.Info)]
	public GameObject Over2Mask;
	[Comment("拼圖鎖鏈",CommentType.Info)]
	public GameObject JsLock;
	[Comment("拼圖容器",CommentType.Info)]
	public GameObject JsContainer;
	[Comment("拼圖屬性底圖",CommentType.Info)]
	public Image AttributeBg;

    private int _seq;
    private int _jigsawId;
    private GameObject _container;

    public void SetJigsawData(int jigsawid, GameObject container)
    {
        _container = container;

        _jigsawId = jigsawid;
        _seq = JigsawData.Index;//拼圖編號

        // With no achievement (-1) the list shows one slot; otherwise one slot per lock condition
        // of that achievement.
        LayoutGroup.itemCount = JigsawData.AchieveId == -1 ? 1 : PBSettingsV3.Achievement[JigsawData.AchieveId].GetLockConditionNum;
		
		// Over2Mask is active when there are fewer than three slots, that is one or two
		// conditions.
		bool isOver2Condition = ( LayoutGroup.itemCount < 3 );
		Over2Mask.SetActive (isOver2Condition);

		JsIndexTxt.text = PBSettingsV3.String[ 1587 ].Msg.ExCombineString( _seq.ToString() );//39-No.XX
        bool isMain = JigsawData.Type == JigsawType.MAIN;
        
        // Main jigsaws show the map's MainRate and others its SubRate, both formatted through
        // string 1588.
        string rateStr = !isMain ? GetRateStr( PBSettingsV3.Map[ JigsawData.MapId ].SubRate.ToString() ) : GetRateStr( PBSettingsV3.Map[ JigsawData.MapId ].MainRate.ToString() );//100%
        JsRateTxt.text = rateStr.ToString();//100%
        JsRateTxt2.text = rateStr.ToString();//100%(灰)
		
		JsTypeTxt.text = ( !isMain ) ? PBSettingsV3.String[ 1565 ].Msg :
		    PBSettingsV3.String[ 1564 ].Msg;
		
		// TypeSource holds the main sprite at 0 and the other sprite at 1.
		int uiTypeIndex = isMain ? 0 : 1;
		UITyp.ExSetSprite( TypeSource[ uiTypeIndex ] ); //拼圖類別圖示

		JsNameTxt.text = JigsawData.Name;//拼圖名稱

        #region 設定主線關的關卡數

        SetStageNum();

        #endregion

		// Locked jigsaws show the gray rate and the chain and skip the picture.
		bool locked = PBDatas.JigsawData.IsLockedJigsaw( _jigsawId );

		JsRateObj.SetActive( locked );
		JsLock.SetActive( locked );//拼圖解鎖狀態圖示

		//拼圖圖片
		JsContainer.ExRemoveAllChildren();
		// The background is reset and hidden before the locked check, so a card refilled for a
		// locked jigsaw does not keep an earlier sprite.
		AttributeBg.sprite = null;
		AttributeBg.transform.gameObject.SetActive ( false );
		if( !locked )
		{
            // The attribute type set below is the first decimal digit of the jigsaw id; id 30512
            // gives type 3.
            AttributeBg.transform.gameObject.SetActive(true);
            //收集頁拼圖主題各屬性底圖、icon切換
			int type = System.Convert.ToInt16(jigsawid.ToString().Substring(0,1));
            //手機端一般化UI--比照已換成新版
            MainControl.Instance.SourceManager.AttributeJgBgIconSetting.Set(AttributeBg, type);

            CoroutineV2.Single( JigsawController.LoadJigsawPrefab( JsContainer, jigsawid, Engine.Datas.StorageType.WeakSave ) ).Start( null );
		}
	}

    /// <summary>
    /// 設定主線關的關卡數
    /// </summary>
    private void SetStageNum()
    {
        // Stays empty for any jigsaw whose foothold is not a main battle, leaving the text blank.
        string JsMainStr = string.Empty;//拼圖主線關卡數

        JigSawItemDB itemDB = PBDatas.JigsawData.GetSingleJigsawById(_jigsawId);

        int Clearnum = 0;
        int AllStageNum = 0;

        FootholdType type = FootholdType.Nil;
        // The cleared count is computed only when the player's record has foothold data; without a
        // record or its data, the total comes from the first foothold in the map table and the
        // cleared count stays 0.
        if (itemDB != null)
        {
            FootholdData footholdData = itemDB.FHData;
            if (footholdData.Data != null)
            {
                type = itemDB.FHData.Type;
                if (type == FootholdType.MainBattle)
                {
                    Clearnum = GetStarComplete(footholdData.Data);//根據存的值得星星數
                    AllStageNum = PBSettingsV3.FootholdBattle.List[footholdData.Id].Sub;//全部的關卡數
                }
            }
            else
            {
                type = PBSettingsV3.Map.Foothold[_jigsawId].GetType(1);
                AllStageNum = (type == FootholdType.MainBattle) ? PBSettingsV3.FootholdBattle.List[PBSettingsV3.Map.Foothold[_jigsawId].GetId(1)].Sub : 0;//全部的關卡數
            }
        }
        else
        {
            type = PBSettingsV3.Map.Foothold[_jigsawId].GetType(1);
            AllStageNum = (type == FootholdType.MainBattle) ? PBSettingsV3.FootholdBattle.List[PBSettingsV3.Map.Foothold[_jigsawId].GetId(1)].Sub : 0;//全部的關卡數
        }

        // Shown through string 1589 with the cleared and total counts, for example 4 and 6.
        if (type == FootholdType.MainBattle)
        {
            JsMainStr = PBSettingsV3.String[1589].Msg.ExCombineString(Clearnum, AllStageNum);
        }

        JsMainTxt.text = JsMainStr;
    }

    /// <summary>
    /// 取得整個關卡可達成的星星數(data格式 : 第1位)
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private int GetStarComplete(Json data)
    {
        int num = 0;
        if (data != null)
        {
            Json stars;
            // Counts stages whose whole flag array is set; data with no keys yields 0.
            foreach (string key in data.Keys)
            {
                //因data來自server restful後為json格式，故使用foreach
                stars = data[key][1];//取得第1位才是真正的三顆星星達成與否的flag
                if (Clear(stars))
                {
                    num++;
                }
            }
        }

        return num;
    }

    //確認是3顆星星是否已全達成
    private bool Clear(Json stars)
    {
        // A stage counts as cleared when every flag equals 1; [1,1,0] gives 2 of 3 and fails,
        // while an empty array passes since 0 >= 0.
        int ClearedNum = 0;
        foreach (KeyValuePair<string, Json> kvp in stars)
        {
            int num = (int)kvp.Value;
            if (num == 1)
            {
                ClearedNum++;
            }
        }

        if (ClearedNum >= stars.Count)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    string GetRateStr(string str)
    {
        // Same format for main and other jigsaws; only the rate value passed in differs.
        return PBSettingsV3.String[ 1588 ].Msg.ExCombineString( str );
    }

    /// <summary>
    /// setting設定的拼圖table詳細資料
    /// </summary>
    MapTable.JigsawTable.Row JigsawData { get { return PBSettingsV3.Map.Jigsaw[ _jigsawId ]; } }

    /// <summary>
    /// 讀取下面ItemBox資料使用，使用拼圖idstring，讀取row設定檔，在UI端呈現於預覽
    /// 依照ItemBox的資料和資料量，呈現於123三個空格的位置
    /// </summary>
    public void SetItemBox( int index, GameObject  go )
    {
        // index is the slot number from the inner list and selects which achievement condition the
        // slot shows.
        go.GetComponent<JigsawCollectionUnlock>().SetUnlockData( _jigsawId, index, JigsawData.AchieveId );
    }

    /// <summary>
    /// 從拼圖相簿介面 - 開啟單頁拼圖介面
    /// </summary>
    /// 相簿頁面需要刷新，傳入destroy後
    public void GoToJigsaw()
    {
		// _container is the JigsawCollectionPanel's object, so the whole collection closes, not
		// only this card.
		Destroy (_container);
        JigsawController.OpenJigsawMap(JigsawData.MapId, _seq, SID.MainMenuController);
    }
}
