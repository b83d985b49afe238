/*
 * One search result stored as a SQLite row. DbId is the local auto-incremented key, and the
 * nullable Id is kept apart from it.
 */
using System;

namespace pelvodex.spiders.Model
{
    public class SearchContentModel
    {

        [SQLite.PrimaryKey, SQLite.Indexed, SQLite.AutoIncrement]
        public int DbId { get; set; }

        /// <summary>
        /// Nullable, so a result can be stored without an id of its own.
        /// </summary>
        public int? Id { get; set; }
        public string Content { get; set; }
        public string UserName { get; set; }
        public string UserAlias { get; set; }
        public string SearchCategory { get; set; }
        public int ViewTimes { get; set; }
        public int VoteTimes { get; set; }
        public int CommentTimes { get; set; }
        public string Title { get; set; }
        public string Uri { get; set; }
        public DateTime PublishTime { get; set; }
    }
}
