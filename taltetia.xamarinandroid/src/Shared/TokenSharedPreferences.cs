/*
 * Persists the fields of a Token as four separate entries in the "accessToken" preferences file
 * and rebuilds a new Token from them. SaveToken and GetToken must use the same four key names, so
 * adding a field to the token means adding both a write and a matching read.
 */
using Android.Content;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Shared
{
    /// <summary>
    /// token Sharedpreference 操作类
    /// </summary>
    public class TokenSharedPreferences
    {
        private const string fileName = "accessToken";

        /// <summary>
        /// Each field is written through its own Set call on the same file; the key names here are
        /// the ones GetToken reads.
        /// </summary>
        public static void SaveToken(Token token, Context context)
        {
            BaseSharedPreferences.Instance(context, fileName).SetString("access_token", token.access_token);
            BaseSharedPreferences.Instance(context, fileName).SetString("token_type", token.token_type);
            BaseSharedPreferences.Instance(context, fileName).SetInt("expires_in", token.expires_in);
            BaseSharedPreferences.Instance(context, fileName).SetDateTime("RefreshTime", token.RefreshTime);
        }

        /// <summary>
        /// Absent entries fall back to the defaults passed here: empty strings for the two text
        /// fields and 0 for expires_in; RefreshTime is read with no default given.
        /// </summary>
        public static Token GetToken(Context context)
        {
            Token model = new Token();
            model.access_token = BaseSharedPreferences.Instance(context, fileName).GetString("access_token", "");
            model.token_type = BaseSharedPreferences.Instance(context, fileName).GetString("token_type", "");
            model.expires_in = BaseSharedPreferences.Instance(context, fileName).GetInt("expires_in", 0);
            model.RefreshTime = BaseSharedPreferences.Instance(context, fileName).GetDateTime("RefreshTime");
            return model;
        }
    }
}
