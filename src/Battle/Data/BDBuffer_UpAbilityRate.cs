/*
 * Adjusts one of a unit's ability rates by a percentage. Each numbered subclass computes UpAbility
 * and UpRate in InitialMember from its table Row and from battle state such as map blocks, arrays,
 * monsters or hit points. The static GetAddRate then sums the applicable buffers for one ability.
 * Buffers sharing a ConditionId do not stack there: only the one with the largest magnitude
 * counts, kept separately for positive and negative buffers. UpRate is stored when InitialMember
 * runs, so later board changes are not reflected until that method runs again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common.Settings;
using BufferTable = Common.Settings.TablesV3.SkillTable.BufferTable;

namespace Battle.Data
{      
	public class BDBuffer_UpAbilityRate : BDBaseBuffer
	{      
        public BDBuffer_UpAbilityRate (int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        } 

        public override BufferType Type
        {
            get
            {
                return BufferType.UpAbilityRate;
            }
        }

        public override BufferKind BufKind
        {
            get
            {
                // The sign alone decides the kind, and a rate of 0 counts as Good. GetAddRate
                // relies on this to split bonuses from penalties.
                return UpRate < 0 ? BufferKind.Bad : BufferKind.Good;
            }
        }

        public PlayerAbilityRate UpAbility { get; protected set; }

        public int UpRate { get; protected set; }

        /// <summary>
        /// Returns UpRate only when the ability matches and the condition passes, logging the
        /// action. Any other case yields 0, so results over many buffers can be summed directly.
        /// </summary>
        public int GetRate(PlayerAbilityRate upAbility, BDConditionParam param)
        {
            if (UpAbility == upAbility && IsEnough(param))
            {
                LogAction();

                return UpRate;
            }

            return 0;
        }

        public virtual void AddBuffer()
        {
        }

        public override string Name
        {
            get
            {
                return (UpRate < 0) ? string.Format("Buffer ({0}能力{1}%)", UpAbility, UpRate) : string.Format("Buffer ({0}能力+{1}%)", UpAbility, UpRate);
            }
        }

        public override string Describe
        {
            get
            {
                // Row.Name is used as a format string with the rate as argument {0}. Non-negative
                // rates get an explicit '+' (15 becomes "+15"), while negatives keep their own
                // minus sign (-10 stays "-10").
                return (UpRate < 0) ? string.Format(Row.Name, UpRate) : string.Format(Row.Name, "+" + UpRate);
            }
        }

        /// <summary>
        /// Every element is cast, so each must be a BDBuffer_UpAbilityRate. A null list gives 0.
        /// </summary>
        public static int GetAddRate(List<BDBaseBuffer> bufferDatas, PlayerAbilityRate upAbility, BDConditionParam param)
        {
            int addRate = 0;

            if (bufferDatas != null)
            {
                Dictionary<int, BDBuffer_UpAbilityRate> npc0buffers = new Dictionary<int, BDBuffer_UpAbilityRate>();
                Dictionary<int, BDBuffer_UpAbilityRate> graveBuffers = new Dictionary<int, BDBuffer_UpAbilityRate>();

                foreach (BDBaseBuffer each in bufferDatas)
                {
                    BDBuffer_UpAbilityRate buffer = (BDBuffer_UpAbilityRate)each;

                    if (buffer.UpAbility == upAbility && buffer.IsEnough(param))
                    {
                        int conditionId = buffer.Row.ConditionId;
                        // Good and Bad buffers go into separate dictionaries, so a bonus and a
                        // penalty with the same ConditionId both apply.
                        Dictionary<int, BDBuffer_UpAbilityRate> dict = each.BufKind == BufferKind.Good ? npc0buffers : graveBuffers;

                        if (!dict.ContainsKey(conditionId))
                        {
                            dict.Add(conditionId, buffer);
                        }
                        else if (Mathf.Abs(buffer.UpRate) > Mathf.Abs(dict[conditionId].UpRate))
                        {
                            // A later buffer replaces the kept one only if its absolute rate is
                            // strictly larger; on a tie, the first one found stays. Example: Good
                            // rates 10 and 20 with ConditionId 5 keep 20, and a Bad -15 with the
                            // same id is kept separately, giving a total of 20 + (-15) = 5.
                            dict.Remove(conditionId);
                            dict.Add(conditionId, buffer);
                        }
                    }
                }

                // Only the kept buffers log an action, so there is at most one per ConditionId for
                // each kind.
                foreach (var each in npc0buffers)
                {
                    each.Value.LogAction();
                    addRate += each.Value.UpRate;
                }

                foreach (var each in graveBuffers)
                {
                    each.Value.LogAction();
                    addRate += each.Value.UpRate;
                }
            }

            return addRate;
        }
	}

    public class BDBuffer_101 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_101(int bufferId, IBDActionObj self, int lifeTime)
            : base (bufferId, self, lifeTime)
        {
        } 

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;
            // The rate is taken as a fixed value straight from ParamB.
            UpRate = data.ParamB;
        }
    }

    public class BDBuffer_102 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_102(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;
            // The rate scales with ParamC minus CenterRow. Example: ParamB 5, ParamC 3 and
            // CenterRow 1 give 5 * 2 = 10. A CenterRow greater than ParamC makes the rate
            // negative, so the buffer becomes Bad.
            UpRate = data.ParamB * (data.ParamC - Self.CenterRow);
        }
    }

    public class BDBuffer_103 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_103(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;
            // This mirrors BDBuffer_102. Example: ParamB 5, ParamC 3 and CenterRow 4 give 5 * 1 =
            // 5, while CenterRow 1 gives -10.
            UpRate = data.ParamB * (Self.CenterRow - data.ParamC);
        }
    }

    public class BDBuffer_104 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_104(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;
            // Counts every action object on the map that passes attribute filter ParamD. Example:
            // ParamB 10, ParamC 2 and 4 matches give 18.
            UpRate = data.ParamB + data.ParamC * FilterMethodV2.FilterAttributeObj<IBDActionObj>(BData.Map.GetAllBlockObjs<IBDActionObj>(), (FilterAttributeType)data.ParamD).Count;
        }
    }

    public class BDBuffer_105 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_105(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            BDArray array = Self.GetArray();

            UpAbility = (PlayerAbilityRate)data.ParamA;
            // A unit with no array counts as 0, leaving just ParamB.
            UpRate = data.ParamB + data.ParamC * ((array != null) ? array.Count : 0);
        }
    }

    public class BDBuffer_106 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_106(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;
            int count = 0;

            BDArray array = Self.GetArray();

            UpAbility = (PlayerAbilityRate)data.ParamA;

            if (array == null)
            {
                count = 0;
            }
            else
            {
                // Only objects on the blocks of the unit's own array are counted. They are
                // narrowed in turn by attribute (ParamD), sep type (ParamE) and kind (ParamF).
                List<IBDActionObj> data2 = BData.Map.GetBlockObjs<IBDActionObj>(array.Indexs);
                data2 = FilterMethodV2.FilterAttributeObj<IBDActionObj>(data2, (FilterAttributeType)data.ParamD);
                data2 = FilterMethodV2.FilterSepTypeObj<IBDActionObj>(data2, (FilterSepType)data.ParamE);
                data2 = FilterMethodV2.FilterKindTypeObj<IBDActionObj>(data2, (FilterKindType)data.ParamF);
                count = data2.Count;
            }

            UpRate = data.ParamB + data.ParamC * count;
        }
    }

    public class BDBuffer_107 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_107(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;
            int count = 0;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            List<BDMapBlock> data2;

            // A monster may span several columns, so the first and last entries of its
            // LocationRange bound the column range. Other units use their single CenterCol.
            if (Self.ExIsFrom(typeof(BDMonsterObj)))
            {
                BDMonsterObj monsterObj = (BDMonsterObj)Self;

                data2 = BData.Map.GetColBlockObjs<BDMapBlock>(monsterObj.LocationRange[0], monsterObj.LocationRange[monsterObj.LocationRange.Count - 1]);
            }
            else
            {
                data2 = BData.Map.GetColBlockObjs<BDMapBlock>(Self.CenterCol, Self.CenterCol);
            }

            // Keeps only the blocks that Self reports as ahead of it.
            List<BDMapBlock> data3 = data2.Where(x => Self.IsTargetAheadOfMe(x)).ToList();

            count = data3.Count;
            // Subtracts the blocks that FilterEmpty returns. Example: 4 blocks ahead with 1
            // returned by FilterEmpty gives a count of 3.
            count -= FilterMethodV2.FilterEmpty(data3).Count;

            UpRate = data.ParamB + data.ParamC * count;
        }
    }

    public class BDBuffer_108 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_108(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;
            int count = 0;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // Takes the objects within range 1 around Self, then narrows them by attribute, sep
            // type and kind (ParamD, ParamE, ParamF).
            List<IBDActionObj> data2 = Self.GetTargetRange_Around(1);

            data2 = FilterMethodV2.FilterAttributeObj<IBDActionObj>(data2, (FilterAttributeType)data.ParamD);
            data2 = FilterMethodV2.FilterSepTypeObj<IBDActionObj>(data2, (FilterSepType)data.ParamE);
            data2 = FilterMethodV2.FilterKindTypeObj<IBDActionObj>(data2, (FilterKindType)data.ParamF);
            count = data2.Count;

            UpRate = data.ParamB + data.ParamC * count;
        }
    }

    public class BDBuffer_109 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_109(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // ParamD is passed as the floor filter, and the count covers all action objects on the
            // map.
            UpRate = data.ParamB + data.ParamC * FilterMethodV2.FilterFloorObj<IBDActionObj>(BData.Map.GetAllBlockObjs<IBDActionObj>(), data.ParamD).Count;
        }
    }

    public class BDBuffer_110 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_110(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // Subtracts ParamC for each monster. Example: ParamB 50, ParamC 10 and 3 monsters give
            // 20; six or more monsters would make the rate negative and the buffer Bad.
            UpRate = data.ParamB - data.ParamC * BData.Monster.GetAllMonsters().Count;
        }
    }

    public class BDBuffer_111 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_111(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // Takes the difference between Self's ParamC ability and the enemies' average ParamD
            // ability, divides it by Self's ParamE ability, then adds ParamB. Example: (120 - 80)
            // / 20 = 2, plus a ParamB of 5, gives 7.
            UpRate = data.ParamB + (Self.GetAbility((PlayerAbility)data.ParamC) - Self.GetEnemyAbilityAverage((PlayerAbility)data.ParamD)) / Self.GetAbility((PlayerAbility)data.ParamE);
        }
    }

    public class BDBuffer_113 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_113(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            int maxCount = BData.Map.GetArrayCount();
            int matchCount = 0;

            // Walks every array index from 0 to GetArrayCount() - 1. It counts the arrays whose
            // size satisfies the comparison ParamD against the value ParamE.
            for (int i = 0; i < maxCount; i++)
            {
                if (MathMethod.IsEquation(BData.Map.GetArray(i).Count, (EquationType)data.ParamD, data.ParamE))
                {
                    matchCount++;
                }
            }

            UpRate = data.ParamB + data.ParamC * matchCount;
        }
    }

    public class BDBuffer_114 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_114(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // Casting both values to float makes Hp / MaxHp a fractional ratio rather than an
            // integer division. ExRateToPercent then converts that ratio before it is scaled by
            // ParamC.
            UpRate = data.ParamB + data.ParamC * ((float)Self.Hp / (float)Self.MaxHp).ExRateToPercent();
        }
    }

    public class BDBuffer_115 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_115(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            // Passes all map blocks through the attribute, sep type and kind filters in one call
            // (ParamD, ParamE, ParamF), then counts the result with LINQ Count().
            UpRate = data.ParamB + data.ParamC * FilterMethodV2.FilterObjs<BDMapBlock>(BData.Map.GetAllBlockObjs(), (FilterAttributeType)data.ParamD, (FilterSepType)data.ParamE, (FilterKindType)data.ParamF).Count();
        }
    }

    public class BDBuffer_116 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_116(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;

            List<IBDActionObj> data2 = Self.GetTargetRange_Cross(data.ParamD);
            // Self is added to the cross-shaped range of size ParamD, so Self adds ParamC as well
            // when it passes attribute filter ParamE.
            data2.Add(Self);

            UpRate = data.ParamB + data.ParamC * FilterMethodV2.FilterAttributeObj<IBDActionObj>(data2, (FilterAttributeType)data.ParamE).Count();
        }
    }

    public class BDBuffer_117 : BDBuffer_UpAbilityRate
    {
        public BDBuffer_117(int bufferId, IBDActionObj self, int lifeTime)
            : base(bufferId, self, lifeTime)
        {
        }

        protected override void InitialMember()
        {
            BufferTable.Row data = Row;

            UpAbility = (PlayerAbilityRate)data.ParamA;
            
            // Counts the objects on the blocks ahead of Self that pass attribute filter ParamD.
            UpRate = data.ParamB + data.ParamC * FilterMethodV2.FilterAttributeObj<IBDActionObj>(Self.GetTarget_AheadMapBlock(), (FilterAttributeType)data.ParamD).Count();
        }
    }
}
