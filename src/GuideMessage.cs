/*
 * Shows a guide character with a queue of lines. init places the dialogue box, loads the
 * character's image and name, and queues the lines. Each OnNext shows the next line; after the
 * last one it runs the callback and, by default, destroys itself. Reset can queue more lines on an
 * instance that is kept.
 */
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Audio;

public class GuideMessage : MonoBehaviour
{
    /// <summary>
    /// Card id passed to AddPlayer, whose name and leader image are shown.
    /// </summary>
    private const int PLAYER_ID = 4924;
    [Comment("壓黑背景", CommentType.Info)]
    public GameObject BgBlack;

    [Comment("對話框", CommentType.Info)]
    public GameObject Dialogue;

    [Comment("文字欄位", CommentType.Info)]
    public Text MessageTxt;

    [Comment("領航員名稱", CommentType.Info)]
    public Text NameTxt;

    [Comment("領航員容器", CommentType.Info)]
    public GameObject UIContainer;

    System.Action _callback;
    Queue<string> _conversations = new Queue<string>();

    bool IsDestroyWhenComplete = true;

    public static GameObject addObject(GameObject parent, string[] conversations, Vector3 dialoguePos, System.Action callback = null, bool isDestroyWhenComplete = true)
    {
        var obj = Resources.Load("prefabs/Guide/GuideMessage") as GameObject;
        var guide = parent.ExAddChild(obj);
        var gui = guide.transform.GetComponent<GuideMessage>();
        gui.init(conversations, dialoguePos, callback, isDestroyWhenComplete);

        return guide;
    }

    IEnumerator AddPlayer(int cid)
    {
        NameTxt.text = PBSettingsV3.Card[cid].Name;
        yield return PlayerImageMethod.AddLeaderPlayer(UIContainer, cid, "leadplayer");
    }

    void init(string[] conversations, Vector3 dialoguePos, System.Action callback, bool isDestroyWhenComplete)
    {
        Dialogue.transform.localPosition = dialoguePos;
        IsDestroyWhenComplete = isDestroyWhenComplete;

        this.StartCoroutine(AddPlayer(PLAYER_ID));
        Reset(conversations, callback);
    }

    public void Reset(string[] conversations, System.Action callback)
    {
        // A null or empty list is logged and replaced by one empty line, so the callback still
        // needs one OnNext press to run.
        if (conversations == null || conversations.Length == 0)
        {
            global::DebugEx.LogError("領航員沒有任何對話內容");
            conversations = new string[] { string.Empty } ;
        }

        // Lines are added after any still queued, and the first queued line is shown immediately.
        for (var i = 0; i < conversations.Length ; i++)
        {
            _conversations.Enqueue(conversations[i]);
        }

        _callback = callback;

        showConversation();
    }

    void showConversation()
    {
        if (_conversations.Count > 0)
        {
            MessageTxt.text = _conversations.Dequeue();
        }
       
    }

    public void OnNext()
    { 
        PBAudio.Play(AudioID.Skip);
        if (_conversations.Count > 0)
        {
            showConversation();
        }
        else
        {
            if (_callback != null)
                _callback();

            // When isDestroyWhenComplete is false the object stays, so Reset can be called again
            // with new lines.
            if (IsDestroyWhenComplete)
                Destroy(gameObject);
        }
    }


}
