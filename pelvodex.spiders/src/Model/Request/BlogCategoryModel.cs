/*
 * Holds a blog category with its display state and the page to fetch from it.
 */
namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// 博客分类及分页参数；整个对象作为JSON发送到AggSitePostList
    /// </summary>
    public class BlogCategoryModel
    {
        /// <summary>
        /// This constructor leaves PageIndex at 0, below the 1-based range, and leaves the strings
        /// null until they are set.
        /// </summary>
        public BlogCategoryModel()
        {
        }

        /// <summary>
        /// Only five properties are set here, so Url, CategoryName, Position and both flags keep
        /// their defaults. The argument order differs from the property order: categoryType comes
        /// first and categoryId comes last, so a swapped int argument compiles without error.
        /// </summary>
        public BlogCategoryModel(string categoryType, string itemListActionName, int pageIndex, int parentCategoryId, int categoryId)
        {
            this.CategoryType = categoryType;
            this.ItemListActionName = itemListActionName;
            this.PageIndex = pageIndex;
            this.ParentCategoryId = parentCategoryId;
            this.CategoryId = categoryId;
        }

        public int CategoryId { get; set; }
        public string Url { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// AggSitePostList 或 PostList
        /// </summary>
        public string ItemListActionName { get; set; }
        public int ParentCategoryId { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// SiteHome, TopViews, TopDiggs, TopSiteCategory, SiteCategory
        /// </summary>
        public string CategoryType { get; set; }
        public bool IsShowIndex { get; set; }
        public bool IsEditState { get; set; }
        /// <summary>
        /// 页码，从1开始
        /// </summary>
        public int PageIndex { get; set; }
    }
}
