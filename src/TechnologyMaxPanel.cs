/*
 * Panel content for a technology whose army has reached its final state. It shows the current army
 * and stats but offers no action: BtnMode is always false, NeedResourceItems is null, and OnEnter
 * ends at once without sending a request.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using Common.Players;
using Common.Settings;

public class TechnologyMaxPanel : ITechology
{
    public TechnologyMaxPanel(TechnologyMainStruct techMainStruct)
    {
        TecMainStruct = techMainStruct;
    }
    public TechnologyMainStruct TecMainStruct { get; set; }
    public TecPanelType PanelType { get{ return TecPanelType.MAX; } }
    public string Title { get{ return PBSettingsV3.Technology.String[23].Msg; } }
    public string ArmyName 
    { 
        get 
        {
            var newArmy = TecMainStruct.CurrentArmyByStep();
            
            return newArmy.Name; 
         } 
    }
    public string StrDistance 
    {
        get 
        {
            return TecMainStruct.CurrentArmyByStep().ArmyAbilityName;
        } 
    }

    public string[] StrLockTip
    {
        get 
        {
            // Two empty tips keep the same array length that the other panels return.
            var StrLockTip = new string[2] {"", ""};
      
            return StrLockTip;
        }
    }

    public string[] StrSkill
    {
        get 
        {
            string[] StrSkill = new string[2];
            StrSkill[0] = TecMainStruct.CurrentArmyByStep().ArmyAbilityDescription; ;
            // The second skill slot shows a fixed -MAX- marker instead of a next skill.
            StrSkill[1] ="-MAX-";
            
            return StrSkill; 
        }
    }

    public string[] StrAttribute
    {
        get
        {
            // SetLevel is not called here, so the stats are whatever the army object already
            // holds.
            PlayerNewArmy newArmy = TecMainStruct.CurrentArmyByStep();

            string strLv = "Lv." + TecMainStruct.TecLV;
            string strAtk = newArmy.TecAtk.ToString();
            string strDef = newArmy.TecDef.ToString();
            string[] strInfo = { strLv, strAtk, strDef };

            return strInfo;
        }
    }

    public bool[] ShowArrow { get{ return new bool[3] { false, false, false }; } }

    public string ResourceTitle { get{ return PBSettingsV3.Technology.String[22].Msg; } }

    public string BtnName { get{	return PBSettingsV3.Technology.String[21].Msg; } }

    public string PlayerLevelNeed
    {
        get
        {
            return string.Empty;
        }
    }

    public bool BtnMode
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns null rather than an empty array, so any reader of this property must check for null.
    /// </summary>
    public IResourceItem[] NeedResourceItems { get { return null; } }
    //=============
    public IEnumerator OnEnter()
    {
        yield break;
    }
}
