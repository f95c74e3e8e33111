/*
 * Represents a weapon item, read from the weapon table by config id, with a stack Count. The row
 * is fetched once and cached, and the name, stats, image and timing properties all read from it.
 * AddToResource credits the weapon id and count to UserData, and the card methods load UI prefabs
 * bound to this object.
 */
using System;

using static Common.Data.PBDatas;
using Common.Settings;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.Players
{
    /// <summary>
    /// 武器
    /// </summary>
    public class PlayerWeaponBase : PlayerArmyBase
    {
        private CardTable.WeaponTable.Row _weaponTableRow=null;

        public PlayerWeaponBase(int configID) : base(configID)
        {
        }

        /// <summary>
        /// Expects data[1] to hold the config id at index 0 and the count at index 1.
        /// </summary>
        public PlayerWeaponBase(Json data)
            : this(data[1][0].IntValue)
        {
            this.Count = data[1][1].IntValue;
        }

        private CardTable.WeaponTable.Row NewBaseRow()
        {
            return PBSettingsV3.Card.Weapon[TableId];
        }

        /// <summary>
        /// Unlike the army class, the ability row comes from the weapon's own AbilityId.
        /// </summary>
        public override Common.Settings.TablesV3.SkillTable.AtkATable.Row AbilityRow { get { return PBSettingsV3.Skill.AtkA[WeaponTableRow.AbilityId]; } }

        /// <summary>
        /// Lazy cache: the table is read on first access and the row is reused afterwards.
        /// </summary>
        private CardTable.WeaponTable.Row WeaponTableRow
        {
            get
            {
                if (_weaponTableRow == null)
                {
                    _weaponTableRow = NewBaseRow();
                }
                return _weaponTableRow;
            }
        }

        /// <summary>
        /// The weapon id that AddToResource sends to UserData; it comes from the cached row, not
        /// from the constructor argument.
        /// </summary>
        public int Id { get { return this.WeaponTableRow.Id; } }

 
        public override ResourceItemType ResourceType { get { return ResourceItemType.WEAPON; } }

        public override void AddToResource()
        {
            UserData.AddWeaponItem(this.Id, this.Count);
        }

        public void ShowTip(GameObject parent)
        {
            // Places the tip 50 units above the parent's world position, with z forced to 0.
            TipManager.ShowTip(Tip.TipID.ItemTip, Name,
                new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0),null);
        }

        #region 卡片系統

        /// <summary>
        /// Loads the small-card prefab through ResourcePool, passes this weapon and param to it,
        /// and returns the created object.
        /// </summary>
        public override GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            var uicardobj =
             ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/SmallCard/WeaponSmallCard", this, param);
            return uicardobj.gameObject;
        }

        public override GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            var uicardobj =
              ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
            return uicardobj.gameObject;
        }

        #endregion

        public override string Name { get { return WeaponTableRow.Name; } }

        public string Ability
        {
            get
            {
                int nameID = WeaponTableRow.NameId;
                // Indexed by NameId, not by the row Id.
                return PBSettingsV3.Card.StringWeapon[nameID].Ability;
            }
        }


        /// <summary>
        /// Weapons report Nil for every row, whatever the table holds.
        /// </summary>
        public override PlayerAttribute Attribute { get { return PlayerAttribute.Nil; } }

        public override int ConfigHp { get { return WeaponTableRow.Hp; } }

        public override int ConfigAtk { get { return WeaponTableRow.Atk; } }

        public override int ConfigDef { get { return WeaponTableRow.Def; } }

        public override int NormalAttackId { get { return PBSettingsV3.Skill.AtkS[WeaponTableRow.NormalAttack].ActionId(1); } }

        public override PlayerKind Kind { get { return PlayerKind.WEAPON; } }

        /// <summary>
        /// 攻加成
        /// </summary>
        public float ExtraAtk { get { return this.WeaponTableRow.ExtraAtk; } }
        /// <summary>
        /// 防御加成
        /// </summary>
        public float ExtraDef { get { return this.WeaponTableRow.ExtraDef; } }

        /// <summary>
        /// Both messages are fixed text-table entries, so they are the same for every weapon.
        /// </summary>
        public override string UsingDescriptionMsg { get { return PBSettingsV3.Basic.StringBasic[1021].CnName; } }

        public override string UsingTypeMsg { get { return PBSettingsV3.Basic.StringBasic[3012].CnName; } }

        /// <summary>
        /// 武器图片id
        /// </summary>
        public int ShapeId { get { return WeaponTableRow.ShapeId; } }
        /// <summary>
        /// 武器万向
        /// </summary>
        public int Center { get { return WeaponTableRow.Center; } }
        /// <summary>
        /// 武器cd时间
        /// </summary>
        public int CdTime { get { return WeaponTableRow.CdTime; } }
        /// <summary>
        /// 武器图片URl
        /// </summary>
        public string ImgURL { get { return String.Format("images/Weapon/Weapon_{0}.png", ShapeId); } }
    }
}
