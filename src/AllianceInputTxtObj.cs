/*
 * Wraps an InputField and its placeholder Text. Init sets the placeholder and the change callback,
 * Reset restores the placeholder and clears the field, and OnInputChange writes the value back and
 * runs the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine;
using HeavyDutyInspector;

public class AllianceInputTxtObj : MonoBehaviour
{
    [Comment("預設輸入文字",CommentType.Info)]
    public Text InputDefault;
    [Comment("輸入文字",CommentType.Info)]
    public InputField AllianceInpute;
    System.Action _callback;
    string _defaultStr;
    public void Init(string defaultStr, System.Action callBack = null)
    {
        _defaultStr = defaultStr;
        InputDefault.text = _defaultStr;
        _callback = callBack;
    }
    public void Reset()
    {
        InputDefault.text = _defaultStr;
        AllianceInpute.text = string.Empty;
    }
    /// <summary>
    /// Calling this without a callback clears the one given to Init, so later edits notify no one.
    /// </summary>
    public void Set(string inputTxt, System.Action callBack = null)
    {
        AllianceInpute.text = inputTxt;
        _callback = callBack;
    }
    public void OnInputChange(string str)
    {
        AllianceInpute.text = str;
        if (_callback != null)_callback();
    }
}
