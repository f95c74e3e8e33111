/*
 * Defines the view components for objects that sit on map blocks. An abstract base exposes the
 * BVController and BattleDataV2 singletons, an Index and overridable shift and add/remove hooks,
 * and four subclasses build on it: attribute squares, block action targets, floors and player info
 * panels. Attribute, floor and info objects come from static Create methods, which clone a
 * ShapeManager prefab under a parent, pass it the data, zero its local position, and return null
 * for null data. BVMapBlockObj handles battle actions aimed at its Index by looking up the player
 * or attribute view at that same Index, and it reports results through TipManager and
 * EffectManager. The shift hooks start a clip for the shift direction, and the finish hook turns
 * the Animator off and resets offsets.
 */
using Battle.Data;
using UnityEngine;
using System.Collections;
using Engine.Datas;
using UnityEngine.UI;
using System.Collections.Generic;
using Common.Settings.TablesV3;

namespace Battle.View
{
    /// <summary>
    /// 板塊裡的物件基底
    /// </summary>
    public abstract class BVBaseMapObj : MonoBehaviour
    {
        /// <summary>
        /// BVController實體
        /// </summary>
        public BVController BController
        {
            // Reads the singleton on every access and keeps no reference, so it always points at
            // the current controller instance.
            get { return BVController.Instance; }
        }

        /// <summary>
        /// BattleDataV2實體
        /// </summary>
        public BattleDataV2 BData
        {
            get { return BattleDataV2.Instance; }
        }

        /// <summary>
        /// Map position of this object; subclasses pass it to PlayerPanel.GetMapObj,
        /// AttributePanel.GetMapObj, BData.Map.GetBlockObj and MapMethod.IndexToRow to find related
        /// data and views.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Does nothing by default; subclasses that animate during a board shift override this
        /// together with OnShiftObjFinish.
        /// </summary>
        public virtual void OnShiftObj(DirectionType direction) { }

        public virtual void OnShiftObjFinish() { }

        /// <summary>
        /// The default entrance only activates the object and completes on its first step; floors
        /// override it with a timed show-up clip.
        /// </summary>
        public virtual IEnumerator AddAnim()
        {
            gameObject.SetActive(true);
            yield break;
        }

        public virtual IEnumerator RemoveAnim()
        {
            yield break;
        }
    }

    /// <summary>
    /// View for a coloured attribute square; it renders the attribute and animates attribute
    /// changes and board shifts through the Animator on its Content child.
    /// </summary>
    public class BVMapAttributeObj : BVBaseMapObj
    {
        [HeavyDutyInspector.Comment("屬性方塊", HeavyDutyInspector.CommentType.Info, 0)]
        public Image UISquare;

