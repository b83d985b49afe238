/*
 * Sends caught exceptions and arbitrary objects to the Bugly agent and asks it to check for an app
 * upgrade. Both report paths wrap text in a Java Throwable, since the agent takes Java throwables.
 * A failure while serializing an object or checking for an upgrade is reported through the
 * exception overload rather than thrown.
 */
using System;
using Android.App;
using Com.Chteam.Agent;
using Java.Lang;
using Newtonsoft.Json;

namespace taltetia.xamarinandroid.Utils
{
    public class BuglyUtil
    {
        /// <summary>
        /// 异常上传
        /// </summary>
        /// <param name="ex"></param>
        public static void PostException(System.Exception ex)
        {
            // ex.ToString() carries the .NET type, message and stack trace as the Throwable's
            // message text.
            BuglyAgentHelper.PostCatchedException(new Java.Lang.Throwable(ex.ToString()));
        }

        /// <summary>
        /// 异常上传
        /// </summary>
        /// <param name="obj"></param>
        public static void PostException(object obj)
        {
            try
            {
                // ReferenceLoopHandling.Ignore drops self-references, so a cyclic object graph
                // serializes instead of throwing.
                BuglyAgentHelper.PostCatchedException(new Java.Lang.Throwable(JsonConvert.SerializeObject(obj, Formatting.None,
                    new JsonSerializerSettings
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    })));
            }
            catch (System.Exception ex)
            {
                // ex is a System.Exception, so this picks the more specific overload above rather
                // than re-entering this method.
                BuglyUtil.PostException(ex);
            }
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        public static void CheckUpdate(Activity activity)
        {
            try
            {
                BuglyAgentHelper.CheckUpgrade();
            }
            catch (System.Exception ex)
            {
                BuglyUtil.PostException(ex);
            }
        }
    }
}
