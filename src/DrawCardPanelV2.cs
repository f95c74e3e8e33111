/*
 * Key-drag variant of the draw reveal for single and ten draws. The Show methods add the prefab
 * asynchronously and call init or initTenCard, which add the drawn items with AddToResource and
 * record a star count (0 for items or cardless ten draws). StopDrag returns the key.
 * PlayFirstEndingEffect runs a timed key, stone and effect sequence, picks the stone from the star
 * count and shows a dialogue from star 4 up. PlaySecEndingEffect then hands over to DrawCardShowUp
 * or DrawCardPanelTen. A 3-second timer shows a hint arrow while the panel is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Audio;
using Common.Data;
using static Common.Data.PBDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;

using Dialogue;
using Engine.Datas;
using DG.Tweening;

public class DrawCardPanelV2 : MonoBehaviour
{
    [Comment("提示的動畫", CommentType.Info)]
    public GameObject ArrowAnima;

    [Comment("提示的動畫容器", CommentType.Info)]
    public GameObject ArrowContainer;

    [Comment("Key", CommentType.Info)]
    public GameObject KeyObj;

    [Comment("模糊的Key", CommentType.Info)]
    public GameObject BlurKey;

    [Comment("Normal的Key", CommentType.Info)]
    public GameObject NormalKey;

    [Comment("AnimatController", CommentType.Info)]
    public Animator AnimatController;

    [Comment("ShowCardEffect", CommentType.Info)]
    public GameObject ShowCardEffect;

    [Comment("依照星等放置寶石", CommentType.Info)]
    public RawImage StoneImg;

    /// <summary>
    /// Drawn player's star for a single card, 0 for a single item, and the highest card star for
    /// ten draws; it selects the stone and decides whether a dialogue runs.
    /// </summary>
    private int CurrentDrawStar
    {
        get;
        set;
    }

    private DrawCardType _currentMode;
    private DrawCardType CurrentMode
    {
        get { return _currentMode; }
    }

    private object[] _param;
    private Common.Players.PlayerDB _info;

    private bool IsNewForSingleCard
    {
        get;
        set;
    }

    private IResourceItem OneCard;//單一抽卡

    /// <summary>
    /// 卡牌/道具抽卡
    /// </summary>
    /// <param name="cards"></param>
    /// <returns></returns>
    public static void ShowOneCard(IResourceItem cards)
    {
        var Cards = Resources.Load("DrawCard/Prefab/DrawCardPanelV2", typeof(GameObject)) as GameObject;
        MainControl.NowCanvas.ExAddChildAsync(Cards, go =>
        {
            go.GetComponent<DrawCardPanelV2>().init(cards);
            PBAudio.Play(AudioID.BG_DrawCard);
                        
        });

        
    }

    private void init(IResourceItem cards, object[] param = null)//單一抽卡，道具
    {
        _currentMode = DrawCardType.ONE_CARD;
        OneCard = cards;

        IsNewForSingleCard = false;

        if (cards.ResourceType == ResourceItemType.CARD)
        {
            var CardID = ((Common.Players.PlayerDB)OneCard).CardId;
            var PlayerID = ((Common.Players.PlayerDB)OneCard).PlayerId;

            // Newness is read before AddToResource is called on the card.
            IsNewForSingleCard = PBDatas.BookData.IsNewCard(CardID);
            OneCard.AddToResource();

            _info = PBDatas.PlayerData.GetPlayerByPlayerId(PlayerID);
            CurrentDrawStar = _info.Star;
        }
        else
        {
            OneCard.AddToResource();
            // Items count as 0 stars, so ChangeStoneImgByStar picks stone0 and no dialogue is
            // shown.
            CurrentDrawStar = 0;
        }

        InitialArrowAnima();

        _param = param;
    }

    private IResourceItem[] TenCards;//十抽卡
    /// <summary>
    /// 十連抽
    /// </summary>
    /// <param name="cards"></param>
    /// <returns></returns>
    public static void ShowTenCard(IResourceItem[] cards)
    {
        var Cards = Resources.Load("DrawCard/Prefab/DrawCardPanelV2", typeof(GameObject)) as GameObject;
        MainControl.NowCanvas.ExAddChildAsync(Cards, go =>
        {
            go.GetComponent<DrawCardPanelV2>().initTenCard(cards);
            PBAudio.Play(AudioID.BG_DrawCard);
        });
    }

    private void initTenCard(IResourceItem[] cards)//十抽卡
    {
        _currentMode = DrawCardType.TEN_CARDS;

        TenCards = cards;

        var list = new List<IResourceItem>();
        list.AddRange(cards);
        var playerlst = list.Where(c => c.ResourceType == ResourceItemType.CARD).ToList();

        //只要10顆最高的星星
        CurrentDrawStar = playerlst.Count == 0 ? 0 : ((Common.Players.PlayerDB)playerlst.OrderByDescending(c => ((Common.Players.PlayerDB)c).Star).FirstOrDefault()).Star;

        InitialArrowAnima();
    }

    //由拖的動作決定星星數量
    public bool InShowCardMode
    {
        get;
        private set;
    }
    

    /// <summary>
    /// Ignored once PlayFirstEndingEffect has started; otherwise tweens the key back to local y
    /// -440 over 0.2 s and restarts the arrow hint.
    /// </summary>
    public void StopDrag()
    {
        if (InShowCardMode)
            return;

        KeyObj.transform.DOLocalMoveY(-440, 0.2f);
        PBAudio.Play(AudioID.Cancel);

        InitialArrowAnima();
    }

    private int GetHigherStar
    {
        get
        {
            if (CurrentMode == DrawCardType.ONE_CARD)
            {
                return OneCard.ResourceType == ResourceItemType.CARD ? CurrentDrawStar : 0;
            }
            else
            {
                return CurrentDrawStar;
            }
        }
    }

    private IResourceItem OneCardResource
    {
        get
        {
            if (CurrentMode != DrawCardType.ONE_CARD)
                return null;

            return _info != null ? (IResourceItem)_info : OneCard;
        }
    }

    /// <summary>
    /// Sets show mode first, so StopDrag and CreatArrow stop acting. The key moves to y 23 after
    /// 0.2 s and the blur key flashes for 0.2 s. 2.6 s later the stone and effect appear with the
    /// stone's sound, and the mask lifts 3.5 s after that, 6.5 s from the start.
    /// </summary>
    public IEnumerator PlayFirstEndingEffect()
    {

        InShowCardMode = true;
        MainControl.Instance.ShowNormalMask();
        DeleteArrow();
        var stoneAudio = ChangeStoneImgByStar();
        AnimatController.Play("show");
        yield return new WaitForSeconds(0.2f);
        KeyObj.transform.DOLocalMoveY(23, 0.2f);
        PBAudio.Play(AudioID.DrawCardChip);
        BlurKey.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        BlurKey.SetActive(false);
        yield return new WaitForSeconds(2.6f);
        StoneImg.gameObject.SetActive(true);
        ShowCardEffect.SetActive(true);
        PBAudio.Play(stoneAudio);
        yield return new WaitForSeconds(3.5f);
        MainControl.Instance.HideNormalMask();

        //星等4以上有會話
        if (GetHigherStar >= 4)
        {
            DialogueManager.CheckAndShowDialogue(SID.CardPackController, GameObject.Find("Canvas"),
                new object[] { DialogueTriggerType.DrawCard, CurrentMode, GetHigherStar }, () =>
                {
                    GoToEndingEffect();
                });
        }
        else
        {
            GoToEndingEffect();
        }
    }

    /// <summary>
    /// Returns the sound for the stone. Stars 1 to 3 give stone1 with blue, and 5 gives stone2 with
    /// red. Star 4 picks index 1 or 2 at random (upper bound exclusive), and 2 gives red. Any other
    /// count, such as 0, gives stone0 with blue.
    /// </summary>
    private AudioID ChangeStoneImgByStar()
    {
        string stoneName;
        var clip = AudioID.DrawCardBlue;
        
        switch (CurrentDrawStar)
        {
            case 1:
            case 2:
            case 3:
                stoneName = "stone1.png";
                break;
            case 4:
                var random = new System.Random();
                int index = random.Next(1, 3);
                stoneName = "stone" + index + ".png";
                if (index == 2)
                {
                    clip = AudioID.DrawCardRed;
                }
                else
                {
                    clip = AudioID.DrawCardBlue;
                }
                break;

            case 5:
                stoneName = "stone2.png";
                clip = AudioID.DrawCardRed;
                break;
            default:
                stoneName = "stone0.png";
                break;
        }
        StoneImg.ExSetTexture("images/DrawCard/" + stoneName);

        return clip;
    }

    private void GoToEndingEffect()
    {
        StartCoroutine(PlaySecEndingEffect());
    }

    /// <summary>
    /// Single draws open DrawCardShowUp with the DrawCard background and DestoryUI as close
    /// callback, so this panel stays until that fires. Ten draws open DrawCardPanelTen and destroy
    /// this panel after 0.1 s, and show mode is reset in the same step since no yield follows.
    /// </summary>
    private IEnumerator PlaySecEndingEffect()
    {
        if (CurrentMode == DrawCardType.ONE_CARD)
        {
            DrawCardShowUp.initialAndShow(gameObject, OneCardResource, IsNewForSingleCard, DestoryUI, DrawCardBg.DrawCard);
            yield return new WaitForSeconds(0.1f);
            ShowCardEffect.SetActive(false);
            yield return new WaitForSeconds(1f);

        }
        else
        {
            DrawCardPanelTen.Show(TenCards);
            yield return new WaitForSeconds(0.1f);
            ShowCardEffect.SetActive(false);
            Destroy(gameObject);
        }


        InShowCardMode = false;
    }


    //先指揮棒動畫
    private void InitialArrowAnima()
    {
        TimerEx.Countdown(3.0f).OnCompleted(x => CreatArrow()).Start(0);
    }

    //移動指揮棒動畫
    private void CreatArrow()
    {
        TimerEx.RemoveTimer(this);

        if (ArrowContainer)
            ArrowContainer.ExRemoveAllChildren();

        if (!InShowCardMode && ArrowContainer)
        {
            var obj = ArrowContainer.ExAddChild(ArrowAnima);
        }
    }

    /// <summary>
    /// Also calls TimerEx.RemoveTimer for this panel before clearing shown arrows.
    /// </summary>
    public void DeleteArrow()
    {
        TimerEx.RemoveTimer(this);
        if (ArrowContainer)
            ArrowContainer.ExRemoveAllChildren();
    }

    /// <summary>
    /// Close callback for DrawCardShowUp: destroys the panel and returns to BG_Market audio.
    /// </summary>
    public void DestoryUI()
    {
        TimerEx.RemoveTimer(this);
        Destroy(gameObject);

        PBAudio.Play(AudioID.BG_Market);
    }
}
