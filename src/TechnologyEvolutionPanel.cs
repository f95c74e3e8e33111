/*
 * Panel content for evolving an army to its next step, implementing ITechology over a
 * TechnologyMainStruct. Its name and skill texts pair the current army with NextArmyByStep.
 * OnEnter sends RID144. On success it advances the tech step by one, puts the level back to 1 and
 * adds the returned resources. On failure it maps the status code to a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Engine.Resource;

public class TechnologyEvolutionPanel : ITechology
{
    public TechnologyEvolutionPanel(TechnologyMainStruct techMainStruct)
    {
        TecMainStruct = techMainStruct;
    }
    public TechnologyMainStruct TecMainStruct { get; set; }
    public TecPanelType PanelType { get { return TecPanelType.EVOLUTION; } }
    public string Title { get { return PBSettingsV3.Technology.String[17].Msg; } }
    public string StrDistance { get { return TecMainStruct.CurrentArmyByStep().ArmyAbilityName; } }
    public string ArmyName 
    {
        get 
        {
            var currentArmyName = TecMainStruct.CurrentArmyByStep();
            var nextArmyName = TecMainStruct.NextArmyByStep;
            
            // The current name followed by the next army's name, combined through String[18].
            return currentArmyName.Name + PBSettingsV3.Technology.String[18].Msg.ExCombineString(nextArmyName.Name);
        } 
    }

    public string[] StrLockTip
    {
        get
        {
            var StrLockTip = new string[2]{PBSettingsV3.Technology.String[19].Msg, PBSettingsV3.Technology.String[20].Msg};
      
            return StrLockTip;
        }
    }

    public string[] StrSkill
    {
        get 
        {
            string[] StrSkill = new string[2];
            StrSkill[0] = TecMainStruct.CurrentArmyByStep().ArmyAbilityDescription;
            // Index 0 is the current ability; index 1 is the ability after evolution.
            StrSkill[1] = TecMainStruct.NextArmyByStep.ArmyAbilityDescription;
           
            return StrSkill; 
        }
    }

    public string[] StrAttribute
    {
        get
        {
            PlayerNewArmy Army = TecMainStruct.CurrentArmyByStep();

            // SetLevel changes the current army object so that its TecAtk and TecDef match TecLV.
            Army.SetLevel(TecMainStruct.TecLV);
            var test = PBSettingsV3.Technology[TecMainStruct.TecID].Ability(Army.FoundationsTecLV + 1);

            // There is no level line here, so the first entry stays empty.
            string strLv = "";
            string strAtk = Army.TecAtk + PBSettingsV3.Technology.String[27].Msg.ExCombineString(test[0]);
            string strDef = Army.TecDef + PBSettingsV3.Technology.String[27].Msg.ExCombineString(test[1]);
            string[] strInfo = { strLv, strAtk, strDef };

            return strInfo;
        }
    }

    /// <summary>
    /// All three arrows are shown, while the enhance panel hides the third.
    /// </summary>
    public bool[] ShowArrow { get { return new bool[3] { true, true, true }; } }

    public string ResourceTitle { get { return PBSettingsV3.Technology.String[22].Msg; } }

    public string BtnName { get { 
        return PBSettingsV3.Technology.String[21].Msg; }
    }

    public string PlayerLevelNeed
    {
        get
        {
            int ArmyTecLvNow=TecMainStruct.CurrentArmyByStep().FoundationsTecLV;
            
            if (TecMainStruct.PlayerLevelIsYet)
            {
                return string.Empty;
            }
            else
            {  
                 string UnlockPlayerLevel=PBSettingsV3.Technology.String[32].Msg.ExCombineString(
                                                         TecMainStruct.SettingsData.UnlockPlayerLevel(ArmyTecLvNow));

                return  UnlockPlayerLevel;
            }
        }
    }

    public bool BtnMode
    {
        get
        {
            // The player level gate is checked first, so an unmet requirement disables the button
            // in any status.
            if (!TecMainStruct.PlayerLevelIsYet)
                return false;

            if (TecMainStruct.TecStatus == TechnologyStatus.EVOLUTION)
            {
                return true;
            }
            else if (TecMainStruct.TecStatus == TechnologyStatus.EVOLUTION_NOT_YET)
            {
                return false;
            }
            else
            {
                // Statuses other than the two evolution ones are logged and treated as disabled.
                DebugEx.LogWarning("error 科技部隊進化狀態出現未知狀態:", TecMainStruct.TecStatus);
                return false;
            }
        }
    }

    /// <summary>
    /// The resources come from the current step's config and are copied into a new array.
    /// </summary>
    public IResourceItem[] NeedResourceItems { get { return TecMainStruct.GetCurrentConStruct.GetEvolutionResource().ToArray(); } }
    //====================
    public IEnumerator OnEnter()
    {
        if (!BtnMode)
        {
            yield break;
        }

        DebugEx.Log("SendRID144 : 部隊進化");

        int aid = TecMainStruct.CurrentArmyByStep().TableId;

        RID144Request req = new RID144Request(TecMainStruct.TecID);
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The step goes up by one from the struct's current value; e.g. step 2 at level 10
                // becomes step 3 at level 1.
                var step = TecMainStruct.TecStep;
                PlayerData.SetTechnologyStep(TecMainStruct.TecID, step + 1);
                PlayerData.SetTechnologyLV(TecMainStruct.TecID, 1);    //進化階段完成之後級數要歸位為1階
                if (req.Result != null)
                {
                    Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
                }
            }
            else {

                // Status 13 maps to 1463 here, while the enhance panel maps it to 1460; unmapped
                // statuses fall back to 16004.
                int error = 16004;
                switch (req.Status)
                {
                    case 11: error = 1458; break;
                    case 12: error = 1459; break;
                    case 13: error = 1463; break;
                    case 15: error = 1464; break;

                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }

    }
}
