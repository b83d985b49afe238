/*
 * Persists usage data in the "vip" preferences file: a date, a usage total and a VIP flag. SaveVip
 * writes the three VipModel properties under lowercase keys, and GetVip reads them back into a new
 * VipModel, with 0 and false as defaults for the total and the flag.
 */
using System;
using Android.Content;

namespace taltetia.xamarinandroid.Shared
{
    /// <summary>
    /// 用户是否pro会员数量限定
    /// </summary>
    public class VipUtil
    {
        private const string fileName = "vip";
        /// <summary>
        /// Plain holder for the three values; it is stored only through SaveVip and rebuilt only by
        /// GetVip.
        /// </summary>
        public class VipModel
        {
            public DateTime UseDt { get; set; }
            public int UseTotal { get; set; }

            public bool IsVip { get; set; }
        }
        public static void SaveVip(VipModel model, Context context)
        {
            BaseSharedPreferences.Instance(context, fileName).SetInt("usetotal", model.UseTotal);
            BaseSharedPreferences.Instance(context, fileName).SetDateTime("usedt", model.UseDt);
            BaseSharedPreferences.Instance(context, fileName).SetBool("isvip", model.IsVip);
        }

        public static VipModel GetVip(Context context)
        {
            VipModel model = new VipModel();
            model.UseDt = BaseSharedPreferences.Instance(context, fileName).GetDateTime("usedt");
            model.UseTotal = BaseSharedPreferences.Instance(context, fileName).GetInt("usetotal", 0);
            model.IsVip = BaseSharedPreferences.Instance(context, fileName).GetBool("isvip", false);
            return model;
        }
    }
}
