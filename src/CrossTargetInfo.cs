/*
 * Stores the current opponent parsed from a server dictionary: a display flag, user info and a
 * defense lineup of ThirdPersonDB entries that share the resource items. Update reports true while
 * no opponent is stored, that is, before SetInfo or after ClearData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Common.Data;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Utility;
using HeavyDutyInspector;
using JsonArray = Json;
using UnityEngine.UI;
using Engine.Resource;


/// <summary>
/// 對手情報處理
/// </summary>
public class CrossTargetInfo
{
    private bool _display;
    private CrossInfoData _targetInfo;
    private List<PlayerDB> _defens;

    public GameObject DefenseContainer;

    public CrossTargetInfo()
    {
        _defens = new List<PlayerDB>();
    }

    public bool Update
    {
        get { var nTmp = _targetInfo == null ? true : false;
            return nTmp;
        }
    }

    public void SetInfo(Json data)
    {
        // "b" may be absent, in which case each ThirdPersonDB receives null items.
        var items = data["b"];
        IResourceItem[] itemsTmp = items == null ? null : ResourceManager.GetResoureItemsFromServer((JsonArray) items);
        // "a" must be a boxed int; any nonzero value turns display on.
        _display = Convert.ToBoolean((int)data["a"]);
        _targetInfo = new CrossInfoData();
        _targetInfo.SetData((Json)data["u"], (int)data["r"]);

        var defen = (JsonArray)data["d"];
        var count = defen.Count;
        
        // Clearing first makes a repeated SetInfo replace the lineup instead of appending to it.
        _defens.Clear();

        for (var i = 0; i < count; i++)
        {
            _defens.Add(new ThirdPersonDB(string.Empty, defen[i], itemsTmp));
        }
    }

    public void ClearData()
    {
        _display = false;
        _targetInfo = null;
        DefenseContainer = null;
        _defens.Clear();
    }

    #region Get

    public bool Display
    {
        get { return _display; }
        set { _display = value; }
    }

    /// <summary>
    /// 使用者對手使用者資訊
    /// </summary>
    public CrossInfoData UserInfo
    {
        get { return _targetInfo; }
    }

    /// <summary>
    /// 對手防守資訊
    /// </summary>
    public List<PlayerDB> CrossDefenseInfo
    {
        get
        {
            return _defens;
        }
    }
    #endregion
}
