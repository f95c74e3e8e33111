/*
 * Builds the player side of the battle view: one user object and one team panel for each hero
 * order id, then forwards gas and skill-mask updates to those panels. Restore must run before
 * UpdateSkillMask, AddGasForAll or CheckGas, because it creates PlayerTeams.
 */
#region using

using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

#endregion

namespace Battle.View
{
    public class BVPlayManager : BVBaseManager
    {
        #region public - Var
        [Comment("玩家資訊位置", CommentType.Info)]
        public GameObject PlayerTeamPoint;
        [Comment("玩家物件資源(短)", CommentType.Info)]
        public GameObject SourceUserObjShort;
        [Comment("玩家物件資源(長)", CommentType.Info)]
        public GameObject SourceUserObjLong;
        [Comment("玩家資訊資源", CommentType.Info)]
        public GameObject SourcePlayerTeam;

        public BVUserObj UserObj { get; private set; }

        /// <summary>
        /// Team panels keyed by hero order id, created by CreatePlayerTeam.
        /// </summary>
        public Dictionary<int, BVPlayerTeam> PlayerTeams { get; private set; }
        
        #endregion
        
        #region private - Func

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 建立玩家物件與玩家資訊.
        /// </summary>
        public override IEnumerator Restore()
        {
            CreateUserObj();
            CreatePlayerTeam();
            yield break;
        }

        public void CreateUserObj()
        {
            // The user object is built from the long prefab as a child of this manager.
            UserObj = gameObject.ExAddChild(SourceUserObjLong).GetComponent<BVUserObj>();
            UserObj.SetData(BData.User.UserObj);
        }
        
        public void CreatePlayerTeam()
        {
            // A fresh dictionary replaces any earlier one, and the panels are added under
            // PlayerTeamPoint in the order the ids are returned.
            PlayerTeams = new Dictionary<int, BVPlayerTeam>();
            var orders = BData.Teams.GetHeroOrderIDs();
            var count = orders.Count;

            for (var i = 0; i < count; i++)
            {
                var pt = PlayerTeamPoint.ExAddChild(SourcePlayerTeam).GetComponent<BVPlayerTeam>();
                pt.Init(orders[i]);
                PlayerTeams.Add(orders[i], pt);
            }
        }

        public void UpdateSkillMask()
        {
            foreach (var data in PlayerTeams)
            {
                data.Value.UpdateMask();
            }
        }
        
        public IEnumerator AddGasForAll(Dictionary<int,int> data)
        {
            var routines = new List<IEnumerator>();
            foreach (var pair in data)
            {
                // Each id must have a panel, or the indexer throws; all gas animations run in
                // parallel in the returned routine.
                routines.Add(PlayerTeams[pair.Key].PlayAddGas(pair.Value));
            }
            return routines.Parallel();
        }

        public void CheckGas()
        {
            foreach (var data in PlayerTeams)
            {
                data.Value.CheckGas();
            }
        }
        #endregion
    }
}
