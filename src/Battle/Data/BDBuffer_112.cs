/*
 * Raises the ability chosen by ParamA by a rate that grows with the number of battle monsters
 * matching an attribute picked by ParamD relative to the owner.
 */
using Common.Settings.TablesV3;
using System;
using UniLinq;

namespace Battle.Data
{
	/// <summary> 寵物的加成(武將天賦都要加算,那是其他企画,這一次略過) </summary>
	public class BDBuffer_112 : BDBuffer_UpAbilityRate
	{
		//----------
		#region     建構
		//----------
		public BDBuffer_112(int bufferId, IBDActionObj self, int lifeTime) : base(bufferId, self, lifeTime) { }
		#endregion

		//----------
		#region     override members
		//----------
		protected override void InitialMember()
		{
			SkillTable.BufferTable.Row row = Row;
			UpAbility = (PlayerAbilityRate)row.ParamA;
			// With ParamB 10, ParamC 5 and three matching monsters, UpRate is 10 + 5 × 3 = 25.
			UpRate = row.ParamB + row.ParamC * BData.Monster.GetAllMonsters().Where(x => x.Attribute == FilterMethodV2.ToAttribute(Self, (FilterAttributeType)row.ParamD)).Count();
		}
		#endregion
	}
}
