/*
 * News list categories with the fixed values 0 to 2.
 */
namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 新闻分类
    /// </summary>
    public enum NewsCategory
    {
        Newest = 0,
        Hot = 1,
        Recommend = 2
    }
}
