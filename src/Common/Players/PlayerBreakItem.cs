/*
 * Animates a card's row of break and awake indicator slots. UsingLabel, SelectLabel and AwakeLabel
 * are parallel arrays indexed by the same slot, so the latter two must be at least as long as
 * UsingLabel. InitialStar decides which slots start lit and gives every awake icon either the
 * break style or the awake style. The two public Set methods call it, show the object, then start
 * a coroutine: one animates the newly gained break slots, the other flies a glow ball to the new
 * awake slot. Icon styling goes through MainControl's SourceManager.BreakAwakeStoneIconSetting.
 */
using System.Collections;
using Common.Players;
using Common.Settings;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Players
{
    public class PlayerBreakItem : MonoBehaviour
    {
        /// <summary> 突破背景 </summary>
        [Comment("突破背景", CommentType.Info)]
        public GameObject[] UsingLabel;

        /// <summary> 突破Icon </summary>
        [Comment("突破Icon", CommentType.Info)]
        public GameObject[] SelectLabel;

        /// <summary> 覺醒Icon </summary>
        [Comment("覺醒Icon", CommentType.Info)]
        public Image[] AwakeLabel;

        /// <summary> 已達突破上限 </summary>
        [Comment("已達突破上限", CommentType.Info)]
        public GameObject LimitObj;

        /// <summary>
        /// Prefab cloned under every AwakeLabel icon during the awake animation.
        /// </summary>
        public GameObject AwakeGlowBall;

        public void SetVisible(bool bShow)
        {
            gameObject.SetActive(bShow);
        }

        /// <summary> 初始化星數 </summary>
        /// <remarks>
        /// current = 上一次突破
        /// </remarks>
        private void InitialStar(int current, PlayerBase player, int awake = 0, bool showPlayerAllBreak = false)
        {
            bool bEnable = false;
            for (var i = 0; i < UsingLabel.Length; i++)
            {
                // Slot i is lit when it is below the player's Break. Unless all breaks are shown,
                // it must also be below current, so slots still to be animated start off. For
                // example, Break 4 and current 2 light slots 0 and 1.
                bEnable = showPlayerAllBreak ? (i < player.Break) : (i < current && i < player.Break);
                UsingLabel[i].SetActive(bEnable);
                SelectLabel[i].SetActive(bEnable);
                AwakeLabel[i].gameObject.SetActive(bEnable);
                // The style is applied to every slot, including hidden ones. A positive awake
                // value uses the awake style for that step; otherwise the plain break style is
                // used.
                if (awake > 0)
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(AwakeLabel[i], awake);
                }
                else
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.BreakSet(AwakeLabel[i]);
                }
            }

            // The limit marker shows when current equals the card's Star.
            if (LimitObj != null)
                LimitObj.SetActive(current == player.Star);
        }

        public void SetInfoWithAnima(PlayerBase player, int newBreak = 0)
        {
            int current = player.Break - newBreak -1;   //上一次突破

            // Passes Break minus newBreak as current, so only breaks held before this change start
            // lit. PlayBreakEffect then animates the rest.
            InitialStar(player.Break - newBreak, player, player.AwakeStep);            
            SetVisible(true);
            StartCoroutine(PlayBreakEffect(player, newBreak));
        }

        /// <summary> 啟動星級動畫 </summary>
        public void SetInfoWithAwakeAnima(PlayerBase player, int awake = 0, float animaDelay = 0, GameObject glowBall = null)
        {
            // Shows all break slots and styles them with the step before the current one
            // (AwakeStep - 1). The newest awake step then appears through the coroutine.
            InitialStar(awake, player, player.AwakeStep - 1, true);
            SetVisible(true);
            StartCoroutine(PlayAwakeEffect(player, awake,animaDelay,glowBall));
        }

        /// <summary>
        /// After the optional delay, the glow ball is placed at (0, 80) and tweened along a
        /// Catmull-Rom path onto the SelectLabel slot at awake - 1. The path's middle x depends on
        /// awake being 1, 3 or 5; any other value leaves it at 0. awake must be at least 1 and
        /// within AwakeLabel, since AwakeLabel[awake - 1] is indexed afterwards.
        /// </summary>
        IEnumerator PlayAwakeEffect(PlayerBase player, int awake = 0, float animaDelay = 0, GameObject glowBall = null)
        {
            if(animaDelay > 0)
                yield return new WaitForSeconds(animaDelay);

            var animaTrans = GetComponent<Transform>();

            var toPos = 0f;
            if (glowBall != null)
                glowBall.transform.position = new Vector2(0, 80);
            yield return new WaitForSeconds(0.2f);

            //根據司令官覺醒段數選擇對應突破icon
            for (int i = 0; i < SelectLabel.Length; i++)
            {
                var star = SelectLabel[i];
                var starAnima = star.GetComponent<Animator>();
                if (i == awake - 1)
                {
                    if (glowBall != null)
                    {
                        switch (awake)
                        {
                            case 1:
                                toPos = star.transform.position.x/2 - 50f;
                                break;
                            case 3:
                                toPos = -50f;
                                break;
                            case 5:
                                toPos = star.transform.position.x/2 + 50f;
                                break;
                        }
                        glowBall.transform.DOPath(new Vector3[] {
                            new Vector2(0, 80),
                            new Vector2(toPos, star.transform.position.y/2),
                            star.transform.position
                        }, 0.3f, PathType.CatmullRom, PathMode.Full3D);
                    }
                    break;
                }
            }                          
            yield return new WaitForSeconds(0.3f);

            //增加覺醒動畫
            for (var i = 0; i < AwakeLabel.Length; i++)
            {
                // Adds a half-scale glow ball under every awake icon, not only under the new one.
                var go = GameObjectExtension.ExAddChild(AwakeLabel[i].gameObject, AwakeGlowBall);
                go.transform.localScale = new Vector2(0.5f, 0.5f);
            }
            AwakeLabel[awake - 1].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);

            // Once any awake step exists, every awake icon is restyled to the card's current
            // AwakeStep.
            if (player.AwakeStep > 0)
            {
                AwakeLabel.ForEach(c =>
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(c,player.AwakeStep);
                });                
            }
            yield return new WaitForSeconds(0.4f);
        }

        IEnumerator PlayBreakEffect(PlayerBase player, int newBreak = 0)
        {
            int startIndex = player.Break - newBreak;            

            // Walks every gained break slot. Slots from Break - newBreak onward play
            // Evolution_Break with a 0.6 second pause each; earlier ones are just switched on. For
            // example, Break 3 with newBreak 1 animates only slot 2. A slot with no Animator is
            // skipped before its awake icon is shown.
            for (var i = 0; i < player.Break; i++)
            {
                var star = SelectLabel[i];
                star.SetActive(true);
                var starAnima = star.GetComponent<Animator>();

                if (starAnima == null) continue;
                bool isAwake = player.AwakeStatus(i + 1);

                if (i >= startIndex)
                {
                    starAnima.Play("Evolution_Break");
                    yield return new WaitForSeconds(0.6f);
                }

                if (player.AwakeStep > 0)
                {
                    MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(AwakeLabel[i], player.AwakeStep);
                }
                AwakeLabel[i].gameObject.SetActive(true);                          
            }
            yield break;
        }
    }
}
