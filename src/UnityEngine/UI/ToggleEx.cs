/*
 * A Toggle that plays a click sound before normal Toggle click handling. The sound comes from an
 * assigned clip or, failing that, from a URL and version read from table columns.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Engine.AudioV2;
using HeavyDutyInspector;
using EngineU5.RenroNex.Attributes;
using Engine.TableV3.Additional;

namespace UnityEngine.UI {
    [AddComponentMenu("UI/Cyrevio/ToggleEx", 30)]
    public class ToggleEx : Toggle {
        [Comment("點擊音效")]
        public AudioClip clickSound = null;
        
        [Indent(1)]
        [Comment("音效來源 => TableV3")]
        [SetMethod("ResetVersion")]
        public TableV3Column soundUrl;
        [Indent(1)]
        [SetMethod("ResetUrl")]
        public TableV3Column soundVersion;

        /// <summary>
        /// The sound plays only when the toggle is interactable, but base handling runs either way.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData) {
            // 播放點擊音效
            if (this.interactable) {
                if (clickSound != null) {
                    AudioManagerV2.Play(clickSound, AudioKind.Sound);
                } else if (soundUrl != null) {
                    string url = soundUrl.value as string;
                    if (url != null) {
                        int ver = 0;
                        // A missing or non-numeric version string leaves ver at 0.
                        int.TryParse(soundVersion.value as string, out ver);
                        AudioManagerV2.Play(url, ver, AudioKind.Sound);
                    }
                }
            }
            base.OnPointerClick(eventData);
        }
    }
}
