/*
 * Drives a pager with first/previous/next/last buttons and a page label, with pages numbered from
 * 1. Every change goes through ChangePage, which clamps the target into 1..TotalPage and refreshes
 * the label and the buttons' interactability. Only button clicks send OnSendPageChangedMessage up
 * the hierarchy with the new page. Setting CurrentPage or TotalPage from code updates the display
 * without sending it. The first and last buttons are optional; previous and next are used without
 * checks.
 */
using HeavyDutyInspector;
using UnityEngine.UI;
using UnityEngine;

public class CommonPageSelector : MonoBehaviour
{
    public static string ComonPrefabURL = "prefabs/UI/CommonPageSelector";

    [Comment("按鈕-第一頁", CommentType.Info)]
    public ButtonEx2 BtnFirst;
    [Comment("按鈕-上一頁", CommentType.Info)]
    public ButtonEx2 BtnPrev;
    [Comment("按鈕-下一頁", CommentType.Info)]
    public ButtonEx2 BtnNext;
    [Comment("按鈕-最後一頁", CommentType.Info)]
    public ButtonEx2 BtnLast;
    [Comment("頁數/總頁數", CommentType.Info)]
    public Text TxPage;

    private int _currentPage = 1;
    private int _totalPage = 1;

    /// <summary>
    /// 目前頁數, 1開始
    /// </summary>
    public int CurrentPage
    {
        set
        {
            // Assignments go through ChangePage, so an out-of-range value is clamped rather than
            // stored, and no page-changed message is sent.
            if (_currentPage != value)
            {
                ChangePage(value, false);
            }
        }
        get
        {
            return _currentPage;
        }
    }

    public int TotalPage
    {
        set
        {
            if (_totalPage != value)
            {
                // Values of 1 or less are stored as 1, and the current page is clamped again. For
                // example, page 5 with the total set to 3 becomes page 3, silently.
                _totalPage = value <= 1 ? 1 : value;
                ChangePage(_currentPage, false);
            }
        }
        get
        {
            return _totalPage;
        }
    }

    void Awake()
    {
        if (BtnFirst)
        {
            BtnFirst.GetComponent<Button>().onClick.AddListener(() =>
            {
                ChangePage(1, true);
            });
        }

        BtnPrev.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(_currentPage - 1, true);
        });

        BtnNext.GetComponent<Button>().onClick.AddListener(() =>
        {
            ChangePage(_currentPage + 1, true);
        });

        if (BtnLast)
        {
            BtnLast.GetComponent<Button>().onClick.AddListener(() =>
            {
                ChangePage(_totalPage, true);
            });
        }

        // Starts on page 1 without sending the message, clamped against whatever TotalPage holds
        // at that point.
        ChangePage(1, false);
    }

    void OnDestroy()
    {
        if (BtnFirst)
        {
            BtnFirst.GetComponent<Button>().onClick.RemoveAllListeners();
        }

        // Previous and next are assumed to be assigned here, as in Awake.
        BtnPrev.GetComponent<Button>().onClick.RemoveAllListeners();
        BtnNext.GetComponent<Button>().onClick.RemoveAllListeners();

        if (BtnLast)
        {
            BtnLast.GetComponent<Button>().onClick.RemoveAllListeners();
        }
    }

    private void ChangePage(int nextPage, bool fireEvent)
    {
        // The lower clamp runs first, then the upper. Since _totalPage is kept at 1 or more, the
        // result always lies in 1.._totalPage.
        if (nextPage < 1)
        {
            nextPage = 1;
        }

        if (nextPage > _totalPage)
        {
            nextPage = _totalPage;
        }

        _currentPage = nextPage;

        if (TxPage != null)
        {
            // Builds the page label from CurrentPage and TotalPage through the ExCombineString
            // extension.
            TxPage.text = "{1} / {2}".ExCombineString(CurrentPage, TotalPage);
        }

        // With a single page both flags are true, so every navigation button becomes
        // non-interactable.
        var isFirstPage = _currentPage == 1;
        var isLastPage = _currentPage == _totalPage;

        if (BtnFirst)
        {
            BtnFirst.interactable = !isFirstPage;
        }

        BtnPrev.interactable = !isFirstPage;
        BtnNext.interactable = !isLastPage;

        if (BtnLast)
        {
            BtnLast.interactable = !isLastPage;
        }

        if (fireEvent)
        {
            OnPageChanged(CurrentPage);
        }
    }

    private void OnPageChanged(int currentPage)
    {
        // SendMessageUpwards calls OnSendPageChangedMessage on this object and its ancestors,
        // passing the page wrapped in an object array; no receiver is required.
        SendMessageUpwards("OnSendPageChangedMessage", new object[] { currentPage },
            SendMessageOptions.DontRequireReceiver);
    }
}
