/*
 * Controls the turntable overlay, which has one black mask and one footstep animation per area.
 * Show activates the overlay and reveals only the mask for the chosen area, and Hide deactivates
 * the whole overlay object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurntableMask : MonoBehaviour {

    [HeavyDutyInspector.Comment("官廳控制器", HeavyDutyInspector.CommentType.Info)]
    public OfficeController _officeController;

    [HeavyDutyInspector.Comment("每區塊的黑色遮罩", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _maskBgs;

    [HeavyDutyInspector.Comment("每區塊的腳步動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _footAnimas;

    [HeavyDutyInspector.Comment("title", HeavyDutyInspector.CommentType.Info)]
    public Text _txtTitle;


    public void Initial() {
        _footAnimas.ForEach(x => x.SetActive(false));
        _maskBgs.ForEach(x => x.SetActive(false));
    }

    /// <summary> 顯示將要抽到的遮罩</summary>
    public void Show(int showPos) {
        gameObject.SetActive(true);
        _footAnimas.ForEach(x => x.SetActive(false));
        _maskBgs.ForEach(x => x.SetActive(false));
        // showPos is 1-based, so position 1 lights _maskBgs[0], and it must range from 1 to the
        // number of masks.
        _maskBgs[showPos - 1].SetActive(true);
    }

    /// <summary> 關閉腳步檯的遮罩物件</summary>
    public void Hide() { gameObject.SetActive(false); }


}
