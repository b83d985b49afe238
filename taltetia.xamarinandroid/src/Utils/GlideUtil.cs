/*
 * Measures and clears Glide's image cache. GetCacheSize walks the disk cache folder under the app
 * cache directory, sums file lengths recursively with GetFolderSize, and formats the byte total
 * with GetFormatSize; any failure yields an empty string. ClearImageCache empties the memory cache
 * at once and the disk cache on a background thread.
 */
using System;
using Android.Content;
using Android.Icu.Math;
using Bumptech.Glide;
using Java.IO;
using Java.Lang;
using Environment = Android.OS.Environment;

namespace taltetia.xamarinandroid.Utils
{
    public class GlideUtil
    {
        /// <summary>
        /// 格式化单位
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        static string GetFormatSize(double size)
        {
            // Each step divides by 1024 and stops at the first unit where the value is at least 1:
            // 1536 bytes gives 1.5 KB and about 0.0015 MB, so the result is "1.50KB".
            double kiloByte = size / 1024;
            if (kiloByte < 1)
            {
                return size + "Byte";
            }

            double megaByte = kiloByte / 1024;
            if (megaByte < 1)
            {
                // The BigDecimal is built from the double's string form, and SetScale(2, HalfUp)
                // rounds it to two decimal places.
                return new BigDecimal(Java.Lang.Double.ToString(kiloByte)).SetScale(2, Android.Icu.Math.RoundOptions.HalfUp) + "KB";
            }

            double gigaByte = megaByte / 1024;
            if (gigaByte < 1)
            {
                return new BigDecimal(Java.Lang.Double.ToString(megaByte)).SetScale(2, RoundOptions.HalfUp) + "MB";
            }

            double teraBytes = gigaByte / 1024;
            if (teraBytes < 1)
            {
                return new BigDecimal(Java.Lang.Double.ToString(gigaByte)).SetScale(2, RoundOptions.HalfUp) + "GB";
            }

            return new BigDecimal(teraBytes).SetScale(2, RoundOptions.HalfUp) + "TB";
        }

        /// <summary>
        /// 获取指定文件大小
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        static long GetFolderSize(File file)
        {
            long size = 0;
            try
            {
                // ListFiles gives null for a path that is not a readable directory; the foreach
                // then throws, the catch swallows it, and the folder counts as 0.
                Java.IO.File[] fileList = file.ListFiles();
                foreach (Java.IO.File child in fileList)
                {
                    if (child.IsDirectory)
                    {
                        // Each recursive call has its own try, so an unreadable subfolder adds 0
                        // without stopping the sum of its siblings.
                        size = size + GetFolderSize(child);
                    }
                    else
                    {
                        size = size + child.Length();
                    }
                }
            }
            catch (System.Exception e)
            {
            }

            return size;
        }

        /// <summary>
        /// 获取图片的缓存
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string GetCacheSize(Context context)
        {
            try
            {
                // If CacheDir is null, the path becomes the root-level
                // "/image_manager_disk_cache".
                return GetFormatSize(GetFolderSize(new File(context.CacheDir?.ToString() + "/image_manager_disk_cache")));
            }
            catch (System.Exception ex)
            {
            }

            return "";
        }

        /// <summary>
        /// 清除图片缓存
        /// </summary>
        /// <param name="context"></param>
        public static void ClearImageCache(Context context)
        {
            // The memory cache is cleared here, on the main thread. The disk cache is cleared
            // later, so a size read straight after may still show the old total. Errors are swallowed.
            Glide.Get(context).ClearMemory();
            // Glide rejects ClearDiskCache on the main thread; this thread is started and never
            // joined.
            Java.Lang.Thread thread = new Java.Lang.Thread(() =>
             {
                 //必须子线程清除
                 try
                 {
                     Glide.Get(context).ClearDiskCache();
                 }
                 catch (System.Exception ex)
                 {
                 }
             });
            thread.Start();
        }
    }
}
