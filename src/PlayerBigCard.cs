/*
 * Shows a player's full card. init hides the object, stores the player and optional close
 * parameters, and refreshes the base UI, the defence-mode skill panel and the stats. After 0.4 s
 * the WakeUp coroutine makes it visible. OnClose runs the stored callback, if any, and destroys
 * the card. SetSkill switches the skill panels, but only for heroes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common.Players;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine.UI;

public class PlayerBigCard : PlayerSmallCard
{
    [Comment("攻擊方式")]
    public Text AttackCondition;

    [Comment("兵力")]
    public Text HP;

    [Comment("武力")]
    public Text Strength;

    [Comment("統率")]
    public Text Control;

    [Comment("智力")]
    public Text Intellect;

    [Comment("敏捷")]
    public Text Agility;

    [Comment("目前經驗值顯示")]
    public Text Exp;

    [Comment("目前等級條")]
    public Image ExpBar;

    [Comment("英雄角色位置")]
    public GameObject HeroPosition;

    [Comment("部隊角色位置")]
    public GameObject ArmyPosition;

    [Comment("卡片等級外框")]
    public GameObject[] StarFram;

    [Comment("英雄腳下的屬性方塊")]
    public GameObject[] AttributeSquare;

    private PlayerBase _info;

    [Comment("主動技名稱")]
    public Text SkillTitle;

    [Comment("主動技描述")]
    public Text SkillDescribe;

    [Comment("集氣條件")]
    public Text SkillGas;

    [Comment("連鎖技名稱")]
    public Text ChainTitle;
    
    [Comment("連鎖技描述")]
    public Text ChainDescribe;

    [Comment("功擊防守對應技能UI")]
    public GameObject[] ModePanel;

    private object[] _param;

    public override PlayerImageSize ImageSize { get { return PlayerImageSize.Big; } }

    public void init(PlayerBase player, object[] param = null)
    {
        // Kept hidden while being filled; WakeUp shows it after 0.4 seconds.
        gameObject.SetActive(false);
        _info = player;
        _param = param;
        ResetUI(player);
        SetSkill(false);
        SetPlayerInfo();

        CoroutineV2.StartCoroutine(WakeUp());
    }

    private System.Collections.IEnumerator WakeUp()
    {
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        if (_param != null)
        {
            // _param[0] must be an Action<object[]>; _param[1], if present, must be an object[]
            // and is passed to it, otherwise null is passed.
            var callbackFunc = (Action<object[]>)_param[0];
            var callbackParam = (_param.Length > 1) ? (object[])_param[1] : null;
            callbackFunc(callbackParam);
        }
        Destroy(gameObject);
    }

    /// <summary> 載入角色資訊 </summary>
    protected void SetPlayerInfo()
    {
        if (_info == null)
            return;

        // Each stat field is optional, and null ones are skipped.
        if (HP != null)
            HP.text = _info.Hp.ToString();
        if (Strength != null)
            Strength.text = _info.Atk.ToString();
        if (Control != null)
            Control.text = _info.Atk.ToString();
        if (Intellect != null)
            Intellect.text = _info.Atk.ToString();
        if (Agility != null)
            Agility.text = _info.Atk.ToString();
        if (Exp != null && ExpBar != null)
        {
            // exp stays 0, so the bar is empty and the text gets "0.0" for any player.
            float exp = 0.0f;
            int maxLevel = PBSettingsV3.Fixed.GetMaxBornLevel(_info.Born);
            float maxExp = PBSettingsV3.Level.GetExp(_info.Born, maxLevel);
            ExpBar.fillAmount = exp / maxExp;

            // Formats fillAmount as a percentage with one decimal, e.g. 0.256 gives "25.6".
            Exp.text = PBSettingsV3.String[3002].Msg.ExCombineString((ExpBar.fillAmount * 100f).ToString("#0.0") );
        }

        HeroPosition.ExRemoveAllChildren();
        if (HeroPosition != null)
        {
            _info.AddDollObj(HeroPosition,null);
        }
        ArmyPosition.ExRemoveAllChildren();
        if (ArmyPosition != null)
        {
            _info.PlayerArmy().AddDollObj(ArmyPosition, null);
        }

        // Hides every frame, then shows the one at Star minus 1, so a 1-star card uses index 0;
        // Star must be between 1 and the array length.
        if (StarFram.Length > 0)
        {
            foreach (GameObject frame in StarFram)
            {
                frame.SetActive(false);
            }
            StarFram[_info.Star - 1].SetActive(true);
        }

        if (AttributeSquare.Length > 0)
        {
            foreach (GameObject obj in AttributeSquare)
            {
                obj.SetActive(false);
            }
            // Attribute value 1 maps to index 0, following the same pattern as the star frames.
            AttributeSquare[(int)_info.Attribute - 1].SetActive(true);
        }
    }

    /// <summary> 依據攻防模式，切換顯示 </summary>
    public void SetSkill(bool isAttack)
    {
        // Non-hero players leave the panels and skill texts as they were.
        if (_info.Kind != PlayerKind.HERO)
            return;

        foreach (GameObject ary in ModePanel)
        {
            ary.SetActive(false);
        }
        // Convert.ToInt16 maps false to 0 and true to 1, so ModePanel needs at least two entries:
        // index 0 for defence, 1 for attack.
        ModePanel[System.Convert.ToInt16(isAttack)].SetActive(true);

        if (isAttack)
        {
            // Attack mode writes fixed label strings; the else branch writes the player's attack
            // skill name, description and needed gas.
            SkillTitle.text = "特性名稱";
            SkillDescribe.text = "特性技能描述";
            ChainTitle.text = "防禦技名稱";
            ChainDescribe.text = "防禦技描述";
        }else
        {
            SkillTitle.text = _info.AtkSkillName;
            SkillDescribe.text = _info.AtkSkillDescription;
            SkillGas.text = PBSettingsV3.String[3004].Msg.ExCombineString(_info.SkillNeedGas.ToString());
        }
    }

    /// <summary>
    /// 切換攻擊、防禦衣服
    /// </summary>
    /// <param name="isAttack"></param>
    public void IsAttackMode(bool isAttack)
    {
        SetSkill(isAttack);
    }

    /// <summary>
    /// 故事劇情
    /// </summary>
    public void OnClickStrory()
    {
        // Opens an OK dialog with the player's story, passing string 3007 as a further argument.
        CommonMessage.createOkUI(_info.Story, null, Common.Settings.PBSettingsV3.String[3007].Msg, string.Empty);
    }

    /// <summary>
    /// 部隊效果
    /// </summary>
    public void OnClickArmy()
    {
    }
}
