/*
 * Abstract base for battle buffers that builds the right subclass from a table row and manages its
 * lifetime through battle events. Create reads the row's Buffer type number, caches the matching
 * subclass constructor in a shared static map on first use, and invokes it with id, owner and
 * lifetime. OnAwake then runs the InitialMember hook and subscribes to a battle event chosen by
 * LifeTime. OnDestroy unsubscribes both handlers. Expiry is handed to Self.OnRemoveBuffer, and
 * table data is looked up afresh on each Row access.
 */
using Common.Settings;
using Common.Settings.TablesV3;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Battle.Data
{
	abstract public class BDBaseBuffer
	{
		/// <summary>
		/// Keyed by the table's buffer type number, shared by every subclass, filled only by
		/// AddBufferMap and never cleared.
		/// </summary>
		static protected Dictionary<int, ConstructorInfo> _bufferMap = new Dictionary<int, ConstructorInfo>();
		public BDBaseBuffer(int bufferId, IBDActionObj self, int lifeTime)
		{
			BufferId = bufferId;
			Self = self;
			LifeTime = lifeTime;
		}
		protected BattleDataV2 BData { get { return BattleDataV2.Instance; } }
		/// <summary> 種類 </summary>
		public virtual BufferType Type { get { throw new NotSupportedException("Buffer種類必須 override"); } }
		/// <summary> 特效圖片ID </summary>
		public int IconId { get { return Row.IconId; } }
		/// <summary> buffer好壞 </summary>
		public virtual BufferKind BufKind { get { throw new NotSupportedException("Buffer類型(好/壞)必須 override"); } }
		/// <summary> 播放動畫用 </summary>
		public virtual EffectBufferKind EffectKind
		{
			get
			{
				// Any BufKind other than Good or Bad falls through to Good.
				switch (BufKind)
				{
					case BufferKind.Good:
						return EffectBufferKind.Good;
					case BufferKind.Bad:
						return EffectBufferKind.Bad;
				}
				return EffectBufferKind.Good;
			}
		}
		/// <summary> 設定檔內容 </summary>
		protected SkillTable.BufferTable.Row Row { get { return PBSettingsV3.Skill.Buffer[BufferId]; } }
		public int BufferId { get; private set; }
		/// <summary> 效果附加者 </summary>
		public IBDActionObj Self { get; private set; }
		/// <summary> 生命期 (-1=戰鬥完結束、0=這次攻撃結束、1+=經過回合) </summary>
		public int LifeTime { get; private set; }
		public void OnAwake()
		{
			// InitialMember runs before subscribing, so subclasses can read Row and BData here.
			InitialMember();
			switch (LifeTime)
			{
				// A lifetime of -1 waits for the RemoveFollowBuffer event and is removed on its
				// first firing.
				case -1:
					BData.BattleEvent.AddCallback(BattleEventType.RemoveFollowBuffer, OnRemoveFollowBuffer);
					break;
				// A lifetime of 0 subscribes to nothing, so no event of this class removes it.
				case 0: break;
				default:
					// The counter drops by one per BufferUpdateLifeTime event, so doubling means a
					// lifetime of 3 becomes 6 and ends on the sixth event.
					LifeTime *= 2;
					BData.BattleEvent.AddCallback(BattleEventType.BufferUpdateLifeTime, OnBufferUpdateLifeTime);
					break;
			}
		}
		public void OnDestroy()
		{
			// Both handlers are removed whichever one OnAwake added.
			BData.BattleEvent.RemoveCallback(BattleEventType.BufferUpdateLifeTime, OnBufferUpdateLifeTime);
			BData.BattleEvent.RemoveCallback(BattleEventType.RemoveFollowBuffer, OnRemoveFollowBuffer);
		}
		public void OnBufferUpdateLifeTime(object[] param)
		{
			LifeTime--;
			// With LifeTime 1, doubled to 2, the first event leaves 1 and the second reaches 0 and
			// removes the buffer.
			if (LifeTime <= 0)
			{
				Self.OnRemoveBuffer(this);
			}
		}
		public void OnRemoveFollowBuffer(object[] param)
		{
			Self.OnRemoveBuffer(this);
		}
		virtual protected void InitialMember() { }
		/// <summary> 滿足発動条件 </summary>
		public bool IsEnough(BDConditionParam param = null)
		{
			// The condition is checked against the owner with the battle's shared Random, and a
			// null param is passed through as is.
			return BDCondition.Instance(BData.Random).IsEnough(Row.ConditionId, Self, param);
		}
		/// <summary> 条件ID </summary>
		public int ConditionID { get { return Row.ConditionId; } }
		/// <summary> buffer名称 </summary>
		virtual public string Name { get { return "無"; } }
		/// <summary> 說明 </summary>
		virtual public string Describe { get { return Row.Name; } }
		public void LogAction()
		{
			DebugEx.Log(string.Format("[{0} {1}] <color=#3366FF>發動Buffer : {2} </color>", Self.ObjType, Self.ObjIndex, Describe));
		}
		#region 建構
		public static BDBaseBuffer Create(int bufferId, IBDActionObj self, int lifeTime)
		{
			var type = PBSettingsV3.Skill.Buffer[bufferId].Buffer;
			// The first Create for a type number registers its constructor, and later calls reuse
			// the cached one.
			if (!_bufferMap.ContainsKey(type)) AddBufferMap(type);
			// Reflection's Invoke wraps any exception thrown by the subclass constructor in a
			// TargetInvocationException.
			return (BDBaseBuffer)_bufferMap[type].Invoke(new object[] { bufferId, self, lifeTime });
		}
		// 映射到實際的類別
		protected static void AddBufferMap(int bufferType)
		{
			// 檢查有無重覆
			if (_bufferMap.ContainsKey(bufferType))
			{
				// Create checks the map first, so this fires only on a direct second call.
				throw new System.InvalidOperationException("已經註冊過[" + bufferType + "]類型的Buffer");
			}
			System.Type t = null;
			switch (bufferType)
			{
                case 1: t = typeof(BDBuffer_1); break;
                case 2: t = typeof(BDBuffer_Daze); break;
                case 3: t = typeof(BDBuffer_3); break;
                case 4: t = typeof(BDBuffer_Poison); break;
                case 5: t = typeof(BDBuffer_UpShapeAttribute); break;
                case 101: t = typeof(BDBuffer_101); break;
                case 102: t = typeof(BDBuffer_102); break;
                case 103: t = typeof(BDBuffer_103); break;
                case 104: t = typeof(BDBuffer_104); break;
                case 105: t = typeof(BDBuffer_105); break;
                case 106: t = typeof(BDBuffer_106); break;
                case 107: t = typeof(BDBuffer_107); break;
                case 108: t = typeof(BDBuffer_108); break;
                case 109: t = typeof(BDBuffer_109); break;
                case 110: t = typeof(BDBuffer_110); break;
                case 111: t = typeof(BDBuffer_111); break;
                case 112: t = typeof(BDBuffer_112); break;
                case 113: t = typeof(BDBuffer_113); break;
                case 114: t = typeof(BDBuffer_114); break;
                case 115: t = typeof(BDBuffer_115); break;
                case 116: t = typeof(BDBuffer_116); break;
                case 117: t = typeof(BDBuffer_117); break;
			}
			if (t != null)
			{
				ConstructorInfo c = null;
				// Abstract types and non-classes are rejected before the constructor lookup.
				if (!t.IsClass || t.IsAbstract)
				{
					throw new System.InvalidOperationException("註冊[" + bufferType + "]的Buffer必須是class定義的類別");
				}
				if (!typeof(BDBaseBuffer).IsAssignableFrom(t))
				{
					throw new System.InvalidOperationException("註冊[" + bufferType + "]的Buffer必須繼承[BaseBuffer]");
				}
				// GetConstructor with a type array finds only a public instance constructor with
				// exactly these parameter types, matching the arguments Create passes.
				c = t.GetConstructor(new System.Type[] { typeof(int), typeof(IBDActionObj), typeof(int) });
				if (c == null)
				{
					throw new System.InvalidOperationException("註冊[" + bufferType + "]的Buffer必須有建構式");
				}
				_bufferMap.Add(bufferType, c);
			}
			else
			{
				// Type numbers missing from the switch throw here, so a table row with an unknown
				// Buffer value fails at Create.
				throw new System.InvalidOperationException("沒有對應[" + bufferType + "]類型Buffer");
			}
		}
		#endregion
	}
}
