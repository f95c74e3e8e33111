/*
 * Turns pointer events into either a plain click or a long press. Pointer down starts a coroutine
 * that counts 0.1-second ticks while the pointer is held. Once the count reaches LongPressTime, it
 * raises OnLongPressDown and sets a flag. That flag later suppresses OnClick and makes pointer up
 * raise OnLongPressUp.
 */
using System.Collections;
using Engine.AudioV2;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 長按按鈕(請把Sound manager移到根目錄)
/// </summary>
public class PressReactingButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [Comment("點擊事件(如果觸發了長按就不會觸發這個)")]
    public UnityEngine.UI.Button.ButtonClickedEvent OnClick;

    /// <summary>
    /// 長按通知按下
    /// </summary>
    [Comment("長按事件")]
    public UnityEvent OnLongPressDown;

    /// <summary>
    /// 放開手指長按通知
    /// </summary>
    [Comment("長按後移開手指事件")]
    public UnityEvent OnLongPressUp;

    /// <summary>
    /// 長按觸發時間(秒)
    /// </summary>
    [Comment("多少時間觸發長按(秒)")]
    public float LongPressTime;

    /// <summary>
    /// 點擊按鈕音效
    /// </summary>
    [Comment("點擊按鈕音效")]
    public AudioClip OnClickSound;

    /// <summary>
    /// 長按按鈕音效
    /// </summary>
    [Comment("長按按鈕音效")]
    public AudioClip OnLongPressDownSound;

    /// <summary>
    /// Counts ticks, not seconds; each tick stands for 0.1 s.
    /// </summary>
    private float _timerCount;
    /// <summary>
    /// Keeps the Timer loop running, and stops a second Timer from starting while one press is
    /// still held.
    /// </summary>
    private bool _isTriggerPointerDown;
    /// <summary>
    /// Stays set after release until the next pointer down, so the click that arrives after
    /// releasing a long press is ignored.
    /// </summary>
    private bool _isTriggerLongPress;

    private void Awake()
    {
        // A zero time falls back to half a second. Negative values are kept, and then the first
        // tick already counts as a long press.
        if (LongPressTime == 0)
        {
            LongPressTime = .5f; //預設0.5秒後長按
        }

        _isTriggerPointerDown = false;
        _isTriggerLongPress = false;
        _timerCount = 0;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isTriggerLongPress)
        {
            AudioManagerV2.Play(OnClickSound, AudioKind.Sound);
            OnClick.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Repeated downs while already held are ignored; the flags and count are reset only for a
        // fresh press.
        if (!_isTriggerPointerDown)
        {
            _isTriggerPointerDown = true;
            _isTriggerLongPress = false;
            _timerCount = 0;
            CoroutineV2.StartCoroutine(Timer());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isTriggerPointerDown = false;

        if (_isTriggerLongPress)
        {
            OnLongPressUp.Invoke();
            _timerCount = 0;
        }
    }

    private IEnumerator Timer()
    {
        // The flag is read only before each wait, so releasing during a wait still lets that tick
        // count and check once more. With LongPressTime 0.5, the check passes around the fifth
        // tick, and from then on OnLongPressDown is raised again on every further tick until
        // release.
        while (_isTriggerPointerDown)
        {
            yield return new WaitForSeconds(.1f); //0.1秒軸一次
            _timerCount += 1;

            if (_timerCount*0.1f >= LongPressTime)
            {
                OnLongPressDown.Invoke();
                _isTriggerLongPress = true;
            }
        }
    }
}
