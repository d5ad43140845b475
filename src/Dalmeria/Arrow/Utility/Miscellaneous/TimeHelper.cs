/*
 * Converts between DateTime values and Unix seconds, and formats times as localized or
 * fixed-layout strings. GetNowTime is the clock the other members use. Once SetBaseTime stores a
 * nonzero base, "now" is that base plus the whole seconds of Time.realtimeSinceStartup that have
 * passed since the call; otherwise it is DateTime.Now. Calendar and log strings go through
 * GetTimeFromUnixTime, so they show local time.
 */
using UnityEngine;
using System;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class TimeHelper
	{
		/// <summary>
		/// day計算用
		/// </summary>
		private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// 時間操作用
		/// </summary>
		private static long s_base_time = 0L;
		/// <summary>
		/// 時間操作用
		/// </summary>
		private static float s_since_startup_time = 0F;
		/// <summary>
		/// 時間操作用
		/// </summary>
		private static DateTime s_term_time = DateTime.Now;

		public static long GetUnixTime(DateTime target_time)
		{
			target_time = target_time.ToUniversalTime();
			// The cast truncates toward zero, so fractional seconds are dropped and times before
			// the epoch come out negative.
			return (long)(target_time - UNIX_EPOCH).TotalSeconds;
		}

		public static long GetNowUnixTime()
		{
			return GetUnixTime(GetNowTime());
		}

		public static DateTime GetTimeFromUnixTime(long unix_time)
		{
            // This holds the tick count of one second (10,000,000). For example, 60 becomes
            // 600,000,000 ticks after the epoch, which is one minute past midnight UTC, and that
            // is then converted to local time.
            long day_to_sec = (new DateTime(0x0).AddSeconds(1)).Ticks;
            return new DateTime(unix_time * day_to_sec + UNIX_EPOCH.Ticks, DateTimeKind.Utc).ToLocalTime();
		}

		public static DateTime GetNowTime()
		{
			// 時間操作無効
			if(s_base_time == 0L) { return DateTime.Now; }
			// 起動以降の時間計算を使用
			long since_startup_time = s_base_time + (long)(Time.realtimeSinceStartup - s_since_startup_time);
			// The float difference is truncated to whole seconds. For example, a base of 1,000,000
			// with 12.7 seconds elapsed gives 1,000,012.
			return GetTimeFromUnixTime(since_startup_time);
		}

		public enum CalenderType
		{
			YMDHMS,
			YMD,
			MDHM,
		}

		public static string CreateRemainTimeString(long unix_time)
		{
			// Hours are not capped at 24. For example, 3725 seconds splits into 1 hour, 2 minutes
			// and 5 seconds.
			long hour = unix_time / 3600;
			unix_time -= hour * 3600;
			long min = unix_time / 60;
			unix_time -= min * 60;
			string str = LocalizeTable.GetText("TIME_REMAIN", hour, min, unix_time);
			return str;
		}

		public static string CreateCalenderString(long unix_time, CalenderType type = CalenderType.YMDHMS)
		{
			DateTime date_time = GetTimeFromUnixTime(unix_time);
			string str = string.Empty;
			switch(type)
			{
				// Undefined enum values fall through to the full year-to-second format.
				default:
				case CalenderType.YMDHMS:
				str = LocalizeTable.GetText("TIME_DATETIME", date_time.Year, date_time.Month, date_time.Day, date_time.Hour, date_time.Minute, date_time.Second);
				break;

				case CalenderType.YMD:
				str = LocalizeTable.GetText("TIME_CALENDER", date_time.Year, date_time.Month, date_time.Day);
				break;

				case CalenderType.MDHM:
				str = LocalizeTable.GetText("TIME_DATETIME_MINUTE", date_time.Month, date_time.Day, date_time.Hour, date_time.Minute);
				break;
			}
			return str;
		}

		public static string CreateHHMMSSTimeString(long unix_time)
		{
			long hour = unix_time / 3600;
			unix_time -= hour * 3600;
			long min = unix_time / 60;
			unix_time -= min * 60;

			string str = string.Empty;
			// The hour part is shown only when nonzero. For example, 3725 gives "1:02:05" and 125
			// gives "2:05", with the leading field unpadded.
			if(hour > 0)
			{
				str = string.Format("{0}:{1:D2}:{2:D2}", hour, min, unix_time);
			}
			else
			{
				str = string.Format("{0}:{1:D2}", min, unix_time);
			}
			return str;
		}

        public static string CreateLogTimeString(long unix_time)
        {
            DateTime date_time = GetTimeFromUnixTime(unix_time);
            DateTime now = GetNowTime();
            string str = string.Empty;

            TimeSpan diff_day = now - date_time;

            // Days are truncated, so 1.9 days reports 1. A future time gives a negative difference
            // and falls to the hour-and-minute text.
            if(diff_day.TotalDays >= 1)
            {
                str = LocalizeTable.GetText("TIME_LOG_DAYS", (int)diff_day.TotalDays);
            }
            else
            {
                str = LocalizeTable.GetText("TIME_LOG_HOUR", date_time.Hour, date_time.Minute);
            }
            return str;
        }
        
        public static string CreateYMDHMSString(long unix_time, bool is_only_ymd)
        {
            DateTime date_time = GetTimeFromUnixTime(unix_time);
            // Produces 8 digits (YYYYMMDD) or 14 digits with HHMMSS appended, in local time.
            string str = is_only_ymd
                ? string.Format("{0:D4}{1:D2}{2:D2}", date_time.Year, date_time.Month, date_time.Day)
                : string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}",
                                date_time.Year, date_time.Month, date_time.Day,
                                date_time.Hour, date_time.Minute, date_time.Second);
            
            return str;
        }

        /// <summary>
        /// 文字列の時間を時刻に直す
        /// </summary>
        /// <param name="date_str"></param>
        /// <returns></returns>
		public static DateTime TimeStringToDateTime(string date_str)
		{
            if(string.IsNullOrEmpty(date_str)) { return GetNowTime(); }
            DateTime unix_time;
            // Empty or unparsable input returns the current, possibly adjusted, time instead of
            // throwing. Parsing follows the current culture.
            if(!DateTime.TryParse(date_str, out unix_time)) { return GetNowTime(); }
            return unix_time;
		}

        public static long TimeStringToUnixTime(string date_str)
        {
            return GetUnixTime(TimeStringToDateTime(date_str));
        }
        
        /// <summary>
		/// Unixの時間情報を登録。
		/// 動かした時間情報は補正される
		/// </summary>
		/// <param name="unix_time"></param>
		public static void SetBaseTime(long unix_time)
		{
			// A value of 0 turns the adjusted clock back off, because GetNowTime treats 0 as
			// disabled.
			s_base_time = unix_time;
			// This reference point is where GetNowTime measures elapsed seconds from.
			s_since_startup_time = Time.realtimeSinceStartup;
			// 時間操作前の時刻
			s_term_time = DateTime.Now;
		}

		public static void SetBaseTime(DateTime date_time)
		{
			DateTime unix_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Converted to UTC first, the same as GetUnixTime, so Local and Unspecified inputs
			// count from the UTC epoch.
			long time = (long)date_time.ToUniversalTime().Subtract(unix_time).TotalSeconds;
			SetBaseTime(time);
		}
	}
}
