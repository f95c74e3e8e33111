/*
 * Immutable pair of an action type and its table id, both fixed at construction.
 */
using UnityEngine;

namespace Battle.Data
{
    public class SkillDataStruct
    {
        public SkillDataStruct(ActionType type, int id)
        {
            Type = type;
            Id = id;
        }

        public ActionType Type { get; private set; }
        public int Id { get; private set; }
    }
}
