/*
 * Loads the chat battle-report prefab from Resources, attaches a copy under the given parent
 * through GameObjectExtension.ExAddChild, runs its init, and exposes a fixed 630 by 100 element
 * size.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Resource;
using Assets.Alliance.Scripts.Enums;

public class AllianceChatBattleReport : MonoBehaviour
{
    public static GameObject addObject(GameObject parent, LayoutElement element, AllianceMessageData data)
    {
        GameObject go = UnityEngine.Resources.Load("Alliance/Prefab/Chat/AllianceChatBattleReport", typeof(GameObject)) as GameObject;
        // A missing prefab makes addObject return null, so callers must check the result before
        // using it.
        if (go == null)
        {
            return null;
        }

        GameObject obj = GameObjectExtension.ExAddChild(parent, go, null, true);
        obj.transform.GetComponent<AllianceChatBattleReport>().init();

        return obj;
    }

    void init()
    {
        
    }

    public static Vector2 ElementVector
    {
        get { return new Vector2(630, 100); }
    }
}
