/*
 * Jigsaw notice page: clears Container and then builds the jigsaw piece for Data[0] in a coroutine
 * on this component.
 */
using UnityEngine;
using Engine.Datas;
using Common.Settings;

namespace Assets.Timeline
{
    public class TimelineBookRightJigsaw : TimelineBookRightPageBase
    {
        /// <summary>
        /// 拼圖的物件容器
        /// </summary>
        public GameObject Container;
        /// <summary>
        /// 拼圖實體
        /// </summary>
        private GameObject _objJigsaw;

        public override void UpdateUI(TimelineEventItemInfo info)
        {
            int peaceId = info.Data[0];

            //先動態產生
            Container.ExRemoveAllChildren();
            // Children are removed first so that repeated updates do not stack pieces.
            StartCoroutine(PBSettingsV3.Map.Jigsaw[peaceId].addJigsawOnly(Container, StorageType.Not));
        }
    }
}
