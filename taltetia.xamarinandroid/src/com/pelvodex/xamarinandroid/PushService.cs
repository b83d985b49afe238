/*
 * Registers the push SDK's common service under a fixed manifest name.
 */
using Android.App;
using Android.Runtime;
using CN.Jpush.Android.Service;

namespace com.pelvodex.xamarinandroid
{
    [Service(Name = "com.PELDETRA.MyJCommonService")]
	public class PushService : JCommonService
	{
		public PushService ()
		{
		}
	}
}
