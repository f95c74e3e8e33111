/*
 * Shows one attribute's exchange column. It reads a stored base count and takes the foods for its
 * attribute from the stored exchange result. In PlayFlying it flies each food in turn while adding
 * that food's amount to the shown total. ExpExchangePanel calls Initial, then starts PlayFlying,
 * and may later call CancelFlying or FadeOutTotalTxt. CancleFlag is shared between PlayFlying and
 * CancelFlying so a cancel can stop the loop.
 */
using UnityEngine;
using System.Collections;
using HeavyDutyInspector;
using Engine;
using DG.Tweening;
using System.Linq;
using UnityEngine.UI;

public class ExpExchangeItem : MonoBehaviour
{
    [Comment("要被複製的飛行資源", CommentType.Info)]
    public ExpExchangeFlyItem FlyItem;
    
    [Comment("Total GameObject", CommentType.Info)]
    public GameObject TotalAnima;

    [Comment("Total文字", CommentType.Info)]
    public Text TotalTxt;

    [Comment("轉換後的Item圖", CommentType.Info)]
    public Image MainImg;

    [Comment("轉換後的累積數量", CommentType.Info)]
    public Text MainAmountTxt;

    [Comment("轉換後的累積數量Obj", CommentType.Info)]
    public GameObject MainAmountObj;

    public ExpExchangeType Type { get; private set; }
    public int AttributeIndex { get; private set; }

    //要轉換的Items
    IResourceItem[] TransferFoods;

    //基本的Item數量
    int CurrentTotal { get; set; }
    public int FoodsCount { get; private set; }

    public bool CancleFlag { get; set; }

    /// <summary>
    /// Must run before PlayFlying, because it resets the counters and the cancel flag and fills
    /// TransferFoods for the chosen type.
    /// </summary>
    public void Initial(ExpExchangeType type,int attributeIndex)
    {
        Type = type;
        AttributeIndex = attributeIndex;
        CurrentTotal = 0;
        FoodsCount = 0;
        CancleFlag = false;

        if (Type == ExpExchangeType.Enhance)
            InitialEnhance();
        else
            IniaialGrant();
    }


    void InitialEnhance()
    {
        // set灌注被動食物的圖示
        MainControl.Instance.SourceManager.EnhanceIconSetting.Set(MainImg, AttributeIndex);

        //基本數
        CurrentTotal = Common.Data.PBDatas.UserData.GetEnhanceFoodItemNum(AttributeIndex);
        InitialMainAmount(CurrentTotal);

        //來自於唯一的 住被動餵食結果中
        var result = ((Assets.Common.Scripts.Datas.UIData.EnhanceUIData)Common.Data.PBDatas.UIDatas.UI(SID.EnhanceController)).ExpExchangeResult;
        // Reads the controller's stored ExpExchangeResult, so it has to run before the panel sets
        // that result to null.
        TransferFoods = Engine.Resource.ResourceManager.GetResoureItemsFromServer(result["foods"]);

        TransferFoods = TransferFoods.Where(c => ((FoodItem)c).AbilityId == AttributeIndex).ToArray();

        //處理數值
        TransferFoods.ForEach(c =>
        {
            // Each count becomes Mete times Count with the sign flipped; for example, Mete 10 and
            // Count -3 become 30.
            c.Count = ((FoodItem)c).Mete * ((FoodItem)c).Count * -1;
        });

        // FoodsCount is the number of flights, and the panel uses it to size its finish wait.
        FoodsCount = TransferFoods.Length;
       
    }

    void IniaialGrant()
    {
        // set灌注被動食物的圖示
        MainControl.Instance.SourceManager.GrantIconSetting.Set(MainImg, AttributeIndex);

        //基本數
        CurrentTotal = Common.Data.PBDatas.UserData.GetItemUpNum(AttributeIndex);
        InitialMainAmount(CurrentTotal);

        //來自於唯一的 灌注被動餵食結果中
        var result = ((Assets.Common.Scripts.Datas.UIData.GrantUIData)Common.Data.PBDatas.UIDatas.UI(SID.GrantController)).ExpExchangeResult;
        TransferFoods = Engine.Resource.ResourceManager.GetResoureItemsFromServer(result["foods"]);

        //專精於此區的食物
        TransferFoods = TransferFoods.Where(c => ((Common.EnhanceItem.ItemUpDB)c).AbilityId == AttributeIndex).ToArray();

        //處理數值
        TransferFoods.ForEach(c => c.Count = ((Common.EnhanceItem.ItemUpDB)c).Mete*((Common.EnhanceItem.ItemUpDB)c).Count * -1);

        FoodsCount = TransferFoods.Length;
    }

    /// <summary>
    /// 開始轉換
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayFlying()
    {
        // With nothing to fly, the base count stays as shown and the total label is left
        // untouched.
        if (TransferFoods == null || TransferFoods.Length == 0) yield break;
        yield return new WaitForSeconds(0.5f);
        var getNum = 0;
        TotalTxt.text = string.Empty;
        for (var i = 0; i < TransferFoods.Length; i++)
        {
            // Checked before each flight, so a cancel stops the loop at the next item once the
            // current flight has finished.
            if (CancleFlag) yield break;
            var item = TransferFoods[i];
            getNum += item.Count;
            var fly = this.gameObject.ExAddChild(FlyItem.gameObject);
            //基本樣本增加
            CurrentTotal += item.Count;
            InitialMainAmount(CurrentTotal);

            TotalTxt.text = "+" + getNum;
            
            var anima = TotalAnima.GetComponentInChildren<Animator>();
            // The first item activates the total display; later items replay the jump animation on
            // the display that is already active.
            if (!TotalAnima.activeInHierarchy)
                TotalAnima.SetActive(true);
            else
            {
                if (anima)
                    anima.Play("Enhance_EXPChange_Jump");
            }

            var flyObj = fly.GetComponent<ExpExchangeFlyItem>();
            // Waiting for each flight makes the items fly one after another, about 0.2 s each.
            yield return this.StartCoroutine(flyObj.Play(item));

            if (anima) anima.Play("Enhance_EXPChange");

        }
        Common.Audio.PBAudio.Play(AudioID.ReceiveReward);
    }

    /// <summary>
    /// 略過轉換
    /// </summary>
    /// <returns></returns>
    public void CancelFlying()
    {
        // Sets the flag that PlayFlying reads. It then shows the count read again from user data
        // instead of the partly accumulated one.
        CancleFlag = true;
        //還原
        if (Type == ExpExchangeType.Enhance)
            CurrentTotal = Common.Data.PBDatas.UserData.GetEnhanceFoodItemNum(AttributeIndex);
        else
            CurrentTotal = Common.Data.PBDatas.UserData.GetItemUpNum(AttributeIndex);

        TotalAnima.SetActive(false);
        InitialMainAmount(CurrentTotal);
    }

    public void FadeOutTotalTxt()
    {
        // Returns early when no CanvasGroup exists under the total display; otherwise it stops the
        // animator and fades the display out over 0.3 s.
        var cg = TotalAnima.GetComponentInChildren<CanvasGroup>();
        if (!cg) return;
        var anima = TotalAnima.GetComponentInChildren<Animator>();
        if (anima) anima.enabled = false;
        this.StartCoroutine(cg.DOFade(0, 0.3f).ExWaitForCompletion());
    }

    void InitialMainAmount(int amount)
    {
        MainAmountTxt.text = amount.ToString();
    }
}
