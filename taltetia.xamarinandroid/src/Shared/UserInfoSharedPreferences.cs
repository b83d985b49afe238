/*
 * Saves the user profile as a JSON string under one key and reads it back by deserializing that
 * string; each SaveUser call overwrites the stored profile.
 */
using Newtonsoft.Json;
using System.Text;
using Android.Content;
using taltetia.xamarinandroid.Shared;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Shared
{
    public class UserInfoSharedPreferences
    {
        private const string FileName = "evmefen_pelvodex_userinfo1";
        private const string key = "pelvodex_user";

        public static void SaveUser(Context context, UserProfileModel user)
        {
            string json = JsonConvert.SerializeObject(user);
            BaseSharedPreferences.Instance(context, FileName).SetString(key, json);
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static UserProfileModel GetUser(Context context)
        {
            var json = BaseSharedPreferences.Instance(context, FileName).GetString(key, "");
            // Deserializing builds a new object on every call, so changes made to it are not
            // stored until SaveUser is called again with it.
            return JsonConvert.DeserializeObject<UserProfileModel>(json);
        }

    }
}
