using System;
using GuideBook;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 介面標題列: the title text, a back button and, when a guide book page is given, a button
/// that opens the guide book there.
/// </summary>
public class UITitle : MonoBehaviour
{
    [Comment("標題文字", CommentType.Info)]
    public Text Title;

    [Comment("說明書按鈕", CommentType.Info)]
    public GameObject GuideBookBtn;

    private Action _onReturn;
    private GuideBookPointerData _pointerData;

    public static GameObject CreateTitle(GameObject parent, string title, Action onReturn, GuideBookPointerData pointerData = null)
    {
        GameObject prefab = Resources.Load("Common/Prefab/UITitle", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(prefab);
        obj.GetComponent<UITitle>().init(title, onReturn, pointerData);
        return obj;
    }

    private void init(string title, Action onReturn, GuideBookPointerData pointerData)
    {
        Title.text = title;
        _onReturn = onReturn;
        _pointerData = pointerData;
        GuideBookBtn.SetActive(pointerData != null);
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnClickReturn()
    {
        if (_onReturn != null)
        {
            _onReturn();
        }
    }

    /// <summary>
    /// 開啟說明書
    /// </summary>
    public void OnClickGuideBook()
    {
        if (_pointerData != null)
        {
            GuideBookController.Show(_pointerData.MainPage, _pointerData.SubPage, _pointerData.PageNumber);
        }
    }
}
