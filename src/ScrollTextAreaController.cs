/*
 * Keeps a scrolling text log. Text is collected in a StringBuilder, trimmed from the front when it
 * grows past MaxTextCount, and copied into the Text component. Two frames later, the ScrollRect is
 * either snapped to the bottom or, if the reader had scrolled up, the new text is handed to the
 * preview controller. SetText, AddText and AddLineText all end in that same delayed check; only
 * the two add methods pass text to preview.
 */
using System.Collections;
using System.Text;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 捲軸文字顯示控制器
/// </summary>
public class ScrollTextAreaController : MonoBehaviour
{
    [Background(ColorEnum.Black)]
    public InstanceLink Link;

    /// <summary>
    /// Holds the full log; Link.TextArea.text is always rewritten from it, never edited directly.
    /// </summary>
    private StringBuilder _stringBuilder;
    /// <summary>
    /// Read once in Awake, so it reflects the preview Text's preferred height at that time and is
    /// used as the "close enough to the bottom" margin.
    /// </summary>
    private float _previewHeight;

    [Comment("可容納最大字數,超過會把舊的文字刪除(以行為單位進行刪除)")]
    public int MaxTextCount = 3000;

    [Comment("有新訊息時,是否自動捲到最底部顯示")]
    public bool AutoScrollToBottom = true;

    [Comment("當捲軸不再底部時, 新訊息是否已預覽的方式呈現")]
    public bool ShowPreview = true;

    private void Awake()
    {
        _stringBuilder = new StringBuilder();
        _previewHeight = Link.TextPreview.preferredHeight;
        Link.TextPreviewPanel.alpha = 0; //預設關閉
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 設定為指定字串
    /// </summary>
    public void SetText(string text)
    {
        // Clearing also scrolls to the top. No preview text is passed below, so SetText can
        // auto-scroll but never shows a preview.
        ClearText();
        _stringBuilder.Append(text);
        Link.TextArea.text = _stringBuilder.ToString();
        StartCoroutine(DelayCheckScrollBottomOrPreview());
    }


    /// <summary>
    /// 附加文字
    /// </summary>
    public void AddText(string text)
    {
        AddTextAndCheckTextCount(text);

        StartCoroutine(DelayCheckScrollBottomOrPreview(text));
    }

    /// <summary>
    /// 如果有字串，換行後加入。沒有則等同AddText
    /// </summary>
    public void AddLineText(string text)
    {
        // The newline is added only between entries, so the log never starts with an empty line;
        // the preview receives the text without it.
        if (_stringBuilder.Length == 0)
        {
            AddTextAndCheckTextCount(text);
        }
        else
        {
            AddTextAndCheckTextCount("\n" + text);
        }
        StartCoroutine(DelayCheckScrollBottomOrPreview(text));
    }


    /// <summary>
    /// 新增字串並做字數判斷
    /// </summary>
    public void AddTextAndCheckTextCount(string text)
    {
        _stringBuilder.Append(text);
        // Zero or a negative MaxTextCount turns trimming off.
        if (MaxTextCount > 0)
        {
            //舊的會被刪除
            while (_stringBuilder.Length > MaxTextCount)
            {
                // Whole leading lines are dropped until the length fits. For example, with
                // MaxTextCount 10, "abc\ndefghijk" (12 chars) loses "abc\n" and becomes "defghijk"
                // (8).
                var removeCount = _stringBuilder.ToString().IndexOf('\n');
                if (removeCount < 0)
                {
                    // With no newline left, only the excess leading characters are cut, leaving
                    // exactly MaxTextCount characters.
                    _stringBuilder.Remove(0, _stringBuilder.Length - MaxTextCount);
                    break;
                }
                _stringBuilder.Remove(0, removeCount + 1);
            }
        }

        Link.TextArea.text = _stringBuilder.ToString();
    }


    /// <summary>
    /// 清除文字
    /// </summary>
    public void ClearText()
    {
        Link.TextArea.text = " ";
        Link.TextArea.text = string.Empty;
        _stringBuilder.Length = 0;
        Link.ScrollPanel.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// 延遲到下一幀判定是否已經邊到最底部，如果沒有，換行後，顯示新訊息
    /// </summary>
    private IEnumerator DelayCheckScrollBottomOrPreview(string previewText = null)
    {
        // The position is taken before layout reacts to the new text. In ScrollRect terms, 0 is
        // the bottom and 1 the top.
        var preScrollPos = Link.ScrollPanel.verticalNormalizedPosition;

        // Two frames are waited so the content panel's height includes the new text before it is
        // read below.
        yield return null;
        yield return null;

        // The preview height as a share of the content height. For example, 30 / 600 gives 0.05,
        // so a reader within the bottom 5% counts as being at the bottom.
        var previewPercentage = _previewHeight/Link.TextAreaPanel.sizeDelta.y;
        var hasScrollToBottom = false;

        if (AutoScrollToBottom && preScrollPos < previewPercentage)
        {
            hasScrollToBottom = true;
            Link.ScrollPanel.verticalNormalizedPosition = 0;
        }

        // Preview is shown only when the view was not moved to the bottom and there is text to
        // show.
        if (ShowPreview && !hasScrollToBottom && !string.IsNullOrEmpty(previewText))
        {
            Link.TextPreviewController.ShowPreview(previewText);
        }
    }

    [System.Serializable]
    public class InstanceLink
    {
        [ComponentSelection]
        public UnityEngine.UI.ScrollRect ScrollPanel;

        [ComponentSelection]
        public RectTransform TextAreaPanel;

        [ComponentSelection]
        public Text TextArea;

        [ComponentSelection]
        public Text TextPreview;

        [ComponentSelection]
        public ScrollTextAreaPreviewController TextPreviewController;

        [ComponentSelection]
        public CanvasGroup TextPreviewPanel;
    }
}
