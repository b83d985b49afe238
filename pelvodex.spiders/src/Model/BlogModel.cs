using System.Collections.Generic;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Article stored in SQLite, keyed by the site's article id.
    /// </summary>
    public class BlogModel
    {
        /// <summary>
        /// 博客id
        /// </summary>
        [SQLite.PrimaryKey]
        public int BlogId { get; set; }

        public string UserId { get; set; }
        /// <summary>
        /// Numeric user id, kept beside the string UserId.
        /// </summary>
        public int UserIdInt { get; set; }
        public string UserGuid { get; set; }
        [SQLite.Ignore]
        public bool IsHasBlogInfo => !string.IsNullOrEmpty(UserDisplayName);
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserDisplayName { get; set; }
        /// <summary>
        /// 热门博客排名
        /// </summary>
        public int Ranking { get; set; }
        /// <summary>
        /// A read count of 0 is taken to mean the counts were not loaded.
        /// </summary>
        [SQLite.Ignore]
        public bool IsHasStatisCount => ReadCount != 0;

        /// <summary>
        /// 头像
        /// </summary>
        public string UserAvatarUrl { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 网址
        /// </summary>
        [SQLite.Ignore]
        public string Url => $"https://www.pelvodex.com/{UserId}/p/{BlogId}.html";

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        public string BlogApp { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        public int ReadCount { get; set; }
        public int CommentCount { get; set; }
        public int AgreeCount { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public System.DateTime PostDate { get; set; }

        /// <summary>
        /// 是否是自己
        /// </summary>
        public bool IsMine { get; set; }

        /// <summary>
        /// 所在左侧分类的分类id
        /// </summary>
        public int CategoryId { get; set; }

        /// <summary>
        /// 用户自己的文章分类
        /// </summary>
        public int UserBlogCategoryId { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        [SQLite.Ignore]
        public List<string> ImgUrlList { get; set; }

        /// <summary>
        /// 48小时阅读榜上榜
        /// </summary>
        public bool Is48HourViewTop { get; set; } = false;
        /// <summary>
        /// 10天内推荐榜上榜
        /// </summary>
        public bool Is10DayDiggTop { get; set; } = false;

        public string AntiforgeryToken { get; set; }
    }
}
