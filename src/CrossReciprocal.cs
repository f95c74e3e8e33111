/*
 * Puts a short-lived title banner on the current canvas. addObject sets its text, and the banner
 * stays until MotionComplete destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using System;

public class CrossReciprocal : MonoBehaviour
{
    private System.Action _callBack;

    [HeavyDutyInspector.Comment("掠奪一次金額", HeavyDutyInspector.CommentType.Info)]
    public Text TitleText;

    public static GameObject addObject(string title)
    {
        GameObject prefab = Resources.Load("Cross/Prefab/CrossReciprocal", typeof(GameObject)) as GameObject;
        var obj = MainControl.NowCanvas.ExAddChild(prefab);
        var script = obj.transform.GetComponent<CrossReciprocal>();
        script.init(title);

        return obj;
    }

    private void init(string title)
    {
        TitleText.text = title;
    }


    /// <summary>
    /// This is the only place in the class that removes the banner.
    /// </summary>
    public void MotionComplete()
    {
        Destroy(this.gameObject);
    }
}
