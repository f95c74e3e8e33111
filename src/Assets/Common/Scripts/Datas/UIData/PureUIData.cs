/*
 * UI data adding no members beyond its base type.
 */
using UnityEngine;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class PureUIData : BaseUIData
    {
        public PureUIData() { }
    }
}
