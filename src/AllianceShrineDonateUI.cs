/*
 * Lists the player's cards that can be donated to the alliance shrine, lets the user pick some,
 * shows the total donation value and sends the donation to the server. updateUI builds
 * _playerLists from the hero list. BasicFilter orders the cards, a loop keeps the ones that
 * qualify, and SortCardMethod sorts them again; the scroll view then asks SetCardBox to bind each
 * row. Clicking a card toggles its id in _selectPlayerIDList, and updateDonateInfo recomputes the
 * value with getDonateNum. OnClickDonate may ask for a once-a-day confirmation before GoDonate
 * sends RID462Request; on success the donated cards are removed locally and the list is rebuilt.
 */
using Assets.Common.Scripts.Net.Request;
using Common.Data;
using Common.Players;
using HeavyDutyInspector;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;
using Enums = Assets.Alliance.Scripts.Enums;
using Settings = Common.Settings;

/// <summary>
/// Alliance shrine donate user interface.
/// </summary>
public class AllianceShrineDonateUI : MonoBehaviour
{
    [Comment("選單物件", CommentType.Info)]
    public ScrollRectV2_Resource LayoutGroup;

    [Comment("捐獻值", CommentType.Info)]
    public Text DonateTxt;

    [Comment("Token", CommentType.Info)]
    public Text TokenTxt;

    [Comment("捐獻張數", CommentType.Info)]
    public Text DonateIndexTxt;

    [Comment("捐獻按鈕", CommentType.Info)]
    public ButtonEx2 DonateBtn;

    [Comment("未強化", CommentType.Info)]
    public Toggle IsEnhanceToggle;

    [Comment("篩選Title", CommentType.Info)]
    public Text SelectTitle;

    /// <summary>
    /// Ids of the cards on screen, in display order; SetCardBox reads it by scroll row index.
    /// </summary>
    private System.Collections.Generic.List<string> _playerLists = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Ids the user has picked; updateUI rebuilds do not touch it, and it is cleared only after a
    /// successful donation.
    /// </summary>
    private System.Collections.Generic.List<string> _selectPlayerIDList;
    /// <summary>
    /// Sum of getDonateNum over the selection, kept so GoDonate can add the same figure to
    /// TotalDonate.
    /// </summary>
    private int _donateNum;

    /// <summary>
    /// Adds the object.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="parent">Parent.</param>
    public static GameObject addObject(GameObject parent)
    {
        // Returns null without adding anything when the prefab cannot be loaded; otherwise the
        // component is taken from the new root and init runs before it is returned.
        var prefab = Resources.Load("Alliance/Prefab/AllianceShrineDonateUI", typeof(GameObject)) as GameObject;

        if (prefab == null)
        {
            return null;
        }

        var root = parent.ExAddChild(prefab);

        var ui = root.transform.GetComponent<AllianceShrineDonateUI>();

        ui.init();

        return root;
    }

