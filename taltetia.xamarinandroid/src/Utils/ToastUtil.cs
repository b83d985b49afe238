/*
 * Shows short or long toasts through one shared Toast instance, replacing its text on each call
 * instead of queueing new toasts.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Console = System.Console;
using Exception = System.Exception;

namespace taltetia.xamarinandroid.Utils
{
    public class ToastUtil
    {
        /// <summary>
        /// Created by whichever method runs first, with that call's context and duration; later
        /// calls only replace the text, so after ToastShort creates it, ToastLong still shows for
        /// the short duration.
        /// </summary>
        static Toast toast;
        public static void ToastShort(Context context, string msg)
        {
            if (toast == null)
            {
                toast = Toast.MakeText(context, msg, ToastLength.Short);
            }
            else
            {
                toast.SetText(msg);
            }

            toast.Show();
        }

        public static void ToastLong(Context context, string msg)
        {
            if (toast == null)
            {
                toast = Toast.MakeText(context, msg, ToastLength.Long);
            }
            else
            {
                toast.SetText(msg);
            }

            toast.Show();
        }
    }
}
