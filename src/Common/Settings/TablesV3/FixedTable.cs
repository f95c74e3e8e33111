/*
 * Holds float constants keyed by row id and derives card growth values from them; each simple
 * getter reads the row at a fixed base id plus a born or star offset. TotalUgradePoints builds on
 * GetUpgradePoint and GetMaxBornLevel, and the V1 hp, atk and def formulas combine that total with
 * a break-up rate. GetBreakUpRateV1 instead sums ability entries from a card's BreakData in
 * PBSettingsV3.Card.
 */
using Engine.TableV3;
using System;
using System.Collections.Generic;
using UniLinq;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
	public class FixedTable : TableBase<FixedTable.Row>
	{

		#region Row
		
		public class Row : TableRowBase
		{

			[JsonName(0)]
			public override int Id { get; set; }

			[JsonName(1)]
			public float Value { get; set; }

		}
		
		#endregion


		public int GetMaxBornLevel(int born)
		{
			// born is an offset from the base row, so born 2 reads row 50; the cast drops any
			// fractional part.
			return (int)this[48 + born].Value;
		}

		/// <summary>
		/// 獲取強化一次可以使用的領導力
		/// </summary>
		public float GetUpgradePoint(int born, int level)
		{
			// For example, a row value of 1.5 at level 4 gives 6.
			return this[10 + born].Value * level;
		}

		/// <summary>
		/// 消耗率
		/// </summary>
		public double GetGrantRatio(int born)
		{
			// The float product is widened to double, so a row value of 5 gives about 0.05 with
			// float precision.
			return this[19 + born].Value * 0.01f;
		}

		public int GetEvolutionCost(int born)
		{
			return (int)this[79 + born].Value;
		}

		public int GetEvolutionOpenLv(int born)
		{
			return (int)this[70 + born].Value;
		}

		public int GetEvolutionMaxBornLv(int star)
		{
			return (int)this[100 + star].Value;
		}
		public int GetChLevelFromBorn(int born)
		{
			// The thresholds are checked from row 92 down to row 90; a born below row 90's value
			// still gets 1, the same as the lowest band.
			if (born >= (int)this[92].Value)
			{
				return 3;
			}
			else if (born >= (int)this[91].Value)
			{
				return 2;
			}
			else if (born >= (int)this[90].Value)
			{
				return 1;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// 升階修正率 (V1 : (0.01->1% , 0.11->11%)
		/// </summary>
		/// <param name="type">1.hp, 2.atk, 3.def, 4.total, 5.skillup</param>
		public double GetBreakUpRateV1(int cardID, int nBreak, BreakAbility type, bool plusTotaltoBasic = true)
		{
			//check params
			if (nBreak == 0)
			{
				// No break steps means no bonus, so the card lookup is skipped.
				return 0;
			}
			if (!PBSettingsV3.Card.ContainsRow(cardID))
			{
				DebugEx.LogError("ERROR!!  卡片表查無此角色ID:", cardID);
				return 0;
			}
			// Each BreakData entry is read as [abilityType, amount], and only the first nBreak
			// entries are summed, so nBreak must not exceed the number of entries.
			float value = 0f;
			//set data
			Json data = PBSettingsV3.Card[cardID].BreakData;
			if (data == null || data.Count == 0)
			{
				return value;
			}
			//add data
			for (int i = 0; i < nBreak; i++)
			{
				Json ability = data[i];
				if (ability[0].IntValue == (int)type)
				{
					value += ability[1].IntValue;
				}
				// With plusTotaltoBasic set, Total entries also count toward any type at or below
				// Def in enum order.
				if (plusTotaltoBasic && type <= BreakAbility.Def && ability[0].IntValue == (int)BreakAbility.Total)
				{
					value += ability[1].IntValue;
				}
			}
			// Turns the summed points into a fraction and rounds it up to two decimals by taking
			// the ceiling of the value times 100; a sum of 15 gives 0.15.
			value = value * 0.01f;

			double roundingV = value * 100f;
			double tempV = System.Math.Ceiling(roundingV);
			tempV = tempV / 100;

			return tempV;
		}

		/// <summary>
		/// 升階修正參數 (V1)
		/// </summary>
		public List<float> GetWholeBreakUpDataBybreak(int cardID, int nBreak, bool plusTotaltoBasic)
		{
			List<float> valueList = new List<float>();
			// Uses types 1 to 5 in order, so list index 0 holds type 1 and index 4 holds type 5.
			for (int i = 1; i <= 5; i++)
			{
				float value = (float)GetBreakUpRateV1(cardID, nBreak, (BreakAbility)i, plusTotaltoBasic);
				valueList.Add(value);

			}
			return valueList;
		}

		/// <summary>
		/// Every earlier born adds its points at that born's maximum level, and only the last born
		/// uses the given level; bornCount 2 gives GetUpgradePoint(1, GetMaxBornLevel(1)) +
		/// GetUpgradePoint(2, level), and bornCount 0 gives 0.
		/// </summary>
		public float TotalUgradePoints(int bornCount, int level)
		{
			float totalPoints = 0;
			for (int i = 1; i <= bornCount; i++)
			{
				if (i == bornCount)
				{
					totalPoints += GetUpgradePoint(i, level);
				}
				else
				{
					totalPoints += GetUpgradePoint(i, GetMaxBornLevel(i));
				}
			}
			return totalPoints;
		}
		/// <summary>
		/// 基礎體力公式 V1
		/// </summary>
		public int GetBasicHpV1(int level, int born, int hp, float hpUpRate, int enhanceHp, float BreakUpRate)
		{
			// Result is ExRound((enhanceHp + totalPoints * hpUpRate + hp) * (1 + BreakUpRate));
			// with hp 100, enhanceHp 10, 20 points, rate 0.5 and break 0.1, this is (10 + 10 +
			// 100) * 1.1 = 132.
			float upgradeEffect = 1 + BreakUpRate;
			float upgradeValueEffect = (enhanceHp + TotalUgradePoints(born, level) * hpUpRate) + hp;
			int B = FloatExtension.ExRound(upgradeEffect * upgradeValueEffect);
			return B;
		}
		/// <summary>
		/// 基礎攻擊公式 V1
		/// </summary>
		public int GetBasicAtkV1(int level, int born, int atk, float atkUpRate, int enhanceAtk, float BreakUpRate)
		{
			// Same formula as GetBasicHpV1, using the attack inputs.
			float upgradeEffect = 1 + BreakUpRate;
			float upgradeValueEffect = (enhanceAtk + TotalUgradePoints(born, level) * atkUpRate) + atk;
			int B = FloatExtension.ExRound(upgradeEffect * upgradeValueEffect);
			return B;
		}
		/// <summary>
		/// 基礎防禦公式 V1
		/// </summary>
		public int GetBasicDefV1(int level, int born, int def, float defUpRate, int enhanceDef, float BreakUpRate)
		{
			// Same formula as GetBasicHpV1, using the defense inputs.
			float upgradeEffect = 1 + BreakUpRate;
			float upgradeValueEffect = (enhanceDef + TotalUgradePoints(born, level) * defUpRate) + def;
			int B = FloatExtension.ExRound(upgradeEffect * upgradeValueEffect);
			return B;
		}


	}
}
