/*
 * Reacts to server update flags. The payload is walked as an array, and each element's integer
 * value picks a case. Codes 450, 461 and 471 also invoke an optional static callback, assigned
 * elsewhere, next to setting flags on the shared alliance UI data. Unlisted codes are ignored.
 */
using System;
using System.Collections.Generic;

namespace Assets.Common.Scripts.Net.Request
{
	internal class RequestUpdata
	{
		public static Action RidRequest450 { get; set; }
		public static Action RidRequest461 { get; set; }
		public static Action RidRequest471 { get; set; }

		public static void RpcUpdateFlag(Json obj)
		{
			Json obj2 = obj;
			obj2.IsArray = true;
			foreach (KeyValuePair<string, Json> item in obj2)
			{
				// Only the value's integer code is used; the key is ignored.
				var num = (int)item.Value;
				switch (num)
				{
				case 450:
					if (RidRequest450 != null)
					{
						RidRequest450();
					}
					// Code 450 refreshes the player's alliance info after the callback, whether or
					// not a callback is set.
					AllianceController.CallMyAllianceInfo();
					break;
				
				case 455:
					// UI聯盟
					global::Common.Data.PBDatas.UpdateData.SetMainReportByUpdate(global::Common.Data.ReportInfoType.Alliance, true);                       
					Assets.Alliance.Scripts.AllianceConfig.ThisUIData.InvitePageData.EndFlag = true;
					break;

				case 461:
					Assets.Alliance.Scripts.AllianceConfig.ThisUIData.ShrineData.UpdteFlag = true;
					if (RidRequest461 != null)
					{
						RidRequest461();
					}
					break;
				case 471:
					Assets.Alliance.Scripts.AllianceConfig.ThisUIData.ChatData.Update = true;
					if (RidRequest471 != null)
					{
						RidRequest471();
					}
					break;
				}
			}
		}
	}
}
