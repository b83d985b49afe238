/*
 * Saves and loads the cookie list as one JSON string under a fixed key in its own preferences
 * file.
 */
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Shared {
    public class CookieSharedPreferences {
        private const string FileName = "evmefen_pelvodex_cookie"; //xml文件名
        private const string CookieName = "pelvodex_cookie"; //key

        /// <summary>
        /// 保存cookie
        /// </summary>
        public static void SaveCookie(Android.Content.Context context, List<HttpCookie> cookies) {
            // The whole list is serialized together, so each save replaces every cookie stored
            // before.
            string value = JsonConvert.SerializeObject(cookies);
            BaseSharedPreferences.Instance(context, FileName).SetString(CookieName, value);
        }

        /// <summary>
        /// 获取cookie
        /// </summary>
        public static List<HttpCookie> GetCookie(Android.Content.Context context) {
            string value = BaseSharedPreferences.Instance(context, FileName).GetString(CookieName, "");
            // With nothing stored, the empty default string is what gets deserialized, so callers
            // should be ready to get no list.
            return JsonConvert.DeserializeObject<List<HttpCookie>>(value);
        }
    }
}
