/*
 * Map object recording a cell's PlayerAttribute, which ChangeAttribute can replace in place
 * without swapping the object.
 */
using System;
using UnityEngine;

namespace Battle.Data
{
    /// <summary>地圖屬性</summary>
    public sealed class BDMapAttributeObj : BDMapBaseObj
    {
        public BDMapAttributeObj(PlayerAttribute attribute)
        {
            Attribute = attribute;
        }

        /// <summary>取得格子屬性</summary>
        public PlayerAttribute Attribute { get; private set; }

        /// <summary>改變格子屬性</summary>
        public void ChangeAttribute(PlayerAttribute attribute)
        {
            Attribute = attribute;
        }

        public override string ToString()
        {
            // Only the first character of the enum's name is shown, so values that share an
            // initial letter print the same.
            return string.Format("[A:{0}]", Attribute.ToString().Substring(0,1));
        }
    }
}
