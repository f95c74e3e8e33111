/*
 * Builds battle monsters from table data in two ways. BDPVEMonster reads a monster row whose Kind
 * decides whether KindRefId indexes the hero card table or the army table. That referenced row
 * supplies base HP, attack, defence, name, sep and attribute, while the skills, boss flag and
 * active mode stay on the monster row. BDPVPMonster takes a stored player record and derives its
 * stats from the card row using the record's level, born, break and enhance values. It then picks
 * an active mode from its order and applies outside buffs, and SetCitadelUpRate can afterwards
 * raise its stats further.
 */
using System;
using UniLinq;
using UnityEngine;

namespace Battle.Data
{
	/// <summary>
	/// Battle用的PVE怪物資料類別
	/// </summary>
	public class BDPVEMonster : BDMonster
	{
		#region var
		/// <summary>
		/// Name, sep and attribute are copied once in the constructor from the referenced card or
		/// army row.
		/// </summary>
		string _name;

		PlayerKind _kind;

		PlayerSep1 _sep;

		PlayerAttribute _attribute;
		#endregion

		/// <summary>
		/// Battle用的PVE怪物資料類別建構式
		/// </summary>
		/// <param name="order">順位</param>
		/// <param name="id">怪物表格ID</param>
		/// <param name="location">戰場位置</param>
		/// <param name="size">Size</param>
		/// <param name="preparationTime">在場時間</param>
		/// <param name="born">怪物生成後與此相關的參照資料表ID(武將(卡片)表格ID，軍隊(部隊)表格ID，建築表格ID)</param>
		/// <param name="level">怪物生成後與此相關的參照資料表的等級</param>
		/// <param name="breakNum">突破數(只有武將型態才有效)</param>
		/// <param name="hpRate">HP初始比例 (先以血量上限計算出真正的HP之後扣除)</param>
		/// <param name="treasureType">寶箱顯示模式</param>
		public BDPVEMonster(int order, int id, int location, int size, int preparationTime, int born, int level, int breakNum, int hpRate,
							TreasureType treasureType)
		: base(order, id, location, size, preparationTime, treasureType)
		{
			// Kind must be read first, because it chooses which table KindRefId indexes below.
			_kind = (PlayerKind)_tableRow.Kind;

			switch(_kind)
			{
			case PlayerKind.HERO:
			{
				Common.Settings.TablesV3.CardTable.Row refdata = Common.Settings.PBSettingsV3.Card[KindRefId];

				// Only HP is scaled by hpRate; attack and defence keep the full base value.
				_dicAbility[PlayerAbility.Hp] = _tableRow.GetBasicHpWithoutBuff(level, born, breakNum, refdata.Hp, refdata.HpUpRatio).ExMultipliedByPercent(hpRate);

				_dicAbility[PlayerAbility.Atk] = _tableRow.GetBasicAtkWithoutBuff(level, born, breakNum, refdata.Atk, refdata.AtkUpRatio);
				_dicAbility[PlayerAbility.Def] = _tableRow.GetBasicDefWithoutBuff(level, born, breakNum, refdata.Def, refdata.DefUpRatio);

				_name = refdata.Name;

				_sep = (PlayerSep1)refdata.SepId;

				_attribute = refdata.MainAttribute;

			}
			break;

			case PlayerKind.ARMY:
			{
				Common.Settings.TablesV3.CardTable.ArmyTable.Row refdata = Common.Settings.PBSettingsV3.Card.Army[KindRefId];

				_dicAbility[PlayerAbility.Hp] = _tableRow.GetBasicHpWithoutBuff(level, born, breakNum, refdata.Hp, refdata.HpUpRatio).ExMultipliedByPercent(hpRate);
				_dicAbility[PlayerAbility.Atk] = _tableRow.GetBasicAtkWithoutBuff(level, born, breakNum, refdata.Atk, refdata.AtkUpRatio);
				_dicAbility[PlayerAbility.Def] = _tableRow.GetBasicDefWithoutBuff(level, born, breakNum, refdata.Def, refdata.DefUpRatio);

				_name = refdata.Name;

				_sep = (PlayerSep1)refdata.SepId;

				_attribute = refdata.MainAttribute;

			}
			break;

			// Any kind other than HERO or ARMY throws, so no monster is built without referenced
			// stats.
			default: throw new NotSupportedException("未定義的怪物参照種類 : " + _kind);
			}
			
			ActiveModeId = _tableRow.ActiveMode;
			
		}



		#region table shortcut
		/// <summary>
		/// Looked up by TableId on every access rather than cached.
		/// </summary>
		Common.Settings.TablesV3.BattleTable.MonsterTable.Row _tableRow
		{
			get{ return Common.Settings.PBSettingsV3.Battle.Monster[TableId]; }
		}
		#endregion
		#region implement　IBDPlayerObj
		
		public override string Name
		{
			get{ return _name; }
		}
		public override PlayerKind Kind
		{
			get{ return _kind; }
		}
		public override PlayerSep1 Sep
		{
			get{ return _sep; }
		}
		public override PlayerAttribute Attribute
		{
			get{ return _attribute; }
		}
		/// <summary>
		/// Index into the card table or the army table, chosen by _kind.
		/// </summary>
		public override int KindRefId
		{
			get{ return _tableRow.KindRefId; }
		}
		#endregion

		#region implement IBDPlayerParentObj

