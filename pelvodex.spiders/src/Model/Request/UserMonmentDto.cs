/*
 * Request model for the user's own short-post feed. The constructor fixes pageSize at 30 and
 * feedListType at "me", clears appId and groupId, and stores the given pageIndex.
 */
namespace pelvodex.spiders.Model.Request
{
    public class UserMonmentDto
    {
        public UserMonmentDto(int pageIndex)
        {
            this.pageSize = 30;
            this.feedListType = "me";
            this.pageIndex = pageIndex;
            this.appId = string.Empty;
            this.groupId = string.Empty;
        }
        public string feedListType { get; set; }
        public string appId { get; set; }
        public int pageIndex { get; set; }
        public int pageSize { get; set; }
        public string groupId { get; set; }
    }
}
