/*
 * Starts a looping DOTween fade on every UI Image in this object and its active children when it
 * starts, using the inspector's target alpha, loop count, duration and loop type. With Yoyo, each
 * image swings between its current alpha and EndAlphaValue.
 */
using UnityEngine;
using DG.Tweening;
using HeavyDutyInspector;

public class DOTweenAlpha : MonoBehaviour
{
    [Comment("結束的Alpha值", CommentType.Info)]
    [Range(0, 1)]
    public float EndAlphaValue;

    [Comment("循環次數 (-1代表無限次)", CommentType.Info)]
    public int loopCount = -1;

    [Comment("每循環一次時間", CommentType.Info)]
    public float duration = 0.5f;

    [Comment("循環方式", CommentType.Info)]
    public LoopType loopType = LoopType.Yoyo;

    void Start()
    {
        UnityEngine.UI.Image[] imgs = transform.GetComponentsInChildren<UnityEngine.UI.Image>();
        foreach (var item in imgs)
        {
            item.DOFade(EndAlphaValue, duration).SetLoops(loopCount, loopType);
        }
    }
}
