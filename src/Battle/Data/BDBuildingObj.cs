/*
 * Holds a building's id, clamped hit points and skill actions, filling the actions from the skill
 * list its building table row points to.
 */
using System.Collections.Generic;

namespace Battle.Data {
	public class BDBuildingObj {
		private int _hp = 1;

		public BDBuildingObj(int id, int hp) {
			Id = id;
			MaxHp = hp;
			// MaxHp must be set first, because the Hp setter clamps against it and would otherwise
			// reduce the value to 0.
			Hp = MaxHp;

			Actions = new List<BDBaseSkill>();
		}

		public Common.Settings.TablesV3.CardTable.BuildingTable.Row Row {
			get { return Common.Settings.PBSettingsV3.Card.Building[Id]; }
		}

		public int Id { get; private set; }
		public List<BDBaseSkill> Actions { get; private set; }

		public int Hp {
			get { return _hp; }
			// Keeps Hp within 0..MaxHp; with MaxHp 100, assigning 130 stores 100 and assigning -5
			// stores 0.
			set {
				_hp = value;
				if (_hp < 0) {
					_hp = 0;
				} else if (_hp > MaxHp) {
					_hp = MaxHp;
				}
			}
		}

		public int MaxHp { get; private set; }

		/// <summary>
		/// Appends to Actions without clearing it, so calling twice adds every skill again; skill
		/// types other than Active and Passive are skipped.
		/// </summary>
		public void SetSkill(IBDActionObj self) {
			foreach (SkillDataStruct skill in Common.Settings.PBSettingsV3.Skill.DefA[Row.DefAId].GetStructs()) {
				switch (skill.Type) {
					case ActionType.Active:
						Actions.Add(BDActive.Create(skill.Id, self));
						break;
					case ActionType.Passive:
						Actions.Add(BDPassive.Create(skill.Id, self));
						break;
				}
			}
		}

	}
}
