// Stand-in for the Bugly crash-report agent binding (Com.Chteam.Agent.BuglyAgentHelper). Each call
// prints what it was asked; nothing is reported. (Lines go to the device's output.)
using Android.Content;

namespace Com.Chteam.Agent
{
    public class BuglyAgentHelper : Java.Lang.Object
    {
        public static void Init(Context context, string appId) => AndroidDevice.Device.Print("[bugly] init app " + appId);

        public static void PostCatchedException(Java.Lang.Throwable e)
        {
            var message = e?.Message ?? "";
            int end = message.IndexOf('\n');
            AndroidDevice.Device.Print("[bugly] exception: " + (end < 0 ? message : message.Substring(0, end).TrimEnd('\r')));
        }

        public static void CheckUpgrade() => AndroidDevice.Device.Print("[bugly] check upgrade");
    }
}
