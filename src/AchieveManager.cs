/*
 * Builds per-condition views of an achievement and runs the server requests that keep
 * PBDatas.AchieveData current. GetAchieveInfo creates one AchieveBase subclass for each condition
 * counted in the Achievement settings. Each is filled with that condition's unlock parameters,
 * server progress and status. The coroutines send RID65, RID66 and RID67 through NetManager and
 * store a successful result. On a nonzero status they show a message from the string table
 * instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Common;
using Engine.Resource;
using Engine.Net;
using Common.Data;
using Common.Settings;
using Common.Settings.TablesV3;

public class AchieveManager
{
	//塞入拼圖解起來後的東西
	public static List<AchieveBase> GetAchieveInfo(int achieveId)
	{
		var dataLists = new List<AchieveBase>();

		if(!PBSettingsV3.Achievement.ContainsRow(achieveId))
		{
			DebugEx.LogError("ERROR 不存在的成就條件:",achieveId);
		}
		
		var lockNum = PBSettingsV3.Achievement[achieveId].GetLockConditionNum;
		for(var i = 0; i < lockNum; i++)
		{
			dataLists.Add(GetSingleAchieve(achieveId,i));
		}

		return dataLists;
	}

	//因為User端的server沒有做成一個正確的data結構，因此需要用這種方式取得各成就的資料
	//獲得成就單獨一個次項的資訊
	private static AchieveBase GetSingleAchieve(int achieveId, int seq)
	{
		// Settings accessors take one-based condition numbers, while server progress and status
		// use the zero-based seq; for the first condition seq is 0 and index is 1.
		var index = seq + 1;
		var setting = PBSettingsV3.Achievement[achieveId];
		var lockType = setting.GetUnlockType(index);
		var lockparam = PBSettingsV3.Achievement.GetUnlockParamsJson(index,achieveId);
		var serverNum = PBDatas.AchieveData.GetAchieveInfo(achieveId);		//相關數量

		// Missing server data yields a [0] progress value, so a condition with no server record
		// shows zero progress.
		var nowNum = GetServerNum(serverNum,seq);							//目前完成的數量
		var status = PBDatas.AchieveData.GetAchieveStatus(achieveId,seq);
		var achieve = GetAchieveInstance(lockType);

		var addInfo = string.Empty;
		if(PBSettingsV3.Achievement[achieveId].IsCustomString(index))
		{
			addInfo = PBSettingsV3.Achievement[achieveId].GetCustomStr(index);
		}
		
		achieve.init(achieveId,index,lockparam,(int)nowNum,status,addInfo);
		return achieve;
	}

	private static AchieveBase GetAchieveInstance(AchieveUnlockType lockType)
	{
		var precolumns = "Achieve";
		// Lock type value 3 gives the name Achieve3; an unqualified name is looked up only in the
		// calling assembly and the core library.
		var aclass = string.Concat(precolumns,((int)lockType));
		var type = Type.GetType(aclass);

		if(type == null) throw new NotSupportedException("沒有此成就類型! 條件 id="+((int)lockType));
		return (AchieveBase)type.Assembly.CreateInstance(type.ToString());

	}

	private static Json GetServerNum(Json serverNum, int i)
	{
		if(serverNum == null)
		{
			return Json.Parse("[0]");
		}
		if(serverNum[i] == null)
		{
			return Json.Parse("[0]");
		}
		return Json.Parse((string)serverNum[i]);
		
	}

	// 送狀態拿資料
	public static IEnumerator GetAchieveLockCondition(List<int> data=null)
	{
		DebugEx.Log("SendRID65 : 要求各成就解鎖條件狀態");

		var req = new RID65Request(data);
		
		yield return NetManager.Send(req);

		if(req.IsResultCorrect())
		{
			if(req.Status==0)
			{
				PBDatas.AchieveData.SetAchieveData(req.Result);
			}
			else
			{
				var error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
			}
		}
	}

	//獲得已解成就ID
	public static IEnumerator GetSolveAchieveId()
	{
		DebugEx.Log("SendRID67 : 已解成就id");

		var req = new RID67Request();
		yield return NetManager.Send(req);

		if(req.IsResultCorrect())
		{
			if(req.Status==0)
			{
				PBDatas.AchieveData.SetSolveAchieve((Json)req.Result.StringValue.ExAnalyticsStringNum());
			}
			else
			{
				var error = 16004;
				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
			}
		}


	}

	//取得使用資源解鎖的結果

	//準備送出
	public static IEnumerator RequestUseResourceUnlock(int achieveid,int seq,GameObject target,Action afterUpdate)
	{
		DebugEx.Log("SendRID66 : 要求使用資源解開拼圖條件");

		var req = new RID66Request(achieveid,seq);
		yield return NetManager.Send(req);
		if(req.IsResultCorrect())
		{
			if(req.Status==0)
			{
				ResourceManager.AddResourceItemsFromServer(req.Result);
				
				//更新自己的條件資料狀態
				PBDatas.AchieveData.UpdateStatusData(achieveid,seq-1);

				//檢查是否該成就已經解開
				var lockLen = PBSettingsV3.Achievement[achieveid].GetLockConditionNum;
				// seq is one-based here: seq - 1 marked the status array above, and
				// checkLastCondition skips the condition whose i + 1 equals seq. When every other
				// condition is already met, afterUpdate refreshes; otherwise only this row's
				// AchieveUnlock switches to the unlocked look.
				if(lockLen==1 || checkLastCondition(seq,achieveid))
				{	//照理來說不會這樣 or 最後一個條件了
					afterUpdate();	//重新整理
				}
				else //單純做出解鎖
				{
					target.transform.GetComponent<AchieveUnlock>().AfterUserResourceUpdate();
				}
			}
			else
			{
				var error = 16004;
				// Status 11 and 12 select their own string entries; any other nonzero status keeps
				// the default entry.
				switch(req.Status)
				{
					case 11:
					error = 1571;
					break;
					case 12:
					error = 1572;
					break;
				}

				CommonMessage.createOkUI(PBSettingsV3.String[error].Msg);
			}
		}
	}

	//檢查是否條件都滿足了(忽略IGNORE)
	private static bool checkLastCondition(int ignore,int achieveid)
	{
		var lockLen = PBSettingsV3.Achievement[achieveid].GetLockConditionNum;
		var index=0;

		for(var i = 0; i < lockLen; i++)
		{
			// With three conditions and ignore 2, zero-based statuses 0 and 2 are checked.
			index= i+1;
			if(ignore == index) continue;
			if(!PBDatas.AchieveData.GetAchieveStatus(achieveid,i))
			{
				return false;
			}
		}
		return true;
	}		
}
