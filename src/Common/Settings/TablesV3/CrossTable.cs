/*
 * Describes ladder rows keyed by an integer Id whose decimal digits are read as ladder and area
 * indices, plus four sub-tables for strings and three kinds of rewards. Each sub-table property
 * asks TableManager.GetTable once and caches the result; if the lookup or the `as` cast gives
 * null, nothing is cached and the next read asks again. CrossKyes caches the string form of every
 * Id in the global PBSettingsV3.Cross table, and LadderLen and FindNextLadder scan that array in
 * its enumeration order. Row names are looked up in PBSettingsV3.Cross.String.
 */
using Engine.TableV3;
using System;
using UniLinq;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
	public class CrossTable : TableBase<CrossTable.Row>
	{
		private CrossTable.StringTable _string;
		
		public CrossTable.StringTable String
		{
			get { return _string ?? (_string = TableManager.GetTable("#cross#string") as CrossTable.StringTable); }
		}
		
		private CrossTable.RewardsTable _rewards;
		
		public CrossTable.RewardsTable Rewards
		{
			get { return _rewards ?? (_rewards = TableManager.GetTable("#cross#rewards") as CrossTable.RewardsTable); }
		}
		
		private CrossTable.GroupRewardsTable _groupRewards;
		
		public CrossTable.GroupRewardsTable GroupRewards
		{
			get { return _groupRewards ?? (_groupRewards = TableManager.GetTable("#cross#group_rewards") as CrossTable.GroupRewardsTable); }
		}
		
		private CrossTable.TokenRewardsTable _tokenRewards;
		
		public CrossTable.TokenRewardsTable TokenRewards
		{
			get { return _tokenRewards ?? (_tokenRewards = TableManager.GetTable("#cross#token_rewards") as CrossTable.TokenRewardsTable); }
		}

		private string[] _keys;
		public string[] CrossKyes
		{
			get
			{
				// The array is built from the global PBSettingsV3.Cross table on first read and is
				// never rebuilt, so later reads keep that first snapshot.
				return this._keys ?? (this._keys = PBSettingsV3.Cross.Select(row => row.Id.ToString()).ToArray());
			}
		}

		/// <summary>
		/// Counts the keys whose first digit equals tabid; for keys "11", "12" and "21",
		/// LadderLen(1) is 2 and LadderLen(3) is 0.
		/// </summary>
		public int LadderLen(int tabid)
		{
			int len = 0;
			for (int i = 0; i < CrossKyes.Length; i++)
			{
				// Only the first character is parsed, so Id 123 counts toward ladder 1.
				int id = Convert.ToInt16(CrossKyes[i].Substring(0, 1));
				if (id == tabid)
					len++;
			}
			return len;
		}

		/// <summary>
		/// Returns the key that follows the first key equal to ladder in CrossKyes order, or -1
		/// when ladder is the last key or is not present.
		/// </summary>
		public int FindNextLadder(int ladder)
		{
			int index = 0;
			foreach (var item in CrossKyes)
			{
				// index is raised before the compare, so after the break it already points at the
				// next key; for keys "11", "12" and "21", ladder 12 stops with index 2 and returns
				// 21.
				index++;
				// The whole key is converted to Int16, so a key above 32767 makes Convert.ToInt16
				// throw OverflowException.
				if (Convert.ToInt16(item) == ladder)
					break;
			}

			// The loop reaches Length both when the match is the last key (ladder 21 in the
			// example gives index 3) and when no key matches, and both cases give -1.
			if (index == CrossKyes.Length)
				return -1;
			return Convert.ToInt16(CrossKyes[index]);
		}

		#region Row
		
		/// <summary>
		/// Properties map to JSON columns by the position given in JsonName, not by name.
		/// </summary>
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			
			[JsonName(1)]
			public int NextLadder { get; set; }
			
			[JsonName(2)]
			public int MainReward { get; set; }
			
			[JsonName(3)]
			public float ScoreMul { get; set; }
			
			[JsonName(4)]
			public int Reward { get; set; }
			
			[JsonName(5)]
			public int NextScore { get; set; }
			
			[JsonName(6)]
			public int Token { get; set; }

			public string LadderName
			{
				get
				{
					// The first digit of Id picks the String row; for Id 23 this reads String[2].
					string id = this.Id.ToString().Substring(0, 1);
					return PBSettingsV3.Cross.String[Convert.ToInt16(id)].Msg;
				}
			}
			public string AreaName
			{
				get
				{
					// The second digit plus 11 picks the String row; for Id 23 this reads
					// String[14]. Id must have at least two digits, or Substring throws
					// ArgumentOutOfRangeException.
					string id = this.Id.ToString().Substring(1, 1);
					return PBSettingsV3.Cross.String[Convert.ToInt16(id) + 11].Msg;
				}
			}
			public string AreaLadderName
			{
				get
				{
					// Joins the two names with one space, in the order ladder then area.
					return this.LadderName + " " + this.AreaName;
				}
			}
			
		}
		
		#endregion

		#region StringTable

		public class StringTable : TableBase<StringTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public string Msg { get; set; }
			}
		}
		
		#endregion
		#region RewardsTable

		/// <summary>
		/// Each row pairs a StartRank/EndRank span with a Reward id and an EventKey;
		/// GroupRewardsTable and TokenRewardsTable below use the same column layout.
		/// </summary>
		public class RewardsTable : TableBase<RewardsTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public int StartRank { get; set; }
	
				[JsonName(2)]
				public int EndRank { get; set; }
	
				[JsonName(3)]
				public int Reward { get; set; }
				
				[JsonName(4)]
				public int EventKey { get; set; }
			}
		}

		#endregion

		#region GroupRewardsTable

		public class GroupRewardsTable : TableBase<GroupRewardsTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public int StartRank { get; set; }
	
				[JsonName(2)]
				public int EndRank { get; set; }
	
				[JsonName(3)]
				public int Reward { get; set; }
				
				[JsonName(4)]
				public int EventKey { get; set; }
			}
		}

		#endregion

		#region TokenRewardsTable

		public class TokenRewardsTable : TableBase<TokenRewardsTable.Row>
		{
			public class Row : TableRowBase
			{
				[JsonName(0)]
				public override int Id { get; set; }
	
				[JsonName(1)]
				public int StartRank { get; set; }
	
				[JsonName(2)]
				public int EndRank { get; set; }
	
				[JsonName(3)]
				public int Reward { get; set; }

				[JsonName(4)]
				public int EventKey { get; set; }
			}
		}

		#endregion

	}
}
