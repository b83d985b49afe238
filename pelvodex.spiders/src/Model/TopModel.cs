/*
 * One ranking row stored in SQLite. TopType selects the ranking it belongs to, and Ranking holds
 * its position within that ranking.
 */
namespace pelvodex.spiders.Model
{
    public class TopModel
    {
        /// <summary>
        /// Local auto-incremented key, separate from ContentId.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.Indexed, SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Title { get; set; }
        public int StatisCount { get; set; }
        public int Ranking { get; set; }
        public string UserId { get; set; }
        public int ContentId { get; set; }
        public TopType TopType { get; set; }
        public string UserAvatarUrl { get; set; }
        /// <summary>
        /// The collected link of a collect-ranking row.
        /// </summary>
        public string Link { get; set; }
    }
}
