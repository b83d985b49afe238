/*
 * Stores the blog category list as one JSON string in a named preferences file and reads it back.
 * SaveBlogCategory serializes the whole list with Json.NET and overwrites the previous value under
 * a single key. GetBlogCategory reads that key, with an empty string as the default, and
 * deserializes it, so a read returns what the last save wrote.
 */
using Android.Content;
using pelvodex.spiders.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

namespace taltetia.xamarinandroid.Shared
{
    /// <summary>
    /// blog分类  用户首页文章侧滑分类
    /// </summary>
    public class BlogCategorySharedPreferences
    {
        private const string FileName = "evmefen_pelvodex_blogcategory";
        private const string key = "blogCategory";
        private const string keyUnSelected = "unSelectedBlogCategory";
        public static void SaveBlogCategory(Context context, List<pelvodex.spiders.Model.Request.BlogCategoryModel> list)
        {
            string json = JsonConvert.SerializeObject(list);
            BaseSharedPreferences.Instance(context, FileName).SetString(key, json);
        }

        public static List<pelvodex.spiders.Model.Request.BlogCategoryModel> GetBlogCategory(Context context)
        {
            var json = BaseSharedPreferences.Instance(context, FileName).GetString(key, "");

            return JsonConvert.DeserializeObject<List<pelvodex.spiders.Model.Request.BlogCategoryModel>>(json);
        }

    }
}
