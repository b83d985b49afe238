/*
 * Records that the user has agreed to the user agreement and privacy policy as one boolean flag.
 * SaveReadAgreement only ever writes true, so nothing here clears the flag, and GetReadAgreement
 * asks for false as the default when nothing was saved.
 */
using Newtonsoft.Json;
using Android.Content;

namespace taltetia.xamarinandroid.Shared
{
    public class ReadAgreementSharedPreferences
    {
        private const string FileName = "ReadAgreement";
        private const string key = "readAgreement_user";

        public static void SaveReadAgreement(Context context)
        {
            BaseSharedPreferences.Instance(context, FileName).SetBool(key, true);
        }

        /// <summary>
        /// 是否已经同意了用户协议和隐私政策
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static bool GetReadAgreement(Context context)
        {
            return BaseSharedPreferences.Instance(context, FileName).GetBool(key, false);
        }

    }
}
