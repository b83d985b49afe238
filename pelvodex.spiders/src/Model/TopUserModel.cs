/*
 * One row of the site's score ranking: rank, string user id, display name and blog score.
 */
namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 站点积分排名里的用户
    /// </summary>
    public class TopUserModel
    {
        public int Ranking { get; set; }
        public string UserId { get; set; }
        public string UserDisplayName { get; set; }
        public int BlogScore { get; set; }
    }
}
