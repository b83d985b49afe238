/*
 * Row shape of a sqlite-net table holding posts that were read: BaseUserInfoModel plus the post's
 * ids, texts, counters, read and post dates, and an IsMine flag.
 */
using SQLite;
using pelvodex.spiders.Model;
using System;

namespace taltetia.xamarinandroid.Models
{
    public class ReadHistoryModel : BaseUserInfoModel
    {
        /// <summary>
        /// No AutoIncrement is declared, so the caller supplies Id, and inserting a repeated value
        /// breaks the primary key.
        /// </summary>
        [PrimaryKey, Indexed]
        public int Id { get; set; }

        public int BlogId { get; set; }

        public DateTime ReadDate { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }

        public string Description { get; set; }

        public string BlogApp { get; set; }

        public string Content { get; set; }

        public int ReadCount { get; set; }

        public int CommentCount { get; set; }

        public int AgreeCount { get; set; }

        public DateTime PostDate { get; set; }

        public bool IsMine { get; set; }
    }
}
