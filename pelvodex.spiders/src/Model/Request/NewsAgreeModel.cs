/*
 * News request model whose constructor stores the given contentId and presets action to "agree".
 */
namespace pelvodex.spiders.Model.Request
{
    public class NewsAgreeModel
    {
        public NewsAgreeModel(int contentId)
        {
            this.contentId = contentId;
            this.action = "agree";
        }
        public int contentId { get; set; }
        public string action { get; set; }
    }
}
