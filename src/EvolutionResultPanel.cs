/*
 * Shows the result screen after a hero evolves, breaks through, does both, or awakens, and
 * destroys itself when closed. Create loads the prefab under the current canvas and calls Show,
 * which stores the hero and break count, picks the lower panel type and starts the SetBasicInfo
 * coroutine. SetBasicInfo sets the title, name position, effects and animation for one result; for
 * a combined evolve-and-break it runs the evolve step, waits two seconds, then runs the break
 * step. UpdatePanel reads the shared status and type fields to choose which lower panel
 * ResetInfoPanle fills. Show disables the exit button, and each SetBasicInfo run re-enables it
 * after its closing two-second wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings;
using Common.Players;
using Common.Data;
using static Common.Data.PBDatas;
using Common.MaterialItem;
using Common.Audio;
using System.Collections;

public class EvolutionResultPanel : MonoBehaviour
{
    [Comment("Title Image 轉生成功/突破/覺醒", CommentType.Info)]
    public Image[] titleImage;

    [Comment("星數", CommentType.Info)]
    public Image UIStarImg;

    [Comment("Normal - SubTitle", CommentType.Info)]
    public Text subTitleTxt;

    [Comment("英雄名稱", CommentType.Info)]
    public Text heroNameTxt;

    [Comment("英雄角色卡片置換", CommentType.Info)]
    public RawImage HeroImage;

    [Comment("突破Item", CommentType.Info)]
    public PlayerBreakItem BreakItem;

    [Comment("動畫 Born UP物件", CommentType.Info)]
    public GameObject BornUp;

    [Comment("Born UP before", CommentType.Info)]
    public Text beforeBornTxt;

    [Comment("Born Up After", CommentType.Info)]
    public Text bfterBornTxt;

    [Comment("SPPanel", CommentType.Info)]
    public EvolutionlInfoSP SPPanel;

    [Comment("NormalPanel", CommentType.Info)]
    public GameObject NormalPanel;

    [Comment("覺醒SPPanel", CommentType.Info)]
    public EvolutionAwakeInfoSP AwakeSPPanel;

    [Comment("覺醒特效 - 光芒", CommentType.Info)]
    public GameObject AwakeEffect;//光

    [Comment("特效 - 藍光", CommentType.Info)]
    public GameObject BlueEffect;//藍光

    [Comment("覺醒光球特效", CommentType.Info)]
    public GameObject AwakeGlowBall;

    [Comment("按鈕", CommentType.Info)]
    public Button BtnExit;


    [Comment("背景光特效", CommentType.Info)]
    public GameObject LightEffect;

    /// <summary>
    /// _resultStatus is the result passed to Show and is not changed afterwards; _currentStatus
    /// tracks which step of a combined evolve-and-break is showing and is only set in that flow.
    /// </summary>
    EvolutionResultStatus _resultStatus;
    EvolutionResultStatus _currentStatus;
    /// <summary>
    /// _currentType is the lower panel chosen once in Show; UpdatePanel uses it for every result
    /// except the combined one.
    /// </summary>
    EvolutionResultType _currentType;

    PlayerBase Player;

    /// <summary>
    /// Local Y of the hero name, indexed like titleImage: 0 for evolve, 1 for break, 2 for awake.
    /// </summary>
    readonly int[] NameTextY = new int[]
    {
        -46,-46,-56
    };

    readonly string ANIMATION_NORMAL = "EvolutionSuccess_Normal";
    readonly string ANIMATION_AWAKE = "EvolutionSuccess_Awake";
    /// <summary>
    /// Delay in seconds handed to the break item's awake animation.
    /// </summary>
    const float AwakeAnimationDelay = .8f;
    /// <summary>
    /// Break levels gained, or the awake index when called from CreateAwake; Player.Break minus
    /// this gives the level before the change.
    /// </summary>
    private int NewBreak { get; set; }

    /// <summary>
    /// Loads the panel prefab from Resources, adds an instance under the current canvas and shows
    /// the result at once; the caller gets the instance back.
    /// </summary>
    public static GameObject Create(EvolutionResultStatus result, PlayerBase player, int newBreak)
    {
        GameObject objPanel = Resources.Load("Evolution/Prefab/EvolutionResultPanel", typeof(GameObject)) as GameObject;
        GameObject objInstantiated = MainControl.NowCanvas.ExAddChild(objPanel);
        objInstantiated.transform.GetComponent<EvolutionResultPanel>().Show(result, player, newBreak);

        return objInstantiated;
    }

    public static GameObject CreateAwake(AwakeItemBase item)
    {
        // Looks for the awakened hero in the current team so the panel shows the team's copy of
        // that card; if no team slot has a matching CardId, the item's own player is shown
        // instead.
        PlayerTeamData playerTeam = PBDatas.PlayerData.GetPlayerTeamDatas(PBDatas.PlayerData.CurrectTeamNum);
        PlayerDB playerDB = null;
        for (int i = 0; i < PlayerTeamData.MAX_HERO_IN_TEAM; i++)
        {
            playerDB = playerTeam.GetPlayerHero(i);
            if (item.Player.CardId == playerDB.CardId)
            {
                return Create(EvolutionResultStatus.Awake, playerDB, item.AwakeIndex);
            }
        }

        return Create(EvolutionResultStatus.Awake, item.Player, item.AwakeIndex);
    }

    public void Hide()
    {
        // Destroying the whole panel also stops any SetBasicInfo coroutines still running on it.
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// 分別區分 進化(轉生),突破,進化&突破,覺醒
    /// </summary>
    /// <param name="result"></param>
    /// <param name="player"></param>
    /// <param name="newBreak"></param>
    public void Show(EvolutionResultStatus result, PlayerBase player, int newBreak)
    {
        // Kept disabled until SetBasicInfo finishes its waits, so the panel cannot be closed
        // mid-animation.
        BtnExit.enabled = false;

        Player = player;

        NewBreak = newBreak;
        MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, Player.Star, false);

        _resultStatus = result;

        player.AddCardImage(PlayerImageSize.Big, HeroImage);
        heroNameTxt.text = player.Name;

        //現在面板
        if (result == EvolutionResultStatus.Awake)
            _currentType = EvolutionResultType.SP_Awake;
        else if (newBreak > 0 && player.IsAwake(player.Break - newBreak, player.Break))
            _currentType = EvolutionResultType.SP_Break;
        else if (result == EvolutionResultStatus.Break)
            _currentType = EvolutionResultType.SP_Break;
        else
            _currentType = EvolutionResultType.Normal;
        DebugEx.Log("Step1 _currentType:" + _currentType + "  _resultStatus:" + _resultStatus);

        // The type chosen above can be SP_Break even for an Evo result when newBreak > 0 and
        // IsAwake holds over Player.Break - newBreak to Player.Break, e.g. Break 5 with newBreak 2
        // checks 3 to 5.
        StartCoroutine(SetBasicInfo(result));
    }

    /// <summary>
    /// 更新上方資訊
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    IEnumerator SetBasicInfo(EvolutionResultStatus result)
    {
        Animator animatorShow = GetComponent<Animator>();
        DebugEx.Log("Step2修改上方的資訊:" + result);
        switch (result)
        {
            case EvolutionResultStatus.Evo:
                BornUp.SetActive(true);
                BreakItem.SetVisible(false);
                titleImage.ForEach(c => c.gameObject.SetActive(false));
                titleImage[0].gameObject.SetActive(true);
                // The before text uses Born - 1, so the player passed in must already carry the
                // new Born value; e.g. Born 3 shows 2 then 3.
                beforeBornTxt.text = PBSettingsV3.String[1112].Msg.ExCombineString((Player.Born - 1).ToString());
                bfterBornTxt.text = PBSettingsV3.String[1112].Msg.ExCombineString(Player.Born);
                // Fills the lower panel for the evolve step now, so in the combined flow the
                // normal panel is visible during the two-second wait.
                UpdatePanel();
                heroNameTxt.transform.localPosition = new Vector3(0, NameTextY[0]);
                LightEffect.SetActive(false);
                // In the combined flow the evolve step holds two seconds, then marks Break as
                // current and starts a second SetBasicInfo run for it; _currentStatus must be set
                // first so UpdatePanel in that run picks the break panel.
                if (_resultStatus == EvolutionResultStatus.Evo_Break)
                {
                    PBAudio.Play(AudioID.Break);
                    yield return new WaitForSeconds(2);
                    _currentStatus = EvolutionResultStatus.Break;
                    StartCoroutine(SetBasicInfo(EvolutionResultStatus.Break));

                }
                else
                {
                    PBAudio.Play(AudioID.Evolution);
                }
                animatorShow.Play(ANIMATION_NORMAL);
                AwakeGlowBall.SetActive(false);
                break;
            case EvolutionResultStatus.Break:
                titleImage.ForEach(c => c.gameObject.SetActive(false));
                titleImage[1].gameObject.SetActive(true);
                BornUp.SetActive(false);
                // NewBreak tells the break item how many gained levels to animate.
                BreakItem.SetInfoWithAnima(Player, NewBreak);
                heroNameTxt.transform.localPosition = new Vector3(0, NameTextY[1]);
                animatorShow.Play(ANIMATION_NORMAL);
                AwakeGlowBall.SetActive(false);
                LightEffect.SetActive(true);
                break;
            case EvolutionResultStatus.Evo_Break:
                // Combined result sets Evo as the current step and runs it in its own coroutine,
                // which later chains the break step; this run goes straight on to UpdatePanel and
                // its own closing wait.
                _currentStatus = EvolutionResultStatus.Evo;
                StartCoroutine(SetBasicInfo(EvolutionResultStatus.Evo));
                animatorShow.Play(ANIMATION_NORMAL);
                AwakeGlowBall.SetActive(false);
                LightEffect.SetActive(false);
                break;
            case EvolutionResultStatus.Awake:
                PBAudio.Play(AudioID.Awake);
                titleImage.ForEach(c => c.gameObject.SetActive(false));
                titleImage[2].gameObject.SetActive(true);
                heroNameTxt.transform.localPosition = new Vector3(0, NameTextY[2]);
                BornUp.SetActive(false);
                BreakItem.SetInfoWithAwakeAnima(Player, NewBreak, AwakeAnimationDelay, AwakeGlowBall);
                animatorShow.Play(ANIMATION_AWAKE);
                AwakeGlowBall.SetActive(true);
                LightEffect.SetActive(true);
                // Holds 2.8 seconds before the lower panel is filled, so the awake animation plays
                // first.
                yield return new WaitForSeconds(2.8f);
                break;
            default:
                break;
        }

        // Refreshes the lower panel for whichever step is current; for Evo this repeats the call
        // made inside its case.
        UpdatePanel();

        //隱藏遮罩
        MainControl.Instance.HideNormalMask();

        // Keeps the exit button disabled two more seconds after the panel is filled.
        yield return new WaitForSeconds(2);
        BtnExit.enabled = true;
    }


    void UpdatePanel()
    {
        // For the combined result the panel follows the step on screen: Normal during the evolve
        // step, SP_Break once _currentStatus becomes Break.
        if (_resultStatus == EvolutionResultStatus.Evo_Break)
        {
            if (_currentStatus == EvolutionResultStatus.Evo)
                ResetInfoPanle(EvolutionResultType.Normal);
            else
                ResetInfoPanle(EvolutionResultType.SP_Break);
        }
        else
        {
            ResetInfoPanle(_currentType);
        }
    }
    /// <summary>
    /// 重新設定內部資訊
    /// </summary>
    /// <param name="panelType"></param>
    void ResetInfoPanle(EvolutionResultType panelType)
    {
        DebugEx.Log("Step3修改下方的資訊:" + panelType);
        switch (panelType)
        {
            case EvolutionResultType.Normal:
                // The Normal subtitle shows the max born level for the hero's current Born.
                subTitleTxt.text = PBSettingsV3.String[1397].Msg.ExCombineString(PBSettingsV3.Fixed.GetMaxBornLevel(Player.Born).ToString());
                SPPanel.gameObject.SetActive(false);
                AwakeSPPanel.gameObject.SetActive(false);
                NormalPanel.gameObject.SetActive(true);
                break;
            case EvolutionResultType.SP_Awake:
                AwakeSPPanel.SetInfo(Player, NewBreak);
                AwakeSPPanel.gameObject.SetActive(true);
                SPPanel.gameObject.SetActive(false);
                NormalPanel.gameObject.SetActive(false);
                break;
            case EvolutionResultType.SP_Break:
                // SPPanel.SetInfo activates the SP panel itself, so only the other panels are
                // hidden here, along with the blue effect.
                SPPanel.SetInfo(Player, panelType, NewBreak);
                NormalPanel.gameObject.SetActive(false);
                AwakeSPPanel.gameObject.SetActive(false);
                BlueEffect.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 關閉面板
    /// </summary>
    public void OnClick()
    {
        Hide();
    }
}
