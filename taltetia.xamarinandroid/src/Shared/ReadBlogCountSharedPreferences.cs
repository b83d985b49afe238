/*
 * Keeps one integer count of read articles in the preferences file named "system". AddBlogCount
 * does not add: it overwrites the stored value with the number given, so callers pass the new
 * total. GetBlogCount asks for 0 as the default.
 */
using Newtonsoft.Json;
using Android.Content;

namespace taltetia.xamarinandroid.Shared
{
    /// <summary>
    /// 用户已读文章记录
    /// </summary>
    public class ReadBlogCountSharedPreferences
    {
        private const string FileName = "system";
        private const string key = "system_cnblog";
        /// <summary>
        /// 已读文章计数
        /// </summary>
        /// <param name="context"></param>
        /// <param name="blogCount"></param>
        public static void AddBlogCount(Context context, int blogCount)
        {
            BaseSharedPreferences.Instance(context, FileName).SetInt(key, blogCount);
        }

        public static int GetBlogCount(Context context)
        {
            return BaseSharedPreferences.Instance(context, FileName).GetInt(key, 0);
        }

    }
}
