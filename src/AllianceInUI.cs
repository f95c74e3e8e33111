/*
 * Shows the in-alliance sub-page. When created, it clears its container and adds the lobby,
 * shrine, rank or chat panel according to AllianceConfig.ThisUIData.InAllianceType. BATTLE and
 * unlisted values leave the container empty. Only init calls updateUI, so the panel does not
 * follow later InAllianceType changes by itself.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using DG.Tweening;
using Engine.Utility;
using Engine;
using Common;
using Assets.Alliance.Scripts;
using Assets.Alliance.Scripts.Enums;

public class AllianceInUI : MonoBehaviour {
    [Comment("UI容器",CommentType.Info)]
    public GameObject UIPos;
	NoneUIType _mode;

    public static GameObject addObject(GameObject parent )
    {
        GameObject obj = Resources.Load("Alliance/Prefab/AllianceInUI", typeof(GameObject)) as GameObject;
        if (obj == null) return null;
        GameObject go = parent.ExAddChild(obj);
        go.transform.GetComponent<AllianceInUI>().init();
        return go;
    }

    void init()
    {
        updateUI();
    }

    void updateUI()
    {
        UIPos.ExRemoveAllChildren();
        switch(AllianceConfig.ThisUIData.InAllianceType)
        {
            case InUIType.LOBBY:
                AllianceLobbyUI.addObject(UIPos);
                break;
            case InUIType.SHRINE:
                AllianceShrineUI.addObject(UIPos);
                break;
            case InUIType.RANK:
                AllianceRankUI.addObject(UIPos);
                break;
            case InUIType.BATTLE:
                break;
            case InUIType.CHAT:
                AllianceChatUI.addObject(UIPos);
                break;
        }
    }
}
