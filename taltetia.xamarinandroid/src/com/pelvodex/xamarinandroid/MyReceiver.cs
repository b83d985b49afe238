/*
 * Receives push broadcasts and branches on the intent action: registration, custom message,
 * notification arrival, notification opening and connection change. Only custom messages are
 * handed on, to processCustomMessage; the other branches read the matching extra from the intent
 * or bundle. Any exception thrown while handling is caught inside OnReceive, so it does not leave
 * the receiver.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Service;

namespace com.pelvodex.xamarinandroid
{
    public class MyReceiver : BroadcastReceiver
    {
        const string TAG = "JIGUANG-Example";

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                var bundle = intent.Extras;
                // Each comparison calls Equals on the library constant, so an intent with a null
                // action matches no branch instead of throwing.
                if (JPushInterface.ActionRegistrationId.Equals(intent.Action))
                {
                    var regId = bundle.GetString(JPushInterface.ExtraRegistrationId);
                }
                else if (JPushInterface.ActionMessageReceived.Equals(intent.Action))
                {
                    processCustomMessage(context, bundle);
                }
                else if (JPushInterface.ActionNotificationReceived.Equals(intent.Action))
                {
                    var notificationId = bundle.GetInt(JPushInterface.ExtraNotificationId);
                }
                else if (JPushInterface.ActionNotificationOpened.Equals(intent.Action))
                {
                    
                }
                else if (JPushInterface.ActionConnectionChange.Equals(intent.Action))
                {
                    // The connection state defaults to false when the extra is absent from the
                    // intent.
                    var connected = intent.GetBooleanExtra(JPushInterface.ExtraConnectionChange, false);
                }
            }
            catch (Exception e)
            {

            }
        }

        private static string printBundle(Bundle bundle)
        {
            StringBuilder sb = new StringBuilder();
            return sb.ToString();
        }

        private void processCustomMessage(Context context, Bundle bundle)
        {
        }
    }
}
