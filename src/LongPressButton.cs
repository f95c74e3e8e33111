/*
 * Tells a tap from a long press on a UI element. Pointer down starts a coroutine that counts
 * 0.1-second ticks. When the counted time reaches LongPressTime, it plays the long-press sound,
 * raises OnLongPressDown and marks the press as long. On release, OnLongPressUp fires only after a
 * long press, and the click that follows is then suppressed.
 */
using System.Collections;
using Engine.AudioV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
    [Comment("點擊事件(如果觸發了長按就不會觸發這個)")]
    public UnityEngine.UI.Button.ButtonClickedEvent OnClick;
    [Comment("長按事件")]
    public UnityEngine.Events.UnityEvent OnLongPressDown;
    [Comment("長按後移開手指事件")]
    public UnityEngine.Events.UnityEvent OnLongPressUp;
    [Comment("多少時間觸發長按(秒)")]
    public float LongPressTime;
    [Comment("點擊按鈕音效")]
    public AudioClip OnClickSound;
    [Comment("長按按鈕音效")]
    public AudioClip OnLongPressDownSound;
    private float _timerCount;
    private bool _isTriggerPointerDown;
    private bool _isTriggerLongPress;

    void Awake() {
        // Zero is treated as unset and becomes 0.5 seconds.
        if (this.LongPressTime == 0) 
            this.LongPressTime = 0.5f;
        this._isTriggerPointerDown = false;
        this._isTriggerLongPress   = false;
        this._timerCount           = 0;
    }
    #region 事件
    public void OnPointerClick(PointerEventData eventData) {
        // The long-press flag stays set after release until the next pointer down resets it, so
        // the click that follows a long press is skipped.
        if (!this._isTriggerLongPress) {
            AudioManagerV2.Play(this.OnClickSound, AudioKind.Sound);
            OnClick.Invoke();
        }
    }
    public void OnPointerDown(PointerEventData eventData) {
        // A second down while a press is being tracked is ignored, so only one timer counts.
        if (!this._isTriggerPointerDown) {
            this._isTriggerPointerDown = true;
            this._isTriggerLongPress = false;
            this._timerCount = 0;
            CoroutineV2.StartCoroutine(this.Timer());
        }
    }
    public void OnPointerUp(PointerEventData eventData) {
        // Clearing this stops the timer at its next tick, before that tick is counted.
        this._isTriggerPointerDown = false;
        if (this._isTriggerLongPress)
            this.OnLongPressUp.Invoke();
    }
    #endregion
    private IEnumerator Timer() {
        while (this._isTriggerPointerDown) {
            yield return new WaitForSeconds(.1f);
            if (!this._isTriggerPointerDown) {
                yield break;
            }
            this._timerCount += 1;
            // Example: with LongPressTime 0.5, this fires on the fifth tick, about half a second
            // after the press; times between ticks round up to the next tick.
            if (this._timerCount * 0.1f >= this.LongPressTime) {
                AudioManagerV2.Play(this.OnLongPressDownSound, AudioKind.Sound);
                this.OnLongPressDown.Invoke();
                // Clearing the down flag ends the loop, so the long press fires once per press.
                this._isTriggerPointerDown = false;
                this._isTriggerLongPress   = true;
            }
        }
    }
}
