/*
 * Declares an empty FileUtil class with no fields or methods.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Java.IO;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace taltetia.xamarinandroid.Utils
{
    public class FileUtil
    {
    }
}