		public override bool IsBoss
		{
			get{ return _tableRow.IsBoss; }
		}
		public override int DefNormalAttackId
		{
			get{ return _tableRow.DefNormalAttackId; }
		}
		public override int MaxDefAbilityNum
		{
			get{ return _tableRow.MaxDefAbility; }
		}
		public override int GetDefAbilityId(int index)
		{
			return _tableRow.DefAbilityId(index);
		}
		public override int MaxOpenSkillNum
		{
			get{ return _tableRow.MaxOpenSkill; }
		}
		public override int GetOpenSkillId(int index)
		{
			return _tableRow.OpenSkillId(index);
		}
		public override int MaxDefSkillNum
		{
			get{ return _tableRow.MaxDefSkill; }
		}
		public override int GetDefSkillId(int index)
		{
			return _tableRow.DefSkillId(index);
		}
		#endregion
	}





	/// <summary>
	/// Battle用的PVP怪物資料類別
	/// </summary>
	public class BDPVPMonster : BDMonster
	{
		/// <summary>
		/// Battle用的PVP怪物資料類別建構式
		/// </summary>
		/// <param name="order">順位</param>
		/// <param name="location">戰場位置</param>
		/// <param name="db">格納するDB情報</param>
		/// <param name="buf">格納するバフ情報</param>
		/// <param name="treasureType">寶箱顯示模式</param>
		public BDPVPMonster(int order, int location, int size, int preparationTime, PlayerDBData db, Json buf, TreasureType treasureType)
		: base(order, db.Id, location, size, preparationTime, treasureType)
		{
			// Assigned before the stat lines because they read level, born, break and enhance
			// values from it.
			DBData = db;

			_dicAbility[PlayerAbility.Hp] = _tableRow.GetBasicHpWithoutBuff(DBData.Level, DBData.Born, DBData.Break, DBData.EnhanceHp);
			_dicAbility[PlayerAbility.Atk] = _tableRow.GetBasicAtkWithoutBuff(DBData.Level, DBData.Born, DBData.Break, DBData.EnhanceAtk);
			_dicAbility[PlayerAbility.Def] = _tableRow.GetBasicDefWithoutBuff(DBData.Level, DBData.Born, DBData.Break, DBData.EnhanceDef);

			// Orders 0, 1 and 2 select the left, center and right active mode; any other order
			// leaves ActiveModeId unchanged.
			switch(order)
			{
			case 0:
				ActiveModeId = _tableRow.ActiveModeLeft;
				break;
			case 1:
				ActiveModeId = _tableRow.ActiveModeCenter;
				break;
			case 2:
				ActiveModeId = _tableRow.ActiveModeRight;
				break;
			}
			

			//外部バフを反映
			CheckOutsideBuff(buf);
		}
		#region Property

		/// <summary>
		/// 格納しているDB情報
		/// </summary>
		public PlayerDBData DBData{ get; private set; }

		#endregion

		#region table shortcut

		/// <summary>
		/// プレイヤーデータから割り出した表データの武将テーブル行データ
		/// </summary>
		Common.Settings.TablesV3.CardTable.Row _tableRow
		{
			get{ return Common.Settings.PBSettingsV3.Card[TableId]; }
		}

		#endregion

		#region implement　IBDPlayerObj



		
		public override string Name
		{
			get{ return _tableRow.Name; }
		}
		public override PlayerKind Kind
		{
			// Always HERO, since stats come from the card row.
			get{ return PlayerKind.HERO; }
		}

		public override PlayerSep1 Sep
		{
			get{ return (PlayerSep1)_tableRow.SepId; }
		}
		public override PlayerAttribute Attribute
		{
			get{ return _tableRow.MainAttribute; }
		}
		public override int KindRefId
		{
			// The card table ID doubles as the reference ID.
			get{ return TableId; }
		}
		#endregion

		#region implement IBDPlayerParentObj
		public override bool IsBoss
		{
			// A PVP monster is never a boss.
			get{ return false; }
		}

		public override int DefNormalAttackId
		{
			get{ return _tableRow.DefNormalAttackId; }
		}
		public override int MaxDefAbilityNum
		{
			get{ return _tableRow.MaxDefA; }
		}
		public override int GetDefAbilityId(int index)
		{
			return _tableRow.DefAId(index);
		}
		public override int MaxOpenSkillNum
		{
			// No open skills: the count is 0 and every index returns 0.
			get{ return 0; }
		}
		public override int GetOpenSkillId(int index)
		{
			return 0;
		}
		public override int MaxDefSkillNum
		{
			get{ return _tableRow.MaxDefS; }
		}
		public override int GetDefSkillId(int index)
		{
			return _tableRow.DefSId(index);
		}
		#endregion
		#region 特殊メソッド

		/// <summary>
		/// 核心のパーセンテージを掛けてHP・攻撃・防御を上昇させる
		/// </summary>
		public void SetCitadelUpRate(int step, int sameAttribute)
		{
			// The percent is the Fixed entry offset by step, plus the 4104 entry's value only when
			// OrderId is 1.
			float percent = Common.Settings.PBSettingsV3.Fixed[4101 + step].Value +
							((OrderId == 1) ? Common.Settings.PBSettingsV3.Fixed[4104].Value : 0f);

			// Only HP adds the 4105 entry's value for each count of sameAttribute above 1. Each
			// stat then gains the rounded-up share of its current value, e.g. HP 1000 with percent
			// 10 and sameAttribute 1 gains 100, reaching 1100. Because the gain is added to the
			// current values, calling this twice compounds.
			_dicAbility[PlayerAbility.Hp] += (_dicAbility[PlayerAbility.Hp] * (percent + (sameAttribute - 1) * Common.Settings.PBSettingsV3.Fixed[4105].Value) / 100f).ExCeiling();
			_dicAbility[PlayerAbility.Atk] += (_dicAbility[PlayerAbility.Atk] * percent / 100f).ExCeiling();
			_dicAbility[PlayerAbility.Def] += (_dicAbility[PlayerAbility.Def] * percent / 100f).ExCeiling();
		}
		#endregion
	}
}
