/*
 * Turns a tab position and page number into a news list URL. The NewsCategory getter maps Position
 * to a category, and Url switches on that category to pick the page format with PageIndex.
 */
namespace pelvodex.spiders.Model.Request
{
    public class NewsCategoryModel
    {
        public NewsCategoryModel(int position)
        {
            this.Position = position;
        }
        public int Position { get; set; }
        public NewsCategory NewsCategory
        {
            get
            {
                // The category starts at Newest, so any Position other than 0, 1 or 2 (for example
                // -1 or 5) falls back to the newest list.
                NewsCategory newsCategory = NewsCategory.Newest;
                switch (this.Position)
                {
                    case 0:
                        newsCategory = NewsCategory.Newest;
                        break;
                    case 1:
                        newsCategory = NewsCategory.Hot;
                        break;
                    case 2:
                        newsCategory = NewsCategory.Recommend;
                        break;
                }
                return newsCategory;
            }
        }
        public int PageIndex { get; set; }
        public string Url
        {
            get
            {

                string url = string.Empty;
                // NewsCategory only ever yields these three values, so one case always matches.
                // For example, Position 1 and PageIndex 3 build the weekly digg list URL with
                // page=3.
                switch (this.NewsCategory)
                {
                    case NewsCategory.Hot:
                        url = string.Format("https://news.pelvodex.com/n/digg?type=week&page={0}", this.PageIndex);
                        break;
                    case NewsCategory.Newest:
                        // The newest list puts the page number in the path rather than in the
                        // query string.
                        url = string.Format("https://news.pelvodex.com/n/page/{0}", this.PageIndex);
                        break;
                    case NewsCategory.Recommend:

                        url = string.Format("https://news.pelvodex.com/n/recommend?page={0}", this.PageIndex);
                        break;
                }
                return url;
            }
        }
    }
}
