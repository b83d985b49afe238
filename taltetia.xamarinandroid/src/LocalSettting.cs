/*
 * Holds process-wide app settings: compile-time page sizes and a refresh window, plus static
 * lookup tables that a static constructor fills once. The three dictionaries map the integer keys
 * 0 to 2 to Chinese labels for news, moment and question categories. BlogCategoryList holds the
 * blog categories as BlogCategoryModel entries. After adding the entries, the constructor rewrites
 * every Position from the entry's place in the list, so list order, not the values typed in the
 * initializers, decides position. The collections are public mutable static fields, so any code
 * that changes them changes them for the whole process.
 */
using System;
using System.Collections.Generic;
using pelvodex;
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Not static, but all its members are static or const, so it is used through the type name.
    /// Const members are inlined at compile time, so reading them does not run the static
    /// constructor.
    /// </summary>
    public class LocalSettting
    {
        /// <summary>
        /// 刷新过期的分钟数
        /// </summary>
        public const int RefreshExpireMinutes = 3;

        /// <summary>
        /// 随笔列表一页的数量
        /// </summary>
        public const int BlogListPageSize = 20;

        /// <summary>
        /// 新闻列表一页的数量
        /// </summary>
        public const int NewsListPageSize = 20;

        /// <summary>
        /// 闪存列表一页的数量
        /// </summary>
        public const int MonmentListPageSize = 30;

        /// <summary>
        /// 问题列表一页的数量
        /// </summary>
        public const int QuestionListPageSize = 30;

        /// <summary>
        /// 知识库列表一页的数量
        /// </summary>
        public const int KnowledgeListPageSize = 20;

        /// <summary>
        /// 关注和粉丝列表一页的数量
        /// </summary>
        public const int FansFocusUserPageSize = 45;


        /// <summary>
        /// 新闻分类类型字典
        /// </summary>
        public static Dictionary<int, string> NewsCategoryDict;

        /// <summary>
        /// 闪存分类类型字典
        /// </summary>
        public static Dictionary<int, string> MonmentCategoryDict;

        /// <summary>
        /// 问题分类类型字典
        /// </summary>
        public static Dictionary<int, string> QuestionCategoryDict;

        /// <summary>
        /// 随笔分类信息
        /// </summary>
        public static List<BlogCategoryModel> BlogCategoryList;

        /// <summary>
        /// Runs once, before the first access to any static field of the type, and fills every
        /// collection. An exception here surfaces as TypeInitializationException on later access.
        /// Dictionary.Add throws on a duplicate key, so a new entry needs a key not already used.
        /// </summary>
        static LocalSettting()
        {
            // Keys 0, 1 and 2 map to latest, hot and recommended; looking up any other key with
            // the indexer throws KeyNotFoundException.
            NewsCategoryDict = new Dictionary<int, string>();
            NewsCategoryDict.Add(0, "最新");
            NewsCategoryDict.Add(1, "热门");
            NewsCategoryDict.Add(2, "推荐");

            // Moment categories use the same 0 to 2 keys: latest, highlights and following.
            MonmentCategoryDict = new Dictionary<int, string>();
            MonmentCategoryDict.Add(0, "最新");
            MonmentCategoryDict.Add(1, "精彩");
            MonmentCategoryDict.Add(2, "关注");

            // The same key means different things in each dictionary: key 2 is recommended for
            // news, following for moments and solved for questions. Callers must pick the
            // dictionary that matches the content type.
            QuestionCategoryDict = new Dictionary<int, string>();
            QuestionCategoryDict.Add(0, "待解决");
            QuestionCategoryDict.Add(1, "高奖励");
            QuestionCategoryDict.Add(2, "已解决");

            //首页
            BlogCategoryList = new List<BlogCategoryModel>();
            // The first entry is the site home and the next two are the ranking lists. Those two
            // have CategoryId 0 and no Url, so only CategoryType, TopViews or TopDiggs, tells them
            // apart. Of the 24 entries, the first nine have IsShowIndex true and the rest false.
            // Every entry except PHP uses the AggSitePostList action name; PHP uses PostList.
            // ParentCategoryId is 0 for the home, ranking, TopSiteCategory and AI entries, and
            // nonzero for the other SiteCategory entries.
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 808,
                Url = "https://www.pelvodex.com",
                CategoryName = "首页",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 0,
                CategoryType = "SiteHome",
                IsShowIndex = true
            });
            //阅读榜
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 0,
                CategoryName = "阅读榜",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 1,
                CategoryType = "TopViews",
                IsShowIndex = true
            });
            //推荐榜
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 0,
                CategoryName = "推荐榜",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 2,
                CategoryType = "TopDiggs",
                IsShowIndex = true
            });
            //.NET
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108698,
                Url = "https://www.pelvodex.comcate/108698",
                CategoryName = ".NET",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 3,
                CategoryType = "TopSiteCategory",
                IsShowIndex = true
            });
            
            //求职面试
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 106890,
                Url = "https://www.pelvodex.comcate/job",
                CategoryName = "求职面试",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 4,
                Position = 6,
                CategoryType = "SiteCategory",
                IsShowIndex = true
            });
            //Java
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 106876,
                Url = "https://www.pelvodex.comcate/java",
                CategoryName = "Java",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 2,
                Position = 8,
                CategoryType = "SiteCategory",
                IsShowIndex = true
            });
            //安卓
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108706,
                Url = "https://www.pelvodex.comcate/android",
                CategoryName = "Android",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 108705,
                Position = 105,
                CategoryType = "SiteCategory",
                IsShowIndex = true
            });
            //程序人生
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 106888,
                Url = "https://www.pelvodex.comcate/codelife",
                CategoryName = "程序人生",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 4,
                Position = 4,
                CategoryType = "SiteCategory",
                IsShowIndex = true
            });
            
            //python
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108696,
                Url = "https://www.pelvodex.comcate/python",
                CategoryName = "Python",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 2,
                Position = 7,
                CategoryType = "SiteCategory",
                IsShowIndex = true
            });
            //php
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 106882,
                Url = "https://www.pelvodex.comcate/php",
                CategoryName = "PHP",
                ItemListActionName = "PostList",
                ParentCategoryId = 2,
                Position = 8,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //web前端
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108703,
                Url = "https://www.pelvodex.comcate/108703",
                CategoryName = "Web前端",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 9,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            //数据库
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108712,
                Url = "https://www.pelvodex.comcate/108712",
                CategoryName = "数据库",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 10,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            //软件设计
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108701,
                Url = "https://www.pelvodex.comcate/108701",
                CategoryName = "软件设计",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 11,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            //DotNetCore
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108760,
                Url = "https://www.pelvodex.comcate/dotnetcore",
                CategoryName = "DotNetCore",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 12,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            
            //C语言
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108735,
                Url = "https://www.pelvodex.comcate/c",
                CategoryName = "C语言",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 2,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //C++
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 106880,
                Url = "https://www.pelvodex.comcate/cpp",
                CategoryName = "C++",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 2,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //ios
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108707,
                Url = "https://www.pelvodex.comcate/ios",
                CategoryName = "iOS",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 108705,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //开源
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108722,
                Url = "https://www.pelvodex.comcate/opensoure",
                CategoryName = "开源",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 2,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //游戏开发
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108759,
                Url = "https://www.pelvodex.comcate/gamedev",
                CategoryName = "游戏开发",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 4,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //软件工程
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108709,
                Url = "https://www.pelvodex.comcate/108709",
                CategoryName = "软件工程",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 12,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            //区块链
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108764,
                Url = "https://www.pelvodex.comcate/blockchain",
                CategoryName = "区块链",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 4,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //企业信息化
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108704,
                Url = "https://www.pelvodex.comcate/108704",
                CategoryName = "企业信息化",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 12,
                CategoryType = "TopSiteCategory",
                IsShowIndex = false
            });
            //网络安全
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108766,
                Url = "https://www.pelvodex.comcate/networksecurity",
                CategoryName = "网络安全",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 4,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //人工智能
            BlogCategoryList.Add(new BlogCategoryModel()
            {
                CategoryId = 108762,
                Url = "https://www.pelvodex.comcate/ai",
                CategoryName = "人工智能",
                ItemListActionName = "AggSitePostList",
                ParentCategoryId = 0,
                Position = 12,
                CategoryType = "SiteCategory",
                IsShowIndex = false
            });
            //修改position
            foreach (BlogCategoryModel item in BlogCategoryList)
            {
                // Overwrites the typed Position with the result of IndexOf, so values typed above,
                // such as 105 for Android or the repeated 12, are discarded. With reference
                // equality each entry gets its own index: Android, the seventh entry, ends with
                // Position 6, and the last entry with 23. Setting a property inside foreach is
                // allowed because the list itself is not modified.
                item.Position = BlogCategoryList.IndexOf(item);
            }
        }
    }

}
