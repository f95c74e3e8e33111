/*
 * A tab button with two child Buttons, one shown when off and one when on, plus extra objects
 * shown while on, optionally grouped by TabButtonGroup. Clicking the normal button turns the tab
 * on. Clicking the checked button turns it off, unless the group needs one to stay on. Setting
 * IsOn notifies the group, which in single-select mode turns the other members off, then raises
 * OnValueChanged and redraws. Buttons join the group's list in OnEnable and leave it in OnDisable,
 * and RefreshUI combines the group's Interactable flag with each button's own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using Engine.AudioV2;
using EngineU5.RenroNex.Attributes;
using Engine.TableV3.Additional;
using System;
using HeavyDutyInspector;

namespace Cyrevio.UI {

    /// <summary>
    /// 為了讓按鈕群組可以綁事件而做的群組按鈕
    /// </summary>
    [ExecuteInEditMode]
    public class TabButton : UIBehaviour {
        #region 欄位

        /// <summary>
        /// Backing field for IsOn; writing it directly skips the group notification, the event and
        /// the redraw.
        /// </summary>
        [SerializeField, SetProperty("IsOn")]
        private bool _isOn = false;
        /// <summary>
        /// Backing field for Group; assigning it directly bypasses the list bookkeeping in the
        /// Group setter.
        /// </summary>
        [SetProperty("Group"), SerializeField]
        private TabButtonGroup _group = null;

        [Comment("正常狀態按鈕")]
        public Button NormalButton = null;

        [Comment("選取狀態按鈕")]
        public Button CheckedButton = null;

        [Comment("被選取時要連同顯示的物件")]
        public GameObject[] CheckedShowObjects;

        [Comment("點擊音效")]
        public AudioClip ClickSound = null;

        /// <summary>
        /// Used only when ClickSound is null; the column value must be a string URL, and
        /// soundVersion's string value is parsed as its version.
        /// </summary>
        [Indent(1)]
        [Comment("音效來源 => TableV3")]
        [SetMethod("ResetVersion")]
        public TableV3Column soundUrl;
        [Indent(1)]
        [SetMethod("ResetUrl")]
        public TableV3Column soundVersion;

        [Comment("狀態改變事件")]
        public OnValueChangedEvent OnValueChanged = null;

        /// <summary>
        /// 可操作
        /// </summary>
        [SerializeField, SetProperty("Interactable")]
        private bool _interactable = true;

        #endregion

        #region 屬性

        /// <summary>
        /// 是否可操作
        /// </summary>
        public bool Interactable {
            get { return this._interactable; }
            set {
                // Redraws only on an actual change.
                if (this._interactable != value) {
                    this._interactable = value;
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// 是否為ON狀態
        /// </summary>
        public virtual bool IsOn {
            get {
                return this._isOn;
            }
            set {
                // Assigning the current value does nothing: no group notification, no event and no
                // redraw.
                if (this._isOn != value) {
                    this._isOn = value;

                    // Only turning on reaches the group; in single-select groups the group sets
                    // every other member's IsOn to false, which runs this same setter on them.
                    if (value && Group) {
                        Group.NotifyChecked(this, true);
                    }

                    // The event fires only when both the group (if any) and this button are
                    // interactable; the state and visuals change either way.
                    if (!Group || Group.Interactable) {
                        if (this._interactable) {
                            OnValueChanged.Invoke(value);
                        }
                    }

                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// 是否為ON狀態，不過不觸發OnValueChanged事件
        /// </summary>
        public virtual bool IsOnWithoutDispatchEvent {
            // Same as IsOn, but the group skips its sound and checked event and no OnValueChanged
            // fires here; other members turned off by the group still raise their own events.
            set {
                if (_isOn != value) {
                    _isOn = value;

                    if (value && Group) {
                        Group.NotifyChecked(this, false);
                    }

                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// 按鈕群組
        /// </summary>
        public TabButtonGroup Group {
            get { return _group; }
            set {
                // Leaves the old group's list before joining the new one, so a button is listed in
                // at most one group; false keeps the group's DispatchOnEnable event from firing.
                if (_group != value) {
                    if (_group) {
                        _group.RemoveTabButton(this);
                    }
                    if (value) {
                        value.AddTabButton(this, false);
                    }
                    _group = value;
                }
            }
        }

        #endregion

        #region 事件(可操作性例外處理)

        protected override void OnEnable() {
            base.OnEnable();
            // AddTabButton ignores buttons already listed, so this adds no duplicate after a Group
            // assignment; true lets the group fire its checked event when DispatchOnEnable is set
            // and this button is on.
            if (Group) {
                Group.AddTabButton(this, true);
            }
            if (NormalButton) {
                // These listeners are removed in OnDisable, so re-enabling does not stack them.
                NormalButton.onClick.AddListener(SetOn);
            }
            if (CheckedButton) {
                CheckedButton.onClick.AddListener(SetOff);
            }

            // State changes made while the object was inactive were skipped by RefreshUI and are
            // drawn here, one frame after enabling.
            StartCoroutine(DelayRefreshUI());
        }

        protected override void OnDisable() {
            base.OnDisable();

            // Disabled buttons drop out of the group, so the group's deselection, lookup and
            // redraw loops skip them.
            if (Group) {
                Group.RemoveTabButton(this);
            }

            if (NormalButton) {
                NormalButton.onClick.RemoveListener(SetOn);
            }
            if (CheckedButton) {
                CheckedButton.onClick.RemoveListener(SetOff);
            }
        }

        #endregion
        #region 操作

        private void SetOn() {
            // The sound plays even when the tab is already on, because the IsOn setter ignores
            // equal values.
            PlayAudio();

            IsOn = true;
        }

        private void PlayAudio() {
            if (ClickSound != null) {
                AudioManagerV2.Play(ClickSound, AudioKind.Sound);
            } else if (soundUrl != null) {
                string url = soundUrl.value as string;
                if (url != null) {
                    int ver = 0;
                    int.TryParse(soundVersion.value as string, out ver);
                    AudioManagerV2.Play(url, ver, AudioKind.Sound);
                }
            }
        }

        private void SetOff() {
            PlayAudio();

            // Turns off only if ungrouped, the group allows all off, or another member stays on;
            // the sound plays regardless. Example: single-select, AllowAllOff false, only this on,
            // so the click changes nothing.
            if (!Group || Group.AllowAllOff || Group.HasOtherCheckedExceptButton(this)) {
                IsOn = false;
            }
        }

        #endregion

        private IEnumerator DelayRefreshUI() {
            yield return null;
            this.RefreshUI();
        }

        #region 事件更新

        /// <summary>
        /// 刷新UI外觀
        /// </summary>
        internal virtual void RefreshUI() {
            // 如果沒有啟用直接跳過執行
            if (!gameObject.activeInHierarchy)
                return;

            // Effective interactability: the group flag (if there is a group) and this button's
            // own flag must both be true.
            bool interactable = (!_group || _group.Interactable) && this._interactable;

            // The normal button is hidden only when a checked button exists and the tab is both
            // interactable and on; a non-interactable tab always shows its disabled normal button.
            if (this.NormalButton) {
                this.NormalButton.interactable = interactable;
                // 如果按鈕ON且同時存在CheckedButton不顯示
                this.NormalButton.gameObject.SetActive(!CheckedButton || !interactable || !this._isOn);
            }

            // The checked button shows only when interactable and on, so a disabled tab shows its
            // normal look even while on.
            if (this.CheckedButton) {
                // 如果按鈕OFF且同時存在NormalButton不顯示
                this.CheckedButton.gameObject.SetActive(interactable && this._isOn);
            }

            if (this.CheckedShowObjects != null && this.CheckedShowObjects.Length > 0) {
                // Extra objects follow IsOn alone, ignoring interactability.
                CheckedShowObjects.ForEach(o => o.SetActive(this._isOn));
            }
        }
        #endregion

        [System.Serializable]
        public class OnValueChangedEvent : UnityEvent<bool> { }
    }

    /// <summary>
    /// Keeps the list of enabled TabButtons assigned to it and enforces single or multiple
    /// selection among them.
    /// </summary>
    public class TabButtonGroup : MonoBehaviour {
        #region 欄位

        [System.Serializable]
        public class OnTabButtonCheckedEvent : UnityEvent<TabButton> { }

        [Comment("允許多選")]
        public bool AllowMultiSelect = false; 

        [Comment("允許全不選")]
        public bool AllowAllOff = false;

        [Comment("當有TabButton被勾選時觸發事件")]
        public OnTabButtonCheckedEvent OnTabButtonChecked;

        /// <summary>
        /// 可操作
        /// </summary>
        [SerializeField, SetProperty("Interactable")]
        private bool _interactable = true;

        [Comment("OnEnable時會觸發一次變更事件(如果有TabButton被勾選的話)")]
        public bool DispatchOnEnable = false;

        [Comment("點擊音效")]
        public AudioClip ClickSound = null;

        [Indent(1)]
        [Comment("音效來源 => TableV3")]
        [SetMethod("ResetVersion")]
        public TableV3Column soundUrl;
        [Indent(1)]
        [SetMethod("ResetUrl")]
        public TableV3Column soundVersion;

        #endregion

        /// <summary>
        /// Filled by TabButton.OnEnable and the Group setter, and emptied by OnDisable; join order
        /// decides which button CheckedButton returns.
        /// </summary>
        private System.Collections.Generic.List<TabButton> _buttons = new System.Collections.Generic.List<TabButton>();

        #region 屬性

        /// <summary>
        /// 是否可操作
        /// </summary>
        public bool Interactable {
            get { return this._interactable; }
            set {
                if (this._interactable != value) {
                    this._interactable = value;
                    // Every member is redrawn, because each button's effective interactability
                    // depends on this flag.
                    _buttons.ForEach(b => {
                        b.RefreshUI();
                    });
                }
            }
        }

        /// <summary>
        /// 被選取的按鈕
        /// </summary>
        public TabButton CheckedButton {
            get {
                // First button in join order that is on, or null when none is.
                return this._buttons.FirstOrDefault(b => b.IsOn);
            }
        }

        /// <summary>
        /// 被選取的按鈕（多選時可用）
        /// </summary>
        public TabButton[] CheckedButtons {
            get {
                return this._buttons.FindAll(b => b.IsOn).ToArray();
            }
        }

        #endregion

        #region 操作

        /// <summary>
        /// The sound and checked event come before the other members are turned off, so a handler
        /// reading CheckedButtons at that moment can still see several on.
        /// </summary>
        internal void NotifyChecked(TabButton btn, bool dispatchEvent) {
            if (dispatchEvent) {
                PlayAudio();

                OnTabButtonChecked.Invoke(btn);
            }

            // 如果不允許多選就取消同按鈕群組下的其他按鈕
            if (!AllowMultiSelect) {
                foreach(var b in this._buttons) {
                    if(b != btn) {
                        // Each assignment runs that button's IsOn setter, raising its
                        // OnValueChanged if it was on and is interactable; buttons already off are
                        // unchanged.
                        b.IsOn = false;
                    }
                }
            }
        }

        internal bool HasOtherCheckedExceptButton(TabButton button) {
            // SetOff relies on this, so the last on button stays on when AllowAllOff is false.
            return this._buttons.Any(b => b != button && b.IsOn);
        }

        public void AddTabButton(TabButton button, bool onEnable) {
            if (!this._buttons.Contains(button)) {
                this._buttons.Add(button);

                // Fires only on the OnEnable path, with DispatchOnEnable set and the button
                // already on; no sound plays here.
                if(onEnable && this.DispatchOnEnable && button.IsOn) {
                    OnTabButtonChecked.Invoke(button);
                }
            }
        }

        public void RemoveTabButton(TabButton button) {
            // Removing a button that is not listed is a no-op.
            if (this._buttons.Contains(button)) {
                this._buttons.Remove(button);
            }
        }

        /// <summary>
        /// Same lookup as TabButton's: an assigned clip wins, otherwise the table URL is played
        /// with its parsed version.
        /// </summary>
        public void PlayAudio() {
            if (ClickSound != null) {
                AudioManagerV2.Play(ClickSound, AudioKind.Sound);
            } else if (soundUrl != null) {
                string url = soundUrl.value as string;
                if (url != null) {
                    int ver = 0;
                    int.TryParse(soundVersion.value as string, out ver);
                    AudioManagerV2.Play(url, ver, AudioKind.Sound);
                }
            }
        }

        #endregion
    }
}
