/*
 * Represents a player unit whose HP and max HP are the shared user object's values, so all such
 * units read and write one HP pool. `SetSkill` adds the sep abilities to the base skills.
 * `UpdateSepAbilityState` must run to unlock them, and `GetActive` then picks one active by
 * priority.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDPlayerObj : BDModelObj
    {
        /// <summary>
        /// Sep abilities built in `SetSkill`; they are used only while `_isOpenSep` is true.
        /// </summary>
        protected List<BDBaseSkill> _objSepAction;
        /// <summary>
        /// Set only by `UpdateSepAbilityState`, so `GetActive` ignores sep actives until that has
        /// run with a met condition.
        /// </summary>
        protected bool _isOpenSep;

        public BDPlayerObj(BDModel modelData) : base(modelData)
        {
            _objSepAction = new List<BDBaseSkill>();
        }

        public BDPlayer Player =>
            (BDPlayer)BDModel;

        public override bool IsCanAtk =>
            !IsDaze();

        public override int MaxHp
        {
            get
            {
                return BData.User.UserObj.MaxHp;
            }
            // Assignments are ignored; max HP always comes from the user object.
            set
            {
            }
        }

        public override int Hp
        {
            get
            {
                return BData.User.UserObj.Hp;
            }
            set
            {
                // Writes go straight to the user object, so damage to any player unit lowers the
                // shared HP.
                BData.User.UserObj.Hp = value;
            }
        }

        public override void SetSkill(IBDActionObj self)
        {
            base.SetSkill(self);
            var datas = Player.GetSepAbilityDatas();
            foreach (var data in datas)
            {
                // Only active and passive types are built; any other type is logged and skipped.
                switch (data.Type)
                {
                    case ActionType.Active:
                        _objSepAction.Add(BDActive.Create(data.Id, self));
                        break;
                    case ActionType.Passive:
                        _objSepAction.Add(BDPassive.Create(data.Id, self));
                        break;
                    default:
                        DebugEx.LogError(new object[]
                        {
                            "職業特性內有範圍外的技能類型 : ",
                            data.Type
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Checks `SepAbilityCond` with the battle random source. When the condition is met it
        /// queues every sep passive and enables sep actives; otherwise it turns them off. Returns
        /// the new state.
        /// </summary>
        public bool UpdateSepAbilityState(IBDActionObj self)
        {
            if (BDCondition.Instance(BData.Random).IsEnough(Player.SepAbilityCond(), self, null))
            {
                _isOpenSep = true;
                foreach (BDBaseSkill baseSkill in _objSepAction)
                {
                    if (baseSkill.BaseType == ActionType.Passive)
                    {
                        AddReadyPassive((BDPassive)baseSkill);
                    }
                }
            }
            else
            {
                _isOpenSep = false;
            }
            return _isOpenSep;
        }

        /// <summary>
        /// Returns the first active that passes `IsEnough`, checking in order: sep actives when
        /// enabled, then base actions, then normal attacks. Returns null when none qualify.
        /// </summary>
        public virtual BDActive GetActive()
        {
            if (_isOpenSep)
            {
                foreach (BDBaseSkill baseSkill in _objSepAction)
                {
                    if (baseSkill.BaseType == ActionType.Active && ((BDActive)baseSkill).IsEnough())
                    {
                        return (BDActive)baseSkill;
                    }
                }
            }
            foreach (BDBaseSkill baseSkill in _objBaseAction)
            {
                if (baseSkill.BaseType == ActionType.Active && ((BDActive)baseSkill).IsEnough())
                {
                    return (BDActive)baseSkill;
                }
            }
            foreach (var active in _objNormalAttack)
            {
                if (active.IsEnough())
                {
                    return active;
                }
            }
            return null;
        }
    }
}
