/*
 * Shows one buff foothold's bonus, lets the player preview the next level, and upgrades it through
 * a server request. AfterInit sets the global or regional label and background and the buff icon,
 * then calls updateInfo and UpdateResource in that order. ShowText, inside updateInfo, stores
 * _buffLevel, which ShowHint, UpdateResource, OnClickNext and OnUpgradeBuilding all compare
 * against LevelMax. _showNext switches the text between the current level and a preview of the
 * next one. A successful upgrade applies the server's gains and payments, re-reads the buff,
 * redraws and plays a level-up effect. Disabling the panel while online dispatches an FH_BUFF
 * event with the jigsaw id.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings.TablesV3;
using Common.UI;
using Engine.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.MaterialItem;
using static Common.Data.PBDatas;

public class FootholdBuffPanel : FootholdUIBase
{
    [HeavyDutyInspector.Comment("全域/區域", HeavyDutyInspector.CommentType.Info)]
    public Text AreaTxt;

    [HeavyDutyInspector.Comment("全域/區域底圖", HeavyDutyInspector.CommentType.Info)]
    public Image AreaImg;

    [HeavyDutyInspector.Comment("顯示狀態", HeavyDutyInspector.CommentType.Info)]
    public Text HintTxt;

    [HeavyDutyInspector.Comment("下一等級按鈕", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ButtonEx2 NextLevelBtn;

    [HeavyDutyInspector.Comment("上一等級按鈕", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.ButtonEx2 LastLevelBtn;

    [HeavyDutyInspector.Comment("Buff 文字", HeavyDutyInspector.CommentType.Info)]
    public Text BuffTxt;

    [HeavyDutyInspector.Comment("屬性 (0官廳類,1能力,2打寶率,3銀幣獲取)", HeavyDutyInspector.CommentType.Info)]
    public Image UIBuff;

    [HeavyDutyInspector.Comment("儲存升級消耗素材的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject ItemContainer;

    [HeavyDutyInspector.Comment("升級特效容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpgradeContainer;

    [HeavyDutyInspector.Comment("升級特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject UpgradeEffect;

    [HeavyDutyInspector.Comment("等級最高", HeavyDutyInspector.CommentType.Info)]
    public GameObject MaxMask;

    [HeavyDutyInspector.Comment("升級按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button UpgradeBtn;

    [HeavyDutyInspector.Comment("通用進階資源Prefab", HeavyDutyInspector.CommentType.Info)]
    public GameObject CommonItemObj;

    //顯示升級或下一等級
    private bool _showBtn;
    private bool _showNext;
    private int _buffLevel;
    private int _buffNum;
    private BuffItemDB _buff;

    public static GameObject addObject(GameObject parent, FootholdData data)
    {
        GameObject load = Resources.Load("Jigsaw/Prefab/foothold/FootholdBuffPanel") as GameObject;
        GameObject go = parent.ExAddChild(load);
        go.transform.GetComponent<FootholdBuffPanel>().init(data);
        return go;
    }

    protected override bool CheckUpdate
    {
        get { return false; }
    }

    protected override void AfterInit()
    {
        int showArea = BuffData.RegionType == BuffRegionType.Global ? 1566 : 1567;
        AreaTxt.text = Common.Settings.PBSettingsV3.String[showArea].Msg;

        JigsawController.Instance.SourceManager.RegionBgSetting.Set(AreaImg, BuffData.RegionType);

        // True unless the buff has only one level.
        _showBtn = BuffData.LevelMax == 1 ? false : true;
        _showNext = false;
        ShowIcon();
        updateInfo();
        UpdateResource();
    }

    private void updateInfo()
    {
        ShowText();
        ShowHint();
    }

    public BuffItemDB BuffData
    {
        get
        {
            // Cached after the first lookup; RequestUpgrading replaces it after a successful
            // upgrade so the new level and number are read.
            if (_buff == null)
            {
                _buff = Common.Data.PBDatas.BuffData.GetBuffById(_info.Id);
            }
            return _buff;
        }
    }

    private void ShowText()
    {
        _buffLevel = BuffData.Level;
        _buffNum = BuffData.Number;
        int showLevel = _buffLevel;

        if (_showNext)
        {
            showLevel += 1;
            // _buffNum is reset from BuffData.Number on every call, so previews never add up.
            // Example: level 3 with Number 20 and a LevelDiff of 5 shows Lv.4 with 25, while
            // _buffLevel stays 3.
            _buffNum += Common.Settings.PBSettingsV3.FootholdGeneral.Buff[_info.Id].LevelDiff;
        }

        // The level buttons' interactable state is set only below max level; at max,
        // UpdateResource hides them instead.
        if (_buffLevel < BuffData.LevelMax)
        {
            NextLevelBtn.interactable = _showNext;
            LastLevelBtn.interactable = !_showNext;
        }

        string showNum = Common.Settings.PBSettingsV3.FootholdGeneral.Buff[_info.Id].Show.ExCombineString(_buffNum.ToString());
        string txtMassage = Common.Settings.PBSettingsV3.String[1582].Msg.ExCombineString(showLevel.ToString(), showNum);

        BuffTxt.text = txtMassage;
    }

    private void ShowIcon()
    {
        MainControl.Instance.SourceManager.BuffIconSetting.Set(UIBuff, BuffData.BuffType);
    }

    private void ShowHint()
    {
        int showLevel = _buffLevel;
        if (_showNext)
        {
            showLevel += 1;
        }

        int showNext = !_showNext ? 1580 : 1581;
        HintTxt.text = "能力加成<color=#e63232>Lv." + showLevel + Common.Settings.PBSettingsV3.String[showNext].Msg + "</color>";
    }

    public void OnClickNext()
    {
        // Toggling is blocked at max level because there is no next level to preview.
        if (_buffLevel >= BuffData.LevelMax) return;

        _showNext = !_showNext;
        updateInfo();
    }

    private void UpdateResource()
    {
        ItemContainer.ExRemoveAllChildren();
        // At max level the panel shows the mask, disables upgrading and hides both level buttons,
        // with no cost list.
        if (_buffLevel >= BuffData.LevelMax)
        {
            UpgradeBtn.interactable = false;
            MaxMask.SetActive(true);
            NextLevelBtn.gameObject.SetActive(false);
            LastLevelBtn.gameObject.SetActive(false);
            return;
        }

        FootholdBuffTable table = Common.Settings.PBSettingsV3.FootholdBuff;
        int buildingID = 0;
        // Finds the building row whose BuffId matches; its Id picks the cost table. This reads
        // _buff directly, which BuffData has already filled by this point in AfterInit and
        // RequestUpgrading.
        foreach (FootholdBuffTable.Row item in table)
        {
            if (item.BuffId == _buff.Id)
            {
                buildingID = item.Id;
                break;
            }
        }

        // An id of 0 means no row matched, so upgrading stays disabled.
        if (buildingID == 0)
        {
            DebugEx.LogError("ERROR  查無Buff對應的據點ID:", _buff.Id);
            UpgradeBtn.interactable = false;
            return;
        }

        // Costs are for the next level, _buffLevel + 1, and upgrading is enabled only if every
        // listed item reports it is enough.
        List<IResourceItem> resList = Common.Resource.PBResource.GetCostItemsFromBuilding(buildingID, _buffLevel + 1);
        bool enougth = true;
        foreach (IResourceItem item in resList)
        {
            GameObject iObj = ItemContainer.ExAddChild(CommonItemObj);
            CommonItemEx common = iObj.GetComponent<CommonItemEx>();
            common.Initial(item);

            if (!common.Enought) enougth = false;
        }

        UpgradeBtn.interactable = enougth;
        MaxMask.SetActive(false);
    }

    public void OnUpgradeBuilding()
    {
        if (_buffLevel >= BuffData.LevelMax) return;
        CoroutineV2.StartCoroutine(RequestUpgrading());
    }

    private IEnumerator RequestUpgrading()
    {
        // When offline the coroutine ends at once and nothing changes.
        if (!NetManager.IsConnectToServer()) yield break;
        RID93Request req = new RID93Request(_info.JigsawId);
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // Both the gained and the paid items from the result are applied to local
                // resources.
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);

                _buff = Common.Data.PBDatas.BuffData.GetBuffById(_info.Id);
                _showNext = false;
                updateInfo();
                UpdateResource();
                GameObject effect = UpgradeContainer.ExAddChild(UpgradeEffect);
                // By now ShowText has stored the upgraded level, so the effect shows the new
                // level.
                effect.GetComponentInChildren<Text>().text = "Lv." + _buffLevel.ToString();
                yield return new WaitForSeconds(1.3f);
                // The effect may already be gone if it was destroyed during the wait.
                if (effect) Destroy(effect);
            }
            else
            {
                // Only statuses 11, 12 and 13 show a message; any other non-zero status shows
                // nothing.
                if (req.Status == 11)
                {
                    CommonMessage.createOkUI("無此buff據點");
                }
                if (req.Status == 12)
                {
                    CommonMessage.createOkUI("已達最大等級");
                }
                if (req.Status == 13)
                {
                    CommonMessage.createOkUI("資源不足");
                }
            }
        }
    }

    private void OnDisable()
    {
        // When offline, no event is dispatched.
        if (!NetManager.IsConnectToServer()) return;

        JigsawController.JgUIData.JigsawEvent.DispatchCallback(JigsawDataType.FH_BUFF, _info.JigsawId);
    }
}
