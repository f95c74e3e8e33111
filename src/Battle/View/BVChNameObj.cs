/*
 * Name label for hero players only. Create spawns the label prefab under the given parent, fills
 * it with the hero's name, keeps it for BattleParam.ChTime seconds and then destroys it. For any
 * other kind the coroutine ends at once without yielding.
 */
using Battle.Data;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    public class BVChNameObj : MonoBehaviour
    {
        [Comment("名稱", CommentType.Info)]
        public Text UIName;

        public void SetData(string name)
        {
            UIName.text = name;
        }

        public static IEnumerator Create(GameObject parent, BDPlayerObj playerObj)
        {
            if (playerObj.Kind == PlayerKind.HERO)
            {
                GameObject prefab = Resources.Load("Battle/Obj/BVChNameObj", typeof(GameObject)) as GameObject;
                GameObject obj = parent.ExAddChild(prefab);
                BVChNameObj Cop = obj.transform.GetComponent<BVChNameObj>();

                // The cast to BDHero relies on a HERO kind carrying a BDHero model.
                Cop.SetData(((BDHero)playerObj.BDModel).ChName);
                yield return new WaitForSeconds(BattleParam.ChTime);
                Destroy(obj);
            }
        }
    }
}
