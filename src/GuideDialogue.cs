/*
 * Hosts a dialogue under Pos with an optional dark mask. When the dialogue reports completion, it
 * runs the optional callback and destroys itself.
 */
using UnityEngine;
using HeavyDutyInspector;
using Dialogue;

public class GuideDialogue : MonoBehaviour
{
    [Comment("劇情位置", CommentType.Info)]
    public GameObject Pos;

    [Comment("背景黑幕", CommentType.Info)]
    public GameObject BgMask;

    System.Action _callBack;

    public static GameObject addObject(GameObject parent , int DialogueId, System.Action callback = null , bool bgMask= false)
    {
        var obj = Resources.Load("prefabs/Guide/GuideDialogue") as GameObject;
        var guide = parent.ExAddChild(obj);
        var gui = guide.transform.GetComponent<GuideDialogue>();
        gui.init(DialogueId, callback, bgMask);

        return guide;
    }

    void init(int DialogueId, System.Action callback , bool bgmask)
    {
        _callBack = callback;
        // Clears any leftover content under Pos before the dialogue is shown there.
        Pos.ExRemoveAllChildren();
        BgMask.SetActive(bgmask);

        DialogueManager.ShowDialogue(DialogueId, Pos, FinishCallBack, false);
    }


    void FinishCallBack()
    {
        // A null callback is skipped; the object is destroyed in either case.
        if (_callBack != null)
            _callBack();
        Destroy(this.gameObject);
    }


}
