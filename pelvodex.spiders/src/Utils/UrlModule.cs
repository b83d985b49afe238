/*
 * The modules a link can belong to; Other is 0, the enum's default value.
 */
namespace pelvodex.spiders.Utils
{
    /// <summary>
    /// 链接所属的模块
    /// </summary>
    public enum UrlModule
    {
        Other = 0,
        Blog = 1,
        News = 2,
        Question = 3,
        Monment = 4,
        Knowledge = 5
    }
}
