/*
 * One category in a user's blog: its id, name and post count.
 */
namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 用户博客里的一个随笔分类
    /// </summary>
    public class UserBlogCategoryModel
    {
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public int BlogCount { get; set; }
    }
}
