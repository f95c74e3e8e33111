/*
 * One star reward slot. SetData activates it, builds a chest under Content and shows the
 * first-time icon only for first-time stars. Open needs SetData to have run, because it opens that
 * chest.
 */
using UnityEngine;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVStarAwardObj : MonoBehaviour
    {
        [Comment("內容", CommentType.Info)]
        public GameObject Content;

        [Comment("第一次取得", CommentType.Info)]
        public GameObject FirstTimeIcon;

        private BVOpenTreasure _treasure;

        public void SetData(BVStarItem starItem)
        {
            gameObject.SetActive(true);
            _treasure = BVOpenTreasure.Create(Content, starItem.Type, starItem.Item);
            FirstTimeIcon.SetActive(starItem.IsFirstTime);
        }

        public void Open()
        {
            _treasure.Open();
        }
    }
}
