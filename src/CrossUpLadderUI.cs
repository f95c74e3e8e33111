/*
 * Shows a ladder change from oldId to newId. It sets the old and new ladder names, an up or down
 * arrow, a status message and the area and stone images for both ladders. Everything is set once
 * in init, which addObject calls after adding the prefab under a parent. OnClose destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Audio;
using HeavyDutyInspector;

public class CrossUpLadderUI : MonoBehaviour
{

    [Comment("上一階", CommentType.Info)]
    public Text OldLadderTxt;

    [Comment("目前階級", CommentType.Info)]
    public Text NewLadderTxt;

    [Comment("(舊)分階形象圖", CommentType.Info)]
    public Image OldUIArea;

    [Comment("(新)分階形象圖", CommentType.Info)]
    public Image NewUIArea;

    /// <summary>
    /// Area images; GetLadderArea(id)[0] is a 1-based index into this array.
    /// </summary>
    public Sprite[] AreaSource;

    [Comment("(舊)分階形象寶石圖", CommentType.Info)]
    public Image OldUIAreaStone;

    [Comment("(新)分階形象寶石圖", CommentType.Info)]
    public Image NewUIAreaStone;

    /// <summary>
    /// Stone images; GetLadderArea(id)[1] is a 1-based index into this array.
    /// </summary>
    public Sprite[] AreaSourceStone;

    [Comment("升降階箭頭(0:降1:升)", CommentType.Info)]
    public GameObject[] UpDownObjs;

    [Comment("狀態文字", CommentType.Info)]
    public Text StatusTxt;



    public static GameObject addObject(GameObject parent, int oldId, int newId)
    {
        GameObject tPrefab = Resources.Load("Cross/Prefab/CrossUpLadderUI", typeof(GameObject)) as GameObject;

        GameObject tGameObjs = parent.ExAddChild(tPrefab);

        tGameObjs.transform.GetComponent<CrossUpLadderUI>().init(oldId, newId);

        return tGameObjs;
    }

    void init(int oldId, int newId)
    {
        // All arrows are hidden first so only the one picked below stays visible.
        UpDownObjs.ForEach(x => x.SetActive(false));

        // An unchanged ladder (newId == oldId) counts as a drop and shows arrow 0; only a higher
        // newId shows arrow 1.
        int downIndex = newId <= oldId ? 0 : 1;

        UpDownObjs[downIndex].SetActive(true);

        OldLadderTxt.text = PBSettingsV3.Cross[oldId].AreaLadderName;
        NewLadderTxt.text = PBSettingsV3.Cross[newId].AreaLadderName;
        // Uses the same test as the arrow: message 59 when not rising, 58 when rising.
        int statusIndex = newId <= oldId ? 59 : 58;
        StatusTxt.text = PBSettingsV3.Cross.String[statusIndex].Msg;
        // The area numbers start at 1, hence the -1; e.g. GetLadderArea giving {2, 3} picks
        // AreaSource[1] and AreaSourceStone[2].
        OldUIArea.sprite = AreaSource[CrossController.GetLadderArea(oldId)[0] - 1];
        OldUIAreaStone.sprite = AreaSourceStone[CrossController.GetLadderArea(oldId)[1] - 1];
        NewUIArea.sprite = AreaSource[CrossController.GetLadderArea(newId)[0] - 1];
        NewUIAreaStone.sprite = AreaSourceStone[CrossController.GetLadderArea(newId)[1] - 1];
    }


    public void OnClose()
    {
        Destroy(gameObject);
    }

    

    

}
