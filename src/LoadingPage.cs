/*
 * Drives a loading screen. Each time the component is enabled it shows a random tip plus a hero
 * portrait, name, model and attribute-matched floor, while a click only swaps the tip.
 * SetLoadProgress mirrors an integer percentage into a text label and a fill bar. A static flag
 * shared by every instance makes the first hero shown the default one, and later enables pick one
 * at random.
 */
using static Common.Data.PBDatas;
using Common.GameDatas;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPage : MonoBehaviour
{
    #region Members

    [Tooltip("進度文字")]
    public Text LoadProgress;
    [Tooltip("進度條")]
    public Image LoadProgressBar;
    [Tooltip("立繪位置")]
    public RawImage ImgBigHero;
    [Tooltip("模型位置")]
    public GameObject DollPosition;
    [Tooltip("地板圖片")]
    public Image Floor;
    [Tooltip("提示文字")]
    public Text Dialogue;
    [Tooltip("立繪名稱")]
    public Text Name;
    [Tooltip("地板圖片集")]
    public Sprite[] FloorBgs;

    #endregion
    private Common.Players.PlayerBase _player;
    /// <summary>
    /// Static, so it stays set across instances and re-enables; after any UpdateUI call, including
    /// one from a click, the default hero is no longer used.
    /// </summary>
    private static bool _initialized = false;

    private void OnEnable()
    {
        UpdateUI(true);
    }

    /// <summary>
    /// 按下載入畫面切換文字
    /// </summary>
    public void OnClick()
    {
        UpdateUI();
    }

    /// <summary>
    /// 更新畫面
    /// </summary>
    /// <param name="changeHero">是否更換英雄</param>
    private void UpdateUI(bool changeHero = false)
    {
        //設定隨機文字
        int textIndex = Common.Data.PBDatas.LoadingData.GetRandIndex(Common.GameDatas.LoadingData.TAB_TIPS);
        Dialogue.text = Common.Data.PBDatas.LoadingData.Tips[textIndex];

        //是否更換英雄
        if (changeHero)
        {
            //設定立繪圖
            int heroIndex;

            //未初始化，則顯示預設英雄
            if (!_initialized)
            {
                heroIndex = Common.Data.PBDatas.LoadingData.DefaultPlayerIndex;
            }
            //非初始化，則隨機顯示
            else
            {
                heroIndex = Common.Data.PBDatas.LoadingData.GetRandIndex(Common.GameDatas.LoadingData.TAB_PLAYER);
            }

            // The floor below is picked as FloorBgs[Attribute - 1], so attribute 2 selects
            // FloorBgs[1].
            Common.GameDatas.LoadingData.LoadingHero hero = Common.Data.PBDatas.LoadingData.Heros[heroIndex];

            var kind = PlayerKind.HERO;

            //更換背圖
            PlayerImageMethod.AddImage(ImgBigHero, PlayerImageSize.Big, hero.Attribute, kind, hero.PicIndex, hero.Version);

            //更換名稱
            Name.text = hero.Name;

            // Clears the previous model first so dolls don't stack on repeated enables.
            DollPosition.ExRemoveAllChildren();
            //更換模型
            PlayerImageMethod.AddDoll(DollPosition, hero.Attribute, kind, hero.PicIndex, hero.Version, null);

            //更換地板
            Floor.sprite = FloorBgs[(int)hero.Attribute - 1];
        }

        _initialized = true;
    }

    /// <summary>
    /// 設定進度
    /// </summary>
    /// <param name="progress">進度%</param>
    public void SetLoadProgress(int progress)
    {
        // Clamps upward only: 150 shows "100 %" and a full bar.
        if (progress > 100)
        {
            progress = 100;
        }
        LoadProgress.text = progress + " %";
        // Float division maps 0..100 onto fillAmount's 0..1 range, so 45 gives 0.45; integer
        // division would give 0.
        LoadProgressBar.fillAmount = progress / 100f;
    }
}
