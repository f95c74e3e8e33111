/*
 * Detail panel for one technology entry. Create loads the prefab under the current canvas and
 * calls Show, which stores the struct and callback and runs InitialUI. InitialUI asks
 * GetInterfaceByType for a lock, enhance, evolution or max view chosen by the tech status and
 * copies its titles, texts, skills, resources and armies into the widgets. Pressing enter runs
 * that view's OnEnter coroutine, plays the matching success effect, re-reads the view to set the
 * button and invokes the callback; InitialUI runs again so the panel reflects the new status.
 */
using System;
using System.Collections;
using Assets.Common.Scripts.Datas.UIData;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.UI;

public class TechnologyPanel : MonoBehaviour
{
    [HeavyDutyInspector.Comment("上方職業&屬性", HeavyDutyInspector.CommentType.Info)]
    public TechnologyAttributeSet AttributeIcon;

    [HeavyDutyInspector.Comment("特性", HeavyDutyInspector.CommentType.Info)]
    public Text _txtdescrib;//特性

    [HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
    public Text _txtTitle;//標題

    [HeavyDutyInspector.Comment("ArmyName", HeavyDutyInspector.CommentType.Info)]
    public Text _txtName;//ArmyName

    [HeavyDutyInspector.Comment("素質 LV ATK DEF HIT", HeavyDutyInspector.CommentType.Info)]
    public Text[] _txtAttribute;//因為內容變多所以由其他類別處理

    [HeavyDutyInspector.Comment("素質 上升箭頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _arrowIcon;

    [HeavyDutyInspector.Comment("特性標題解鎖前 解鎖後  等兩種", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] _LockTipObj;

    [HeavyDutyInspector.Comment("特性內容", HeavyDutyInspector.CommentType.Info)]
    public Text[] _SkillTxt;//技能文字 因為內容變多所以由其他類別處理

    [HeavyDutyInspector.Comment("解鎖開啟特性", HeavyDutyInspector.CommentType.Info)]
    public GameObject _LockIcon;

    [HeavyDutyInspector.Comment("共用資源素材提示標題", HeavyDutyInspector.CommentType.Info)]
    public Text _txtResourceTitle;//共用資源素材提示標題

    [HeavyDutyInspector.Comment("動畫共用資源", HeavyDutyInspector.CommentType.Info)]
    public CommonItemEx[] _commonResourceEx;//動畫共用資源

    [HeavyDutyInspector.Comment("共用資源素材MAX", HeavyDutyInspector.CommentType.Info)]
    public Text _txtResourceMAX;//共用資源素材MAX

    [HeavyDutyInspector.Comment("解鎖按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button _btnEnter;//解鎖按鈕

    [HeavyDutyInspector.Comment("取消按鈕", HeavyDutyInspector.CommentType.Info)]
    public Button _btnCancel;//取消按鈕

    [HeavyDutyInspector.Comment("鎖頭背景圖", HeavyDutyInspector.CommentType.Info)]
    public GameObject LockBg;

    [HeavyDutyInspector.Comment("強化交握成功後的特效 1:解鎖 2:升級 3:進化", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] All_Successful_Effect;

    [HeavyDutyInspector.Comment("強化交握成功後的特效容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject SuccessfulEffectContainer;

    [HeavyDutyInspector.Comment("強化交握成功後Bonus特效", HeavyDutyInspector.CommentType.Info)]
    public GameObject SuccessEffectBounce;

    [HeavyDutyInspector.Comment("Effect_MAXLight", HeavyDutyInspector.CommentType.Info)]
    public GameObject Effect_MAXLight;

    [HeavyDutyInspector.Comment("Effect_轉生", HeavyDutyInspector.CommentType.Info)]
    public GameObject Effect_Evorution;


    [HeavyDutyInspector.Comment("裝放部隊兩種type的容器 1:single 2:multi", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] ArmyContainerObj;

    [HeavyDutyInspector.Comment("部隊容器 single", HeavyDutyInspector.CommentType.Info)]
    public TecArmyContainer SingleArmy;

    [HeavyDutyInspector.Comment("部隊容器 multi", HeavyDutyInspector.CommentType.Info)]
    public TecArmyContainer[] MultiArmy;

    [HeavyDutyInspector.Comment("-max- txt", HeavyDutyInspector.CommentType.Info)]
    public Text _txtResourceDoen;

    [HeavyDutyInspector.Comment("升級用單一特性 txt", HeavyDutyInspector.CommentType.Info)]
    public Text _txtAttributeSingle;

    [HeavyDutyInspector.Comment("升級用單一特性 bg", HeavyDutyInspector.CommentType.Info)]
    public GameObject _attributeSingleBG;

    [HeavyDutyInspector.Comment("［英雄的攻防能力將給予部隊30%額外加成］ txt", HeavyDutyInspector.CommentType.Info)]
    public Text _txtDescribe;

    [HeavyDutyInspector.Comment("玩家等級限制提示文字", HeavyDutyInspector.CommentType.Info)]
    public Text _txtPlayerLevel;
    
    /// <summary>
    /// Handle of the running success animation, kept so a second press can stop it and redraw
    /// before starting another.
    /// </summary>
    public IEnumerator CurrentSuccessEffect;

    /// <summary>
    /// Set by Show; GetInterfaceByType reads TecStatus from it on every call, so the chosen view
    /// follows its current status.
    /// </summary>
    private TechnologyMainStruct TecMainStruct { set; get; }

    /// <summary>
    /// Invoked after each enter request finishes, right after the success effect is started.
    /// </summary>
    private Action CallBack;

    private void InitialUI()
    {
        // The job icon comes from the army at the current step, and the attribute icon from the
        // tech settings.
        var army = TecMainStruct.CurrentArmyByStep();

        AttributeIcon.Initial((int)army.Sep);
        AttributeIcon.InitialAttribute((int) TecMainStruct.SettingsData.Attribute);

        // Each read builds a fresh view object from the current TecStatus.
        var iStruct = GetInterfaceByType;

        LockBg.SetActive(iStruct.PanelType == TecPanelType.LOCK);
        _LockIcon.SetActive(iStruct.PanelType == TecPanelType.LOCK);
        _txtTitle.text = iStruct.Title;
        _txtName.text = iStruct.ArmyName;
        // Only x changes: evolution panels place the name at 66 and all others at 232.
        var loc = _txtName.transform.localPosition; loc.x = iStruct.PanelType == TecPanelType.EVOLUTION ? 66f : 232f; _txtName.transform.localPosition = loc;

        _btnEnter.interactable = iStruct.BtnMode;
        _btnEnter.GetComponentInChildren<Text>().text = iStruct.BtnName;
        // The single-attribute background appears only on the enhance panel, where SetSkillItem
        // writes the first skill string into it.
        _attributeSingleBG.SetActive(iStruct.PanelType == TecPanelType.ENHANCE);

        _txtdescrib.text = iStruct.StrDistance;

        SetSkillItem(iStruct);
        _txtResourceTitle.text = iStruct.ResourceTitle;
        SetResourceItem(iStruct);
        SetArmyItem(iStruct);

        _txtPlayerLevel.text = iStruct.PlayerLevelNeed;
        _txtDescribe.text = PBSettingsV3.Technology.String[31].Msg;

        this.gameObject.SetActive(true);
    }

    private void SetSkillItem(ITechology iStruct)
    {
        var strAttribute = iStruct.StrAttribute;
        var ShowArrow = iStruct.ShowArrow;
        var strSkill = iStruct.StrSkill;
        // On the enhance panel, the first skill string goes into the single-attribute text and the
        // two skill lines are blanked; other panels clear the single text and show skill strings 0
        // and 1.
        _txtAttributeSingle.text = iStruct.PanelType == TecPanelType.ENHANCE ? strSkill[0] : string.Empty;
        // Indexing needs three attribute texts and arrows, at least two skill texts, and three
        // entries in StrAttribute and ShowArrow.
        for (int i = 0; i < 3; i++)
        {
            if (i < 2)
                _SkillTxt[i].text = iStruct.PanelType == TecPanelType.ENHANCE ? string.Empty : strSkill[i];//因為單一資訊變了，所以不要顯示該資訊
            if (i < 3)
                _arrowIcon[i].SetActive(ShowArrow[i]);
            _txtAttribute[i].text = strAttribute[i];
        }
        //解鎖前提示
        var status = iStruct.TecMainStruct.TecStatus;
        // Tips show for every status but MAX, except on the enhance panel; all tip objects are
        // activated and the first two get StrLockTip 0 and 1, so both arrays need at least two
        // entries.
        if (status != TechnologyStatus.MAX && iStruct.PanelType != TecPanelType.ENHANCE)
        {
            _LockTipObj.ForEach(c => c.SetActive(true));
            _LockTipObj[0].GetComponentInChildren<Text>().text = iStruct.StrLockTip[0];
            _LockTipObj[1].GetComponentInChildren<Text>().text = iStruct.StrLockTip[1];
        }
        else
        {
            _LockTipObj.ForEach(c => c.SetActive(false));
        }
    }

    private void SetArmyItem(ITechology iStruct)
    {
        // Evolution uses the two-slot container to show before and after; every other panel uses
        // the single slot.
        var SingleContainer = iStruct.PanelType != TecPanelType.EVOLUTION;
        // Both containers are cleared first, so a redraw after a status change leaves no army from
        // the previous view.
        MultiArmy.ForEach(c => c.Clear());
        SingleArmy.Clear();

        ArmyContainerObj[0].SetActive(SingleContainer);
        ArmyContainerObj[1].SetActive(!SingleContainer);
        // In evolution mode the max glow is left in its last state.
        if (SingleContainer) Effect_MAXLight.SetActive(iStruct.PanelType == TecPanelType.MAX);

        switch (iStruct.PanelType)
        {
            default:
                break;
            case TecPanelType.LOCK:
                // The lock view passes true to SetArmy; enhance and max pass false.
                SingleArmy.SetArmy(iStruct.TecMainStruct.CurrentArmyByStep(), true);
                break;
            case TecPanelType.ENHANCE:
            case TecPanelType.MAX:
                SingleArmy.SetArmy(iStruct.TecMainStruct.CurrentArmyByStep(), false);
                break;
            case TecPanelType.EVOLUTION:
                //pre
                MultiArmy[0].SetArmy(iStruct.TecMainStruct.CurrentArmyByStep(), false);
                //current
                var newArmy = iStruct.TecMainStruct.NextArmyByStep;
                if (newArmy != null) 
                    MultiArmy[1].SetArmy(newArmy, false);
                else {
                    DebugEx.LogWarning(new object[] { "err 不存在的階段" });
                }
                break;
        }
    }

    private void SetResourceItem(ITechology iStruct)
    {
        var items = iStruct.NeedResourceItems;
        // Every resource slot is disabled first, and only the first items.Length slots are set up
        // again, so items must not outnumber _commonResourceEx.
        _commonResourceEx.ForEach(c => c.Disable());

        // A null list or the max view shows the -MAX- text and no resources.
        if (items == null || iStruct.PanelType == TecPanelType.MAX)
        {
            _txtResourceDoen.text = "-MAX-";
        }
        else
        {
            _txtResourceDoen.text = string.Empty;

            for (int i = 0; i < items.Length; i++)
            {
                var item = (IResourceID)items[i];
                _commonResourceEx[i].Initial(item);
            }

            // With two items, the first slot is placed at x 18; with any other count, it is placed
            // at x 77.
            if (items.Length == 2)
                _commonResourceEx[0].transform.localPosition = new Vector2(18, -159);
            else
                _commonResourceEx[0].transform.localPosition = new Vector2(77, -159);
        }
    }

    public static GameObject Create(TechnologyMainStruct tecMainStruct, Action callBack)
    {
        // Loads the prefab from Resources and adds it under the current canvas; the returned
        // object is the new instance, already shown.
        var Node = Resources.Load("Technology/Prefab/TechnologyPanel", typeof(GameObject)) as GameObject;
        var newObj = MainControl.NowCanvas.ExAddChild(Node);
        newObj.transform.GetComponent<TechnologyPanel>().Show(tecMainStruct, callBack);
        return newObj;
    }

    public void Show(TechnologyMainStruct tecMainStruct, Action callBack)
    {
        CallBack = callBack;
        TecMainStruct = tecMainStruct;
        InitialUI();
        gameObject.SetActive(true);
    }

    public ITechology GetInterfaceByType
    {
        get
        {
            // Lock and can-unlock share the lock view, normal and both enhance states share the
            // enhance view, and both evolution states share the evolution view; any other status
            // logs a warning and returns null.
            switch (TecMainStruct.TecStatus)
            {
                case TechnologyStatus.LOCK:
                case TechnologyStatus.CAN_UNLOCK:
                    return new TechnologyLockPanel(TecMainStruct);
                case TechnologyStatus.NORMAL:
                case TechnologyStatus.EHANCE:
                case TechnologyStatus.EHANCE_NOT_YET:
                    return new TechnologyEnhancePanel(TecMainStruct);
                case TechnologyStatus.EVOLUTION:
                case TechnologyStatus.EVOLUTION_NOT_YET:
                    return new TechnologyEvolutionPanel(TecMainStruct);
                case TechnologyStatus.MAX:
                    return new TechnologyMaxPanel(TecMainStruct);
                default:
                    DebugEx.LogWarning(new object[] { "取得未知的科技介面 ID,", TecMainStruct, "status:", TecMainStruct.TecStatus });
                    return null;
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnEnter()
    {
        CoroutineV2.StartCoroutine(SendRequest());
    }

    IEnumerator SendRequest()
    {
        // The view is read before the request so the effect matches the action taken; the button
        // state is read again afterwards.
        var currentPanel = GetInterfaceByType;
        // A press during a running effect stops it and redraws at once, because the stopped
        // coroutine would skip its own final InitialUI and container clear.
        if (CurrentSuccessEffect != null)
        {
            StopCoroutine(CurrentSuccessEffect);
            CurrentSuccessEffect = null;
            InitialUI();
        }

        // Waits for the view's request coroutine to finish before playing the effect.
        yield return CoroutineV2.StartCoroutine(currentPanel.OnEnter());
        CurrentSuccessEffect = ShowSuccessEffect(currentPanel);
        // Started on this component so StopCoroutine on the next press can stop it; the callback
        // runs without waiting for the effect.
        StartCoroutine(CurrentSuccessEffect);
        var nextStruct = GetInterfaceByType;
        _btnEnter.interactable = nextStruct.BtnMode;

        if (CallBack != null)
            CallBack();
    }

    IEnumerator ShowSuccessEffect(ITechology currentPanel)
    {
        // Clears leftover effect objects before adding the new one.
        SuccessfulEffectContainer.ExRemoveAllChildren();
        // Read after the request, so this is the army at the new step and level.
        var army = TecMainStruct.CurrentArmyByStep();
        switch (currentPanel.PanelType)
        {
            case TecPanelType.LOCK:
                var effectObj = SuccessfulEffectContainer.ExAddChild(All_Successful_Effect[0]);
                yield return new WaitForSeconds(1.3f);
                break;
            case TecPanelType.ENHANCE:
                var effectObj2 = SuccessfulEffectContainer.ExAddChild(All_Successful_Effect[1]);
                // Shows the new level; for example, an army now at level 4 shows LV.4.
                effectObj2.GetComponentInChildren<Text>().text = "LV." + army.Level;
                // Ability values for the army's base tech level; the first two become bonus
                // labels.
                var ability = PBSettingsV3.Technology[TecMainStruct.TecID].Ability(army.FoundationsTecLV);
                yield return new WaitForSeconds(1.1f);
                for (int i = 0; i < 2; i++)
                {
                    var bonus = SuccessfulEffectContainer.ExAddChild(SuccessEffectBounce);
                    bonus.GetComponentInChildren<Text>().text = ability[i].ToString();
                    // Each label shifts right by i times 291, so i 0 stays in place and i 1 moves
                    // 291 units.
                    var loc = bonus.transform.localPosition; loc.x += (i * 291); bonus.transform.localPosition = loc;
                }
                yield return new WaitForSeconds(0.5f);
                // Enhance redraws mid-animation, after the bonus labels appear, rather than at the
                // end.
                InitialUI();
                yield return new WaitForSeconds(0.4f);
                break;
            case TecPanelType.EVOLUTION:
                // The player's step for this tech minus one rebuilds the pre-evolution army that
                // the effect shows beside the current one.
                var lastStep = Common.Data.PBDatas.PlayerData.GetStepByTecID(TecMainStruct.TecID, 0) - 1;
                var lastArmy = new Common.Players.PlayerNewArmy(TecMainStruct.TecID, lastStep);
                var effectObj3 = SuccessfulEffectContainer.ExAddChild(All_Successful_Effect[2]);
                var evolutionEffect = effectObj3.GetComponent<TechnologyEvolutionEffect>();
                evolutionEffect.Initial(army, lastArmy);
                yield return new WaitForSeconds(2f);
                break;
        }
        // Enhance already redrew inside its case, so only the other views redraw here.
        if (currentPanel.PanelType != TecPanelType.ENHANCE) InitialUI();
        SuccessfulEffectContainer.ExRemoveAllChildren();
    }

    public void OnCancle()
    {
        // Cancel destroys the whole panel instance rather than hiding it as Hide does.
        Destroy(this.gameObject);
    }
}
