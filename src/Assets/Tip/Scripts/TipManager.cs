using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Tip.Scripts.Events;
using Engine.Resource;
using Tip;

/// <summary>
/// Shows the pop-up tips on the main canvas. One text tip (TipID prefab, a TipBase such as
/// TextTipController) is open at a time: showing another or hiding it closes it and dispatches
/// TipDataType.UDPATE. Resource and item tips use the FlyTip prefab, are not tracked, and are
/// removed after FlyTipLifeTime.
/// </summary>
public static class TipManager
{
    private const string TipPath = "Tip/";
    private const string FlyTipName = "FlyTip";
    private const float FlyTipLifeTime = 2f;

    private static TipEvents _tipDataEvents = new TipEvents();
    private static TipBase _nowTip;

    public static TipEvents TipDataEvents
    {
        get { return _tipDataEvents; }
    }

    /// <summary>
    /// parent defaults to the main canvas. position is a world position.
    /// </summary>
    public static void ShowTip(TipID id, string tip, Vector3 position, GameObject parent = null)
    {
        HideTip();

        _nowTip = CreateTip(id.ToString(), parent);
        if (_nowTip == null)
        {
            return;
        }
        _nowTip.transform.position = position;
        _nowTip.ShowTip(tip);
    }

    /// <summary>
    /// Changes the text of the open text tip, if any.
    /// </summary>
    public static void updateTip(string str)
    {
        if (_nowTip != null)
        {
            _nowTip.UpdateTip(str);
        }
    }

    public static void HideTip()
    {
        if (_nowTip == null)
        {
            return;
        }

        TipBase tip = _nowTip;
        _nowTip = null;

        // A text tip plays its hide animation, which ends in DestoryWhenDone.
        TextTipController textTip = tip as TextTipController;
        if (textTip != null)
        {
            textTip.HideTip();
        }
        else
        {
            tip.DestoryWhenDone();
        }

        _tipDataEvents.DispatchCallback(TipDataType.UDPATE);
    }

    /// <summary>
    /// Flies a gained (+num) or spent (num) amount from position. isLocal picks a position in
    /// the parent's space instead of world space.
    /// </summary>
    public static void ShowResourceTip(int num, Vector3 position, bool isLocal, GameObject parent = null)
    {
        TipBase tip = CreateTip(FlyTipName, parent);
        if (tip == null)
        {
            return;
        }

        if (isLocal)
        {
            tip.transform.localPosition = position;
        }
        else
        {
            tip.transform.position = position;
        }
        tip.ShowTip(num > 0 ? "+" + num : num.ToString());
        CoroutineV2.StartCoroutine(RemoveFlyTip(tip));
    }

    /// <summary>
    /// Shows the items that a server package holds, one "name x count" line each.
    /// </summary>
    public static void ShowComplexItemTip(Json data)
    {
        if (data == null)
        {
            return;
        }
        ShowIResourceItemsTip(ResourceManager.GetResoureItemsFromServer(data));
    }

    public static void ShowIResourceItemsTip(IResourceItem[] items)
    {
        if (items == null || items.Length == 0)
        {
            return;
        }

        List<string> lines = new List<string>();
        foreach (IResourceItem item in items)
        {
            if (item != null)
            {
                lines.Add(item.ResourceName + "x" + item.Count);
            }
        }

        TipBase tip = CreateTip(FlyTipName, null);
        if (tip == null)
        {
            return;
        }
        tip.ShowTip(string.Join("\n", lines.ToArray()));
        CoroutineV2.StartCoroutine(RemoveFlyTip(tip));
    }

    /// <summary>
    /// Shows one gained item and ends when its tip is removed.
    /// </summary>
    public static IEnumerator ShowTokenTip(IResourceItem item)
    {
        if (item == null)
        {
            yield break;
        }

        TipBase tip = CreateTip(FlyTipName, null);
        if (tip == null)
        {
            yield break;
        }
        tip.ShowTip(item.ResourceName + "x" + item.Count);
        yield return RemoveFlyTip(tip);
    }

    private static IEnumerator RemoveFlyTip(TipBase tip)
    {
        yield return new WaitForSeconds(FlyTipLifeTime);

        if (tip != null)
        {
            tip.DestoryWhenDone();
        }
    }

    private static TipBase CreateTip(string name, GameObject parent)
    {
        GameObject prefab = Resources.Load(TipPath + name, typeof(GameObject)) as GameObject;
        if (parent == null)
        {
            parent = MainControl.NowCanvas;
        }
        if (prefab == null || parent == null)
        {
            DebugEx.LogWarning("TipManager : 無法建立Tip ", TipPath, name);
            return null;
        }

        GameObject obj = parent.ExAddChild(prefab);
        return obj == null ? null : obj.GetComponent<TipBase>();
    }
}
