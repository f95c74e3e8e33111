/*
 * Shows a short message in a fading panel. ShowPreview fades the CanvasGroup in over 0.25 s and
 * restarts a coroutine that fades it out after PreivewTime seconds. A click on the panel hides it
 * at once.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 捲軸文字預覽顯示控制器
/// </summary>
public class ScrollTextAreaPreviewController : MonoBehaviour, IPointerClickHandler
{
    public CanvasGroup CanvasGroup;
    public Text PreviewText;

    /// <summary>
    /// 預覽顯示時間
    /// </summary>
    [HeavyDutyInspector.Comment("預覽顯示時間")]
    public float PreivewTime = 1.5f;

    private WaitForSeconds _wait;

    private void Awake()
    {
        // Built once from PreivewTime, so changing that field after Awake has no effect on the
        // display time.
        _wait = new WaitForSeconds(PreivewTime);
    }

    private void OnDestroy()
    {
        CanvasGroup.DOKill(false);
        StopAllCoroutines();
        _wait = null;
    }

    public void ShowPreview(string text)
    {
        PreviewText.text = text;
        CanvasGroup.DOFade(1.0f, .25f);

        //控制預覽顯示時間
        StopAllCoroutines();
        // Stopping coroutines first drops any pending hide, so each new preview gets the full
        // display time.
        StartCoroutine(DelayHide());
    }

    public void HidePreview()
    {
        // Cancels the pending delayed hide so it cannot fire a second fade later.
        StopAllCoroutines();
        CanvasGroup.DOFade(0, .25f);
    }

    private IEnumerator DelayHide()
    {
        yield return _wait;
        CanvasGroup.DOFade(0, .25f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        HidePreview();
    }
}
