/*
 * Spawns foothold prefabs chosen by foothold type and hands them their data. Each factory loads or
 * receives a prefab, adds it as a child of the given parent, then calls init or IconInit on its
 * FootholdBase component, so the prefab must carry that component (or a subclass), and init also
 * needs an Animator. Subclasses fill in the UpdateFootholdDisplay, IconInit and OnClick hooks.
 * init stores the data, runs UpdateFootholdDisplay, then starts the pop or show clip, and
 * FinishMotion later runs the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FootholdBase : MonoBehaviour
{
    protected System.Action CallBack { get; set; }
    protected Json _ladder;
    protected Json _data;

    protected int _footholdId;
    protected Common.MaterialItem.JigSawItemBase _jigsawInfo;
    protected FootholdData _footholdData;
    protected int _index;
    protected bool _playMotion;

    public static GameObject addObject(GameObject parent, Common.MaterialItem.JigSawItemBase jigsawInfo, int index = 0, bool play = false, System.Action callback = null)
    {
        // The prefab path ends in the numeric value of the foothold type, so type 3 loads
        // "foothold3".
        GameObject load = Resources.Load("Jigsaw/Prefab/foothold/foothold" + (int)jigsawInfo.FHData.Type) as GameObject;
        GameObject go = parent.ExAddChild(load);
        go.transform.GetComponent<FootholdBase>().init(jigsawInfo, index, play, callback);
        return go;
    }

    public static IEnumerator AsyncLoadFh(GameObject parent, Common.MaterialItem.JigSawItemBase jigsawInfo, List<GameObject> updateLists = null)
    {
        // Coroutine variant: it yields until the asynchronous load completes, then always
        // initialises with index 0, no pop motion and no callback.
        var req = Resources.LoadAsync("Jigsaw/Prefab/foothold/foothold" + (int)jigsawInfo.FHData.Type, typeof(GameObject));
        yield return req;
        GameObject go = parent.ExAddChild(req.asset as GameObject);
        go.transform.GetComponent<FootholdBase>().init(jigsawInfo, 0);
        if (updateLists != null)
        {
            updateLists.Add(go);
        }
    }

    /// <summary>
    /// Skips the Resources lookup and instantiates the prefab the caller passes in.
    /// </summary>
    public static GameObject JustAddObject(GameObject parent, GameObject target, Common.MaterialItem.JigSawItemBase jigsawInfo, int index = 0, bool play = false, System.Action callback = null)
    {
        GameObject go = parent.ExAddChild(target);
        go.transform.GetComponent<FootholdBase>().init(jigsawInfo, index, play, callback);

        return go;
    }

    public static GameObject AddIcon(GameObject parent, FootholdType type, FootholdActivityType fhType = FootholdActivityType.Nil)
    {
        GameObject load = Resources.Load("Jigsaw/Prefab/foothold/foothold" + (int)type) as GameObject;
        GameObject go = parent.ExAddChild(load);
        go.transform.GetComponent<FootholdBase>().IconInit(fhType);
        return go;
    }

    public virtual void IconInit(FootholdActivityType fhType = FootholdActivityType.Nil)
    {
    }

    public virtual void init(Common.MaterialItem.JigSawItemBase jigsawInfo, int index, bool play = false, System.Action callback = null)
    {
        _jigsawInfo = jigsawInfo;
        _footholdId = jigsawInfo.FHData.Id;
        _footholdData = jigsawInfo.FHData;
        _index = index;
        _playMotion = play;
        CallBack = callback;

        // Runs before the animation starts, so subclass display state is in place when the pop or
        // show clip plays.
        UpdateFootholdDisplay();

        if (_playMotion)
        { gameObject.GetComponent<Animator>().Play("FootholdPop"); }
        else
        { gameObject.GetComponent<Animator>().Play("FootholdShow"); }
    }

    public virtual void UpdateFootholdDisplay()
    {
    }

    public void FinishMotion()
    {
        // Does nothing when no callback was passed to init.
        if (CallBack != null)
        {
            CallBack();
        }
    }

    public virtual void OnClick()
    {
    }
}
