/*
 * Gives a hero battle unit a second skill set that only opens once a grid link count reaches the
 * hero's ChGrid. SetSkill builds the base skills and then fills _objChAction from the hero's Ch
 * data. UpdateChState decides whether that set is open, queues its passives into the shared
 * ready-passive list, and reports the link margin. While the set is open, GetActive checks the Ch
 * actives before the base ones. Gas reads and writes through to the BDHero model.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDHeroObj : BDPlayerObj
    {
        /// <summary>
        /// True while the link reaches ChGrid. It lets UpdateChState report "msg" only on the
        /// closed-to-open change, and it lets GetActive use the Ch actives.
        /// </summary>
        protected bool _isOpenCh;
        protected List<BDBaseSkill> _objChAction;
        public BDHeroObj(BDModel modelData) : base(modelData)
        {
            _objChAction = new List<BDBaseSkill>();
        }

        public BDHero BDHero
        {
            get
            {
                // The cast throws InvalidCastException if the model passed to the constructor is
                // not a BDHero.
                return (BDHero)this.BDModel;
            }
        }

        public override int Gas
        {
            get
            {
                return this.BDHero.Gas;
            }
            set
            {
                this.BDHero.Gas = value;
            }
        }

        public override int MaxGas
        {
            get
            {
                return this.BDHero.MaxGas;
            }
            // Writes are discarded, so MaxGas always comes from the model.
            set
            {

            }
        }

        public override void SetSkill(IBDActionObj self)
        {
            base.SetSkill(self);
            // Ch skills are kept apart from the base abilities so they only take effect after
            // opening. Entries whose type is neither Active nor Passive are skipped.
            List<SkillDataStruct> chDatas = this.BDHero.GetChDatas();
            foreach (SkillDataStruct item in chDatas)
            {
                switch (item.Type)
                {
                    case ActionType.Active:
                        _objChAction.Add(BDActive.Create(item.Id, self));
                        break;

                    case ActionType.Passive:
                        _objChAction.Add(BDPassive.Create(item.Id, self));
                        break;
                }
            }
        }

        public Json UpdateChState(int linkArrayGrid)
        {
            Json jsonReturn = new Json();
            // A ChGrid of zero or less means the hero has no Ch threshold, and the state is forced
            // closed.
            int heroGrid = this.BDHero.ChGrid;
            if (heroGrid > 0)
            {
                // For example, linkArrayGrid 5 with ChGrid 3 gives g = 2, so the set opens. With
                // linkArrayGrid 2, g = -1 and the set closes.
                var heroLink = linkArrayGrid - heroGrid;
                jsonReturn["g"] = heroLink;
                if (heroLink >= 0)
                {
                    foreach (BDBaseSkill item in _objChAction)
                    {
                        if (item.BaseType == ActionType.Passive)
                        {
                            // Each open call appends these passives again; the ready list is only
                            // emptied by ClearReadyPassive.
                            AddReadyPassive((BDPassive)item);
                        }
                    }
                    //顯示節奏對話
                    if (_isOpenCh == false)
                    {
                        _isOpenCh = true;
                        // Set only on the first call after being closed, so later open calls
                        // return just "g".
                        jsonReturn["msg"] = true;
                    }
                }
                else
                    _isOpenCh = false;
            }
            else
                _isOpenCh = false;
            return jsonReturn;
        }

        public override BDActive GetActive()
        {
            // Ch actives are checked in list order, and the first one whose IsEnough is true wins.
            if (_isOpenCh == true)
            {
                foreach (BDBaseSkill baseAction in _objChAction)
                {
                    if (baseAction.BaseType == ActionType.Active)
                    {
                        if (((BDActive)baseAction).IsEnough() == true)
                        {
                            return (BDActive)baseAction;
                        }
                    }
                }
            }
            return base.GetActive();
        }
    }
}
