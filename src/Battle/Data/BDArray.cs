/*
 * Groups map block indexes with a list of hero order ids and a player attribute, and answers
 * queries about the objects on those blocks. Object lookups go through the map of the shared
 * BattleDataV2 instance. Ability totals add up the value reported by each such object. Action
 * checks look for any hero id that is not in an ignore list.
 */
using System;
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDArray
    {
        public BDArray(List<int> indexs, List<int> herosOrderId, PlayerAttribute attribute)
        {
            Indexs = indexs;
            HerosOrderId = herosOrderId;
            Attribute = attribute;

            // Combo bonus starts at zero for every new array and can be set later through the
            // public setter.
            ComboPlus = 0;
        }

        public BattleDataV2 BData { get { return BattleDataV2.Instance; } }

        public List<int> Indexs { get; private set; }
        public List<int> GetAllIndex()
        {
            // Returns a new list holding the indexes, so callers can add or remove entries without
            // changing Indexs.
            return new List<int>(Indexs);
        }

        public List<int> HerosOrderId { get; private set; }

        public PlayerAttribute Attribute { get; private set; }

        public int ComboPlus { get; set; }
        
        public int Count
        {
            get
            {
                // A null index list counts as zero blocks.
                if (Indexs != null)
                    return Indexs.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Returns true at the first hero id not in ignoreHeros. Returns false if every id is
        /// ignored or HerosOrderId is empty.
        /// </summary>
        public bool CanAction(IList<int> ignoreHeros)
        {
            for (int i = 0; i < HerosOrderId.Count; i++)
            {
                if (!ignoreHeros.Contains(HerosOrderId[i]))
                {
                    return true;
                }
            }
            return false;
        }

        public List<T> GetAllObjs<T>() where T : IBDActionObj
        {
            // Fetches the objects of type T that sit on the blocks listed in Indexs.
            return BData.Map.GetBlockObjs<T>(Indexs);
        }

        public int GetAbility(PlayerAbility ability, BDConditionParam param = null)
        {
            int res = 0;

            var objs = GetAllObjs<IBDActionObj>();
            foreach (var obj in objs)
            {
                // Adds each object's value, so objects giving 2 and 3 yield 5, and no objects
                // yield 0.
                res += obj.GetAbility(ability, param);
            }

            return res;
        }

        public override string ToString()
        {
            string indexStr = "[";
            int i;
            for (i = 0; i < Indexs.Count; i++)
            {
                // Each entry is followed by a space, so indexes 1 and 2 print as "[1 2 ]".
                indexStr += Indexs[i] + " ";
            }
            indexStr += "]";
            string heroStr = "[";
            for (i = 0; i < HerosOrderId.Count; i++)
            {
                heroStr += HerosOrderId[i] + " ";
            }
            heroStr += "]";
            return string.Format("位置: {0}\n英雄: {1}\n屬性: {2}", indexStr, heroStr, Attribute);
        }
    }
}
