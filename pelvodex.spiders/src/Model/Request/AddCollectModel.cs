/*
 * Request body for adding a bookmark: the link URL and title, both set through the only
 * constructor.
 */
namespace pelvodex.spiders.Model.Request
{
    /// <summary>
    /// 添加收藏（作为JSON发送到wz接口）
    /// </summary>
    public class AddCollectModel
    {
        public AddCollectModel(string linkUrl, string title)
        {
            this.LinkUrl = linkUrl;
            this.Title = title;
        }
        public string LinkUrl { get; set; }
        public string Title { get; set; }
    }
}
