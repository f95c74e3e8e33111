/*
 * Panel content for enhancing an unlocked army by one level, implementing ITechology over a
 * TechnologyMainStruct. Every property reads the wrapped struct's current army and the Technology
 * string table on each get, so the values follow later changes to the struct. OnEnter is a
 * coroutine that sends RID143 for the tech. On success it raises the local army level and adds the
 * resources returned by the server.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Data;
using static Common.Data.PBDatas;
using Common.Players;
using Common.Settings;
using Engine.Resource;
using System;
using System.Collections;

public class TechnologyEnhancePanel : ITechology
{
    public TechnologyEnhancePanel(TechnologyMainStruct techMainStruct)
    {
        TecMainStruct = techMainStruct;
    }
    public TechnologyMainStruct TecMainStruct { get; set; }
    public TecPanelType PanelType { get { return TecPanelType.ENHANCE; } }
    public string Title { get { return PBSettingsV3.Technology.String[2].Msg; } }
    public string StrDistance { get { return TecMainStruct.CurrentArmyByStep().ArmyAbilityName; } }
    public string ArmyName 
    {
        get 
        {
            var newArmy = TecMainStruct.CurrentArmyByStep();
            return newArmy.Name; 
        } 
    }
    public string[] StrLockTip{get 
        {
            var StrLockTip = new string[2]{PBSettingsV3.Technology.String[3].Msg, PBSettingsV3.Technology.String[4].Msg};
            return StrLockTip;}}
    /// <summary>
    /// Both entries hold the current army's ability description.
    /// </summary>
    public string[] StrSkill { get 
        {
            var StrSkill=new string [2];

            StrSkill[0] = TecMainStruct.CurrentArmyByStep().ArmyAbilityDescription;
            StrSkill[1] = TecMainStruct.CurrentArmyByStep().ArmyAbilityDescription;

            return StrSkill;
        } 
    }
    public string[] StrAttribute
    {
        get
        {
            var Army = TecMainStruct.CurrentArmyByStep();


            // SetLevel changes the army object itself, so TecAtk and TecDef below reflect TecLV.
            int level = TecMainStruct.TecLV;
            Army.SetLevel(level);
            // Ability values for the next foundation level; index 0 is used as attack and index 1
            // as defense below.
            var test = PBSettingsV3.Technology[TecMainStruct.TecID].Ability(Army.FoundationsTecLV + 1);

            string strLv = "Lv." + level;
            // Each line is the current value followed by the next-level value, combined through
            // the String[27] message.
            string strAtk = Army.TecAtk + PBSettingsV3.Technology.String[27].Msg.ExCombineString(test[0].ToString());
            string strDef = Army.TecDef + PBSettingsV3.Technology.String[27].Msg.ExCombineString(test[1].ToString());
           
            string[] strInfo = { strLv, strAtk, strDef };

            return strInfo;
        }
    }

    public bool[] ShowArrow { get { return new bool[3] { true, true, false }; } }

    public string ResourceTitle { get { return PBSettingsV3.Technology.String[2].Msg; } }

    public string BtnName { get { return PBSettingsV3.Technology.String[6].Msg; } }

    public bool BtnMode
    {
        get
        {
            TechnologyMainStruct tecMainStruct = TecMainStruct;

            // Enabled only in the EHANCE status when the player level requirement is met; any
            // other status returns false.
            if (tecMainStruct.TecStatus == TechnologyStatus.EHANCE)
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
            int ArmyTecLvNow = TecMainStruct.CurrentArmyByStep().FoundationsTecLV;

            // Empty when the player level requirement is met; otherwise a String[32] message with
            // the player level needed for the current foundation level.
            if (TecMainStruct.PlayerLevelIsYet)
            {
                return string.Empty;
            }
            else
            {
                string UnlockPlayerLevel = PBSettingsV3.Technology.String[32].Msg.ExCombineString(
                                                        TecMainStruct.SettingsData.UnlockPlayerLevel(ArmyTecLvNow));

                return UnlockPlayerLevel;
            }
        }

    }
    public IResourceItem[] NeedResourceItems { get { return TecMainStruct.NeedResourceForEnhance; } }
    public IEnumerator OnEnter()
    {
        // When disabled, nothing is sent.
        if (!BtnMode)
        {
            yield break;
        }

        DebugEx.Log("SendRID143 : 部隊強化");
        RID143Request req = new RID143Request(TecMainStruct.TecID);

        yield return Engine.Net.NetManager.Send(req);
        // If IsResultCorrect fails, nothing is shown or changed here.
        if (req.IsResultCorrect())
        {
            if (req.Status == 0)
            {
                // The local level is raised by one from the value held before the request, e.g. 4
                // becomes 5.
                PlayerData.SetArmyLevel(TecMainStruct.TecID, TecMainStruct.TecLV + 1);
                
                if (req.Result != null)
                {
                    Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);
                }
            }
            else
            {
                // 16004 is the fallback message for any status not mapped below.
                int error = 16004;
                switch (req.Status)
                {
                    case 11: error = 1458; break;
                    case 12: error = 1459; break;
                    case 13: error = 1460; break;
                    case 15: error = 1464; break;

                }
                CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
            }
        }
    }
}
