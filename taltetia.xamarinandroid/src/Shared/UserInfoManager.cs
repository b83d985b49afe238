using System.Collections.Generic;
using Android.Content;
using Android.Webkit;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using RestSharp;

namespace taltetia.xamarinandroid.Shared
{
    /// <summary>
    /// Login state of the app. It keeps nothing of its own: the user is held in
    /// MyApplication.CurrentLoginUser and stored by UserInfoSharedPreferences, the cookies are
    /// used through RequestClient.CnblogCookies and stored by CookieSharedPreferences.
    /// </summary>
    public class UserInfoManager
    {
        private static UserInfoManager instance;
        private Context context;

        private UserInfoManager(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Called once at start; restores the stored user.
        /// </summary>
        public static void Init(Context context)
        {
            instance = new UserInfoManager(context);
            MyApplication.CurrentLoginUser = UserInfoSharedPreferences.GetUser(context);
        }

        public static UserInfoManager Instance()
        {
            return instance;
        }

        /// <summary>
        /// Signed out, an empty user (no UserId), so that screens reachable while signed out can read it.
        /// </summary>
        public UserProfileModel GetLoginUserInfo()
        {
            return MyApplication.CurrentLoginUser ?? new UserProfileModel();
        }

        /// <summary>
        /// Signed in means a stored user with a non-empty UserId.
        /// </summary>
        public bool IsLogin()
        {
            return !string.IsNullOrEmpty(GetLoginUserInfo().UserId);
        }

        public void SaveLoginUserInfo(UserProfileModel userInfo)
        {
            UserInfoSharedPreferences.SaveUser(context, userInfo);
            MyApplication.CurrentLoginUser = userInfo;
        }

        /// <summary>
        /// The cookies are used by the next request at once and kept for the next start.
        /// </summary>
        public void SaveCookie(List<HttpCookie> cookies)
        {
            CookieSharedPreferences.SaveCookie(context, cookies);
            RequestClient.CnblogCookies = cookies;
        }

        /// <summary>
        /// Signs out: the user and the cookies are removed, including those of the web views.
        /// </summary>
        public void SignOut()
        {
            SaveLoginUserInfo(null);
            SaveCookie(null);
            CookieManager.Instance.RemoveAllCookies(null);
        }
    }
}
