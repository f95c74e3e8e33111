/*
 * Panel content for unlocking a technology's army, implementing ITechology over a
 * TechnologyMainStruct. Stats are previewed at level 1, no comparison arrows are shown, and
 * exactly one unlock resource is listed. OnEnter sends RID141 when the button is enabled. On
 * success it adds the army locally, sets the tech step and level to 1 and adds the returned
 * resources; on failure it maps the status code to a message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Engine.Resource;

public class TechnologyLockPanel : ITechology
{
    public TechnologyLockPanel(TechnologyMainStruct techMainStruct)
    {
        TecMainStruct = techMainStruct;
    }
    public TechnologyMainStruct TecMainStruct { get; set; }
    public TecPanelType PanelType { get{ return TecPanelType.LOCK; } }
    public string Title { get{ return PBSettingsV3.Technology.String[7].Msg; } }
    public string StrDistance { get { return TecMainStruct.CurrentArmyByStep().ArmyAbilityName; } }
    public string ArmyName 
    { 
        get 
        {
            var newArmy = TecMainStruct.CurrentArmyByStep();

            // The army name gets the String[8] text appended directly, without ExCombineString.
            var text = newArmy.Name + PBSettingsV3.Technology.String[8].Msg;

            return text;
        } 
    }

    public string[] StrLockTip
    {
        get 
        {
            var StrLockTip = new string[2]{PBSettingsV3.Technology.String[11].Msg, PBSettingsV3.Technology.String[12].Msg};
      
            return StrLockTip;
        }
    }

    public string[] StrSkill
    {
        get 
        {
            string[] StrSkill = new string[2];
            // The first skill slot is left empty; only the second shows the army's ability.
            StrSkill[0] = "";
            StrSkill[1] = TecMainStruct.CurrentArmyByStep().ArmyAbilityDescription;
            
            return StrSkill; 
        }
    }

    public string[] StrAttribute
    {
        get
        {
            int atk = (int)PBSettingsV3.Fixed[2301].Value;
            int def = (int)PBSettingsV3.Fixed[2302].Value;

            var newArmy = TecMainStruct.CurrentArmyByStep();
            // The preview is always at level 1, the same level the unlock sets.
            newArmy.SetLevel(1);

            string strLv = "Lv.1";
            string strAtk = newArmy.TecAtk.ToString(); ;
            string strDef = newArmy.TecDef.ToString();
            string[] strInfo = { strLv, strAtk, strDef };

            return strInfo;
        }
    }

    /// <summary>
    /// No arrows are shown, so no before and after values appear.
    /// </summary>
    public bool[] ShowArrow { get { return new bool[3] { false, false, false }; } }

    public string ResourceTitle { get{ return PBSettingsV3.Technology.String[9].Msg; } }

    public string BtnName { get{ return PBSettingsV3.Technology.String[13].Msg; } }

    public bool BtnMode
    {
        get
        {
            TechnologyMainStruct tecMainStruct = TecMainStruct;

            // Enabled only in the CAN_UNLOCK status when the player level requirement is met.
            if (tecMainStruct.TecStatus == TechnologyStatus.CAN_UNLOCK)
            {
              if (tecMainStruct.PlayerLevelIsYet)
                {
                    return true;
                }
                else { return false; }
            }
            return false;
        }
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
                // Built from the String[32] message and the player level needed for the current
                // foundation level.
                string UnlockPlayerLevel = PBSettingsV3.Technology.String[32].Msg.ExCombineString(
                                                      TecMainStruct.SettingsData.UnlockPlayerLevel(ArmyTecLvNow));

                return UnlockPlayerLevel;
            }
        }
    }

    public IResourceItem[] NeedResourceItems
    {
        get 
        {
            var needResource = TecMainStruct.GetCurrentConStruct.GetUnLockResource();
            // The unlock needs a single resource, wrapped in a one-element array to fit the
            // interface.
            var resourceList = new IResourceItem[1] { needResource };
         
            return resourceList; 
        }
    }
    //====================
    public IEnumerator OnEnter()
    {
        if (!BtnMode)
        {
            yield break;
        }

        DebugEx.Log("SendRID141 : 部隊解鎖");

        PlayerNewArmy newArmy = TecMainStruct.CurrentArmyByStep();
        
        int aid =newArmy.TableId;

        RID141Request req = new RID141Request(TecMainStruct.TecID);
        yield return Engine.Net.NetManager.Send(req);
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // On success the army is added, then its step and level are set to 1 as the
                // starting point.
                PlayerData.AddTecArmy(TecMainStruct.TecID);
                PlayerData.SetTechnologyStep(TecMainStruct.TecID,1);
                PlayerData.SetTechnologyLV(TecMainStruct.TecID, 1);      //科技解鎖後級數要歸位為1階
                if (req.Result != null)
                {
                    Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
                }
            }
            else
            {
                 // Only statuses 11 and 15 have their own messages; all others fall back to 16004.
                 int error = 16004;
                switch (req.Status)
                {
                    case 11: error = 1461; break;
                    case 15: error = 1464; break;

                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }
}
