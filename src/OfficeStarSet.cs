/*
 * Draws a row of eight stars: filled stars up to the shown count and backgrounds up to the total,
 * with every star image set for the total. PlayingAppear animates the last filled star.
 */
using UnityEngine;
using Common.MaterialItem;
using HeavyDutyInspector;
using Common.Data;
using UnityEngine.UI;
//*父物件只改變圖片即可，可用SetBgColor

public class OfficeStarSet : MonoBehaviour
{
    [Comment("星星 ", CommentType.Info)]
    public GameObject[] _starSet;


    [Comment("星星Bg ", CommentType.Info)]
    public GameObject[] _starBgSet;

    [Comment("星星圖 ", CommentType.Info)]
    public Image[] _starImg;


    //紀錄當前的Lv，給播放動畫時用
    int CurrentLeft { get; set; }

    /// <summary>
    /// 顯示星星，左方是總數，右方是顯示數
    /// </summary>
    /// <param name="star"></param>
    /// <param name="left"></param>
    public void ShowStar(int star, int left)
    {
        // Each array needs at least eight entries; star 5 with left 3 fills stars 0 to 2 and shows
        // backgrounds 0 to 4.
        for (int i = 0; i < 8; i++)
        {
            bool show = i < left;
            _starSet[i].SetActive(i < left);
            _starBgSet[i].SetActive(i < star);
        }
        CurrentLeft = left;
        _starImg.ForEach(c => { MainControl.Instance.SourceManager.SingleBigStarIconSetting.SetWithRotation(c, star); });
    }

    //播放角色閃爍
    public void PlayingAppear()
    {

        // Needs an earlier ShowStar with left of at least 1, otherwise the index is -1.
        _starSet[CurrentLeft - 1].GetComponent<Animator>().Play("OfficeStars_Play");
    }
}
