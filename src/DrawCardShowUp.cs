/*
 * Shows one drawn reward in a popup built from a Resources prefab. A hero card gets its portrait,
 * name, stars, attribute icon and position icon; any other resource is shown as a small card
 * object inside ItemContainer. initialAndShow parents the prefab, sets the background, and then
 * picks ShowHero or ShowItem from the item's ResourceType. Both show methods store the item, may
 * replace the close callback, play a sound and start a one-second coroutine that sets HaveSeem.
 * OnClose does nothing until HaveSeem is true; after that it runs the callback and destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

using Common.Players;
using Common.Audio;

public class DrawCardShowUp : MonoBehaviour {
    ///  <summary>
    /// 角色圖
    /// </summary>
    [HeavyDutyInspector.Comment("角色圖", HeavyDutyInspector.CommentType.Info)]
    public  RawImage HeroImg;
    ///  <summary>
    /// bg圖片
    /// </summary>
    [HeavyDutyInspector.Comment("BG圖片", HeavyDutyInspector.CommentType.Info)]
    public  RawImage ImgCover;
    ///  <summary>
    /// 星星圖
    /// </summary>
    [HeavyDutyInspector.Comment("星星圖", HeavyDutyInspector.CommentType.Info)]
    public  Image StarImg;
    ///  <summary>
    /// 星星MASK圖
    /// </summary>
    [HeavyDutyInspector.Comment("星星MASK圖", HeavyDutyInspector.CommentType.Info)]
    public  Image StaMaskrImg;
    ///  <summary>
    /// 星星Obj
    /// </summary>
    [HeavyDutyInspector.Comment("星星Obj", HeavyDutyInspector.CommentType.Info)]
    public  GameObject StarObj;
    ///  <summary>
    /// 非card抽到物件CONTAINER
    /// </summary>
    [HeavyDutyInspector.Comment("ItemContainerObj", HeavyDutyInspector.CommentType.Info)]
    public  GameObject ItemContainer;
    ///  <summary>
    /// 英雄名稱
    /// </summary>
    [HeavyDutyInspector.Comment("英雄名稱", HeavyDutyInspector.CommentType.Info)]
    public  Text Name;
    ///  <summary>
    /// 屬性圖
    /// </summary>
    [HeavyDutyInspector.Comment("屬性圖", HeavyDutyInspector.CommentType.Info)]
    public  Image AttributeImg;
    ///  <summary>
    /// 職業圖
    /// </summary>
    [HeavyDutyInspector.Comment("職業圖", HeavyDutyInspector.CommentType.Info)]
    public  Image PositionImg;
    ///  <summary>
    /// 放大鏡按鈕
    /// </summary>
    [HeavyDutyInspector.Comment("放大鏡按鈕", HeavyDutyInspector.CommentType.Info)]
    public  Button CheckBtn;
    ///  <summary>
    /// new圖
    /// </summary>
    [HeavyDutyInspector.Comment("New", HeavyDutyInspector.CommentType.Info)]
    public  GameObject NewIcon;

    /// <summary>
    /// Set to the item cast to PlayerDB only on the hero path; ShowItem sets it to null, and
    /// LongPress uses that to tell whether a hero is shown.
    /// </summary>
    private PlayerDB _player;
    private IResourceItem _cards;

    ///  <summary>
    /// 關閉時回傳用的Action
    /// </summary>
    private System.Action CallBack;
    /// <summary>
    /// Starts false and becomes true one second after a show method runs, so OnClose ignores close
    /// input during that first second.
    /// </summary>
    private bool HaveSeem { get; set; }

    /// <summary>
    /// With a null item, the bare prefab instance is returned with no background, content or
    /// callback, and callBack is dropped; the caller must then call SetCallBack and a show method
    /// itself.
    /// </summary>
    public  static GameObject initialAndShow(GameObject parentObj, IResourceItem item = null, bool isNew = false, System.Action callBack = null, DrawCardBg bg = DrawCardBg.None) {
        GameObject cardObj = Resources.Load("DrawCard/Prefab/DrawCardShowUp", typeof(GameObject)) as GameObject;
        GameObject drawCardShowUp = parentObj.ExAddChild(cardObj);

        if (item == null) return drawCardShowUp;

        drawCardShowUp.GetComponent<DrawCardShowUp>().SetBG(bg);

        // Every ResourceType other than CARD goes to ShowItem, where isNew has no effect.
        if (item.ResourceType == ResourceItemType.CARD)
            drawCardShowUp.GetComponent<DrawCardShowUp>().ShowHero(item, isNew, callBack);
        else
            drawCardShowUp.GetComponent<DrawCardShowUp>().ShowItem(item, callBack);

        return drawCardShowUp;
    }

    public void SetBG(DrawCardBg bg) {
        // Any value other than None shows the same cover texture; the particular bg value does not
        // choose the image.
        if (bg == DrawCardBg.None)
            ImgCover.gameObject.SetActive(false);
        else {
            ImgCover.gameObject.SetActive(true);
            ImgCover.ExSetTexture("images/DrawCard/img04.jpg");
        }
    }

    System.Collections.IEnumerator WaitingForShow() {
        yield return new WaitForSeconds(1.0f);
        HaveSeem = true;
        yield break;
    }

    public void SetCallBack(System.Action callBack) {
        CallBack = callBack;
    }


    /// <summary>
    /// 顯示中General
    /// </summary>
    /// <param name="cards"></param>
    /// <param name="callBack"></param>
    /// 
    public void ShowHero(IResourceItem cards, bool isNew, System.Action callBack = null) {
        // A null callBack keeps the callback already set instead of clearing it.
        if (callBack != null) SetCallBack(callBack);

        gameObject.SetActive(false);

        _cards = cards;

        // Direct cast, so a CARD item that is not a PlayerDB throws InvalidCastException here.
        _player = (PlayerDB)_cards;

        _player.AddCardImage(PlayerImageSize.Big, HeroImg);

        Name.text = _player.Name;

        NewIcon.SetActive(isNew);

        MainControl.Instance.SourceManager.StarIconSetting.Set(StarImg, _player.Star);

        StarObj.SetActive(true);

        // Restores the portrait that ShowItem hides with alpha 0, so the same instance can switch
        // back to showing a hero.
        HeroImg.GetComponent<CanvasGroup>().alpha = 1;

        ItemContainer.SetActive(false);

        // The mask image gets the same star setting as StarImg so the two stay in step.
        MainControl.Instance.SourceManager.StarIconSetting.Set(StaMaskrImg, _player.Star);

        MainControl.Instance.SourceManager.AttributeIconSetting.Set(AttributeImg, _player.Attribute);

        MainControl.Instance.SourceManager.SepIconSetting.Set(PositionImg, _player.Sep);

        // The object has to be active again before StartCoroutine on the next line, because Unity
        // cannot start a coroutine on an inactive GameObject.
        gameObject.SetActive(true);

        StartCoroutine(WaitingForShow());


        PBAudio.Play(AudioID.Left_Chain);
    }

    /// <summary>
    /// 道具
    /// </summary>
    /// <param name="cards"></param>
    /// <param name="callBack"></param>
    /// 
    public void ShowItem(IResourceItem cards, System.Action callBack = null) {
        if (callBack != null) SetCallBack(callBack);

        // The item view hides the New badge, the magnifier button and the attribute icon, since
        // none of them applies to a non-card resource.
        NewIcon.SetActive(false);
        CheckBtn.gameObject.SetActive(false);
        AttributeImg.gameObject.SetActive(false);

        _cards = cards;

        _player = null;

        // The item's small card is created as a child of ItemContainer, which becomes visible on
        // the next line.
        GameObject itemObj = cards.AddSmallCardObj(ItemContainer);

        ItemContainer.SetActive(true);

        // The portrait is hidden through alpha rather than deactivation, so its GameObject stays
        // active.
        HeroImg.GetComponent<CanvasGroup>().alpha = 0;

        StarObj.SetActive(false);

        Name.text = cards.ResourceName;

        gameObject.SetActive(true);

        StartCoroutine(WaitingForShow());

        PBAudio.Play(AudioID.Left_Chain);
    }

    /// <summary>
    /// Opens the enlarged card on the current canvas, and only when a hero is shown.
    /// </summary>
    public void LongPress() {
        if (_player == null) return;
        _player.AddBigCardObj(MainControl.NowCanvas);
    }

    public void OnClickZoomIn() {
    }

    public void OnClose() {
        if (!HaveSeem) return;
        // The callback runs before Destroy, so it can still use this object during the current
        // frame.
        if (CallBack != null) CallBack();

        Destroy(gameObject);
    }

}
