/*
 * A card showing one resource needed for a technology step: owned amount, shortfall and an icon.
 * Clicking flips the card with an animation and shows or hides the item's tip; Clear resets it for
 * reuse and hides it.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Players;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class TecAnimaItem : MonoBehaviour
{
    [Comment("共用資源素材不足 上方Text", CommentType.Info)]
    public Text _resourceRemider;
    [Comment("共用資源素材足夠 (arrow) 上方Icon", CommentType.Info)]
    public GameObject _resourceArrow;
    [Comment("共用資源素材容器", CommentType.Info)]
    public GameObject _resourceContainer;
    [Comment("共用資源持有數", CommentType.Info)]
    public Text _resourceInfoTxt;

    /// <summary>
    /// Null means the card is cleared, and OnClick then does nothing.
    /// </summary>
    IResourceID Item { get; set; }

    /// <summary>
    /// True while the card is turned to its front and the tip is shown.
    /// </summary>
    bool AnimationMode { get; set; }

    public void Initial(IResourceID item)
    {
        var animator = this.gameObject.GetComponent<Animator>();
        animator.Play("TechnologyItem@Stay");

        Item = item;       
        // Disparity is the missing amount; 0 means enough is owned.
        bool CanUnlock = item.Disparity == 0;

        _resourceArrow.SetActive(CanUnlock);
        _resourceInfoTxt.text = "持有數\n" + item.OwnAmount;

        if (item.Disparity == 0)
        {
            _resourceRemider.text = string.Empty;
        }
        else
        {
            // The shortfall text is capped: 42 shows 尚缺42, and 1500 shows 尚缺999+.
            string stringNum = (item.Disparity <= 999) ? "尚缺" + item.Disparity : "尚缺" + "999+";
            _resourceRemider.text = stringNum;
        }

        item.Count = item.Count;
        GameObject res_Icon = item.AddIconObj(_resourceContainer);

        this.gameObject.SetActive(true);
    }
    //===================     
    public void SetPosition(bool centre)
    {
        if (!centre)
        {
            this.gameObject.transform.localPosition = new Vector2(77f, -164f);
        }
        else
        {
            this.gameObject.transform.localPosition = new Vector2(18f, -164f);
        }
    }

    //===================
    public void Clear()
    {
        Item = null;
        // Resetting the flag makes the first click after reuse turn the card to its front again.
        AnimationMode = false;
        _resourceInfoTxt.text = string.Empty;
        _resourceArrow.SetActive(false);
        _resourceRemider.text = string.Empty;
        _resourceContainer.ExRemoveAllChildren();

        TipManager.HideTip();
        this.gameObject.SetActive(false);
    }
   
    //===================
    public void OnClick()
    {
        if (Item == null)
        {
            return;
        }

        // Each click flips the state. false to true plays TurnFront and shows the tip; true to
        // false plays TurnBack and hides it.
        AnimationMode = !AnimationMode;
        string clipName = (AnimationMode == false) ? "TechnologyItem@TurnBack" : "TechnologyItem@TurnFront";
        var animator = this.gameObject.GetComponent<Animator>();
        animator.Play(clipName);

        if (AnimationMode)
        {
            // The tip is placed at the container's x with a fixed y of -360.
            TipManager.ShowTip(Tip.TipID.ItemTip, Item.ResourceName, new Vector3(_resourceContainer.transform.position.x, -360f, 0), null);
        }
        else
        {
            TipManager.HideTip();
        }
    }
}
