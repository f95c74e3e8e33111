/*
 * Builds one star per sub-stage of a foothold battle and updates the stars from server data. Init
 * must run before updateData, because it creates the key-to-star map that updateData reads and
 * OnDisable clears.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using UnityEngine.UI;

public class FootholdStageStar : MonoBehaviour
{
    [HeavyDutyInspector.Comment("星星元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject StarObj;

    private Dictionary<string, GameObject> _starsObjLists;

    public void Init(int id)
    {
        gameObject.ExRemoveAllChildren();

        _starsObjLists = new Dictionary<string, GameObject>();
        int subId = PBSettingsV3.FootholdBattle.List[id].Sub;       
        var starsData = PBSettingsV3.FootholdBattle.List[id].BattleSet;

        // Each star is keyed by the matching BattleSet entry, so BattleSet needs at least Sub
        // entries with distinct keys; a repeated key makes Dictionary.Add throw.
        for (int i = 0; i < subId; i++)
        {
            GameObject starObj = gameObject.ExAddChild(StarObj);
            starObj.GetComponent<FootholdStar>().Init(); 

            string key = (string)starsData[i];
            _starsObjLists.Add(key, starObj);
        }
    }    

    public void updateData(Json data)
    {
        if (data == null)
            return;

        // Keys without a star are skipped, and a null payload changes nothing.
        foreach (KeyValuePair<string, Json> kv in data)
        {
            if (!_starsObjLists.ContainsKey(kv.Key))
                continue;
            var starObj = _starsObjLists[kv.Key];
            starObj.GetComponent<FootholdStar>().SetData(kv.Key, kv.Value);
        }
    }  

    void OnDisable()
    {
        gameObject.ExRemoveAllChildren();

        if (_starsObjLists != null)
        {
            _starsObjLists.Clear();
            _starsObjLists = null;
        }
    }
}
