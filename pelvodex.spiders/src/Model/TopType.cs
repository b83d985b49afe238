/*
 * Ranking kinds with the fixed values 0 to 4: user blog, user detail and three time-window
 * rankings.
 */
namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 排行榜类型
    /// </summary>
    public enum TopType
    {
        UserBlog = 0,
        UserDetail = 1,
        CollectionNumberIn30Days = 2,
        BlogDiggIn10Days = 3,
        BlogViewIn48Hours = 4
    }
}
