/*
 * Wraps one foothold battle: a Json of sub-stage records, plus a PVE selection record built from
 * the foothold id. IsWinStage, IsAllStarGet and GetSubID reach a sub-stage by its position in the
 * Json's key list. They turn the index into a key, then read slot 0 of the record as a win flag
 * and slot 1 as a star map. GetStarsStatus and GetSubStateDatas instead index the Json directly
 * with the integers they are given.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 存取大關的UIData
    /// S:設定	  X:關卡		   V:UI資料
    ///		   _SubStateDatas	  _SelectData	  _DisplayData							  _FriendData
    /// [6026,[[1,1,{0:1,1:0,2:0}],[2,"0001",{0:1,1:0,2:0}],[3,297,{0:0,1:0,2:0}],[4,[]]]	C_FHBattle	 在地圖上顯示的資料			 小關閉右邊顯示的顯示的資料
    /// </summary>
    public class FootholdBattleData
    {
        public FootholdBattleData(Json data, int footholdId)
        {
            SubStateDatas = data;
            SelectData = BattleSelectData.PVE(footholdId); //一打開顯示的細項資訊
        }

        /// <summary>
        /// 位置：小關
        /// </summary>
        public Json SubStateDatas { get; set; }

        #region 小關資料

        /// <summary>
        /// PVE相關資料
        /// </summary>
        public BattleSelectData SelectData { get; set; }		// 大關的關係ID

        public FriendData FriendData { get; set; }

        public  int GetSubStageLength
        {
            get { return SubStateDatas.Keys.Length; }
        }

        public string GetSubID(int index)
        {
            return SubStateDatas.Keys[index];
        }

        public Json GetStarsStatus(int index)
        {
            // Progress for three star terms [true,false,false]
            return SubStateDatas[index][1];
        }


        public Json GetSubStateDatas(int subid, int seq)
        {
            return SubStateDatas[subid][seq];
        }

        /// <summary>
        /// Returns false when no sub-stage data has been set; otherwise the index must be within
        /// the key list.
        /// </summary>
        public bool IsWinStage(int index)
        {
            if (SubStateDatas == null)
            {
                return false;
            }

            string substageid = SubStateDatas.Keys[index];
            bool iswin = (bool)SubStateDatas[substageid][0];
            return iswin;
        }

        /// <summary>
        /// True only when every star value is nonzero, so an empty star map gives true. For
        /// example, {0:1,1:0,2:0} returns false at key 1, and {0:1,1:1,2:1} returns true.
        /// </summary>
        public bool IsAllStarGet(int index)
        {
            if (SubStateDatas == null)
            {
                return false;
            }

            string substageid = SubStateDatas.Keys[index];
            Json stardatas = SubStateDatas[substageid][1];
            foreach (KeyValuePair<string, Json> item in stardatas)
            {
                if ((int)item.Value == 0)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

    }
}
