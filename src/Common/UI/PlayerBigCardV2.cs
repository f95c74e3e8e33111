/*
 * Big card view for a player character. Initialisation requires the bound item to be a PlayerBase
 * and fills the card from it: background, portrait, job, attribute, star and effect icons, stats,
 * break and awake display, lock icons, birth jigsaw, the skill panel for the current tab, army
 * info and texts. It also remembers the lock state at that moment. Lock and unlock send a network
 * request and, on status 0, update both the stored player and this card's copy. OnClose runs the
 * close callback, sends Update_Lock when the lock changed since opening, and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Engine.Datas;
using Engine.Message;
using Engine.Net;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Data;
using Common.Players;

namespace Common.UI {
    public class PlayerBigCardV2 : BaseResourceObj {
        /// <summary>
        /// 角色屬性背景
        /// </summary>
        [Comment("角色屬性背景")]
        public RawImage BgByPlayerAttribute;
        /// <summary>
        /// 卡片圖式
        /// </summary>
        [Comment("卡片圖式")]
        public RawImage UIImage;
        /// <summary>
        /// 卡片特效容器
        /// </summary>
        [Comment("卡片特效容器")]
        public GameObject CardEffectContainer;
        /// <summary>
        /// 屬性 (0水,1火,2木,3雷)
        /// </summary>
        [Comment("屬性 (0水,1火,2木,3雷)")]
        public Image UIAttribute;
        /// <summary>
        /// 星數
        /// </summary>
        [Comment("星數")]
        public Image UIStarImg;
        /// <summary>
        /// 角色職業Icon 步 騎 弓 輔 策
        /// </summary>
        [Comment("角色職業Icon 步 騎 弓 輔 策")]
        public Image UISep;

        /// <summary>
        /// 名稱
        /// </summary>
        [Comment("名稱")]
        public Text UIName;

        /// <summary>
        /// 轉生文字
        /// </summary>
        [Comment("轉生文字")]
        public Text UIBorn;
        /// <summary>
        /// 等級文字
        /// </summary>
        [Comment("等級文字")]
        public Text UILevel;

        /// <summary>
        /// 部隊資訊Info
        /// </summary>
        [Comment("部隊資訊Info")]
        public EditSmallArmy EditArmyObj;
        /// <summary>
        /// 鎖頭Icon  0:Unlock, 1:lock
        /// </summary>
        [Comment("鎖頭Icon  0:Unlock, 1:lock")]
        public GameObject[] LockIcons;
        /// <summary>
        /// 兵力
        /// </summary>
        [Comment("兵力")]
        public Text HP;
        /// <summary>
        /// 武力
        /// </summary>
        [Comment("武力")]
        public Text ATK;
        /// <summary>
        /// 防禦
        /// </summary>
        [Comment("防禦")]
        public Text DEF;

        /// <summary>
        /// 職業
        /// </summary>
        [Comment("職業")]
        public Image SEP;

        /// <summary>
        /// 地圖位置
        /// </summary>
        [Comment("地圖位置")]
        public GameObject JigsawPosition;

        /// <summary>
        /// 屬性bar條位置
        /// </summary>
        [Comment("屬性bar條位置")]
        public GameObject PuzzlePoint;

        /// <summary>
        /// 突破
        /// </summary>
        [Comment("突破")]
        public Text BreakText;
        /// <summary>
        /// 尚未突破
        /// </summary>
        [Comment("尚未突破")]
        public Text UnBreakText;
        /// <summary>
        /// 突破數量
        /// </summary>
        [Comment("突破數量")]
        public Text BreakAmountTxt;
        /// <summary>
        /// 覺醒石頭圖片
        /// </summary>
        [Comment("覺醒石頭圖片")]
        public Image AwakeStoneBg;

        /// <summary>
        /// 連續技,主動技
        /// </summary>
        [Comment("連續技,主動技")]
        public BattlePlayerSkillSet[] _ATKPlayerSkillSet;

        /// <summary>
        /// 一般防禦. 特殊防禦
        /// </summary>
        [Comment("一般防禦. 特殊防禦")]
        public BattlePlayerSkillSet[] _DEFPlayerSkillSet;

        /// <summary>
        /// 功防交換鈕
        /// </summary>
        [Comment("功防交換鈕")]
        public Cyrevio.UI.TabButton UITabButton;
        /// <summary>
        /// 出生地底圖
        /// </summary>
        [Comment("出生地底圖")]
        public Image BornBg;

        /// <summary>
        /// Static, so every big card shares one event instance; listeners get Update_Lock with the
        /// player when a card closes with a changed lock.
        /// </summary>
        public static PlayerBigCardEvent BigCardEvent = new PlayerBigCardEvent();

        /// <summary>
        /// The lock state captured at initialisation, which CallAfterClose compares against.
        /// </summary>
        private bool _basicLock;
        private object[] _param;
        /// <summary>
        /// The player bound at initialisation; most handlers read it and assume InitialUIInfo has
        /// run.
        /// </summary>
        private PlayerBase _info;
        /// <summary>
        /// Whether the chance panel should be shown; flipped on each accepted click.
        /// </summary>
        private bool _chanceFlag;
        /// <summary>
        /// True while a slide runs; clicks during that time are ignored so the flag and the panel
        /// position stay in step.
        /// </summary>
        private bool _isRunChance;

        /// <summary>
        /// Invoked in OnClose and reset to null in ClearUIInfo, so callers have to set it again for
        /// each showing.
        /// </summary>
        public Action WhenCloseEvent { get; set; }

        private bool SkillMode { get; set; }

        protected override void InitialUIInfo() {
            base.InitialUIInfo();
            // A non-player item throws NotSupportedException naming its type before any UI is
            // touched.
            if (!Item.ExIsFrom(typeof(PlayerBase)))
                throw new NotSupportedException("角色大卡導入錯誤的類別: " + Item.GetType());
            _info = (PlayerBase)Item;
            // The file name appends the attribute's integer to BigCardBg0, so attribute 2 loads
            // images/BigCardBg/BigCardBg02.jpg.
            BgByPlayerAttribute.ExSetTexture("images/BigCardBg/BigCardBg0" + (int)_info.Attribute + ".jpg");
            //新增進背景屬性
            MainControl.Instance.SourceManager.AttributeJgBgIconSetting.Set(BornBg, (int)_info.Attribute);
            //取得人頭大像
            _info.AddCardImage(PlayerImageSize.Big, UIImage);
            //職業Icon
            MainControl.Instance.SourceManager.SepIconSetting.Set(UISep, _info.Sep);
            //屬性Icon
            MainControl.Instance.SourceManager.AttributeIconSetting.Set(UIAttribute, _info.Attribute);
            //星數
            MainControl.Instance.SourceManager.StarIconSetting.Set(UIStarImg, _info.Star);
            //卡片特效
            MainControl.Instance.SourceManager.SetBigCardBlock(CardEffectContainer, _info.Star);
            //初始兵力武防
            HP.text = _info.Hp.ToString();
            ATK.text = _info.Atk.ToString();
            DEF.text = _info.Def.ToString();
            UpdateBreakIcon();
            //記憶初值
            _basicLock = _info.Lock;
            //搜尋鎖頭
            UpdateLockIcon();
            //拼圖
            UpdateJigsaw();
            // Called here to build the skill panel for whichever tab is currently on, not only in
            // response to a click.
            OnClickSwitchInfo();
            ////編隊資訊
            EditArmyObj.SetArmy(_info.PlayerArmy());
            UIName.text = _info.Name;
            UIBorn.text = $"G{_info.Born}";
            UILevel.text = $"Lv{_info.Level}";
            // The attack/defence tab is shown only once FightBtn.UnLockYet is true.
            UITabButton.gameObject.SetActive(FightBtn.UnLockYet);

            // Fills the chance panel once at open; PlayChanceAnim fills it again each time the
            // panel slides into view.
            PlayerBigCardChance.Set(PuzzlePoint, _info);
        }

        /// <summary>
        /// Releases the textures, including the army portrait, and removes the jigsaw. Dropping
        /// WhenCloseEvent keeps a reused card from calling an earlier caller's callback.
        /// </summary>
        protected override void ClearUIInfo() {
            base.ClearUIInfo();
            ClearTexture(BgByPlayerAttribute);
            ClearTexture(UIImage);
            ClearTexture(EditArmyObj.UIImage);
            JigsawPosition.ExRemoveAllChildren();
            WhenCloseEvent = null;
        }


        /// <summary>
        /// 切換指定面板, 主要由外界呼叫
        /// </summary>
        /// <param name="isDefance"></param>
        public void SetSkill(bool isDefance) {
            // Only sets the tab state; the skill panels follow it after OnClickSwitchInfo runs.
            UITabButton.IsOn = isDefance;
        }

        /// <summary>
        /// 顯示人物故事
        /// </summary>
        public void OnClickStrory() {
            // The story is shown in a yes-only message box titled from string row 3007.
            var msgData = MessageBarMethod.CreateYes(_info.Story);
            msgData.TitleName = Settings.PBSettingsV3.String[3007].Msg;
            MessageManager.AddMessage(gameObject, msgData);
        }

        /// <summary>
        /// 點軍隊屬性
        /// </summary>
        public void OnClickArmy() {
            // Opens the army's big card on this card's object, passing the player as its only
            // parameter.
            _info.PlayerArmy().AddBigCardObj(gameObject, new object[] { _info });
        }

        /// <summary>
        /// 前往拼圖地圖
        /// </summary>
        public void OnClickJigsaw() {
            //無法跳往地圖情況
            if (PBStage.SubUISID == SID.CardPackController)
                return;
            //無拼圖
            if (_info.PlayerJigsaw <= 0)
                return;
            //無玩家ID
            if (_info.PlayerId == string.Empty)
                return;

            // Getting here means the sub-UI isn't the card pack controller, the jigsaw id is
            // positive and the player id isn't empty. The map and piece index come from that
            // jigsaw's settings row.
            var mapId = Settings.PBSettingsV3.Map.Jigsaw[_info.PlayerJigsaw].MapId;
            var index = Settings.PBSettingsV3.Map.Jigsaw[_info.PlayerJigsaw].Index;
            //清理Tmp Jigsaw   
            JigsawController.JgUIData.ClearTempData();
            //如果地圖已開啟, 開啟拼圖地圖
            if (PBDatas.JigsawData.IsMapOpen(mapId)) {
                // The map opens with MainMenuController as its target, then the card closes
                // itself. If the map isn't open, only the temporary jigsaw data has been cleared.
                JigsawController.OpenJigsawMap(mapId, index, SID.MainMenuController);
                OnClose();
            }
        }

        /// <summary>
        /// 點武防
        /// </summary>
        public void OnClickSwitchInfo() {
            // IsOn means defence: on shows the two defence skill sets, off shows the two attack
            // sets.
            bool isDefance = UITabButton.IsOn;
            //切換面板
            _DEFPlayerSkillSet.ForEach(c => c.gameObject.SetActive(isDefance));
            _ATKPlayerSkillSet.ForEach(c => c.gameObject.SetActive(!isDefance));

            if (isDefance) {
                // Each array needs at least two entries: element 0 takes the normal form
                // (InitialDEF, InitialCH) and element 1 the special form.
                _DEFPlayerSkillSet[0].InitialDEF(_info);
                _DEFPlayerSkillSet[1].InitialDEFSP(_info);
            }
            else {
                _ATKPlayerSkillSet[0].InitialCH(_info);
                _ATKPlayerSkillSet[1].InitialATKSP(_info);
            }
        }

        public void OnClose() {
            // Stops this card's CoroutineV2 work first, then runs the callback, sends the lock
            // event and destroys the object, in that order.
            CoroutineV2.StopCoroutinesBy(this);
            //關閉時執行
            if (WhenCloseEvent != null)
                WhenCloseEvent();
            //關閉後自動更新補正HeroList
            CallAfterClose();
            //關閉物件
            OnDestroyObj();
        }

        /// <summary>
        /// 關閉時執行
        /// </summary>
        private void CallAfterClose() {
            // _info is null if the card closes before initialisation; only players with the lock
            // feature notify.
            if (_info == null || !_info.WithLockFunc) return;
            // No event when the lock ends where it started, for example locked and then unlocked
            // again in one viewing. The cast requires a PlayerDB whenever WithLockFunc is true.
            if (((PlayerDB)_info).Lock == _basicLock) return;
            BigCardEvent.DispatchCallback(PlayerBigCardEventType.Update_Lock, _info);
        }

        /// <summary>
        /// 武將同卡效果
        /// </summary>
        public void ShowBuffTip() {
            //取得BuffString
            var str = _info.BuffStr;
            // The tip appears only for a non-empty buff string, at the card's position with z at
            // 0.
            if (str != string.Empty) {
                TipManager.ShowTip(Tip.TipID.NormalTip, str, new Vector3(transform.position.x, transform.position.y));
            }
        }

        /// <summary>
        /// 鎖定
        /// </summary>
        public void OnLockClick() {
            // The icons change only after the server answers, inside SendLockRequest.
            CoroutineV2.StartCoroutine(SendLockRequest());
        }

        /// <summary>
        /// 解除鎖定
        /// </summary>
        public void OnUnLockClick() {
            CoroutineV2.StartCoroutine(SendUnLockRequest());
        }
        /// <summary>
        /// 更新突破道具icon
        /// </summary>       
        void UpdateBreakIcon() {
            // Zero or a negative value displays "x0"; otherwise the bare number, so 3 shows "3".
            BreakAmountTxt.text = _info.Break <= 0 ? "x0" : _info.Break.ToString();

            //更改突破道具顯示方式
            BreakText.gameObject.SetActive(_info.Break > 0);
            // UnBreakText needs exactly 0 while the others need a positive value, so a negative
            // Break hides both texts.
            UnBreakText.gameObject.SetActive(_info.Break == 0);
            AwakeStoneBg.gameObject.SetActive(_info.Break > 0);
            BreakAmountTxt.gameObject.SetActive(_info.Break > 0);

            // A positive awake step picks the stone art for that step; otherwise the plain break
            // stone is set.
            if (_info.AwakeStep > 0) {
                MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.AwakeSet(AwakeStoneBg, _info.AwakeStep);
            }
            else {
                MainControl.Instance.SourceManager.BreakAwakeStoneIconSetting.BreakSet(AwakeStoneBg);
            }

        }

        /// <summary>
        /// 更新鎖Icon
        /// </summary>
        void UpdateLockIcon() {
            // All lock icons are hidden first, so players without the lock feature show neither
            // state.
            LockIcons.ForEach(c => c.SetActive(false));
            //不是Local Player
            if (_info == null || !_info.WithLockFunc) return;
            //Local Player
            if (_info.ExIsFrom(typeof(PlayerDB))) {
                var p = ((PlayerDB)_info);
                DebugEx.Log(new object[] { "Lock:", p.Lock });
                // Index 0 is the unlocked icon and index 1 the locked one; exactly one of them
                // ends up active.
                LockIcons[0].SetActive(!p.Lock);
                LockIcons[1].SetActive(p.Lock);
            }
        }

        /// <summary>
        /// 拼圖
        /// </summary>
        void UpdateJigsaw() {
            JigsawPosition.ExRemoveAllChildren();
            // Id 0 means no birth jigsaw; the container has already been emptied above.
            if (_info.PlayerJigsaw == 0) return;
            //有Jigsaw設定表
            if (Settings.PBSettingsV3.Map.Jigsaw.ContainsRow(_info.PlayerJigsaw)) {
                // Loaded only when the jigsaw table contains the id; otherwise a warning with the
                // jigsaw and card ids is logged.
                JigsawController.LoadJigsawPrefab(JigsawPosition, _info.PlayerJigsaw,StorageType.Not).Single().Start();
            }
            else {
                DebugEx.LogWarning("查無英雄出生拼圖ID:", _info.PlayerJigsaw, " 英雄ID:", _info.CardId);
            }
        }

        public void OnClickChance() {            
            // Clicks during an animation are dropped without flipping the flag.
            if(!_isRunChance) {
                _chanceFlag = !_chanceFlag;
                PlayChanceAnim(_chanceFlag).Single().Start();
            }
        }

        private IEnumerator PlayChanceAnim(bool isShow) {
            // The running check is repeated here, so starting a second slide while one runs does
            // nothing.
            if(!_isRunChance) {
                _isRunChance = true;
                if(isShow) {
                    // The panel content is refreshed and it slides to local Y 70; hiding slides it
                    // to Y 460. Each slide takes 0.5 seconds.
                    PlayerBigCardChance.Set(PuzzlePoint, _info);

                    yield return PuzzlePoint.transform.DOLocalMoveY(70, 0.5f).WaitForCompletion();
                } else {
                    yield return PuzzlePoint.transform.DOLocalMoveY(460, 0.5f).WaitForCompletion();
                }

                // Cleared only after the tween completes, which lets the next click through.
                _isRunChance = false;
            }
        }


        private IEnumerator SendLockRequest() {
            //發送鎖定封包
            var lockList = new List<string>();
            lockList.Add(_info.PlayerId);
            // RID128 is sent with a list holding only this player's id.
            var req = new RID128Request(lockList);

            DebugEx.Log("SendRID128 : 卡片鎖定");
            yield return NetManager.Send(req);
            // Nothing happens if the result isn't correct. Status 0 means success; any other
            // status shows a message that the character doesn't exist.
            if (req.IsResultCorrect()) {
                if (req.Status == 0) {
                    // The stored player is updated first and this card copies its value, keeping
                    // both in step for the lock check on close.
                    var hero = PBDatas.PlayerData.GetPlayerByPlayerId(_info.PlayerId);
                    hero.Lock = true;
                    _info.Lock = hero.Lock;
                    UpdateLockIcon();
                }
                else {
                    CommonMessage.createOkUI("不存在的角色");
                }
            }
        }

        private IEnumerator SendUnLockRequest() {
            //發送鎖定封包
            var lockList = new List<string>();
            lockList.Add(_info.PlayerId);
            // Same flow as SendLockRequest, but using RID129 and setting the lock to false on
            // status 0.
            var req = new RID129Request(lockList);

            DebugEx.Log("SendRID129 : 卡片解除鎖定");
            yield return NetManager.Send(req);
            if (req.IsResultCorrect()) {
                if (req.Status == 0) {
                    var hero = PBDatas.PlayerData.GetPlayerByPlayerId(_info.PlayerId);
                    hero.Lock = false;
                    _info.Lock = hero.Lock;
                    UpdateLockIcon();
                }
                else {
                    CommonMessage.createOkUI("不存在的角色");
                }
            }
        }

        /// <summary>
        /// 點擊突破覺醒道具
        /// </summary>
        public void OnClickBreakStone() {
            //開啟面板
            PlayerAwakeInfo.Create(_info);
        }
    }
}
