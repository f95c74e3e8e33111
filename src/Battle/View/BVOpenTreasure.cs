/*
 * A treasure chest view. Create loads the prefab for a treasure type, attaches it under a parent
 * and puts the item's icon into its Content. Open later plays the "Open" animation and a delayed
 * reward sound.
 */
using Common.MaterialItem;
using UnityEngine;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVOpenTreasure : MonoBehaviour
    {
        [Comment("寶箱內容", CommentType.Info)]
        public GameObject Content;

        [Comment("動畫", CommentType.Info)]
        public Animator Animator;

        public void SetData(IResourceItem item)
        {
            item.AddIconObj(Content);
        }

        public void Open()
        {
            Animator.Play("Open");
            //開啟聲
            Common.Audio.PBAudio.PlayDelay(AudioID.ReceiveReward);
        }

        public static BVOpenTreasure Create(GameObject parent, TreasureType type, IResourceItem item)
        {
            // The prefab path ends in the type's integer value, so a type whose value is 2 loads
            // Battle/Treasure/BVOpenTreasure_2.
            GameObject prefab = Resources.Load("Battle/Treasure/BVOpenTreasure_" + (int)type, typeof(GameObject)) as GameObject;
           
            BVOpenTreasure treasure = parent.ExAddChild(prefab).GetComponent<BVOpenTreasure>();

            treasure.SetData(item);

            return treasure;
        }

        public static BVOpenTreasure Create(GameObject parent, BVAwardItem awardItem)
        {
            return Create(parent, awardItem.Type, awardItem.Item);
        }
    }
}
