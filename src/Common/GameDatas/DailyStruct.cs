/*
 * Holds one daily task or activity task. SetData fixes its ids, type, timestamp and two reward
 * items from the DailyTask settings table, or from its ActTask subtable for activities. Progress
 * and completion are read live from achievement data on each access. SetActivityData reads the
 * type from ActTask, then calls SetData with isActivity true. Any property that reads AchieveInfo
 * needs SetData to have set AchieveID first.
 */
using UnityEngine;
using System.Collections.Generic;

using Engine.Utility;
using Common.Settings;
using Common.Settings.TablesV3;
using Common.Resource;
using Common.Players;
using Common.Event;
using Common.Data;

namespace Common.GameDatas
{
	public class DailyStruct 
	{
        public int ID { get; private set; }
        public DailyTaskType Type { get; private set; }

        List<IResourceItem> allRewardList;

        public bool Solve { get { return AchieveInfo.Solve; } }
        /** 是否為活動 **/
        public bool IsActivity { get; private set; }


        /// <summary>
        /// 解鎖條件
        /// DefaultNum
        /// </summary>
        /// <returns>解鎖條件.</returns>
        public int GetUnlockParams { get { return AchieveInfo.DefaultNum; } }

        /// <summary>
        /// Returns the first entry AchieveManager gives for the id, looked up again on every
        /// access.
        /// </summary>
        public AchieveBase AchieveInfo { get { return AchieveManager.GetAchieveInfo(this.AchieveID)[0]; } }

        /// <summary>
        /// 獲取解鎖方式.
        /// AchieveUnlockType
        /// </summary>
        /// <returns>解鎖方法.</returns>
        public AchieveUnlockType GetUnlockType { get { return AchieveInfo.AchieveType; } }



        public Json ServerNumInfo { get { return PBDatas.AchieveData.GetAchieveInfo(AchieveID); } }

        /// <summary>
        /// While unsolved, this is the first value of the server's achievement info. Once solved it
        /// reports DefaultNum, so a goal of 5 shows 5.
        /// </summary>
        public int ServerNum { get { return Solve == false ? (int)PBDatas.AchieveData.GetAchieveInfo(AchieveID)[0] : GetUnlockParams; } }

        public int AchieveID { get; private set; }
        public int TitleID { get; private set; }

        /// <summary>
        /// Only two states: Ing until the achievement is solved, then Receive.
        /// </summary>
        public DailyTaskStatus TaskStatus
        {
            get
            {
                if (Solve == false)
                {
                    return DailyTaskStatus.Ing;
                }
                else
                {
                    return DailyTaskStatus.Receive;
                }
            }
        }

        public List<IResourceItem> AllRewardList
        {
            get { return allRewardList; }
        }

        public double TimeStamp { get; private set; }


        public void SetData(int id, DailyTaskType type, double timeStamp , bool isActivity = false)
        {
            ID = id;
            IsActivity = isActivity;
            AchieveID = isActivity == false ? PBSettingsV3.DailyTask[id].Achieve : PBSettingsV3.DailyTask.ActTask[id].Achieve;
            Type = type;

            TimeStamp = timeStamp;


            // The list is rebuilt on each SetData, so repeated calls replace the rewards rather
            // than add to them.
            allRewardList = new List<IResourceItem>();

            Json reward = isActivity == false ? PBSettingsV3.DailyTask[id].Reward1 : PBSettingsV3.DailyTask.ActTask[id].Reward1;
            // Each reward entry is positional: element 0 is the resource type, element 2 is passed
            // as the second argument and element 1 as the third.
            IResourceItem resourceItem1 = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)reward[0], (int)reward[2], (int)reward[1]);
            AllRewardList.Add(resourceItem1);

            reward = isActivity == false ? PBSettingsV3.DailyTask[id].Reward2 : PBSettingsV3.DailyTask.ActTask[id].Reward2;
            IResourceItem resourceItem2 = PBResource.GetResoureItemFromPackage((ResourceItemType)(int)reward[0], (int)reward[2], (int)reward[1]);
            AllRewardList.Add(resourceItem2);
        }

        public void SetActivityData(int id, double timeStamp)
        {
            DailyTaskType type = (DailyTaskType)PBSettingsV3.DailyTask.ActTask[id].Type;
            SetData(id, type, timeStamp, true);
        }
    }

    public class DailyTaskEvent : BaseEvent<DailyTaskEvenType>
    {

    }

}
