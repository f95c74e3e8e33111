using UnityEngine;
using System;

public static class DateTimeEx
{
	//use this to get time
	public static DateTime GetDateByInt(long date)
	{
		// Expects digits of the form YYYYMMDDHH. The last two digits go to the hour argument, so
		// they must be 0–23 or DateTime throws.
		int year = (int)(date / 1000000);
		int month = (int)((date / 10000) % 100);
		int day = (int)((date / 100) % 100);
		int minut = (int)((date % 100));
		DateTime d = new DateTime(year, month, day, minut, 0, 0);
		return d;
	}

	/// <summary>
	/// 取得標準格式時間(時:分:秒)
	/// </summary>
	/// <returns>The time format by sec.</returns>
	/// <param name="time">Time.</param>
	/// <param name="format">Format.</param>
	public static string GetTimeFormatBySec(int time, string format = "{h}:{m}:{s}")
	{
		// Hours are not wrapped at 24. For example, 3725 gives "01:02:05" and 90000 gives
		// "25:00:00".
		int s = time % 60;
		int mTime = time / 60;
		int m = mTime % 60;
		int h = mTime / 60;
		return format.Replace("{h}", h.ToString("00")).Replace("{m}", m.ToString("00")).Replace("{s}", s.ToString("00"));
	}

	/// <summary>
	/// 取得標準格式時間(分:秒)
	/// </summary>
	/// <returns>The min sec forma by sec.</returns>
	/// <param name="time">Time.</param>
	/// <param name="format">Format.</param>
	public static string GetMinSecFormaBySec(int time, string format = "{m}:{s}")
	{
		// Minutes are not capped at 60. For example, 3725 gives "62:05".
		int m = time / 60;
		int s = time % 60;

		string sMin = m >= 10 ? m.ToString() : "0" + m.ToString();
		string sSec = s >= 10 ? s.ToString() : "0" + s.ToString();
		return format.Replace("{m}", sMin).Replace("{s}", sSec);
	}

	/// <summary>
	/// 取得UTC時間
	/// </summary>
	/// <returns>The UT cby time stamp.</returns>
	/// <param name="time">Time.</param>
	public static DateTime GetUTCByTimeStamp(int time)
	{
		DateTime dateTimeUtc;
		// Seconds since the Unix epoch. An int limits the range to about 68 years either side of
		// it.
		DateTime dateTimeStart = new DateTime(1970, 1, 1,0,0,0, DateTimeKind.Utc);
		dateTimeUtc = dateTimeStart.AddSeconds(time);
		// The result is local time, not UTC.
		dateTimeUtc = dateTimeUtc.ToLocalTime();
        return dateTimeUtc;
	}
}
