/*
 * Polls the server for per-category status, such as mail count, server time, activity flags and
 * local notifications, and publishes the results through observers and the BuildsInfos event.
 * Every request sends an RID691Request, and processData splits the reply by status type. For each
 * type it starts one buildsInfoNotify coroutine, which updates state, dispatches the payload and,
 * if the reply gives a delay, waits and then re-requests that one type. Single-type requests share
 * the _requestIng flag and a wait queue, so only one is in flight at a time. StopAllRequest ends
 * every polling loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Common.Data.PBDatas;
using Common.MaterialItem;
using Engine.Net;
using UnityEngine;
using Assets.Common.Scripts.Datas.UIData;

public class AllBuildStatus
{
	/// <summary>
	/// True while a single-type request is in flight; the all-types and list requests do not check
	/// or set it.
	/// </summary>
	static private bool _requestIng = false;
    static public ValueObserver<int> _MailInfo = new ValueObserver<int>(0);
    static private ValueObserver<DateTime> _timeStampInfo = new ValueObserver<DateTime>();
    

    static private ValueObserver<Json> _battleActivityUpdateInfo = new ValueObserver<Json>();
	
    static private AllBuildStatusEvent _buildsEvent = new AllBuildStatusEvent();
	
	/// <summary>
	/// Holds at most one running notify coroutine per status type, so a new reply replaces the old
	/// loop and StopAllRequest can reach every loop.
	/// </summary>
	static private Dictionary<UpdateBuildStatusType, IEnumeratorV2> _map = 
		new Dictionary<UpdateBuildStatusType, IEnumeratorV2>();

    /// <summary>
    /// Set only by the LOCAL_NOTIFICATIONS case, after each entry's first value has been turned
    /// into an absolute realtimeSinceStartup time.
    /// </summary>
    static public Json LocalNotificationInfos { get; private set; }

    static public ValueObserver<int> MailInfo
    {
        get { return _MailInfo; }
    }

    static public ValueObserver<DateTime> TimeStampInfo
    {
        get { return _timeStampInfo; }
    }

    static public ValueObserver<Json> BattleActivityUpdateInfo
    {
        get { return _battleActivityUpdateInfo; }
    }

    static public AllBuildStatusEvent BuildsInfos
    {
        get { return _buildsEvent; }
    }


    public static void RequestAllBuildsInfos()
    {
		
		CoroutineV2.StartCoroutine(sendRequestAllBuilds());

    }

    static private IEnumerator sendRequestAllBuilds()
    {
		
		var req = new RID691Request();
		yield return NetManager.SendNoMask(req);
		if (req.IsResultCorrect() && req.Status == 0)
		{
			processData(req.Result);
		}
		
    }

    public static IEnumerator RequestListsBuildsInfos(UpdateBuildStatusType[] lists)
    {

        yield return CoroutineV2.StartCoroutine(sendRequestListsBuilds(lists));

    }

    static private IEnumerator sendRequestListsBuilds(UpdateBuildStatusType[] lists)
    {

        var req = new RID691Request(lists);
        yield return NetManager.SendNoMask(req);
        if (req.IsResultCorrect() && req.Status == 0)
        {
            processData(req.Result);
        }

    }

	public static void RequestSingleRequest(UpdateBuildStatusType id)
	{
		CoroutineV2.StartCoroutine(sendSingleRequest(id));
		
	}
	
	static private IEnumerator sendSingleRequest(UpdateBuildStatusType id)
	{		
		
		// When busy, this call does not send at once; it parks a new enumerator for the same id,
		// which runs only after the current request finishes.
		if (!_requestIng)
		{
			_requestIng = true;
			var req = new RID691Request(id);
			yield return NetManager.SendNoMask(req);
			if (req.IsResultCorrect() && req.Status == 0)
			{

				processData(req.Result);
			}
			_requestIng = false;
			// Runs even when the reply was bad, so queued requests are never stranded behind a
			// failed one.
			CheckWaitQueue();
		}
		else
		{
			WaitQueue.Add(sendSingleRequest(id));
		}
	
	}

	static private List<IEnumerator> _waitQueue;
	
	static private List<IEnumerator> WaitQueue 
	{
		get
		{
			if (_waitQueue == null)
				_waitQueue = new List<IEnumerator>();
			
			return _waitQueue;
		}
	}
	
	/// <summary>
	/// Starts only the head of the queue; that request in turn calls back here when it ends,
	/// draining the queue one request at a time.
	/// </summary>
	static private void CheckWaitQueue()
	{
	  if (WaitQueue.Count > 0)
		{
		  	CoroutineV2.Single(WaitQueue[0]).Start();
		    WaitQueue.RemoveAt(0);
		}
	  
	}
	
	static  IEnumerator buildsInfoNotify(Json datas, UpdateBuildStatusType id)
	{
		// Reply entries are pairs: element 0 is the payload handed to listeners, and element 1 is
		// the delay in seconds before polling again, where 0 means no repeat.
		var time = datas[1].FloatValue;
		// updateData runs before dispatch, so observers and LocalNotificationInfos are already
		// current when event listeners fire.
		updateData(datas, id);
		sendDispatchData(id, datas[0]);
		if (time !=0)
		{
			// Adds a random whole number from RandomEx.GetInt(0, 4) to the delay; a delay of 60
			// becomes 60 plus that extra.
			time += RandomEx.GetInt(0, 4);
			yield return CoroutineV2.WaitTime(time).Start();
			CoroutineV2.StartCoroutine(sendSingleRequest(id));
		}

	}
	
	static private void processData(Json data)
	{
		if (data != null)
		{
			var count = data.Count;
			var keys = data.Keys;

			for (int i = 0; i < count; ++i)
			{
				var val = data.Values[i];
                var key = (UpdateBuildStatusType)Convert.ToInt16(keys[i]);
				// Stopping and removing the old coroutine first keeps a single polling loop per
				// type even when replies overlap.
				if (_map.ContainsKey(key))
				{
					_map[key].Stop(true);
					_map.Remove(key);
				}
				
				_map.Add(key, CoroutineV2.Single(buildsInfoNotify(val, key)));
				_map[key].Start();

			}

		}
	}
	
	static private void sendDispatchData(UpdateBuildStatusType id, Json datas)
	{
        _buildsEvent.DispatchCallback(id, datas);
	}
	
	static private void updateData(Json data, UpdateBuildStatusType id)
	{
		switch (id)
		{
        case UpdateBuildStatusType.MAIL:
			_MailInfo.Value = data[0].IntValue;
			break;
		case UpdateBuildStatusType.TIMESTAMP:
			{
				// The Unix seconds are added to 1970-01-01 shifted by the local UTC offset in
				// hours, giving local wall time; with an offset of +8 and a stamp of 0, the result
				// is 1970-01-01 08:00.
				double unixTimeStamp = data[0];
				double offset =  (System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now)).TotalHours;
				DateTime DT = new DateTime(1970, 1, 1, 0, 0, 0);
				DT = DT.AddHours(offset);
				DT = DT.AddSeconds(unixTimeStamp); 
				TimeStampInfo.Value = DT;

				TimerEx.SetServerTime(unixTimeStamp);
			}
			break;
        case UpdateBuildStatusType.FH_BATTLE_ACTIVITY:
            {
                var val = data[0];
                foreach (var item in val)
                {
                    var jigsaw = JigsawData.GetSingleJigsawById(item.Value);
                    if (jigsaw != null)
                    {
                        jigsaw.FHData.Update.Tag = true;
                    }
                }

            }
            
            break;
        case UpdateBuildStatusType.OCEAN_ACTIVITY:
            {
                JigsawUIData data2 = (JigsawUIData)UIDatas.UI(SID.JigsawController);
                data2.RumorUpdate = true; 
            }
            break;
        case UpdateBuildStatusType.LOCAL_NOTIFICATIONS:
            {
                var val = data[0];
                if (val != null)
                {
                    var timestamp = Time.realtimeSinceStartup;
                    // Rewrites each entry in place from a relative delay to an absolute time; with
                    // a start time of 100 and a delay of 30, the entry becomes 130.
                    for (int i = 0, len = val.Count; i < len; i++)
                    {
                        var time = val[i][0].FloatValue;
                        // local timestamp plus time
                        val[i][0] = timestamp + time;
                    }
    			}

                LocalNotificationInfos = val;
            }
            break;
		}
	}
	
	
	/// <summary>
	/// Only stops the polling loops; requests already sent or waiting in the queue are left as they
	/// are.
	/// </summary>
	public static void StopAllRequest()
	{
		foreach (var item in _map.Values)
		{
			item.Stop(true);
		}
		
		_map.Clear();
	}
}
