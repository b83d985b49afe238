/*
 * Handles JPush callbacks for the app. Custom messages are rebroadcast inside the app only while
 * MainActivity is in the foreground. Opening a notification builds a BlogModel from the
 * notification's title, content and JSON extras, then starts BlogDetailActivity with it. Tag,
 * alias, tag-check and mobile-number results go to the shared TagAliasOperatorHelper instance
 * before the base handler runs.
 */
using System;
using System.Text;
using Android.Content;
using CN.Jpush.Android.Api;
using CN.Jpush.Android.Service;
using taltetia.xamarinandroid;
using pelvodex.spiders.Model;
using Newtonsoft.Json;

namespace com.pelvodex.xamarinandroid
{
    [BroadcastReceiver(Name = "com.pelvodex.xamarinandroid.PushMessageReceiver")]
    public class PushMessageReceiver : JPushMessageReceiver
    {

        private const string TAG = "PushMessageReceiver";

        /// <summary>
        /// Gives the shape of the notification extras JSON. Both ids arrive as strings, and BlogId
        /// must hold an integer because it is parsed with Int32.Parse.
        /// </summary>
        public class BlogIdUserIdModel
        {
            public string UserId { get; set; }
            public string BlogId { get; set; }
        }

        public override void OnMessage(Context context, CustomMessage customMessage)
        {
            this.processCustomMessage(context, customMessage);

        }

        public override void OnNotifyMessageOpened(Context context, NotificationMessage message)
        {
            try{
                Intent intent = new Intent(context, typeof(taltetia.xamarinandroid.BlogDetailActivity));
                Android.OS.Bundle bundle = new Android.OS.Bundle();
                BlogModel blogModel = new BlogModel();
                // For example, extras of {"UserId":"u1","BlogId":"42"} give a BlogModel with
                // UserId u1 and BlogId 42. A non-numeric BlogId or unreadable JSON throws, and the
                // catch block drops the tap without starting an activity.
                var extraModel = JsonConvert.DeserializeObject<BlogIdUserIdModel>(message.NotificationExtras);
                blogModel.Title = message.NotificationTitle;
                blogModel.Description = message.NotificationContent;
                blogModel.UserId = extraModel.UserId;
                blogModel.BlogId = Int32.Parse(extraModel.BlogId);
                // The model is serialized into a separate bundle stored under the blogModel extra,
                // so the receiving activity must first read that bundle and then the blogModel key
                // inside it.
                ObjectTypeConvert.PutJsonModel(bundle, "blogModel", blogModel);
                intent.PutExtra("blogModel", bundle);
                // NewTask is needed because the context here belongs to a receiver, not an
                // activity. ClearTop closes any activities above an existing BlogDetailActivity in
                // the task.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
                context.StartActivity(intent);    
            }
            catch (Exception ex)
            { }
        }

        public override void OnMultiActionClicked(Context context, Intent intent)
        {

            // This action extra identifies which notification button was pressed; when it is
            // missing, the method returns early.
            String nActionExtra = intent.Extras.GetString("cn.jpush.android.NOTIFIACATION_ACTION_EXTRA");
            //开发者根据不同 Action 携带的 extra 字段来分配不同的动作。

            if (nActionExtra == null)
            {
                
                return;
            }
            if (nActionExtra.Equals("my_extra1"))
            {

            }
            else if (nActionExtra.Equals("my_extra2"))
            {

            }
            else if (nActionExtra.Equals("my_extra3"))
            {

            }

        }
        public override void OnNotifyMessageArrived(Context context, NotificationMessage message)
        {

        }

        public override void OnNotifyMessageDismiss(Context context, NotificationMessage message)
        {

        }

        public override void OnRegister(Context context, string registrationId)
        {

        }

        public override void OnConnected(Context context, bool isConnected)
        {

        }

        public override void OnCommandResult(Context context, CmdMessage cmdMessage)
        {

        }

        public override void OnTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            // The helper singleton handles the result first, then the base receiver implementation
            // runs.
            TagAliasOperatorHelper.Instance.onTagOperatorResult(context, jPushMessage);
            base.OnTagOperatorResult(context, jPushMessage);
        }
        public override void OnCheckTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onCheckTagOperatorResult(context, jPushMessage);
            base.OnCheckTagOperatorResult(context, jPushMessage);
        }
        public override void OnAliasOperatorResult(Context context, JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onAliasOperatorResult(context, jPushMessage);
            base.OnAliasOperatorResult(context, jPushMessage);
        }

        public override void OnMobileNumberOperatorResult(Context context, JPushMessage jPushMessage)
        {
            TagAliasOperatorHelper.Instance.onMobileNumberOperatorResult(context, jPushMessage);
            base.OnMobileNumberOperatorResult(context, jPushMessage);
        }

        private void processCustomMessage(Context context, CustomMessage customMessage)
        {

            // While MainActivity is not in the foreground, the custom message is not rebroadcast
            // at all.
            if (MainActivity.isForeground)
            {
                Intent msgIntent = new Intent("taldefen.PELDETRA.MESSAGE_RECEIVED_ACTION");
                msgIntent.PutExtra("message", customMessage.Message);
                msgIntent.PutExtra("extras", customMessage.Extra);
                context.SendBroadcast(msgIntent);

            }

        }

        public override void OnNotificationSettingsCheck(Context context, bool isOn, int source)
        {
            base.OnNotificationSettingsCheck(context, isOn, source);
        }

    }


}