        [HeavyDutyInspector.Comment("陰影", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject Shadow;

        [HeavyDutyInspector.Comment("換色邊框", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject ChangeFrame;

        private GameObject _content;

        private Animator _animator;

        /// <summary>
        /// Always a unit vector; ChangeAttribute passes it as the size of the star effect.
        /// </summary>
        public Vector3 EffectSize2D
        {
            get { return Vector3.one; }
        }

        /// <summary>
        /// Looks up the direct child named "Content" on first use and caches it, so the prefab must
        /// contain such a child.
        /// </summary>
        protected GameObject Content
        {
            get
            {
                if (_content == null)
                {
                    _content = transform.FindChild("Content").gameObject;
                }
                return _content;
            }
        }

        /// <summary>
        /// Cached the same way as Content; the Animator must sit on the Content child, not on this
        /// object.
        /// </summary>
        protected Animator SAnimator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = Content.GetComponent<Animator>();
                }
                return _animator;
            }
        }

        public void SetData(BDMapAttributeObj data)
        {
            this.SetAttribute(data.Attribute);
        }

        public void SetAttribute(PlayerAttribute attribute)
        {
            // Renders the attribute by passing UISquare to the shared MapAttributeSetting source
            // on the controller.
            BController.Source.MapAttributeSetting.Set(UISquare, attribute, false);
        }

        /// <summary>
        /// Plays for about 0.8 seconds in total: 0.4 s for the start clip, then the new attribute
        /// is set and the star effect is started without waiting for it, then 0.4 s for the finish
        /// clip, then the Animator is turned off.
        /// </summary>
        public IEnumerator ChangeAttribute(PlayerAttribute attribute)
        {
            // 音效
            Common.Audio.PBAudio.PlayDelay(AudioID.ChangeAttributeBlock);
            
            // 開啟變形
            SAnimator.enabled = true;
            // The Animator is kept off between animations, so it has to be enabled before each
            // Play call.
            SAnimator.Play("Map_AttributeChange_Start");

            // 放大延遲時間
            yield return new WaitForSeconds(0.40f);

            // 設置新屬性
            SetAttribute(attribute);

            // 效果
            CoroutineV2.Single(BController.EffectManager.AddEffect(BattleEffectType.Other, "EffectOther_SquareChangeStar", 0.30f, this.transform.position, EffectSize2D)).Start();

            // 縮小圖示
            SAnimator.Play("Map_AttributeChange_Finish");

            // 放大動畫時間
            yield return new WaitForSeconds(0.40f);

            // 關閉 Animator
            SAnimator.enabled = false;
            // Turning the Animator off leaves whatever scale the clip last wrote, so the scale is
            // reset here, and the change frame is hidden once the change is done.
            Content.transform.localScale = Vector3.one;
            ChangeFrame.SetActive(false);
        }

        public void OnFocusStart()
        {
            // Lifts the square 10 units upward while it has focus; OnFocusStop puts it back at
            // zero.
            UISquare.transform.localPosition = new Vector3(0, 10, 0);
        }

        public void OnFocusStop()
        {
            UISquare.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Up plays Move_Forward and Down plays Move_BackOff; any other direction turns the
        /// Animator off again, so no clip plays.
        /// </summary>
        public override void OnShiftObj(DirectionType direction)
        {
            // 開啟動畫
            SAnimator.enabled = true;
            switch (direction)
            {
                case DirectionType.Up:
                    SAnimator.Play("Move_Forward");
                    break;

                case DirectionType.Down:
                    SAnimator.Play("Move_BackOff");
                    break;

                default:
                    SAnimator.enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Resets the Animator to its ready state before turning it off, then zeroes the square and
        /// shadow offsets left by the shift clips or by focus.
        /// </summary>
        public override void OnShiftObjFinish()
        {
            // 關閉動畫
            SAnimator.Play("Map_Attribute_Ready");
            SAnimator.enabled = false;

            // 重置Square
            UISquare.transform.localPosition = Vector3.zero;
            Shadow.transform.localPosition = Vector3.zero;
        }

        public static BVMapAttributeObj Create(GameObject parent, BDMapAttributeObj data)
        {
            if (data != null)
            {
                // The prefab instance must carry a BVMapAttributeObj component, or obj is null and
                // SetData fails.
                BVMapAttributeObj obj = ((GameObject)parent.ExAddChild(BVController.Instance.ShapeManager.AttributeSquareSource, null, true)).GetComponent<BVMapAttributeObj>();
                obj.SetData(data);
                obj.transform.localPosition = Vector3.zero;
                return obj;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Board cell that acts as an action target; most handlers find the player or attribute view at
    /// the same Index and do nothing when there is none.
    /// </summary>
    public class BVMapBlockObj : BVBaseMapObj, IBVActionObj
    {
        [HeavyDutyInspector.Comment("拼圖放置提示", HeavyDutyInspector.CommentType.Info, 0)]
        public Image UISelectPrompt;

        [HeavyDutyInspector.Comment("可放置圖示", HeavyDutyInspector.CommentType.Info, 0)]
        public Sprite LawfulPromptSource;

        [HeavyDutyInspector.Comment("不可放置圖示", HeavyDutyInspector.CommentType.Info, 0)]
        public Sprite NoLawfulPromptSource;

        /// <summary>
        /// Counts ShowSelectPrompt calls not yet matched by HideSelectPrompt; for example, after
        /// two shows and one hide the count is 1 and the prompt stays enabled.
        /// </summary>
        private int _promptCount;

        public void ShowSelectPrompt(bool isLawful)
        {
            if (isLawful)
            {
                UISelectPrompt.ExSetSprite(LawfulPromptSource);
            }
            else
            {
                UISelectPrompt.ExSetSprite(NoLawfulPromptSource);
            }

            _promptCount++;
        }

        public void HideSelectPrompt()
        {
            _promptCount--;
            
            // The prompt is disabled only once the count reaches zero or below; each call to
            // ShowSelectPrompt still swaps the sprite.
            if (_promptCount <= 0)
            {
                UISelectPrompt.enabled = false;
            }
        }

        /// <summary>
        /// Long-press handler: if the block holds player data it shows an InfoMsg for the block,
        /// and if it holds floor data it shows a FloorInfoMsg for that floor; both can fire, each
        /// with its own sound.
        /// </summary>
        public void OnShowInfo()
        {
            // 取得Block
            BDMapBlock block = BData.Map.GetBlockObj(Index);

            // 是否為空
            if (!block.IsEmpty)
            {
                if (block.GetMapObj<BDMapPlayerObj>() != null)
                {
                    // 玩家資訊
                    // 音效
                    Common.Audio.PBAudio.Play(AudioID.Puzzle_LongPress);

                    // 顯示內容
                    CoroutineV2.StartCoroutine(BController.BattleMsgManager.ShowMsg(BattleMsgType.InfoMsg, block));
                }

                if (block.GetMapObj<BDMapFloorObj>() != null)
                {
                    // 顯示訊息
                    // 音效
                    Common.Audio.PBAudio.Play(AudioID.Puzzle_LongPress);

                    CoroutineV2.StartCoroutine(BController.BattleMsgManager.ShowMsg(BattleMsgType.FloorInfoMsg, block.GetMapObj<BDMapFloorObj>()));
                }
            }
        }

        #region Interface

        public GameObject Obj
        {
            get { return this.gameObject; }
        }

        public BattleTargetType ObjType
        {
            get { return BattleTargetType.MapBlock; }
        }

        public int ObjIndex
        {
            get { return Index; }
        }



        /// <summary>
        /// A map block always reports its centre as the hit point.
        /// </summary>
        public HipPointType GetHipPoint()
        {
            return HipPointType.Center;
        }

        /// <summary>
        /// Runs only when a player view exists at this Index. The attack sound for the player's Sep
        /// plays and the attack animation is started without waiting, then the coroutine waits for
        /// the trail effect, whose kind and colour come from the EffectHurt row for effectId.
        /// Without a player it ends at once.
        /// </summary>
        public IEnumerator Attack(IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute)
        {

            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);
            if (playerObj != null)
            {
                // 執行攻擊音效
                BController.PlayAttackAudio(playerObj.PlayerObj.BDPlayerObj.Sep);

                // 執行攻擊
                CoroutineV2.Single(playerObj.PlayAttack()).Start();

                // 取得配置
                BattleValueTable.EffectHurtTable.Row row = Common.Settings.PBSettingsV3.BattleValue.EffectHurt[effectId];

                // 光球穿越特效
                yield return CoroutineV2.Single(BController.EffectManager.TrailToMonster(row.GetTrailKind(BController.ToBDActionObj(this).GetArray()), row.GetAttribute(attribute), Obj.transform.position,
                    target.Obj.transform.position, HipPointMethod.GetHurtPosition(hipPoint))).Start();
            }
        }

        /// <summary>
        /// Unlike Attack, this waits for the attack animation to finish before it waits for the
        /// blood-return effect, so the two run one after the other.
        /// </summary>
        public IEnumerator Support(IBVActionObj target)
        {
            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);
            if (playerObj != null)
            {
                // 執行攻擊音效
                BController.PlayAttackAudio(playerObj.PlayerObj.BDPlayerObj.Sep);

                // 執行攻擊
                yield return CoroutineV2.Single(playerObj.PlayAttack()).Start();

                // 回血特效
                yield return CoroutineV2.Single(BController.EffectManager.AddEffect(BattleEffectType.Other, "EffectOther_BloodReturn", 0.50f, Obj.transform.position, playerObj.EffectSize2D)).Start();
            }
        }

        /// <summary>
        /// 物件-受到效果
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <param name="effectId"></param>
        /// <param name="isCritical"></param>
        /// <returns></returns>
        public IEnumerator OnHurt(IBVActionObj target, int value, int effectId, HipPointType hipPoint = HipPointType.Center, bool isCritical = false, PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal)
        {
            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);
            
            // 資料更動
            if (playerObj != null)
            {
                // 執行傷害量
                BController.PlayManager.UserObj.AddHp(-1 * value);

                // 執行受傷動畫
                playerObj.PlayHurt();

                // 爆擊傷害
                if (isCritical)
                {
                    // A critical tip receives only the value, while a normal tip also receives
                    // attribute and relation. Either way, the damage is taken from the shared user
                    // HP (value negated) rather than from a per-block value.
                    CoroutineV2.Single(BController.TipManager.Critical(Obj, hipPoint, value)).Start();
                }
                // 普通傷害
                else
                {
                    // Like the critical tip and the hurt effect below, this is started without
                    // waiting, so OnHurt returns as soon as everything is triggered.
                    CoroutineV2.Single(BController.TipManager.Hurt(Obj, hipPoint, value, attribute, relation)).Start();
                }

                // 取得效果配置
                BattleValueTable.EffectHurtTable.Row row = Common.Settings.PBSettingsV3.BattleValue.EffectHurt[effectId];

                // 執行受傷效果
                CoroutineV2.Single(BController.EffectManager.Hurt(row.GetKind(), row.GetAttribute(attribute), Obj.transform.position)).Start();
            }

            // Completes at once, whether or not a player view existed.
            yield break;
        }

        /// <summary>
        /// 物件-受到回復
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public IEnumerator OnRestore(IBVActionObj target, int value)
        {
            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);

            // 資料更動
            if (playerObj != null)
            {
                // 音效
                Common.Audio.PBAudio.PlayDelay(AudioID.Restore);

                // 執行回復量
                BController.PlayManager.UserObj.AddHp(value);

                // 執行效果
                CoroutineV2.Single(BController.TipManager.Restore(Obj, HipPointType.Center, value)).Start();
            }

            // Restores HP on the shared user object and shows the tip only when a player view is
            // at this Index; nothing is awaited.
            yield break;
        }

        /// <summary>
        /// The miss tip shows even when no player view is at this Index.
        /// </summary>
        public IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center)
        {
            // 執行效果
            CoroutineV2.Single(BController.TipManager.Miss(Obj, hipPoint)).Start();

            yield break;
        }

        public IEnumerator OnStrikeBack(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// Contains no yield, so the player lookup and hero check run when the method is called,
        /// not when the result is iterated. For a hero it queues the light-ball effect and then the
        /// gas prompt for the team at the hero's OrderId, and runs them in order through
        /// CoroutineV2.Serial. Any other case returns a serial run of an empty list.
        /// </summary>
        public IEnumerator OnAddGas(IBVActionObj target, int value)
        {
            // 方法集合
            List<IEnumerator> enumerators = new List<IEnumerator>();

            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);

            // 檢查是勇者
            if (playerObj != null && playerObj.PlayerObj.BDPlayerObj.ExIsFrom(typeof(BDHeroObj)))
            {
                // 轉換
                BDHeroObj hero = (BDHeroObj)playerObj.PlayerObj.BDPlayerObj;

                // 執行小球特效
                enumerators.Add(playerObj.ShowLightBall());

                // 氣值提示
                enumerators.Add(BController.PlayManager.PlayerTeams[hero.BDHero.OrderId].PlayAddGas(value));
            }

            // 回傳
            return CoroutineV2.Serial(enumerators);
        }

        /// <summary>
        /// Cooldown changes have no visual on a map block, so this completes at once.
        /// </summary>
        public IEnumerator OnAddCD(IBVActionObj target, int value)
        {
            yield break;
        }

        /// <summary>
        /// Evaluated at call time like OnAddGas; it wraps the attribute square's ChangeAttribute
        /// when one exists at this Index, and otherwise wraps an empty list.
        /// </summary>
        public IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute)
        {
            // 方法集合
            List<IEnumerator> enumerators = new List<IEnumerator>();

            // 取得屬性物件
            BVMapAttributeObj obj = BController.MapManager.AttributePanel.GetMapObj(Index);

            // 檢查物件存在
            if (obj != null)
            {
                // 更換屬性
                enumerators.Add(obj.ChangeAttribute(attribute));
            }

            // 回傳
            return CoroutineV2.Serial(enumerators);
        }

        /// <summary>
        /// Evaluated at call time; it queues the buffer animation on the player view at this Index,
        /// or nothing if no player view is there.
        /// </summary>
        public IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer)
        {
            // 方法集合
            List<IEnumerator> enumerators = new List<IEnumerator>();

            // 取得玩家物件
            BVMapPlayerObj playerObj = BController.MapManager.PlayerPanel.GetMapObj(Index);

            // 檢查物件存在
            if (playerObj != null)
            {
                // 新增BUFF
                enumerators.Add(playerObj.PlayAddBuffer(buffer));
            }

            // 回傳
            return CoroutineV2.Serial(enumerators);
        }

