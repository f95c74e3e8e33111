/*
 * Models the player's own body in battle rather than a hero. The constructor averages the
 * attribute rates of the given heroes into AttributeRate. The fixed overrides give it the USER
 * kind and Nil sep and attribute.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDUser : BDModel
    {
        public BDUser(Dictionary<int, BDHero> heroDatas) : base(0, 0)
        {
            var attributes = new List<AttributeStruct>();
            // Each hero adds one entry, so every hero weighs the same in the average.
            foreach (var data in heroDatas)
                attributes.Add(data.Value.GetAttributeRate());

            // The result depends only on AttributeStruct.Average; an empty hero dictionary passes
            // it an empty array.
            AttributeRate = AttributeStruct.Average(attributes.ToArray());
        }

        #region 資料連結
        /// <summary> 能力加成 </summary>
        public AttributeStruct AttributeRate { get; private set; }
        #endregion 資料連結

        /// <summary> 召喚冠軍技能id </summary>
        public int DumpSkillId { get { return Common.Settings.PBSettingsV3.BattleValue[11].Value; } }

        public override string Name { get { return "玩家本體"; } }
        public override PlayerKind Kind { get { return PlayerKind.USER; } }
        public override PlayerSep1 Sep { get { return PlayerSep1.Nil; } }
        public override PlayerAttribute Attribute { get { return PlayerAttribute.Nil; } }

        public override string ToString()
        {
            // The text adds the averaged AttributeRate after the base text.
            return string.Format("{0}, 主屬性 : {1}", base.ToString(), AttributeRate.ToString());
        }
    }
}
