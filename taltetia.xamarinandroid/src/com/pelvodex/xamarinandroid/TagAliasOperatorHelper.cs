/*
 * Logs the results of the push service's tag, alias and mobile-number operations. Instance creates
 * one shared object on first use. Each handler writes the operation's name, the message's sequence
 * number and its error code under one log tag, and does nothing else with the result.
 */
using Android.Content;
using Android.Util;
using CN.Jpush.Android.Api;

namespace com.pelvodex.xamarinandroid
{
    /// <summary>
    /// Receives the results of the push service's tag, alias and mobile-number operations. The app
    /// sets no tags or aliases itself, so the results are only written to the log.
    /// </summary>
    public class TagAliasOperatorHelper
    {
        private const string TAG = "JIGUANG-TagAliasHelper";

        private static TagAliasOperatorHelper instance;

        /// <summary>
        /// Created on the first read and reused after that. The class holds no state of its own.
        /// </summary>
        public static TagAliasOperatorHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TagAliasOperatorHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private TagAliasOperatorHelper()
        {
        }

        public void onTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            // Each line carries the sequence number and error code from the push service's
            // message, so a result can be matched to its request in the log.
            Log.Info(TAG, "action - onTagOperatorResult, sequence:" + jPushMessage.Sequence + ",errorCode:" + jPushMessage.ErrorCode);
        }

        public void onCheckTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
            Log.Info(TAG, "action - onCheckTagOperatorResult, sequence:" + jPushMessage.Sequence + ",errorCode:" + jPushMessage.ErrorCode);
        }

        public void onAliasOperatorResult(Context context, JPushMessage jPushMessage)
        {
            Log.Info(TAG, "action - onAliasOperatorResult, sequence:" + jPushMessage.Sequence + ",errorCode:" + jPushMessage.ErrorCode);
        }

        public void onMobileNumberOperatorResult(Context context, JPushMessage jPushMessage)
        {
            Log.Info(TAG, "action - onMobileNumberOperatorResult, sequence:" + jPushMessage.Sequence + ",errorCode:" + jPushMessage.ErrorCode);
        }
    }
}
