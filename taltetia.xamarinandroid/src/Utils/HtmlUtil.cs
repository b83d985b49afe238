/*
 * Wraps Android's HTML-to-text conversion across API levels and reads HTML files from the app's
 * assets as strings.
 */
using System;
using System.IO;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Org.Xml.Sax;

namespace taltetia.xamarinandroid.Utils
{
    public class HtmlUtil
    {
        public static ISpanned GetHtml(string html, FromHtmlOptions flags = FromHtmlOptions.ModeLegacy)
        {
            // The overload that takes flags exists only from API 24 (N); older versions use the
            // one-argument call and ignore flags.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                return Html.FromHtml(html, flags);
            }
            else
            {
                return Html.FromHtml(html);
            }
        }

        /// <summary>
        /// 读取asset 的html文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="assets"></param>
        /// <returns></returns>
        public static string ReadHtml(string fileName, AssetManager assets)
        {
            string html = string.Empty;
            try
            {
                // The whole asset is read as text in one pass; a missing asset or a read error
                // returns the empty string instead of throwing.
                using (Stream inStream = assets.Open(fileName))
                {
                    StreamReader sr = new StreamReader(inStream);
                    html = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    return html;
                }
            }
            catch (Exception ex)
            {
                return html;
            }
        }
    }
}