        /// <summary>
        /// 新增地板
        /// </summary>
        /// <param name="target"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj)
        {
            // Forwards to MapManager with this block's Index; the target argument is not used.
            return BController.MapManager.AddFloor(Index, obj);
        }

        public IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj)
        {
            yield break;
        }

        public IEnumerator OnReset(IBVActionObj target)
        {
            yield break;
        }

        #endregion
    }

    /// <summary>
    /// View for a floor tile whose texture is loaded from a bundle; it animates on board shifts and
    /// on first appearance.
    /// </summary>
    public class BVMapFloorObj : BVBaseMapObj
    {
        [HeavyDutyInspector.Comment("地板圖片", HeavyDutyInspector.CommentType.Info, 0)]
        public RawImage UIFloor;

        private GameObject _content;

        private Animator _animator;

        protected GameObject Content
        {
            get
            {
                if (_content == null)
                {
                    _content = transform.FindChild("Content").gameObject;
                }
                return _content;
            }
        }

        protected Animator FAnimator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = Content.GetComponent<Animator>();
                }
                return _animator;
            }
        }

        /// <summary>
        /// Data from the most recent SetData call; the texture is loaded from its Url and Ver.
        /// </summary>
        public BDMapFloorObj FloorObj { get; private set; }

        public void SetData(BDMapFloorObj obj)
        {
            this.FloorObj = obj;
            // Loads the texture with the WeakSave storage type.
            UIFloor.ExSetTextureFromBundle(FloorObj.Url, FloorObj.Ver, StorageType.WeakSave);
        }

        /// <summary>
        /// Up plays Map_Floor and Down plays Map_Floor_BackOff; any other direction turns the
        /// Animator straight off.
        /// </summary>
        public override void OnShiftObj(DirectionType direction)
        {
            // 開啟動畫
            FAnimator.enabled = true;
            switch (direction)
            {
                case DirectionType.Up:
                    FAnimator.Play("Map_Floor");
                    break;

                case DirectionType.Down:
                    FAnimator.Play("Map_Floor_BackOff");
                    break;

                default:
                    FAnimator.enabled = false;
                    break;
            }
        }

        public override void OnShiftObjFinish()
        {
            // 關閉動畫
            FAnimator.enabled = false;
            // 重置地板
            UIFloor.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The object is activated first because Unity cannot start a coroutine on an inactive
        /// GameObject; the caller then waits until the show-up clip is finished.
        /// </summary>
        public override IEnumerator AddAnim()
        {
            gameObject.SetActive(true);
            
            yield return StartCoroutine(_addAnim());
        }

        private IEnumerator _addAnim()
        {
            // 開啟動畫
            FAnimator.enabled = true;
            FAnimator.Play("Map_Floor_ShowUp");

            // A fixed one-second wait stands in for the clip's length before the Animator is
            // turned off.
            yield return new WaitForSeconds(1f);
            FAnimator.enabled = false;
        }

        public static BVMapFloorObj Create(GameObject parent, BDMapFloorObj data)
        {
            if (data != null)
            {
                // The FloorSource prefab must carry a BVMapFloorObj component.
                BVMapFloorObj obj = ((GameObject)parent.ExAddChild(BVController.Instance.ShapeManager.FloorSource, null, true)).GetComponent<BVMapFloorObj>();
                obj.SetData(data);
                obj.transform.localPosition = Vector3.zero;
                return obj;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Info badge over a player that shows the Ch area and the Sep icon; it hides itself during
    /// board shifts.
    /// </summary>
    public class BVMapPlayerInfoObj : BVBaseMapObj
    {
        #region IO參數

        [HeavyDutyInspector.Comment("Ch區", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject ChBlock;

        [HeavyDutyInspector.Comment("Ch技Icon", HeavyDutyInspector.CommentType.Info, 0)]
        public Image UIChIcon;

        [HeavyDutyInspector.Comment("Ch技發動狀態", HeavyDutyInspector.CommentType.Info, 0)]
        public Text UIChText;

        [HeavyDutyInspector.Comment("Sep區", HeavyDutyInspector.CommentType.Info, 0)]
        public GameObject SepBlock;

        [HeavyDutyInspector.Comment("職業Icon", HeavyDutyInspector.CommentType.Info, 0)]
        public Image UISepIcon;

        #endregion

        #region 參數

        /// <summary>
        /// 玩家物件
        /// </summary>
        public BDMapPlayerObj PlayerObj { get; private set; }

        #endregion

        #region Method

        /// <summary>
        /// 設置資料
        /// </summary>
        /// <param name="playerObj"></param>
        public virtual void SetData(BDMapPlayerObj playerObj)
        {
            // HERO shows both the Ch and Sep areas, ARMY shows only Sep, and any other kind hides
            // both; the panel then goes to its ready state.
            this.PlayerObj = playerObj;

            // 職業Icon
            BController.Source.SepIconSetting.Set(UISepIcon, PlayerObj.BDPlayerObj.BDModel.Sep);

            // 根據角色種類開關部隊
            switch (PlayerObj.BDPlayerObj.Kind)
            {
                case PlayerKind.HERO:
                    ChBlock.SetActive(true);
                    SepBlock.SetActive(true);
                    break;

                case PlayerKind.ARMY:
                    ChBlock.SetActive(false);
                    SepBlock.SetActive(true);
                    break;

                default:
                    ChBlock.SetActive(false);
                    SepBlock.SetActive(false);
                    break;
            }

            // 設置預設狀態
            SetReadyState();
        }

        /// <summary>
        /// Hides the badge and stops any coroutines this object owns, including a pending
        /// DelayActive from an earlier shift, so that one cannot reactivate it in the middle of the
        /// move.
        /// </summary>
        public override void OnShiftObj(DirectionType direction)
        {
            gameObject.SetActive(false);
            CoroutineV2.StopCoroutinesBy(this, true);
        }

        public override void OnShiftObjFinish()
        {
            // The coroutine is bound to this object, so OnShiftObj and OnDestroy can cancel it;
            // the badge appears 0.1 s after the shift ends.
            CoroutineV2.Single(DelayActive()).Start(this);
        }

        void OnDestroy()
        {
            // Stops the coroutines owned by this object so none outlive the destroyed object.
            CoroutineV2.StopCoroutinesBy(this, true);
        }
        
        private IEnumerator DelayActive()
        {
            yield return new WaitForSeconds(0.1f);
            gameObject.SetActive(true);
        }



        /// <summary>
        /// 設置職業Icon狀態
        /// </summary>
        public void SetSepIconState(bool isActive)
        {
            // Changes colour only while SepBlock is active, that is, for heroes and armies. Guard
            // uses green = 255 − 51 × (6 − row) and Archer uses green = 51 × (6 − row), where row
            // comes from IndexToRow(Index). At row 6 a Guard is (255,255,0) and an Archer is
            // (255,0,0); at row 2 a Guard is (255,51,0) and an Archer is (255,204,0).
            if (SepBlock.activeSelf)
            {
                if (isActive)
                {
                    switch (PlayerObj.BDPlayerObj.BDModel.Sep)
                    {
                        case PlayerSep1.Guard:
                            UISepIcon.color = ColorEx.GetColorFromRGB(255, 255 - 51 * (6 - MapMethod.IndexToRow(Index)), 0);
                            break;

                        case PlayerSep1.Archer:
                            UISepIcon.color = ColorEx.GetColorFromRGB(255, 51 * (6 - MapMethod.IndexToRow(Index)), 0);
                            break;

                        default:
                            UISepIcon.color = Color.red;
                            break;
                    }
                }
                else
                {
                    UISepIcon.color = Color.white;
                }
            }
        }

        /// <summary>
        /// 設置勇者角色備戰狀態
        /// </summary>
        public void SetChState(int diffGrid)
        {
            // Zero or a positive value shows the icon; a negative value hides the icon and shows
            // the number instead, so -2 shows "-2". The parent of the text is what gets toggled.
            if (diffGrid >= 0)
            {
                UIChIcon.gameObject.SetActive(true);
                UIChText.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                UIChIcon.gameObject.SetActive(false);
                UIChText.transform.parent.gameObject.SetActive(true);
                UIChText.text = diffGrid.ToString();
            }
        }

        /// <summary>
        /// Shows the Ch icon, hides the count, and returns the Sep icon to white when SepBlock is
        /// active.
        /// </summary>
        public void SetReadyState()
        {
            UIChIcon.gameObject.SetActive(true);
            UIChText.transform.parent.gameObject.SetActive(false);

            SetSepIconState(false);
        }

        /// <summary>
        /// Empty hooks that subclasses can override.
        /// </summary>
        public virtual void SetPredictState() { }

        public virtual void SetNormalState() { }

        public static BVMapPlayerInfoObj Create(GameObject parent, BDMapPlayerObj data)
        {
            if (data != null)
            {
                // The PlayerInfoSource prefab must carry a BVMapPlayerInfoObj component.
                BVMapPlayerInfoObj obj = ((GameObject)parent.ExAddChild(BVController.Instance.ShapeManager.PlayerInfoSource, null, true)).GetComponent<BVMapPlayerInfoObj>();
                obj.SetData(data);
                obj.transform.localPosition = Vector3.zero;
                return obj;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
