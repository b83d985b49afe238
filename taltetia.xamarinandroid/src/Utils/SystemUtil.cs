/*
 * Identifies the device's ROM family. GetAndroidSystemRomType checks Miui, then Flyme, then the
 * API level, and returns the first match. The Miui checks read ro.miui.ui.version.code from
 * /system/build.prop, and the Flyme check parses Build.Display. Any other device is AndroidNative
 * on Android 6.0 (M) or later and Other before it. Read or parse errors in the Miui checks are
 * reported through BuglyUtil and count as not Miui.
 */
using System;
using Android.OS;
using System.IO;
using Android.Webkit;
using Java.Net;
using System.Text.RegularExpressions;
using Console = System.Console;

namespace taltetia.xamarinandroid.Utils
{
    class SystemUtil
    {
        /// <summary>
        /// 小米 SystemUI 判断
        /// </summary>
        const string KeyMIUIVersionCode = "ro.miui.ui.version.code";

        /// <summary>
        /// Numbering starts at 1, so the values run Miui=1, Flyme=2, AndroidNative=3, Other=4.
        /// </summary>
        public enum AndroidSystemRomType
        {
            /// <summary> 系统类型是miui </summary>
            Miui = 1,
            /// <summary> 系统类型是flyme。 </summary>
            Flyme,
            /// <summary> 系统类型为android原生系统。 </summary>
            AndroidNative,
            /// <summary> 系统类型未知。 </summary>
            Other
        }

        public static AndroidSystemRomType GetAndroidSystemRomType()
        {
            // Each check opens and parses build.prop on its own, so a device where the first check
            // is false reads the file twice before Flyme is tried.
            if (IsMIUIV6OrAbove() || IsMIUIV7OrAbove())
            {
                return AndroidSystemRomType.Miui;
            }
            if (IsFlymeV4OrAbove())
            {
                return AndroidSystemRomType.Flyme;
            }
            if (IsAndroidMOrAbove())
            {
                return AndroidSystemRomType.AndroidNative;
            }

            return AndroidSystemRomType.Other;
        }

        private static bool IsAndroidMOrAbove()
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.M;
        }

        private static bool IsMIUIV6OrAbove()
        {
            bool result = false;
            try
            {
                Java.Util.Properties prop = new Java.Util.Properties();
                // RootDirectory is the system partition, so this opens /system/build.prop; the
                // file is read into memory and loaded as Java properties.
                FileStream fileInputStream = new FileStream(Android.OS.Environment.RootDirectory.Path + "/build.prop", FileMode.Open, FileAccess.Read);
                byte[] data = new byte[fileInputStream.Length];
                fileInputStream.Read(data, 0, data.Length);

                fileInputStream.Close();
                prop.Load(new MemoryStream(data));

                var value = prop.GetProperty(KeyMIUIVersionCode, null);

                // A missing or empty property means the device is not treated as Miui.
                if (string.IsNullOrEmpty(value))
                {
                    result = false;
                }
                else
                {
                    // A code of 4 (MIUI V6) or more counts. A non-numeric value throws
                    // FormatException, which is reported, and the result is false.
                    return int.Parse(value) >= 4;
                }
            }
            catch (Exception ex)
            {
                BuglyUtil.PostException(ex);
            }
            return result;
        }

        public static bool IsMIUIV7OrAbove()
        {
            bool result = false;
            try
            {
                Java.Util.Properties prop = new Java.Util.Properties();
                FileStream fileInputStream = new FileStream(Android.OS.Environment.RootDirectory.Path + "/build.prop", FileMode.Open, FileAccess.Read);
                byte[] data = new byte[fileInputStream.Length];
                fileInputStream.Read(data, 0, data.Length);

                fileInputStream.Close();
                prop.Load(new MemoryStream(data));

                var value = prop.GetProperty(KeyMIUIVersionCode, null);

                if (string.IsNullOrEmpty(value))
                {
                    result = false;
                }
                else
                {
                    // Same parse as IsMIUIV6OrAbove with a threshold of 5, so a code of 4 passes
                    // that check but not this one.
                    return int.Parse(value) >= 5;
                }
            }
            catch (Exception ex)
            {
                BuglyUtil.PostException(ex);
            }
            return result;
        }
        private static bool IsFlymeV4OrAbove()
        {
            var displayId = Build.Display;
            // Only a display string that contains "Flyme" is parsed further.
            if (string.IsNullOrEmpty(displayId) || !displayId.Contains("Flyme")) return false;

            var displayIdArray = displayId.Split(' ');

            foreach (var part in displayIdArray)
            {
                Regex regexV4 = new Regex(@"^[4-9]\.(\d+\.)+\S*");
                if (!regexV4.Match(part).Success) continue;
                return true;
            }

            return false;
        }
    }
}
