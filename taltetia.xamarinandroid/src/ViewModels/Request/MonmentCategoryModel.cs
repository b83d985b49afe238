/*
 * Turns a short-post list choice into the address of one page of that list. A tab position or a
 * MonmentType picks the list, PageIndex starts at 1 and the caller moves it for later pages, and
 * Url is built on every read from the current values, so a changed PageIndex or UserId shows up in
 * the next address at once.
 */
using pelvodex.spiders;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.ViewModels.Request
{
    /// <summary>
    /// Maps a short-post tab position to its list type and builds that list's page address.
    /// </summary>
    public class MonmentCategoryModel
    {
        /// <summary>
        /// Positions 0 to 3 are All, RecentComment, Following and Me.
        /// </summary>
        public MonmentCategoryModel(int position) : this((MonmentType)position)
        {
        }

        public MonmentCategoryModel(MonmentType monmentType)
        {
            this.MonmentType = monmentType;
            // Starts at page 1, so the first Url read asks for the first page. For example, All
            // with PageIndex 1 fills 1 and LocalSettting.MonmentListPageSize into
            // UrlConfig.UrlMonmentNewest.
            this.PageIndex = 1;
        }

        public MonmentType MonmentType { get; private set; }

        public int PageIndex { get; set; }

        /// <summary>
        /// Only read for MonmentType.UserMonment.
        /// </summary>
        public string UserId { get; set; }

        public string Url
        {
            get
            {
                // A MonmentType that matches none of the cases below returns this empty string.
                string url = string.Empty;
                switch (this.MonmentType)
                {
                    case MonmentType.All:
                        url = string.Format(UrlConfig.UrlMonmentNewest, PageIndex, LocalSettting.MonmentListPageSize);
                        break;
                    case MonmentType.RecentComment:
                        url = string.Format(UrlConfig.UrlMonmentRecentComment, PageIndex, LocalSettting.MonmentListPageSize);
                        break;
                    case MonmentType.Following:
                        url = string.Format(UrlConfig.UrlMonmentFollow, PageIndex, LocalSettting.MonmentListPageSize);
                        break;
                    case MonmentType.Me:
                        url = string.Format(UrlConfig.UrlMonmentMy, PageIndex, LocalSettting.MonmentListPageSize);
                        break;
                    // The user list takes UserId and PageIndex but no page size, unlike the four
                    // lists above.
                    case MonmentType.UserMonment:
                        url = string.Format(UrlConfig.UrlMonmentUser, UserId, PageIndex);
                        break;
                }
                return url;
            }
        }
    }
}
