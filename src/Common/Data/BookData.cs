/*
 * Keeps the collection's card ids as a Json list; SetData replaces it wholesale and AddNewCard
 * appends an id only when IsNewCard finds no match in a linear scan.
 */
using UnityEngine;

using Common.Settings;
using Engine.Utility;
using Common;

namespace Common.Data {
	public class BookData : IGameDatas {

		public Json BookCardList;

		public BookData(){
			BookCardList = new Json();
		}

		public void Clear()
		{
			BookCardList = new Json();
		}

		public void SetData(Json result)
		{
			BookCardList = result;
		}

		//檢查是否這東西已經在藏書裡，得到一張新卡片
		public bool IsNewCard(int CID)
		{
			foreach(var check in BookCardList)
			{
				int CheckCID = (int)check.Value;
		    	if(CheckCID == CID)
		    	{
		     		return false;
		    	}
			}
			return true;
		}

		public void AddNewCard(int cid)
		{
			if(!IsNewCard(cid)) return;

			BookCardList.AddItem((Json)cid);
		}
	}
}
