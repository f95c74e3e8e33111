using Common.Settings;
using Common.Settings.TablesV3;
using System.Collections.Generic;
using Battle.Data;
using Common;


namespace Battle.Data
{
    /// <summary>
    /// 맵 기본 객체 (발판, 벽)
    /// </summary>
    public abstract class BDMapBaseObj
    {
        protected BDMapBaseObj() { }

        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        /// <summary>
        /// 겹칠수 있으면(다른게 올라가면) True
        /// </summary>
        public virtual bool IsCanOverlap { get { return false; } }

        public virtual void OnDestroy() { }
    }

    /// <summary>
    /// 발판, 지형 객체
    /// </summary>
    public sealed class BDMapFloorObj : BDMapBaseObj
    {
        public List<BDPassive> _objActions;
        public BDMapFloorObj(int id)
        {
            this.Id = id;
            _objActions = new List<BDPassive>();
        }

        /// <summary> 테이블 설정 </summary>
        public Common.Settings.TablesV3.BattleTable.FloorTable.Row Row { get { return PBSettingsV3.Battle.Floor[Id]; } }

        /// <summary> 발판 ID </summary>
        public int Id { get; private set; }
        /// <summary> 발판 이름 </summary>
        public string Name { get { return Row.Name; } }
        /// <summary> 발판 설명 </summary>
        public string Msg { get { return Row.Msg; } }
        /// <summary> 발판 이미지 경로 </summary>
        public string Url { get { return string.Format("images/BattleFloor/Battle_Floor_{0}.png", Row.PicIndex); } }
        /// <summary> 발판 이미지 버전 </summary>
        public int Ver { get { return Row.PicVer; } }

        /// <summary>
        /// Overlap is decided per floor by the table's Put flag; the base object never allows
        /// overlap.
        /// </summary>
        public override bool IsCanOverlap { get { return Row.Put; } }

        /// <summary> SkillID 셋팅 </summary>
        public void SetSkill(IBDActionObj self)
        {
            Common.Settings.TablesV3.BattleTable.FloorTable.Row table = this.Row;
            // Passive slots are numbered from 1 through PassiveNum inclusive; a PassiveNum of zero
            // adds none. Each call appends again, so calling twice duplicates every passive.
            for (int i = 1, max = table.PassiveNum; i <= max; i++)
            {
                _objActions.Add(BDPassive.Create(table.GetActive(i), self));
            }
        }

        /// <summary>
        /// 이 발판의 패시브 중 타이밍이 맞는 것을 등록
        /// </summary>
        public void InsertReadyPassiveGroup(List<TimingType> timingTypes, BDConditionParam param = null)
        {
            // Only passives whose timing matches one of the given types are registered, each with
            // the same param.
            for (int i = 0, max = _objActions.Count; i < max; i++)
            {
                if (_objActions[i].IsEnough(timingTypes))
                {
                    this.BData.Passive.AddPassive(_objActions[i], param);
                }
            }
        }


        public override string ToString()
        {
            return string.Format("[F:{0}]", this.Id);
        }
    }
}
