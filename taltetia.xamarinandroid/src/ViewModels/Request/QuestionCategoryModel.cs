/*
 * Turns a question list position into the address of one page of that list. PageIndex starts at 1
 * and the caller moves it, and Url is built on each read from the current Position, PageIndex and,
 * for position 4, UserId.
 */
using pelvodex.spiders;

namespace taltetia.xamarinandroid.ViewModels.Request
{
    /// <summary>
    /// Maps a question list position to its page address: 0 unsolved, 1 high reward, 2 solved,
    /// 3 my questions, 4 the questions of UserId.
    /// </summary>
    public class QuestionCategoryModel
    {
        public QuestionCategoryModel(int position)
        {
            this.Position = position;
            this.PageIndex = 1;
        }

        public int Position { get; private set; }

        public int PageIndex { get; set; }

        /// <summary>
        /// Only read for position 4.
        /// </summary>
        public string UserId { get; set; }

        public string Url
        {
            get
            {
                // A position outside 0 to 4 returns this empty string.
                string url = string.Empty;
                switch (this.Position)
                {
                    case 0:
                        // The question addresses take the page number but no page size, unlike the
                        // short-post lists.
                        url = string.Format(UrlConfig.UrlQuestionUnSolved, PageIndex);
                        break;
                    case 1:
                        url = string.Format(UrlConfig.UrlQuestionHighScore, PageIndex);
                        break;
                    case 2:
                        url = string.Format(UrlConfig.UrlQuestionSolved, PageIndex);
                        break;
                    case 3:
                        url = string.Format(UrlConfig.UrlQuestionMy, PageIndex);
                        break;
                    case 4:
                        // string.Format writes a null UserId as an empty string, so an unset
                        // UserId gives an address with no user in it.
                        url = string.Format(UrlConfig.UrlQuestionUser, UserId, PageIndex);
                        break;
                }
                return url;
            }
        }
    }
}
