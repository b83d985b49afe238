/*
 * Search parameters: category name, keywords and page number, with no defaults or checks.
 */
namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// 找找看搜索参数；Category为Blog, News, Question或Kb
    /// </summary>
    public class SearchDto
    {
        public string Category { get; set; }
        public string KeyWords { get; set; }
        public int PageIndex { get; set; }
    }
}