    /// <summary>
    /// Shrine state shared with the main and exchange pages, so the toggle and sort choices carry
    /// over between page switches.
    /// </summary>
    AllianceShrineData UIData { get { return Assets.Alliance.Scripts.AllianceConfig.ThisUIData.ShrineData; } }

    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
        // New lists here drop any selection left over from an earlier use of the component.
        _selectPlayerIDList = new System.Collections.Generic.List<string>();
        _playerLists = new System.Collections.Generic.List<string>();
        IsEnhanceToggle.isOn = UIData.IsEnhance;
        updateUI();
    }

    /// <summary>
    /// 更新畫面
    /// </summary>
    private void updateUI()
    {
        _playerLists.Clear();

        if (SelectTitle != null)
            SelectTitle.text = SortCardMethod.GetTitle(UIData.SortData.Type);

        var temp = BasicFilter(PBDatas.PlayerData.GetHeroListWithGodBeast);

        PlayerDB tempPlayer;
        bool isEnhance = false;

        foreach (var data in temp)
        {
            tempPlayer = PBDatas.PlayerData.GetPlayerByPlayerId(data);
            // A card counts as enhanced only while the IsEnhance option is on; with the option
            // off, every card passes this test.
            isEnhance = UIData.IsEnhance ? CheckEnhancePlayer(data) : false;
            // Keeps cards with Star of three or more for which IsInBothTeam is false and which
            // were not marked enhanced above.
            if (tempPlayer.Star >= 3 && !PBDatas.PlayerData.IsInBothTeam(data) && !isEnhance)
                _playerLists.Add(data);
        }

        //排序
        _playerLists = SortCardMethod.GetStarList(_playerLists, UIData.SortData);

        // Setting itemCount makes the scroll view call SetCardBox for the visible rows; the scroll
        // back to row 0 is skipped when the list is empty.
        LayoutGroup.itemCount = _playerLists.Count;

        if (LayoutGroup.itemCount > 0)
            LayoutGroup.ScrollToItem(0);

        // Totals are recomputed from the selection, which the rebuild above leaves as it was.
        updateDonateInfo();
    }

    /// <summary>
    /// Looks up each id's PlayerDB and returns the ids ordered ascending by Kind, Star, Born,
    /// Level, Attribute and Sep, then by Name descending, then Break ascending. This order is the
    /// input to the filter loop in updateUI and is sorted again after it.
    /// </summary>
    private System.Collections.Generic.List<string> BasicFilter(System.Collections.Generic.List<string> lists)
    {
        var listCard = new System.Collections.Generic.List<PlayerDB>();

        for (int i = 0; i < lists.Count; i++)
        {
            listCard.Add(PBDatas.PlayerData.GetPlayerByPlayerId(lists[i]));
        }

        System.Collections.Generic.List<string> newList = new System.Collections.Generic.List<string>();

        newList = (from PlayerDB in listCard
                   orderby PlayerDB.Kind, //階級
                   PlayerDB.Star, //星級
                   PlayerDB.Born, //轉生次數
                   PlayerDB.Level, //等級
                   PlayerDB.Attribute, //屬性
                   PlayerDB.Sep, //族類
                   PlayerDB.Name descending, //名字
                   PlayerDB.Break //突破次數
                   select PlayerDB.PlayerId).ToList(); //玩家DB ID

        return newList;
    }

    public void OnClickFilter()
    {
        // Opens the classify dialog on the shared sort data, with updateUI as the callback so the
        // list is rebuilt under the new sort.
        PlayerClassifyUI.Show(UIData.SortData, updateUI, SortMsgType.STAR);
    }

    /// <summary>
    /// 是否通靈或等級不為1
    /// 回傳true表示通靈或等級不為1
    /// </summary>
    private bool CheckEnhancePlayer(string pid)
    {
        // True for every card except one with Born 1 and Level 1; for example, Born 1 with Level 5
        // counts as enhanced, while Born 1 with Level 1 does not.
        var player = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
        if (player.Born == 1 && player.Level == 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 顯示執行轉生toggle
    /// </summary>
    private void showIsEnhance()
    {
        IsEnhanceToggle.isOn = UIData.IsEnhance;
        updateUI();
    }

    /// <summary>
    /// On Toggle status
    /// </summary>
    public void OnToggle(bool status)
    {
        // The option is stored in shared data before the rebuild because updateUI reads it from
        // there.
        UIData.IsEnhance = status;
        showIsEnhance();
    }

    /// <summary>
    /// On Click Exchange Page
    /// </summary>
    public void OnClickExchange()
    {
        AllianceShrineUI.GoToTarget(Enums.ShrineUIType.EXCHANGE);
    }

    /// <summary>
    /// 設置card box
    /// </summary>
    public void SetCardBox(int index, GameObject go)
    {
        if (_playerLists.Count > 0)
        {
            // The selection state comes from the id list because the scroll view reuses row
            // objects, which hold no state of their own.
            var pid = _playerLists[index];
            var isSelect = _selectPlayerIDList.Contains(pid);
            go.GetComponent<BoxSmallCard>().SetBoxData(pid, clickBoxCard, false, isSelect);
        }
    }

    /// <summary>
    /// Box Callback
    /// </summary>
    private void clickBoxCard(object[] param)
    {
        // param carries the card id at index 0 and the clicked BoxSmallCard at index 1.
        string pid = (string)param[0];
        var mBox = (BoxSmallCard)param[1];

        // The box's state before it is flipped decides whether the id is removed or added, so the
        // list and the box stay in step.
        if (mBox.IsSelect)
        {
            _selectPlayerIDList.Remove(pid);
        }
        else
        {
            _selectPlayerIDList.Add(pid);
        }

        mBox.SetSelect(!mBox.IsSelect);

        updateDonateInfo();
    }

    /// <summary>
    /// 更新捐獻信息
    /// </summary>
    private void updateDonateInfo()
    {
        //算出捐獻數量
        _donateNum = 0;
        PlayerDB player;
        int temp = 0;
        int donateCardNum = 0;

        // Each selected card adds its value and one to the card count; an empty selection gives 0
        // and disables the donate button.
        foreach (var pid in _selectPlayerIDList)
        {
            player = PBDatas.PlayerData.GetPlayerByPlayerId(pid);
            temp = getDonateNum(player);
            _donateNum += temp;
            donateCardNum++;
        }

        // The donation label and the token label show the same total.
        DonateTxt.text = TokenTxt.text = _donateNum.ToString();
        DonateIndexTxt.text = Settings.PBSettingsV3.League.String[312].Msg.ExCombineString(donateCardNum.ToString());
        DonateBtn.interactable = _donateNum > 0;
    }

    /// <summary>
    /// The result is the star base times (1 + bonus); the base is League Fixed entry Star + 110,
    /// and the bonus adds one Fixed entry from 2610 onward for each Born beyond the first. Example:
    /// with Born 3, entries 2610 and 2611 are added; if they hold 1 and 2 and the base is 10, the
    /// result is 10 × 4 = 40. With Born 1 or less the loop does not run and the result is the base
    /// alone.
    /// </summary>
    private int getDonateNum(PlayerDB player)
    {
        //通靈次數
        var born = player.Born;

        //星級捐獻值
        var star = Settings.PBSettingsV3.League.Fixed[player.Star + 110].Value;

        //每次通靈extra加成
        var enhanceValue = 0;

        for (int i = 0; i < born - 1; i++)
        {
            enhanceValue += (int)Settings.PBSettingsV3.Fixed[2610 + i].Value;
        }

        return star * (1 + enhanceValue);
    }

    /// <summary>
    /// On Click Donate
    /// </summary>
    public void OnClickDonate()
    {
        // The confirmation text and the daily-skip key depend on whether any picked card is
        // enhanced; if the skip for today is already set, the donation starts at once.
        if (SelectListHasEnhance)
        {
            //檢查強化卡是否可點選 
            if (!PBDatas.LoginData.IsSkipByStrForEachDay(PBDatas.LoginData.GetConfirmKeyByMethod(CheckConfirmMethod.DonateWithEnhance)))
            {
                //跳check next day
                Engine.Message.MessageManager.AddMessage(
                    gameObject,
                    new MessageCheckConfirmData(CheckConfirmType.OneDay,
                        CheckConfirmMethod.DonateWithEnhance, Settings.PBSettingsV3.League.String[314].Msg,
                        YesToDonate, null)
                );
            }
            else
            {
                YesToDonate();
            }
        }
        else
        {
            //檢查一般卡是否可點選 
            if (!PBDatas.LoginData.IsSkipByStrForEachDay(PBDatas.LoginData.GetConfirmKeyByMethod(CheckConfirmMethod.Donate)))
            {
                //跳check next day
                Engine.Message.MessageManager.AddMessage(
                    gameObject,
                    new MessageCheckConfirmData(CheckConfirmType.OneDay,
                        CheckConfirmMethod.Donate, Settings.PBSettingsV3.League.String[313].Msg,
                        YesToDonate, null)
                );
            }
            else
            {
                YesToDonate();
            }
        }
    }

    /// <summary>
    /// 所選清單是否有強化卡
    /// </summary>
    private bool SelectListHasEnhance
    {
        // Returns true as soon as one selected card passes CheckEnhancePlayer, and false for an
        // empty selection.
        get
        {
            foreach (var pid in _selectPlayerIDList)
            {
                if (CheckEnhancePlayer(pid))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 點了確認後執行
    /// </summary>
    private void YesToDonate(object[] param = null)
    {
        // The optional object[] parameter lets this method serve as the confirm dialog's callback;
        // the parameter itself is not read.
        CoroutineV2.Single(GoDonate()).Start(this);
    }

    private System.Collections.IEnumerator GoDonate()
    {
        DebugEx.Log("SendRID 462 : 神殿捐獻");
        // The request is built from the selected id list itself.
        var req = new RID462Request(_selectPlayerIDList);
        yield return Engine.Net.NetManager.Send(req);

        // If IsResultCorrect fails, this method shows nothing.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                var data = req.Result;
                //Resoure Add
                Common.Resource.PBResource.ExAddResourceItemsFromServer(data["get"], true);
                // TotalDonate grows by the total computed on the client, not by a value read from
                // the reply.
                UIData.TotalDonate += _donateNum;

                // Cards are removed locally before the selection is cleared; updateUI then
                // rebuilds the list, and its updateDonateInfo call resets the totals to zero.
                _selectPlayerIDList.ForEach(x => PBDatas.PlayerData.RemovePlayer(x));
                _selectPlayerIDList.Clear();

                updateUI();
            }
            else
            {
                // Status 11, 12 and 13 map to League strings 185, 186 and 187; any other status
                // shows string 152.
                var error = 152;
                switch (req.Status)
                {
                    case 11:
                        error = 185;
                        break;
                    case 12:
                        error = 186;
                        break;
                    case 13:
                        error = 187;
                        break;
                }
                CommonMessage.createOkUI(Settings.PBSettingsV3.League.String[error].Msg, null, string.Empty, string.Empty);
            }
        }
    }
}
