/*
 * Bridges JavaScript in a WebView page to managed code. A WebView registers an instance, and each
 * exported call from the page raises CallFromPageReceived carrying the page's string and an index.
 */
using Android.Content;
using Android.Webkit;
using Java.Interop;
using System;

namespace taltetia.xamarinandroid
{
    public class WebViewJSInterface : Java.Lang.Object
    {
        Context context { get; set; }

        public WebViewJSInterface(Context context)
        {
            this.context = context;
        }

        public event EventHandler<CallFromPageReceivedEventArgs> CallFromPageReceived;

        public class CallFromPageReceivedEventArgs : EventArgs
        {
            public string Result { set; get; }
            public int Index { set; get; }
        }

        /// <summary>
        /// Both attributes are needed for page script to see the method: Export publishes it to
        /// Java and JavascriptInterface makes it callable from script.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public void OpenImage(string srcs, int index)
        {
            // With no subscriber attached, the null-conditional drops the call silently.
            CallFromPageReceived?.Invoke(this, new CallFromPageReceivedEventArgs
            {
                Result = srcs,
                Index = index
            });
        }

        [Export]
        [JavascriptInterface]
        public void OpenHref(string href)
        {
            // Index is always 0 here, so a subscriber sees the same shape as OpenImage(href, 0).
            CallFromPageReceived?.Invoke(this, new CallFromPageReceivedEventArgs
            {
                Result = href,
                Index = 0
            });
        }
    }
}
