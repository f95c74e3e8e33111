/*
 * Shows a popup that combines a hero's chips, topped up with common chips of the hero's star if
 * needed, into the hero card. Create instantiates the prefab on the current canvas and then calls
 * Show. Show fills the labels, picks a puzzle layout from the required chip count, and sets the
 * starting split between hero chips (HeroUseAmount) and common chips (ComUseAmount). AddChip and
 * DeChip shift that split one chip at a time, and UpdateAmount redraws the counts and button
 * states after each change. OnEnter sends the split through ExchangeCardData; on success the panel
 * refreshes, plays the completion animation for cards of three stars or more, and invokes the
 * caller's callback.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Common.UI;

public class HeroExchange : MonoBehaviour
{
    /// <summary>
    /// Joined with an entry of AnimationNameStars to form the animator state name.
    /// </summary>
    private const string AnimationMainName = "PuzzleAnimation";

    [Comment("按鈕文字", CommentType.Info)]
    public Text ExchangeTxt;
    [Comment("拼圖種類文字4x4", CommentType.Info)]
    public Text TitileNumTxt;
    [Comment("拼圖標題", CommentType.Info)]
    public Text TitleTxt;
    [Comment("轉生文字", CommentType.Info)]
    public Text BornTxt;
    [Comment("等級", CommentType.Info)]
    public Text LVTxt;
    [Comment("NAME", CommentType.Info)]
    public Text NAMETxt;
    [Comment("屬性", CommentType.Info)]
    public Image attributeImg;
    [Comment("職業", CommentType.Info)]
    public Image SepImg;
    [Comment("星等", CommentType.Info)]
    public Image StarImg;

    [Comment("英雄碎片容器", CommentType.Info)]
    public GameObject HeroChipContainer;
    [Comment("碎片IMG", CommentType.Info)]
    public RawImage ComChipImg;
    [Comment("碎片容器", CommentType.Info)]
    public GameObject ComChipContainer;

    [Comment("英雄碎片文字", CommentType.Info)]
    public Text HeroNumTxt;
    [Comment("碎片文字", CommentType.Info)]
    public Text ComNumTxt;
    [Comment("英雄持有碎片文字", CommentType.Info)]
    public Text HoldHeroNumTxt;
    [Comment("碎片持有文字", CommentType.Info)]
    public Text HoldComNumTxt;
    [Comment("0 = ReduceBtn 1 = add", CommentType.Info)]
    public Button[] DeAddBtn;

    [Comment("Hero Img", CommentType.Info)]
    public RawImage PlayerImg;
    [Comment("拼圖系列44x54x55x56x66", CommentType.Info)]
    public GameObject[] PuzzleStyle;
    [Comment("特效系列44x54x55x56x66", CommentType.Info)]
    public GameObject[] EffectStyle;
    [Comment("特效控制", CommentType.Info)]
    public Animator PuzzleAnimator;
    [Comment("拼圖完成特效 0.拼圖完成 1.閃光", CommentType.Info)]
    public GameObject[] FinishEffect;

    [Comment("組合BTN", CommentType.Info)]
    public Button EnterBtn;

    [Comment("共用碎片上限文字", CommentType.Info)]
    public Text CommonNumMaxTxt;

    /// <summary>
    /// Stored by Show and invoked by ExchangeCardData after a successful exchange; OnClose does not
    /// call it.
    /// </summary>
    private Action CallBackByCLosing;

    /// <summary>
    /// Indexed by GetPuzzleEffectIndexByNeeding, so the order must follow its thresholds: index 0
    /// for fewer than 20 chips, up to index 4 for 36 or more. The same index selects entries of
    /// PuzzleStyle and EffectStyle.
    /// </summary>
    private readonly string[] AnimationNameStars = new[] {
        "4x4",
        "5x4",
        "5x5",
        "5x6",
        "6x6"
    };

    private int PressTime { get; set; }

    /// <summary> Wiki02 </summary>
    public static void Create(ExChangeStruct collectStruct, Action call = null)
    {
        // The add is asynchronous, so Show runs only inside the callback, once the instance
        // exists.
        var tmpRes = Resources.Load("HeroExchange/Prefab/HeroExchangePanel", typeof(GameObject)) as GameObject;
        MainControl.NowCanvas.gameObject.ExAddChildAsync(tmpRes, (go) =>
        {
            var comp = go.transform.GetComponent<HeroExchange>();
            comp.Show(collectStruct, call);
        });
    }

    /// <summary> Wiki02 </summary>
    public void Show(ExChangeStruct collectStruct, Action call = null)
    {
        // Example: a HeroChipMax of 25 gives index 2, so the title reads string 4313 and the 5x5
        // layout is shown.
        var indexEffect = GetPuzzleEffectIndexByNeeding(collectStruct.Player.HeroChipMax);
        CollectStruct = collectStruct;
        CallBackByCLosing = call;
        ExchangeTxt.text = Common.Settings.PBSettingsV3.String[4325].Msg.ExCombineString(collectStruct.Player.HeroChipMax);
        CommonNumMaxTxt.text = Common.Settings.PBSettingsV3.String[4324].Msg.ExCombineString(collectStruct.CommonChipBeUseLimit);
        TitileNumTxt.text = Common.Settings.PBSettingsV3.String[4311 + indexEffect].Msg;
        TitleTxt.text = Common.Settings.PBSettingsV3.String[4305].Msg;
        BornTxt.text = Common.Settings.PBSettingsV3.String[1112].Msg.ExCombineString(collectStruct.Player.Born);
        LVTxt.text = Common.Settings.PBSettingsV3.String[4307].Msg.ExCombineString(collectStruct.Player.Level);
        NAMETxt.text = collectStruct.Player.Name;
        HoldHeroNumTxt.text = Common.Settings.PBSettingsV3.String[4306].Msg.ExCombineString(collectStruct.OwnHeroChip.ToString());
        HoldComNumTxt.text = Common.Settings.PBSettingsV3.String[4306].Msg.ExCombineString(collectStruct.OwnCommonChipByStar.ToString());

        // 如有足夠碎片所讀取的表不同
        if (collectStruct.OwnHeroChip >= collectStruct.Player.HeroChipMax) {
            // There are enough hero chips on their own, so exactly HeroChipMax of them are used
            // and no common chips. For example, owning 30 with a max of 25 uses 25 and 0.
            HeroUseAmount = collectStruct.Player.HeroChipMax;
            ComUseAmount = 0;
        }  // 如有需要加入共用碎片
        else if (CollectStruct.Combination) {
            // Combinable but short: every owned hero chip is used and common chips fill the gap.
            // For example, a max of 25 with 20 owned gives 20 hero and 5 common.
            HeroUseAmount = collectStruct.OwnHeroChip;
            ComUseAmount = collectStruct.Player.HeroChipMax - collectStruct.OwnHeroChip;
        } // 如無則需要描述英雄碎片量
        else {
            HeroUseAmount = collectStruct.OwnHeroChip <= 0 ? 0 : collectStruct.OwnHeroChip;
        }
        // Must run after the split is chosen, because it derives the button states and labels from
        // it.
        UpdateAmount();

        PuzzleStyle.ForEach(c => c.SetActive(false));
        PuzzleStyle[indexEffect].SetActive(true);
        EffectStyle.ForEach(c => c.SetActive(false));


        // 基本資料
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(attributeImg, collectStruct.Player.Attribute);
        MainControl.Instance.SourceManager.SepIconSetting.Set(SepImg, collectStruct.Player.Sep);
        MainControl.Instance.SourceManager.StarIconSetting.Set(StarImg, collectStruct.Player.Star);
        collectStruct.Player.AddCardImage(PlayerImageSize.Big, PlayerImg);

        // 碎片
        var cardChip = Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.HERO_CHIP, 0, collectStruct.Player.CardId);
        // The hero-chip icon hides its own count badge, because the counts are shown in HeroNumTxt
        // and HoldHeroNumTxt.
        HeroChipContainer.ExRemoveAllChildren();
        var heroChipObj = cardChip.AddIconObj(HeroChipContainer);
        heroChipObj.GetComponentInChildren<HeroChipIcon>().UINumObj.SetActive(false);

        // 共用碎片
        var comChip = Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.COMMON_CHIP, 0, collectStruct.Player.Star);
        // The common chip is looked up by the hero's star, so a four-star hero draws on four-star
        // common chips.
        ComChipContainer.ExRemoveAllChildren();
        var comObj = comChip.AddIconObj(ComChipContainer);

        // The icon object is built only so its texture can be copied into ComChipImg; the
        // container is emptied again afterwards.
        var comIcon = comObj.GetComponentInChildren<CommonChipIcon>();
        ComChipImg.texture = comIcon.UIImage.texture;


        ComChipContainer.ExRemoveAllChildren();

        // Hiding the finish effects here also resets them when ExchangeCardData reruns Show after
        // an exchange.
        FinishEffect.ForEach(x => x.SetActive(false));
    }
    public void OnClickComChipTip()
    {
        // Ignores a click that arrives before Show has stored the struct.
        if (CollectStruct == null) {
            return;
        }
        var comChip = Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.COMMON_CHIP, 0, CollectStruct.Player.Star);
        TipManager.ShowTip(Tip.TipID.ItemTip, comChip.ResourceName, new Vector2(140, -253));
    }
    private ExChangeStruct CollectStruct { get; set; }
    private int HeroUseAmount { get; set; }
    private int ComUseAmount { get; set; }
    private int TotalUseAmount { get; set; }

    public void OnEnter()
    {
        CoroutineV2.StartCoroutine(ExchangeCardData());
    }
    /// <summary>
    /// Refreshes both adjust buttons, the confirm button and the count labels from the current
    /// split.
    /// </summary>
    private void UpdateAmount()
    {
        // 允許兌換條件
        if (IsJustEnough) {
            DeAddBtn.ForEach(c => c.interactable = false);
        }
        else {
            // Reduce stays usable only while some common chips are in use and the owned hero chips
            // exceed those assigned. This matches the guard in DeChip.
            DeAddBtn[0].interactable = ComUseAmount > 0 && CollectStruct.OwnHeroChip > HeroUseAmount;
            DeAddBtn[1].interactable = CanAdd;
        }
        int demonHeroChip = CollectStruct.OwnHeroChip;
        // Confirm unlocks once hero plus common chips reach HeroChipMax, for example 20 + 5
        // against 25.
        EnterBtn.interactable = ComUseAmount + HeroUseAmount >= CollectStruct.Player.HeroChipMax;

        // Below BaseHeroChipNedded, the hero count is wrapped in string 4319; otherwise the plain
        // number is shown.
        HeroNumTxt.text = demonHeroChip >= CollectStruct.BaseHeroChipNedded ? HeroUseAmount.ToString() : Common.Settings.PBSettingsV3.String[4319].Msg.ExCombineString(HeroUseAmount.ToString());
        ComNumTxt.text = ComUseAmount.ToString();
        HoldHeroNumTxt.text = Common.Settings.PBSettingsV3.String[4306].Msg.ExCombineString(CollectStruct.OwnHeroChip.ToString());
        HoldComNumTxt.text = Common.Settings.PBSettingsV3.String[4306].Msg.ExCombineString(CollectStruct.OwnCommonChipByStar.ToString());
    }
    /// <summary>
    /// Adding a common chip is allowed only when all of these hold: fewer are in use than
    /// Player.CommonChipMax, fewer are in use than are owned for that star, the hero chips in use
    /// stay above BaseHeroChipNedded, and IsJustEnough is false.
    /// </summary>
    private bool CanAdd
    {
        get
        {
            if (ComUseAmount >= CollectStruct.Player.CommonChipMax || ComUseAmount >= CollectStruct.OwnCommonChipByStar) {
                return false;
            }
            if (HeroUseAmount <= CollectStruct.BaseHeroChipNedded || IsJustEnough) {
                return false;
            }
            return true;
        }
    }
    public void AddChip()
    {
        if (!CanAdd) {
            return;
        }
        Common.Audio.PBAudio.Play(AudioID.InCrease);
        ComUseAmount += 1;
        // In Combination mode, each common chip added replaces one hero chip, so the total stays
        // constant. Otherwise the hero count is reset to everything owned.
        if (CollectStruct.Combination) {
            HeroUseAmount -= 1;
        }
        else {
            UpdateHeroUseAmount();
        }
        UpdateAmount();
    }

    public void DeChip()
    {
        // Same test that enables the reduce button, plus IsJustEnough, so a click with nothing to
        // return does nothing.
        if (ComUseAmount == 0 || IsJustEnough || CollectStruct.OwnHeroChip <= HeroUseAmount) {
            return;
        }
        Common.Audio.PBAudio.Play(AudioID.InCrease);
        ComUseAmount -= 1;
        if (CollectStruct.Combination) {
            HeroUseAmount += 1;
        }
        else {
            UpdateHeroUseAmount();
        }
        UpdateAmount();
    }
    /// <summary>
    /// True when the owned hero chips exactly equal BaseHeroChipNedded, and false when more are
    /// owned and the struct is combinable. Locks both adjust buttons and blocks AddChip and DeChip.
    /// </summary>
    private bool IsJustEnough
    {
        get
        {
            // 數量只夠組合用
            if (CollectStruct.OwnHeroChip == CollectStruct.BaseHeroChipNedded) {
                return true;
            }
            // 數量超過組合所需
            if (CollectStruct.OwnHeroChip > CollectStruct.BaseHeroChipNedded && CollectStruct.Combination) {
                return false;
            }
            // 數量超過組合所需,非組合用
            return CollectStruct.OwnHeroChip >= CollectStruct.BaseHeroChipNedded || true;
        }
    }
    private void UpdateHeroUseAmount()
    {
        HeroUseAmount = CollectStruct.OwnHeroChip <= 0 ? 0 : CollectStruct.OwnHeroChip;
    }
    public void OnClose()
    {
        Destroy(gameObject);
    }

    /// <summary> SendRID147 : 收集冊開始要求 兌換卡片資料 </summary>
    public IEnumerator ExchangeCardData()
    {
        if (CollectStruct == null) {
            yield break;
        }
        DebugEx.Log("SendRID147 : 收集冊開始要求 兌換卡片資料");
        // Only the card id and the common chip count are sent; the hero chip share is not part of
        // the request.
        var req = new RID147Request(CollectStruct.Player.CardId, ComUseAmount);
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect()) {
            if (req.Status == 0) {
                // Deducted items are applied before granted ones. getCards[0] is taken as the
                // produced item, so the reply's get list needs at least one entry.
                Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
                var getCards = Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
                // Show is rerun on the same struct to refresh the labels and hide all effects
                // before the animation starts.
                Show(CollectStruct, CallBackByCLosing);
                EnterBtn.interactable = CollectStruct.Combination;
                StartCoroutine(OnShowCollectEffect(getCards[0]));
                // Runs right after the animation coroutine starts, not after it finishes.
                if (CallBackByCLosing != null) {
                    CallBackByCLosing();
                }
            }
            else {
                // IND_ERR_DATA_CARD_HCHIP_LACK = 11;  // 卡片碎片不足 IND_ERR_DATA_CARD_COMMON_CHIP_LACK = 12;  // 萬用卡片碎片不足
                // IND_ERR_DATA_ADVANCE_DATA_ALREADY_EXIST = 13;  // 進階條件資料已存在
                // IND_ERR_AWARD_PACKET_NOT_ENOUGH = 14;
                if (req.Status == 11) {
                    // Status 11 shows string 4320. Statuses outside 11 to 14 show no message.
                    CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[4320].Msg, null);
                }
                if (req.Status == 12) {
                    CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[4321].Msg, null);
                }
                if (req.Status == 13) {
                    CommonMessage.createOkUI(Common.Settings.PBSettingsV3.String[4316].Msg, null);
                }
                if (req.Status == 14) {
                    CommonMessage.NotEnoughPacketSpace();
                }
            }
        }
    }
    /// <summary>
    /// Maps the required chip count to a layout index: 36 or more gives 4, 30 or more gives 3, 25
    /// or more gives 2, 20 or more gives 1, and anything lower gives 0.
    /// </summary>
    private int GetPuzzleEffectIndexByNeeding(int needChip)
    {
        if (needChip >= 36) {
            return 4;
        }
        if (needChip >= 30) {
            return 3;
        }
        if (needChip >= 25) {
            return 2;
        }
        if (needChip >= 20) {
            return 1;
        }
        return 0;
    }
    private IEnumerator OnShowCollectEffect(IResourceItem card)
    {
        // 避免進入组合抽卡

        if (card.ResourceType != ResourceItemType.CARD) { yield break; }
        // Only cards of three stars or more play the animation and close the panel. Other results
        // leave the panel open.
        if (CollectStruct.Player.Star >= 3) {
            // The mask is hidden and then shown so it covers the screen for the whole sequence; it
            // is hidden again at the end.
            MainControl.Instance.HideNormalMask();
            MainControl.Instance.ShowNormalMask();

            // 避免點兩下
            EnterBtn.interactable = false;
            var indexEffect = GetPuzzleEffectIndexByNeeding(CollectStruct.Player.HeroChipMax);
            if (indexEffect >= 0 && indexEffect < EffectStyle.Length) {
                EffectStyle[indexEffect].SetActive(true);
            }
            if (indexEffect >= 0 && indexEffect < AnimationNameStars.Length) {
                // For index 2 this plays "PuzzleAnimation5x5".
                PuzzleAnimator.Play(AnimationMainName + AnimationNameStars[indexEffect]);
            }
            // The three waits total 2.2 seconds: the puzzle shows for 0.7, the completion effect
            // for 1.1 and the flash for 0.4.
            yield return new WaitForSeconds(0.7f);
            PuzzleStyle[indexEffect].SetActive(false);
            FinishEffect[0].SetActive(true);
            yield return new WaitForSeconds(1.1f);
            FinishEffect[0].SetActive(false);
            FinishEffect[1].SetActive(true);
            yield return new WaitForSeconds(0.4f);
            FinishEffect.ForEach(x => x.SetActive(false));
            // Unity defers Destroy to the end of the frame, so the card reveal and mask hide below
            // still run.
            OnClose();
            DrawCardShowUp.initialAndShow(MainControl.NowCanvas, card, false, null, DrawCardBg.None);
            MainControl.Instance.HideNormalMask();
        }
    }
    public void PressIncreaseOff()
    {
        PressTime = 0;
    }
    public void PressDecreaseOff()
    {
        PressTime = 0;
    }
}
