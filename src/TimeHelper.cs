/*
 * Static time helpers based on local DateTime.Now. They work in DateTime ticks, where OneSecond is
 * 10,000,000 ticks of 100 ns, and in milliseconds counted from DateTime's zero point.
 */
using UnityEngine;
using System;
public class TimeHelper
{
	public static long OneDay = 864000000000L;
	public static long OneHour = 36000000000L;
	public static long OneMinute = 600000000L;
	public static long HalfMinute = 300000000L;
	public static long OneSecond = 10000000L;

	public TimeHelper ()
	{
	}

	public static long GetCurrentTimeInMilisecond ()
	{
		return DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond;
	}

	public static long MinutesToTicks (int minutes)
	{
		// Example: 5 minutes gives 3,000,000,000 ticks; minutes is promoted to long before
		// multiplying, so the result does not overflow int.
		return minutes * OneMinute;
	}

	public static long GetDiffTimeFromNowInMilisecond (long time)
	{
		return Math.Abs (GetCurrentTimeInMilisecond () - time);
	}

	public static long GetDiffFromNowInTicks (long time)
	{
		long now = DateTime.Now.Ticks;
		// Unlike the millisecond variant, no absolute value is taken, so a future time gives a
		// negative result.
		return (now - time);
	}

	public static string GetTimeStringFormated (TimeSpan time)
	{
		return string.Format ("{0}h : {1}m : {2}s", time.Hours, time.Minutes, time.Seconds);
	}

	public static string GetTimeStringFormatNoSpace (DateTime time)
	{
		return string.Format ("{0}/{1}/{2}", time.Day, time.Month, time.Year);
	}

	public static bool isNewMonth (long time)
	{
		DateTime now = DateTime.Now;
		DateTime old = new DateTime (time);
		if (now.Month > old.Month)
			return true;
		if (now.Year > old.Year)
			return true;
		return false;
	}
}
