/*
 * Holds server achievement progress keyed by achievement id and the list of solved ids, raising
 * COMPLETE on the shared AchieveEvent when an id becomes solved. SetAchieveData stores each entry
 * and re-checks whether every condition in its s array is met. SetSolveAchieve adds ids the server
 * reports as solved. Status queries treat a solved id, or -1, as having every condition met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Common;

namespace Common.Data{
	public class AchieveData : IGameDatas
	{
		private Dictionary<int,Json> 	_achieveLists;
		private List<int> 				_solveList;

		private AchieveEvent _event =new AchieveEvent();
		public AchieveEvent Event{get{return _event;}}

		public AchieveData()
		{
			_achieveLists 	= new Dictionary<int,Json>();
			_solveList 		= new List<int>();
		}

		public void Clear()
		{
			_achieveLists.Clear();
			_solveList.Clear();
		}

		//設定成就解鎖次數的東西
		public void SetAchieveData(Json data)
		{
			var keys = data.Keys;
			var keylen = keys.Length; 
			int key = 0;
			Json achieve;
			for(var i = 0; i < keylen; i++)
			{
				// Each key is converted to an integer achievement id before the entry is looked up
				// and stored.
				key = System.Convert.ToInt32(keys[i]);		//成就ID
				achieve = data[key];
				UpdateData(key,achieve);
			}
		}

		//更新某個成就
		private void UpdateData(int key,Json achieveData)
		{
			if(!_achieveLists.ContainsKey(key))
			{
				_achieveLists.Add(key,achieveData);
			}
			_achieveLists[key] = achieveData;

			SolveAllAchieve(key);
		}

		public void SetSolveAchieve(Json data)
		{
			foreach(var kid in data)
			{
				var value = kid.Value.IntValue;
				if(!_solveList.Contains(value))
				{
					_solveList.Add(value);
					_event.DispatchCallback(AchieveEventType.COMPLETE,value);
				}
			}
		}

		//確定這個成就是否已經全部解開
		private void SolveAllAchieve(int achieveid)
		{
			if(_achieveLists[achieveid]["s"]!=null)
			{
				var datas = _achieveLists[achieveid]["s"];
				// Treating the s value as an array lets the loop visit its elements; a single 0
				// element means the achievement is unsolved, and any earlier solved entry for it
				// is dropped.
				datas.IsArray=true;
				var solve = true;
				foreach(var kid in datas)
				{
					var value = kid.Value.IntValue;
					if(value == 0)
					{
						solve = false;
						break;
					}
				}

				if(solve)
				{
					_solveList.Add(achieveid);
					_event.DispatchCallback(AchieveEventType.COMPLETE,achieveid);
				}
				else
				{
					if(_solveList.Contains(achieveid))
					{
						_solveList.Remove(achieveid);
					}
				}
			}
		}

		//發現解開的條件，把這個條件記錄該成就的資料中
		public void UpdateStatusData(int achieveid,int index)
		{
			if(_achieveLists.ContainsKey(achieveid))
			{
				// Writes 1 into the zero-based slot of the s array; unknown achievement ids are
				// ignored.
				_achieveLists[achieveid]["s"][index]=(Json)1;
			}
		}


		//各條件的顯示狀態
		public bool GetAchieveStatus(int achieveId,int index)
		{
			if(IsUnlock(achieveId)) return true;		//如果在已解的條件中則返回
			
			if(!_achieveLists.ContainsKey(achieveId))
				return false;

			if(!_achieveLists[achieveId].ContainsKey("s"))
				return false;

			return (bool)_achieveLists[achieveId]["s"][index];
		}

		//獲得某個成就名稱
		public Json GetAchieveInfo(int achieveId)
		{
			if(!_achieveLists.ContainsKey(achieveId))
				return null;
			
			if(_achieveLists[achieveId].ContainsKey("n"))
				return _achieveLists[achieveId]["n"];

			return null;
		}

		public bool IsUnlock(int achieveid)
		{
			if(_solveList.Contains(achieveid) || achieveid == (-1)) return true;
			else return false;
		}
	}
}
