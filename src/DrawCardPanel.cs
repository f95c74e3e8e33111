/*
 * Runs the single-draw and ten-draw reveal. A static Show method adds the prefab under the current
 * canvas and calls init or initTenCard, which record the drawn items, call AddToResource on them
 * and pick the star set for the highest star. While the player drags, UpdateVec maps the vertical
 * position first to the charter animations and then, past the last stage, to lit stars. Reaching
 * stage 5 turns on InShowCardMode and starts CheckDialogue, which may show a dialogue before an
 * ending coroutine hands over to DrawCardShowUp or DrawCardPanelTen. A 3-second timer shows a hint
 * arrow while the panel is idle.
 */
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

public class DrawCardPanel : MonoBehaviour
{
    /// <summary>
    /// Indexed by GetCurrentSet: element 0 serves every star count from 1 to 5, and counts 6, 7 and
    /// 8 use elements 1, 2 and 3.
    /// </summary>
    [Comment("星星的Set - 5 - 6 - 7 - 8", CommentType.Info)]
    public DrawCardStarSet[] StarSet;

    [Comment("文字的Anima", CommentType.Info)]
    public GameObject[] CharterAnima;

    [Comment("光的動畫", CommentType.Info)]
    public GameObject LightAnima;

    [Comment("模糊的背景", CommentType.Info)]
    public GameObject BlurBg;

    [Comment("提示的動畫", CommentType.Info)]
    public GameObject ArrowAnima;

    [Comment("提示的動畫容器", CommentType.Info)]
    public GameObject ArrowContainer;

    /// <summary>
    /// Star count that drives the star set and the dialogue: the drawn player's star for a single
    /// card, 5 for a single item, and the highest card star (or 0) for ten draws.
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

    private GameObject Canvas;//Appendchilderen 放置位置

