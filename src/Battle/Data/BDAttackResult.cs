/*
 * Resolves one attack action. Run() reads the action row and uses one of nine formulas (Action 0
 * to 8) to turn table parameters into an attack value, a percent and an attribute, then passes
 * them to the numeric overload. Any other Action value throws NotSupportedException. The numeric
 * overload works out base damage from attack against the target's defence and multiplies in the
 * combo, attribute relation, extra hurt, damage reduction and critical factors. It then rolls hit
 * against dodge unless this is a main skill, applies the damage to the target and records the
 * outcome in the protected-set properties.
 */
using System;
using UniLinq;
using System.Collections.Generic;

namespace Battle.Data
{
	/// <summary>
	/// バトル中にアクションが行われたときの戻り値
	/// </summary>
	public class BDAttackResult : BDBaseActionResult
	{
		public BDAttackResult(int id, IBDActionObj selfObj, BDConditionParam param, List<BDPassive> exPassive, bool checkPassive)
		: base(id, selfObj, param, exPassive, checkPassive)
		{ }

		public override BattleActionKind Kind{ get{ return BattleActionKind.Attack; } }
		
		/// <summary>
		/// Holds the computed final damage even when the attack misses, so read IsMiss to tell
		/// whether it was applied.
		/// </summary>
		public int Hurt{ get; protected set; }
		
		public PlayerAttribute Attribute{ get; protected set; }
		
		public RelationType Relation{ get; protected set; }
		
		public bool IsCritical{ get; protected set; }
		
		public bool IsMiss{ get; protected set; }

		public int StrikeBackHurt{ get; protected set; }

		public bool IsDead{ get; protected set; }

		public override void Run()
		{
			var refData = Row; //ここはバトルアクションIDにリンクするID
			
			switch(refData.Action)
			{
			// ParamA picks the ability, ParamB is the percent and ParamC selects the attribute.
			case 0: //指定パラメータにて攻撃
				Run(	(PlayerAbility)refData.ParamA,
					refData.ParamB,
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamC, SelfObj)
					);
				break;

			case 1: //縦同列の数で攻撃力変化
				// Sums ParamB's ability over every object in the block found from the attacker's
				// index and ParamA. The sum is used directly as the attack value, so the numeric
				// overload runs and ParamC becomes the percent.
				int attribute1 = 0;
				var suit = BData.Map.GetBlockObjs<IBDActionObj>(MapMethod.GetCrossIndex(SelfObj.ObjIndex, refData.ParamA));
				
				foreach(var i in suit)
				{
					attribute1 += i.GetAbility((PlayerAbility)refData.ParamB);
				}
				
				Run(	attribute1,
					refData.ParamC,
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamD, SelfObj)
					);
				break;
				
			case 2: //敵の体力最大マスの数で攻撃力変化
				// The percent grows linearly: ParamB plus ParamD for each unit of GetArrayCount,
				// e.g. B 100, D 10 and a count of 3 give 130.
				Run(	(PlayerAbility)refData.ParamA,
					refData.ParamB + refData.ParamD * BData.Map.GetArrayCount(),
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamC, SelfObj)
					);
				break;
				
