/*
 * Panel that shows a player's limit-break and awakening details. Create loads the prefab, adds it
 * to the current canvas and calls Show, which stores the player, sizes the scroll list, selects
 * the first tab and fills in the awakening section. TabSwitch turns a tab button's name into a
 * panel index, and UpdateBreakInfo fills each scroll row for the stored player.
 */
using Cyrevio.UI;
using Common.Players;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Settings.TablesV3;

public class PlayerAwakeInfo : MonoBehaviour {

  public static GameObject Create(PlayerBase player) {
    GameObject prefab = Resources.Load("prefabs/UI/BreakthroughEvolution", typeof(GameObject)) as GameObject;
    GameObject obj = MainControl.NowCanvas.ExAddChild(prefab);
    obj.transform.GetComponent<PlayerAwakeInfo>().Show(player);

    return obj;
  }

  [Comment("TabButton Group", CommentType.Info)]
  public TabButton[] TabButtons;
  [Comment(" 界線突破, 潛能覺醒 , 說明 ", CommentType.Info)]
  public GameObject[] UIObj;
  [Comment(" Scroll", CommentType.Info)]
  public ScrollRectV2 Scroll;
  [Comment("覺醒技能IconRow", CommentType.Info)]
  public GameObject[] ObjAwakeIconRow;
  [Comment("3星以下才可覺醒提示", CommentType.Info)]
  public GameObject[] ObjLowStarMask;
  [Comment("沒覺醒狀態(鎖頭)", CommentType.Info)]
  public GameObject[] ObjNoAwake;
  [Comment("覺1 - 連鎖技 0覺醒前 1覺醒後", CommentType.Info)]
  public Text[] TxCombo;
  [Comment("覺2 - 集氣量降低(主動技) 0覺醒前 1覺醒後", CommentType.Info)]
  public Text[] TxGas;
  [Comment("覺3 - 集氣量降低(主動技)", CommentType.Info)]
  public Text TxSkill;

  PlayerBase _player;

  public void OnClickClose() {
    Destroy(gameObject);
  }

  public void Show(PlayerBase player) {
    _player = player;

    // Gives the scroll list one break row per star.
    Scroll.itemCount = _player.Star;

    TabButtons.ForEach(c =>
    {
      c.IsOnWithoutDispatchEvent = false;
    });
    // Turns every tab off, then turns the first one on.
    TabButtons[0].IsOnWithoutDispatchEvent = true;

    UpdateAwakeInfo();
  }

  public void TabSwitch(TabButton btn) {
    // A button named "Button2" yields 2 and activates UIObj[1]. A name that leaves non-digit text
    // makes int.Parse throw.
    string resultTx = btn.name.Replace("Button", string.Empty);
    int resultInt = int.Parse(resultTx);

    UIObj.ForEach(c =>
    {
      c.SetActive(false);
    });
    UIObj[resultInt - 1].SetActive(true);
  }

  public void UpdateBreakInfo(int index, GameObject obj) {
    // Reads the player stored by Show, so Show must run before the scroll builds rows.
    var btn = obj.GetComponent<PlayerBreakInfo>();
    btn.UpdateInfo(index, _player);
  }

  private void UpdateAwakeInfo() {
    // Below 3 stars, the icon rows are hidden, the low-star masks are shown and every lock is
    // shown.
    bool bLowStar = _player.Star < 3;
    ObjAwakeIconRow.ForEach(c =>
    {
      c.SetActive(!bLowStar);
    });
    ObjLowStarMask.ForEach(c =>
    {
      c.SetActive(bLowStar);
    });

    if (bLowStar) {
      ObjNoAwake.ForEach(c =>
      {
        c.SetActive(true);
      });
    }
    else {
      // The three locks follow awake levels 1, 3 and 5, and each lock shows while its level is not
      // reached.
      ObjNoAwake[0].SetActive(!_player.AwakeStatus(1));
      ObjNoAwake[1].SetActive(!_player.AwakeStatus(3));
      ObjNoAwake[2].SetActive(!_player.AwakeStatus(5));
    }

    //覺醒技能介紹:技能資訊
    TxCombo[0].text = _player.GetChGrid(false).ToString();
    // Index 0 shows the value before awakening (false) and index 1 the value after it (true), for
    // both the chain and the gas text.
    TxCombo[1].text = _player.GetChGrid(true).ToString();
    TxGas[0].text = _player.GetSkillNeedGas(false).ToString();
    TxGas[1].text = _player.GetSkillNeedGas(true).ToString();
  }
}
