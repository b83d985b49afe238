/*
 * Checks whether the QQ app is installed and opens a QQ chat through its URI scheme, with a toast
 * and a Bugly report when that fails.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang.Ref;
using System.Linq;
using Android.Net;
using Android.Provider;
using Java.Net;
using Console = System.Console;

namespace taltetia.xamarinandroid.Utils
{
    public class QQUtil
    {
        /// <summary>
        /// 判断是否安装手Q
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static bool IsHasQQClient(Context context)
        {
            bool result = false;
            // Every installed package is scanned with no early exit, and a substring match is
            // enough, so any package name that contains the QQ package name makes the result true.
            var packages = context.PackageManager.GetInstalledPackages(PackageInfoFlags.MatchAll).ToList();
            packages.ForEach(item =>
             {
                 if (item.PackageName.Contains("com.tencent.mobileqq"))
                 {
                     result = true;
                 }
             });
            return result;
        }
        /// <summary>
        /// 跳转QQ和作者聊天
        /// </summary>
        /// <param name="context"></param>
        public static void GotoQQFeedback(Context context)
        {
            // The fixed uin is interpolated into an mqqwpa chat link, which opens only if some
            // installed app handles that scheme.
            var url = $"mqqwpa://im/chat?chat_type=wpa&uin={123456789}&version=1";

            try
            {
                Intent intent = new Intent("android.intent.action.VIEW", Android.Net.Uri.Parse(url));

                context.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                // When no app handles the link, StartActivity throws; the user gets a long toast
                // and the exception is reported through BuglyUtil.
                ToastUtil.ToastLong(context, "未安装手Q或安装的版本不支持");
                BuglyUtil.PostException(ex);
            }
        }
    }
}
