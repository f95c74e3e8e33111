/*
 * Cycles Animator states to preview the dialogue animations. OnNext picks the next of the four
 * lead states, writes it into slot 1 of a four-slot sequence and restarts playback. The other
 * slots stay at Lead_Normal, the enum default. PlayAnimation plays one slot by state name, waits
 * its listed duration, then moves on and starts itself again, so the sequence loops until OnNext
 * replaces it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueAnimationTest : MonoBehaviour {

    private Animator _animator;
    /// <summary>
    /// Seconds to wait after starting each state; MAX has no entry.
    /// </summary>
    private Dictionary<AnimationName, float> _animationTime;
    private Coroutine _currentAnimation;
    private int _currentTestIndex;
    private const int mainAnimationIndex = 1;
    private bool firstStart=true;
    public Text TxtAnimationShow;
    /// <summary>
    /// Slots 0, 2 and 3 keep Lead_Normal; only slot 1 is changed.
    /// </summary>
    AnimationName[] AnimationCircle = new AnimationName[4];
    int animationStep = 0;
    enum AnimationName
    {
        Lead_Normal=0,
        Lead_Sad=1,
        Lead_Angry=2,
        Lead_Shock=3,
        MAX = 4,
    }

    public void Awake () {
        _animationTime = new Dictionary<AnimationName, float>();
        _animator = GetComponent<Animator>();
        _animationTime.Add(AnimationName.Lead_Normal, 1.0f);
        _animationTime.Add(AnimationName.Lead_Sad, 1.5f);
        _animationTime.Add(AnimationName.Lead_Angry, 1.0f);
        _animationTime.Add(AnimationName.Lead_Shock, 0.8f);
        
    }
    public void OnNext()
    {
        _currentTestIndex++;
        // Wraps after the four timed states, so the selection runs 1, 2, 3, 0, 1 and so on,
        // starting from index 0.
        if (_currentTestIndex >= _animationTime.Count)
        {
            _currentTestIndex = 0;
        }
        AnimationCircle[mainAnimationIndex] = (AnimationName)_currentTestIndex;
        animationStep = 0;
        TxtAnimationShow.text = ((AnimationName)_currentTestIndex).ToString();
        // The running loop is stopped so only one sequence plays at a time.
        if (_currentAnimation != null)
        {
            StopCoroutine(_currentAnimation);
        }
        _currentAnimation = StartCoroutine(PlayAnimation());
    }

    IEnumerator PlayAnimation()
    {
        if (animationStep >= AnimationCircle.Length)
        {
            animationStep = 0;
        }
        // E.g. with Lead_Sad selected the loop plays Normal 1.0 s, Sad 1.5 s, Normal 1.0 s, Normal
        // 1.0 s, then starts again at slot 0.
        AnimationName animation = AnimationCircle[animationStep];
        DebugEx.Log(animation.ToString());
        // The enum name is passed as the state name, so the Animator states must carry the same
        // names.
        _animator.Play(animation.ToString());
        yield return new WaitForSeconds(_animationTime[animation]);
        animationStep++;

        if (_currentAnimation != null)
        {
            StopCoroutine(_currentAnimation);
        }
        // The next step runs as a new coroutine, and its handle is kept so OnNext can stop it.
        _currentAnimation = StartCoroutine(PlayAnimation());
    }
}
