/*
 * Fills one text per star level with collected, missing and completion figures when the collection
 * screen is shown.
 */
using System.Collections;
using UnityEngine.UI;
using Assets.Common.Scripts.Datas.UIData;
using Assets.Common.Scripts.Stage;

// 圖鑑: 各星級的收集數 / 缺少數 / 完成度
public class CollectionController : BaseUIStage
{
    public Text[] StarTxt;

    public override SID NowSID
    {
        get { return SID.CollectionController; }
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        ThisUIData.InitialCardList();
        foreach (AllCardMenuData star in ThisUIData.CollectionMap.Values)
        {
            // Star N writes StarTxt[N-1], so StarTxt needs an entry for every star level in
            // CollectionMap, which InitialCardList must build first.
            StarTxt[star.Star - 1].text = star.CollectNum + " / " + star.UmCollectNum + " / " + star.Complete + "%";
        }
        yield break;
    }

    CollectionUIData ThisUIData
    {
        get { return (CollectionUIData)UIData; }
    }
}