    /// <summary>
    /// 卡牌/道具抽卡
    /// </summary>
    /// <param name="cards"></param>
    /// <returns></returns>
    public static GameObject ShowOneCard(IResourceItem cards, object[] param = null)
    {
        // The child is added synchronously, so the returned GameObject has already run init when
        // the caller gets it.
        var Cards = Resources.Load("DrawCard/Prefab/DrawCardPanel", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(Cards);
        var panel = obj.GetComponent<DrawCardPanel>();
        panel.init(cards);
        PBAudio.Play(AudioID.BG_DrawCard);

        return obj;
    }

    private IResourceItem[] TenCards;//十抽卡
    /// <summary>
    /// 十連抽
    /// </summary>
    /// <param name="cards"></param>
    /// <returns></returns>
    public static GameObject ShowTenCard(IResourceItem[] cards)
    {
        var Cards = Resources.Load("DrawCard/Prefab/DrawCardPanel", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(Cards);
        var panel = obj.GetComponent<DrawCardPanel>();
        panel.initTenCard(cards);
        PBAudio.Play(AudioID.BG_DrawCard);

        return obj;
    }

    private void init(IResourceItem cards, object[] param = null)//單一抽卡，道具
    {
        _currentMode = DrawCardType.ONE_CARD;
        OneCard = cards;

		IsNewForSingleCard = false;

		if (cards.ResourceType == ResourceItemType.CARD)
        {
			var CardID = ((Common.Players.PlayerDB) OneCard).CardId;
			var PlayerID = ((Common.Players.PlayerDB)OneCard).PlayerId;

			// Newness is read before AddToResource is called on the card.
			IsNewForSingleCard = PBDatas.BookData.IsNewCard (CardID);

			OneCard.AddToResource();

            // _info is the player record found by PlayerId; OneCardResource later prefers it over
            // the drawn item.
            _info = PBDatas.PlayerData.GetPlayerByPlayerId(PlayerID);
            CurrentDrawStar = _info.Star;

            //把全部的都關起來
            StarSet.ForEach(c => c.gameObject.SetActive(false));
            CharterAnima.ForEach(c => c.gameObject.SetActive(false));

            //設定目前的玩家的SetStar
            if (GetCurrentSet != null)
            {
                GetCurrentSet.Initial(CurrentDrawStar);
                GetCurrentSet.gameObject.SetActive(true);
            }
        }
        else//拉出來所有的Star都是亮的 + 星星要滿出來 + 代幣
        {
            OneCard.AddToResource();
            // Items always use 5, which selects StarSet[0] and is never 0, so GetCurrentSet needs
            // no null check here; GetHigherStar still reports 0 for items.
            CurrentDrawStar = 5;

            //把全部的都關起來
            StarSet.ForEach(c => c.gameObject.SetActive(false));
            CharterAnima.ForEach(c => c.gameObject.SetActive(false));

            //設定目前的玩家的SetStar
            GetCurrentSet.Initial(CurrentDrawStar);
            GetCurrentSet.gameObject.SetActive(true);

        }

		InitialArrowAnima();

        _param = param;
    }

    private void initTenCard(IResourceItem[] cards)//十抽卡
    {
        _currentMode = DrawCardType.TEN_CARDS;

        TenCards = cards;

        var list = new List<IResourceItem>();
        list.AddRange(cards);
        var playerlst =  list.Where(c => c.ResourceType == ResourceItemType.CARD).ToList();

        //只要10顆最高的星星
        CurrentDrawStar = playerlst.Count == 0 ? 0 : ((Common.Players.PlayerDB)playerlst.OrderByDescending(c => ((Common.Players.PlayerDB)c).Star).FirstOrDefault()).Star;

        //把全部的都關起來
        StarSet.ForEach(c => c.gameObject.SetActive(false));
        CharterAnima.ForEach(c => c.gameObject.SetActive(false));

        //設定目前的玩家的SetStar
        if (GetCurrentSet != null)
        {
            GetCurrentSet.Initial(CurrentDrawStar);
            GetCurrentSet.gameObject.SetActive(true);
        }

        InitialArrowAnima();
    }

    //由拖的動作決定星星數量
    public bool InShowCardMode
    {
        get;
        private set;
    }
    /// <summary>
    /// Called with the drag's y position. UpdateCharterVec handles the five charter stages first,
    /// and stars are lit only when y has passed all of them (result true); otherwise the set stays
    /// at 0. Single item draws skip the star update.
    /// </summary>
    public void UpdateVec(float y)
    {
        var result = UpdateCharterVec(y);
		DeleteArrow();

        if (GetCurrentSet == null)
            return;
        if (_currentMode == DrawCardType.ONE_CARD && OneCard.ResourceType != ResourceItemType.CARD)
            return;


        if (result)
        {
            // The 470 range is split into CurrentDrawStar + 1 bands, and a smaller y lights more
            // stars. Example with 8 stars: each band is about 52.2, and result is only true for y
            // ≤ 78.3, so y = 60 lights 7 stars and y = 40 lights all 8.
            var eachAmount = (470f / (CurrentDrawStar + 1));
            for (var i = CurrentDrawStar; i > 0; i--)
            {
                var starY = eachAmount * (i);
                if (y > starY)
                {
                    GetCurrentSet.SetStar(CurrentDrawStar - i, CurrentDrawStar);
                    return;
                }
            }

            GetCurrentSet.SetStar(CurrentDrawStar, CurrentDrawStar);

        }
        else
            GetCurrentSet.SetStar(0, CurrentDrawStar);
    }

    /// <summary>
    /// Splits 470 into six bands of about 78.3 and maps y to the number of charter animations
    /// shown. y = 200 first exceeds a band edge at i = 2 (156.7), so three are shown, the stars
    /// reset and false is returned. Only y ≤ 78.3 shows all five and returns true.
    /// </summary>
    public bool UpdateCharterVec(float y)
    {
        var eachAmount = (470f / 6);
        //5段階段上升
        for (var i = 5; i > 0; i--)
        {
            var starY = eachAmount * (i);
            if (y > starY)
            {
                UpdateCharter(5 - i);
                if (GetCurrentSet != null)
                    GetCurrentSet.SetStar(0, CurrentDrawStar);
                return false;
            }
        }
        UpdateCharter(5);

        return true;
    }

    /// <summary>
    /// Shows the first index charter animations in their Totem state. Any later one still in Totem
    /// is reset to Empty with zero alpha and hidden. The first time index reaches 5, show mode
    /// turns on and CheckDialogue starts once; StopDrag is ignored after that.
    /// </summary>
    public void UpdateCharter(int index)
    {
        for (var i = 0; i < CharterAnima.Length; i++)
        {
            var obj = CharterAnima[i];
            var anima = obj.GetComponent<Animator>();
            if (i <= index - 1)
            {
                anima.Play("Totem");
                obj.SetActive(true);
            }
            else if (i >= index)
            {
                if (anima.GetCurrentAnimatorStateInfo(0).IsName("Totem"))
                {
                    anima.Play("Empty");
                    var color = anima.GetComponentInChildren<Image>().color;
                    color.a = 0;
                    anima.GetComponentInChildren<Image>().color = color;
                    obj.SetActive(false);
                }
            }
        }

        if (index == 5 && !InShowCardMode)
        {
            InShowCardMode = true;
            StartCoroutine(CheckDialogue());
        }
    }


	/// <summary>
	/// Null when there are no stars, StarSet[0] for 1 to 5, otherwise StarSet[star - 5].
	/// </summary>
	private DrawCardStarSet GetCurrentSet
    {
        get
        {
            if (CurrentDrawStar == 0)
                return null;
            if (CurrentDrawStar <= 5)
                return StarSet[0];

            return StarSet[CurrentDrawStar - 5];
        }
    }

    /// <summary>
    /// Ignored once show mode has started. Otherwise tweens the drag handle back to local y 760
    /// over 0.2 s, clears charters and stars, and restarts the 3-second arrow hint.
    /// </summary>
    public void StopDrag()
    {
        if (InShowCardMode)
            return;
		
		var DragObject = gameObject.GetComponentInChildren<DrawCardDrag> ();
		DragObject.transform.DOLocalMoveY (760, 0.2f);
		UpdateCharter (0);
		PBAudio.Play (AudioID.Cancel);
		if (GetCurrentSet != null)
			GetCurrentSet.SetStar (0, CurrentDrawStar);

		InitialArrowAnima ();
    }

    /// <summary>
    /// Calls TimerEx.RemoveTimer for this panel and clears shown arrows, then branches on
    /// GetHigherStar. A value of 3 or less, including item draws that report 0, goes straight to
    /// PlayEndingEffect. Higher values show the light for 2 s, stop its animator and pass to
    /// DialogueManager, which continues with GoToEndingEffect from its callback.
    /// </summary>
    public IEnumerator CheckDialogue()
    {
        TimerEx.RemoveTimer(this);

        if (ArrowContainer)
			ArrowContainer.ExRemoveAllChildren();

		//2,3 沒有會話
		if( GetHigherStar <= 3 )
		{
			StartCoroutine (PlayEndingEffect ());
		}
		else
		{
			LightAnima.SetActive (true);
			yield return new WaitForSeconds (2.0f);

			var anima = LightAnima.GetComponent<Animator> ();
			anima.Stop ();

			DialogueManager.CheckAndShowDialogue (SID.CardPackController, MainControl.NowCanvas,
				new object[]{ DialogueTriggerType.DrawCard, CurrentMode, GetHigherStar }, () => {
					GoToEndingEffect ();
				});
		}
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

    private void GoToEndingEffect()
    {
		StartCoroutine (WaitingAndPlayEndingEffect ());
    }

    /// <summary>
    /// Ending used without a dialogue. Single draws hand the reveal to DrawCardShowUp with
    /// DestoryUI as its close callback, so this panel stays until that fires. Ten draws blur the
    /// background, open DrawCardPanelTen and destroy this panel.
    /// </summary>
    private IEnumerator PlayEndingEffect()
    {
        LightAnima.SetActive(true);
        MainControl.Instance.ShowNormalMask();
        if (CurrentMode == DrawCardType.ONE_CARD)
        {
            yield return new WaitForSeconds(1.8f);
			DrawCardShowUp.initialAndShow(gameObject, OneCardResource, IsNewForSingleCard, DestoryUI,  DrawCardBg.None);
            yield return new WaitForSeconds(0.5f);

            Destroy(LightAnima);
            yield return new WaitForSeconds(0.6f);

        }
        else
        {

            yield return new WaitForSeconds(1.0f);
            BlurBg.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            Destroy(LightAnima);

            DrawCardPanelTen.Show(TenCards);
            yield return new WaitForSeconds(0.1f);

            // No yield follows this Destroy, so the mask is still hidden and show mode reset in
            // the same step.
            Destroy(gameObject);
        }
		

        MainControl.Instance.HideNormalMask();

        InShowCardMode = false;
    }

	/// <summary>
	/// Null outside single mode; a card resolves to the player record looked up in init, and an
	/// item to the drawn item itself.
	/// </summary>
	private IResourceItem OneCardResource
	{
		get
		{
			if (CurrentMode != DrawCardType.ONE_CARD)
				return null;

			return _info != null ? (IResourceItem) _info : OneCard;
		}
	}
    /// <summary>
    /// Ending used after a dialogue: it plays the light's White state right away and uses shorter
    /// delays than PlayEndingEffect.
    /// </summary>
    private IEnumerator WaitingAndPlayEndingEffect()
    {
        var anima = LightAnima.GetComponent<Animator>();
        anima.Play("White");
        MainControl.Instance.ShowNormalMask();
        if (CurrentMode == DrawCardType.ONE_CARD)
        {
			DrawCardShowUp.initialAndShow(gameObject, OneCardResource, IsNewForSingleCard, DestoryUI,  DrawCardBg.None);
            yield return new WaitForSeconds(0.5f);

            Destroy(LightAnima);
            yield return new WaitForSeconds(0.6f);
        }
        else
        {
            BlurBg.SetActive(true);
            yield return new WaitForSeconds(0.4f);
            Destroy(LightAnima);

            DrawCardPanelTen.Show(TenCards);

            Destroy(gameObject);
        }


        MainControl.Instance.HideNormalMask();

		InShowCardMode = false;

    }

	//先指揮棒動畫
	private void InitialArrowAnima()
	{
		TimerEx.Countdown(3.0f).OnCompleted (x => CreatArrow()).Start (0);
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

	private void DeleteArrow()
	{
		ArrowContainer.ExRemoveAllChildren();
	}

	/// <summary>
	/// Acts only in single mode, adding the big card for _info to the current canvas.
	/// </summary>
	public void CreateBigCard()
	{
		if (CurrentMode != DrawCardType.ONE_CARD)
			return;

		_info.AddBigCardObj(MainControl.NowCanvas);
	}

	/// <summary>
	/// Close callback handed to DrawCardShowUp; destroys the panel and switches audio back to
	/// BG_Market.
	/// </summary>
	public void DestoryUI()
	{
		TimerEx.RemoveTimer (this);

		Destroy (gameObject);
		
		PBAudio.Play(AudioID.BG_Market);
	}
}
