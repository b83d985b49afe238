/*
 * Converts between the site's time text and DateTime. StringToDateTime reads "N minutes ago" and
 * "N hours ago" text or a plain date, and ToCommonString turns a DateTime back into the same
 * relative style. Both measure against DateTime.Now, so the result depends on the local clock at
 * the moment of the call.
 */
using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 时间与站点/界面上的文字互转
    /// </summary>
    public static class DatetimeUtil
    {
        /// <summary>
        /// 站点上的时间文字转时间："N分钟前"、"N小时前"，其余按日期解析（如 2020-01-02 10:20）
        /// </summary>
        public static DateTime StringToDateTime(string str)
        {
            str = str.Trim();
            if (str.EndsWith("分钟前"))
            {
                // "5分钟前" gives 5 and so now minus 5 minutes; a non-numeric prefix makes int.Parse
                // throw FormatException.
                return DateTime.Now.AddMinutes(-int.Parse(str.Replace("分钟前", "")));
            }
            if (str.EndsWith("小时前"))
            {
                return DateTime.Now.AddHours(-int.Parse(str.Replace("小时前", "")));
            }
            return DateTime.Parse(str);
        }

        /// <summary>
        /// 显示用的时间：一天内显示"刚刚"/"N分钟前"/"N小时前"，更早显示日期（今年省略年份），isShowTime时带上时分
        /// </summary>
        public static string ToCommonString(this DateTime dateTime, bool isShowTime = false)
        {
            var span = DateTime.Now - dateTime;
            if (span.TotalMinutes < 1)
            {
                return "刚刚";
            }
            if (span.TotalHours < 1)
            {
                // 90 seconds gives TotalMinutes 1.5, which is truncated to "1分钟前"; a future time
                // has a negative span and shows "刚刚".
                return $"{(int)span.TotalMinutes}分钟前";
            }
            if (span.TotalDays < 1)
            {
                return $"{(int)span.TotalHours}小时前";
            }
            var format = dateTime.Year == DateTime.Now.Year ? "MM-dd" : "yyyy-MM-dd";
            return dateTime.ToString(isShowTime ? format + " HH:mm" : format);
        }
    }
}