			case 3: //行数で攻撃力変化
				// The percent rises by ParamC for each step of the attacker's CenterRow.
				Run(    (PlayerAbility)refData.ParamA,
					refData.ParamB + refData.ParamC * SelfObj.CenterRow,
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamD,
						SelfObj)
					);
				break;
				
			case 4: //前方敵軍に指定属性がある数で攻撃力変化
				Run(    (PlayerAbility)refData.ParamA,
					refData.ParamB + refData.ParamC * SelfObj.GetTarget_AheadMapBlock().FilterAttributeObj(
						(FilterAttributeType)refData.ParamD).Count(),
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamE,
						SelfObj)
					);
				break;
				
			case 5: //こちらの体力は減った度合いで変化
				// ParamC times the missing-HP percent, divided by ParamD, is added to ParamB and
				// truncated to int. For example, if the HP percent comes out as 60, then B 100, C
				// 20 and D 10 give 100 + 20*40/10 = 180.
				Run(    (PlayerAbility)refData.ParamA,
					(int)(refData.ParamB + refData.ParamC * (100 - ((float)SelfObj.Hp/ (float)SelfObj.MaxHp).ExRateToPercent()) / refData.ParamD),
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamE,
						SelfObj)
					);
				break;
				
			case 6: //敵左右の属性有効数で攻撃力変化
			{
				var suit1 = SelfObj.GetTargetRange_LeftRight(refData.ParamD);
				// The attacker joins the left/right target set, so it also counts toward the
				// attribute filter.
				suit1.Add(SelfObj);
					Run(    (PlayerAbility)refData.ParamA,
						refData.ParamB + refData.ParamC * suit1.FilterAttributeObj((FilterAttributeType)refData.ParamE).Count(),
						SelectMethodV2.Attribute(
							(SelectAttributeType)refData.ParamF,
							SelfObj)
					);
				break;
			}

			case 7: //自分と敵周囲の属性有効数で攻撃力変化
			{
				var suit2 = SelfObj.GetTargetRange_Around(refData.ParamD);
				// As in case 6, the attacker joins the surrounding set before filtering.
				suit2.Add(SelfObj);
				
				Run(    (PlayerAbility)refData.ParamA,
					refData.ParamB + refData.ParamC * suit2.FilterAttributeObj((FilterAttributeType)refData.ParamE).Count(),
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamF,
						SelfObj)
				);
				break;
			}

			case 8: //両端の列にいる属性持ちの数で攻撃力変化
			{
				// Keeps objects whose CenterCol is 1 or MAP_WIDTH_UNIT_NUM, i.e. the two edge
				// columns, with columns counted from 1.
				var suit3 = BData.Map.GetAllBlockObjs<IBDActionObj>()
									.Where(x => x.CenterCol == 1 || x.CenterCol == BattleConfig.MAP_WIDTH_UNIT_NUM)
									.ToList();
				
				Run(    (PlayerAbility)refData.ParamA,
					refData.ParamB + refData.ParamC * suit3.FilterAttributeObj((FilterAttributeType)refData.ParamD).Count(),
					SelectMethodV2.Attribute(
						(SelectAttributeType)refData.ParamE,
						SelfObj)
				);
			}
				break;
						
			default: //表で指定した引数が不正
				throw new NotSupportedException("尚未定義的攻擊動作 : " + refData.Action);
			}
		}

		public void Run(PlayerAbility ability, int percent, PlayerAttribute attribute)
		{
			// Reads the attacker's ability under a condition built for the target, then continues
			// with the numeric overload.
			var cdp = BDConditionParam.Attack(TargetObj, attribute, 0, false);
			Run(SelfObj.GetAbility(ability, cdp), percent, attribute);
		}
		
		public void Run(int atk, int percent, PlayerAttribute attribute)
		{
			//属性
			var targetParam = BDConditionParam.Attack(TargetObj, attribute, 0, false);
			
			// targetParam goes to the attacker's lookups (crit, extra hurt, hit) and selfParam
			// goes to the target's lookups (defence, damage reduction, dodge).
			var selfParam = BDConditionParam.Attack(SelfObj, attribute, 0, false);


			int targetDef = TargetObj.GetBattleDef(selfParam);

			if(targetDef == 0)
			{
				//防ぎなしの場合、１にする。分母が 0 になるとInfinity値になってしまうため
				targetDef = 1;
			}


			//戦争ダメ計算式 hurt = (atk / (atk + def)) * atk * (1+0.2*力之証)

			float hurt = (float)atk / (float)(atk + targetDef) * atk
						 * percent.ExPercentToRate()
						 * BData.FinalHurtRate;




			//クリティカルによる乗算数値をここで用意.

			bool isCrit = BData.Random.IsProbability(SelfObj.GetPercent(PlayerAbilityRate.Crits, targetParam));


			float critical = isCrit ? SelfObj.GetPercent(PlayerAbilityRate.CritsHurt, targetParam).ExPercentToRate()
									: 0f;

			// The flags are set after the crit roll, so the later reduction, hit and dodge lookups
			// see whether this hit is critical.
			selfParam.IsCrit = isCrit;
			targetParam.IsCrit = isCrit;



			//属性相性
			RelationType relation = SelfObj.GetAttributeRelation(attribute, TargetObj.Attribute);
			float relationAdd = Common.Settings.PBSettingsV3.BattleValue.AttributeUpRate(relation).ExPercentToRate();



			//額外傷害倍率
			float unionHurt = SelfObj.GetExHurtRate(targetParam).ExPercentToRate();


			//降低受到的傷害倍率
			float subjectHurt = TargetObj.GetPercent(PlayerAbilityRate.SubFinalHurt, selfParam).ExPercentToRate();

			// Worked example: atk 100 against def 100 gives 100/200*100 = 50, taking the percent
			// and FinalHurtRate factors as 1. With combo 0.2, relation 0.5, extra 0 and reduction
			// 0.1 this becomes 50*1.2*1.5*1*0.9 = 81, then rounded up.
			float add = SelfObj.GetComboAddRate();


			// ・最終ダメージ =（基本ダメージ） * （Combo加乘） * （属性加乘）* （額外傷害倍率）*（Critical加乘）に対して切り上げ
			int playHurt = (hurt
							* (1+add)
						     * (1 + relationAdd)
							 * (1 + unionHurt)
							 * (1 - subjectHurt)
							 * (1 + critical)
							).ExCeiling();


			// 命中、回避判定、命中回避のルールによって変わり
			//   ・通常攻撃ならば　命中　- 回避
			//   ・主動技は必中です

			int hit = SelfObj.GetPercent(PlayerAbilityRate.HitRate, targetParam);
			int dodge = TargetObj.GetPercent(PlayerAbilityRate.DodgeRate, selfParam);

			DebugEx.Log("[" + SelfObj.ObjType + " " + SelfObj.ObjIndex + "]最終傷害 : " + playHurt + " [(基本傷害 : "+hurt + ") * (Combo加乘: 1 + " + add
									+ ") * (屬性加乘: 1 + "+relationAdd + ") * (額外傷害倍率: 1 + " + unionHurt + ") * (降低受到的傷害倍率: 1 - " + subjectHurt
							+ ") * (Critical加乘: 1 + " + critical + ")] " + "命中率(主動技必中)("+hit+" - " + dodge+ ")");

			// Main skills skip the roll; otherwise the hit chance is hit minus dodge.
			bool isHit = IsMainSkill ? true : BData.Random.IsProbability(hit - dodge);

			if(isHit)
			{
				// The damage is passed as a negative HP change, and IsWork takes OnAddHp's result.
				IsWork = TargetObj.OnAddHp(-1 * playHurt);
				var targetParam_end = BDConditionParam.Attack(TargetObj, attribute, playHurt, isCrit);
				var selfParam_end = BDConditionParam.Attack(SelfObj, attribute, playHurt, isCrit);

				if(TargetObj.IsDead) DebugEx.LogWarning("死亡");
				else if(TargetObj.IsBuildingDead) DebugEx.LogWarning("建築損毀");
			}
			else
			{
				// A miss still counts as a performed action.
				IsWork = true; //FALSEは「なんだこのアビリティ」とログが出されるから
			}
			
			
			Hurt = playHurt;
			Attribute = attribute;
			Relation = relation;
			
			IsCritical = isCrit;
			IsMiss = !isHit;

			// Read from the target after the attack, so it is also true on a miss if the target
			// was already dead.
			IsDead = TargetObj.IsDead;

		}
	}
}
