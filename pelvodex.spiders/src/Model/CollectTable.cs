using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// Bookmark row keyed by Id, which is not auto-incremented, so the caller supplies it.
    /// </summary>
    public class CollectTable
    {
        [SQLite.PrimaryKey, SQLite.Indexed]
        public int Id { get; set; }

        /// <summary>
        /// 收藏id
        /// </summary>
        public int CollectId { get; set; }

        /// <summary>
        /// 收藏标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 收藏链接
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// 收藏时间
        /// </summary>
        public DateTime CollectDateTime { get; set; }

        /// <summary>
        /// 收藏总数
        /// </summary>
        public int CollectTotal { get; set; }

        /// <summary>
        /// 用户Id
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// 文章Id
        /// </summary>
        public string ContentId { get; set; }
    }
}
