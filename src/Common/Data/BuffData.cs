/*
 * Tracks active buff items by id and sums their effects onto base office, hero and army values. At
 * most one timed buff, one whose BuffTime is not -1, is kept at a time. Adding another removes the
 * previous one and restarts a timer that counts BuffTime down and removes the buff at zero.
 * ResetTimeData asks the server for buff resources again when connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

using Engine.Net;
using Common;
using Common.Settings;
using Common.Players;
using Common.MaterialItem;

namespace Common.Data
{
	/// <summary>
	/// 存放效果道具資訊
	/// </summary>
	public class BuffData : IGameDatas
	{
		private Dictionary<int,BuffItemDB> 	_buffLists;
		private BuffItemDB					_templeBuff;

		public BuffData()
		{
			_buffLists = new Dictionary<int, BuffItemDB>();
		}

		public void Clear()
		{
			TimerEx.RemoveTimer(this);
			_buffLists.Clear();
			_templeBuff = null;
		}

		//計時buff是直接這樣!
		//設定計時器
		private void SetTimeCount()
		{
			// Removing first keeps a single timer per instance even when a new timed buff replaces
			// the old one.
			TimerEx.RemoveTimer(this);

			TimerEx.OnTimer(this,1,
				(x)=>
				{
					if(_templeBuff != null)
					{
						// The buff is removed on the tick after BuffTime reaches zero, so a
						// BuffTime of 3 is removed on the fourth tick.
						if(_templeBuff.BuffTime <= 0) 
						{
							ClearTempleBuff();
							TimerEx.RemoveTimer(this);
						}
						else
						{
							_templeBuff.BuffTime -= 1;
						}
					}
				});
		}

		public BuffItemDB GetBuffById(int id)
		{
			if(_buffLists.ContainsKey(id))
			{
				return _buffLists[id];
			}
			return null;
		}

		#region 更新Data時用的
		private List<BuffItemDB> AllBuffs {
			get {

				// Copies the values so callers loop over a separate list rather than the
				// dictionary.
				var buffs = new List<BuffItemDB> ();

				foreach (var item in _buffLists) {
					buffs.Add (item.Value);
				}
				return buffs;		
			}
		}

		public void AddBuff(BuffItemDB buff)
		{
			var id = buff.Id;
			if(!_buffLists.ContainsKey(buff.Id)) 
			{
				_buffLists.Add(buff.Id,buff);
			}
			_buffLists[buff.Id] = buff;


			if(buff.BuffTime != -1)
			{
				ClearTempleBuff ();
				// Stored again because ClearTempleBuff may have just removed this same id when the
				// new timed buff shares it with the old one.
				_buffLists[buff.Id] = buff;
				_templeBuff = buff;
				SetTimeCount();
			}
		}

		private void ClearTempleBuff ()
		{
			if (_templeBuff != null) 
			{
				_buffLists.Remove (_templeBuff.Id);
				_templeBuff = null;
			}
		}

		public BuffItemDB TempleBuff
		{
			get {return _templeBuff;}
		}

		/// <summary>
		/// 向Server重新取得userResource中的道具商城．GUI計時器用
		/// </summary>
		public void ResetTimeData()
		{
			if(NetManager.IsConnectToServer())
			{
				CoroutineV2.StartCoroutine(UpdateBuff());
			}
		}

		//獲得Buff道具
		private IEnumerator UpdateBuff()
		{
			var req = new RID10Request(ResourceItemType.BUFF.ToString().ToLower());
			yield return NetManager.Send(req);
			if(req.IsResultCorrect())
			{
				if(req.Status==0)
				{
					Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result);

				}
				else
				{
					MainControl.ShowNetErrorMsg(string.Concat("收到rid10錯誤回傳資料: status:",req.Status,"data:",req.Result.ToString()));
				}
			}
		}
		#endregion

		#region 獲得道具加的資訊
		public float GetOfficeBuff (OfficePointItemType type, OfficeBuffType buffType, int baseValue)
		{
			var allValue = 0f;

			foreach (var it in AllBuffs) {
				allValue += it.GetOfficeBuff (type, buffType, baseValue);		//帶上buff型態
			}

			// Each buff returns only its extra amount; base 100 with buffs adding 10 and 5 gives
			// 115.
			return allValue+baseValue;						//加上實際數值
		}

		public string GetHeroBuffStr(PlayerBase hero)
		{
			var strbuff = string.Empty;
			foreach (var it in AllBuffs) 
			{
				strbuff += it.GetHeroBuffStr(hero);		//帶上buff型態
			}

			return strbuff;
		}
		public int GetHeroeBuff(PlayerBase hero,PlayerAbility type, int baseValue)
		{
			int allValue = 0;

			foreach (var it in AllBuffs) {
				allValue += it.GetHeroBuff(hero,type, baseValue);		//帶上buff型態
			}

			return allValue+baseValue;						//加上實際數值
		}

		public int GetArmyBuff(PlayerArmyBase army,PlayerAbility type,int baseValue)
		{
			var allValue = 0;

			foreach (var it in AllBuffs) {
				allValue += it.GetArmyBuff(army,type, baseValue);		//帶上buff型態
			}

			return allValue+baseValue;						//加上實際數值
		}

		#endregion
	}
}
