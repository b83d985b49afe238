/*
 * Drives the app on a simulated phone against a new test site per test and checks the printed
 * screens, toasts and clipboard. Run points PELVODEX_SITE at this test's site, feeds the phone a
 * start-up script and then the test's commands, and returns the output from the first test command
 * on. Splitting that output on "> screen\n" leaves the text before the first screen at index 0, so
 * s[1], s[2] and so on are the screen dumps in order. The tests share the "device" collection, so
 * xUnit runs them one at a time, which Run needs because it changes a process-wide variable.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace App.Tests
{
    // Jobs 4, 6-8, 11-17 and 40: category tabs and the category editor, reading a post and its images,
    // digg, comments, collections, reading history and the share board.
    [Collection("device")]
    public class BlogTests
    {
        // A site of its own for every test, so the views, diggs, comments and collections one test writes meet no other test.
        readonly string site = PelvodexSite.Site.StartAsync().GetAwaiter().GetResult();

        // Types the lines on a new phone, signed in as user first when user is given, and returns the output after the start.
        string Run(string user, params string[] lines)
        {
            // The earlier value is kept and put back in finally, so a failing run does not leave
            // later code pointed at this site.
            var shared = Environment.GetEnvironmentVariable("PELVODEX_SITE");
            Environment.SetEnvironmentVariable("PELVODEX_SITE", site);
            try
            {
                // Every run first taps btn_confirm. With a user, it also opens the user centre
                // from the mine tab, loads the sign-in address with the user's name and the name
                // plus "-pw" as password, and goes back to the home tab.
                var start = user == null ? new[] { "click btn_confirm" } : new[] { "click btn_confirm", "click tv_tab_mine", "click ll_userCenter",
                    $"web https://account.pelvodex.com/signin?UserName={user}&Password={user}-pw", "click tv_tab_home" };
                var o = new Phone().Run(start.Concat(lines).ToArray());
                // The output is cut where the first test command is echoed, so the sign-in steps
                // never reach the assertions. lines must hold at least one command, or lines[0]
                // throws.
                return o.Substring(o.IndexOf("> " + lines[0] + "\n"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVODEX_SITE", shared);
            }
        }

        // Home list card 4 is Alice's "Async streams in CSharp" (post 1001: 120 views, 2 comments, 5 diggs, two images).
        const string OpenAsync = "click KnowledgeCardView 4";

        [Fact]
        public void CategoryTab_ListsThatCategorysPosts()
        {
            // s[1] is the tab at position 6 and s[2] the tab at position 5.
            var s = Run(null, "tab stl_home 6", "screen", "tab stl_home 5", "screen").Split("> screen\n");
            Assert.Contains("*Android |", s[1]);
            // Three Android posts, rows 0 to 2, all fit on screen.
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[1]);
            Assert.Contains("\"Recycler views explained\"", s[1]);
            Assert.Contains("\"Android layouts by hand\"", s[1]);
            Assert.Contains("TextView \"暂无数据\"", s[2]); // Java: no post
        }

        [Fact]
        public void Categories_TapAddsTab_DeleteInEditModeRemovesIt()
        {
            // s[1] is home after category row 9 is tapped and the editor is left by the toolbar.
            // s[2] is the editor after delete 9 and a second tv_edit tap. s[3] is home after back.
            var s = Run(null, "click ib_category", "click relativeLayoutBlogCategoryParent 9", "click toolbar_title", "screen",
                "click ib_category", "click tv_edit", "click imageButtonCategoryDelete 9", "click tv_edit", "screen", "back", "screen").Split("> screen\n");
            Assert.Contains("tabs *首页 | 阅读榜 | 推荐榜 | .NET | 求职面试 | Java | Android | 程序人生 | Python | PHP\n", s[1]);
            // PHP, gone from the tabs in s[3], is now row 0 of the full category list.
            Assert.Contains("RecyclerView #rv_allcategory items 0-9 of 15\n    [0] RelativeLayout #relativeLayoutBlogCategoryParent\n      TextView #textViewCategoryName \"PHP\"", s[2]);
            Assert.DoesNotContain("#ib_back", s[2]); // the toolbar's back arrow is the way back: it hands the home tabs the change
            Assert.Contains("tabs *首页 | 阅读榜 | 推荐榜 | .NET | 求职面试 | Java | Android | 程序人生 | Python\n", s[3]);
        }

        // A category deleted in edit mode stays deleted when the editor is left with back or the toolbar arrow before 完成.
        [Fact]
        public void Categories_DeleteInEditModeThenLeave_KeepsTheRemoval()
        {
            // Each removal is followed by leaving the editor without a second tv_edit tap: first
            // with back, then with the toolbar title.
            var s = Run(null, "click ib_category", "click tv_edit", "click imageButtonCategoryDelete 8", "back", "screen",
                "click ib_category", "click tv_edit", "click imageButtonCategoryDelete 7", "click toolbar_title", "screen").Split("> screen\n");
            Assert.Contains("tabs *首页 | 阅读榜 | 推荐榜 | .NET | 求职面试 | Java | Android | 程序人生\n", s[1]);
            Assert.Contains("tabs *首页 | 阅读榜 | 推荐榜 | .NET | 求职面试 | Java | Android\n", s[2]);
        }

        [Fact]
        public void ReadPost_HeaderAndBody_RefreshKeepsThem()
        {
            // Signed out: the refresh must keep the header and body, and digg and comment must
            // open the sign-in dialog instead of acting.
            var o = Run(null, OpenAsync, "refresh swipe", "screen", "click btn_BlogAgree", "screen", "back", "click btn_BlogCommentWindow", "screen");
            Assert.Contains(string.Join("\n    ", "TextView #tv_BlogTitle \"Async streams in CSharp\"", "XCircleImageView #iv_BloggerAvatar img=https://pic.pelvodex.com/face/alice.png",
                "TextView #tv_BlogAuthor \"Alice\"", $"TextView #tv_BlogPostDate \"{Phone.Date("2026-11-20")}\"", "TextView #tv_BlogViewCount \"120次阅读\""), o);
            // The body is a page on the asset base address, so ContentWebViewClient sends its
            // links to the web view screen.
            Assert.Contains("WebView #wb_BlogContent url=file:///android_asset/ title=\"\" text=\"Await foreach reads one item at a time.\"", o);
            Assert.Contains("Button #btn_BlogComment \"2\"\n  Button #btn_BlogAgree \"5\"", o);
            Assert.DoesNotContain("toast:", o);
            Assert.Contains("> click btn_BlogAgree\n> screen\n== BlogDetailActivity / dialog LoginDialog", o); // signed out: 推荐 and 评论 ask to sign in
            Assert.Contains("> click btn_BlogCommentWindow\n> screen\n== BlogDetailActivity / dialog LoginDialog", o);
        }

        [Fact]
        public void PostImage_OpensViewerAtTappedImage_SwipeMovesCounter()
        {
            // The js command calls the page's OpenImage with two image addresses and index 2,
            // which opens the second image, as the 2/2 counter shows. After swiping back to the
            // first image, it is saved once with the site down and twice with it up.
            var s = Run(null, OpenAsync, "js OpenImage ,https://pic.pelvodex.com/post/1001.png,https://pic.pelvodex.com/post/1001-2.png 2", "screen",
                "tab viewPagerPhoto 0", "screen", "site down", "click ibDownload", "site up", "click ibDownload", "click ibDownload", "back",
                "web https://www.pelvodex.com/alice/", "screen").Split("> screen\n");
            Assert.Contains("TextView #tvIndex \"2/2\"", s[1]);
            Assert.Contains("ImageView img=https://pic.pelvodex.com/post/1001-2.png", s[1]);
            Assert.Contains("TextView #tvIndex \"1/2\"", s[2]);
            // A save that fails leaves no file behind, so the next save with the site back writes the picture.
            Assert.Matches("> click ibDownload\ntoast: Connection refused[^\n]*\n> click ibDownload\ntoast: 已保存 \\S+/Pictures/+1001\\.png\n> click ibDownload\ntoast: https://pic\\.pelvodex\\.com/post/1001\\.png已存在", s[2]);
            Assert.Contains("== WebViewActivity\n", s[3]); // a link tapped in the post: the web view client opens it, the pages' script hands on only image taps
            Assert.All(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets")), f => Assert.DoesNotContain("OpenHref", File.ReadAllText(f)));
            Assert.Contains("WebView #loginview url=https://www.pelvodex.com/alice/", s[3]);
        }

        [Fact]
        public void Digg_CountGoesUpByOne()
        {
            // Bob is signed in, so the digg is accepted and post 1001's count goes from 5 to 6.
            var o = Run("bob", OpenAsync, "click btn_BlogAgree", "screen");
            Assert.Contains("toast: 推荐成功", o);
            Assert.Contains("Button #btn_BlogAgree \"6\"", o);
        }

        // A post opened from the collections has no counts of its own: the digg count the post info gives is the one a digg adds to.
        [Fact]
        public void Digg_PostOpenedWithoutCounts_AddsToFetchedCount()
        {
            // Alice's first collection is the Android post. A count of 10 after one digg means the
            // fetched count was 9.
            var o = Run("alice", "click tv_tab_mine", "click ll_myCollect", "click cv_collect 0", "click btn_BlogAgree", "screen");
            Assert.Contains("TextView #tv_BlogTitle \"Android layouts by hand\"", o);
            Assert.Contains("Button #btn_BlogAgree \"10\"", o);
        }

        [Fact]
        public void Comment_EmptyRefused_TextPostedWithServerTime()
        {
            // The first confirm is tapped with an empty box and must be refused before the typed
            // comment is sent.
            var o = Run("bob", OpenAsync, "click btn_BlogCommentWindow", "click btn_confirm", "type et_Comment Great read", "click btn_confirm",
                "click btn_BlogComment", "screen");
            Assert.Contains("> click btn_confirm\ntoast: 评论内容不能为空\n", o);
            Assert.Matches("toast: 感谢回复,服务器端执行耗时\\d+毫秒", o);
            Assert.Contains("TextView #TextView_item_blog_or_news_comment_text \"Great read\"", o);
        }

        [Fact]
        public void CommentList_VotesRepliesAndEndOfList()
        {
            // With only the post's two comments, asking for more shows the end-of-list footer.
            var o = Run(null, OpenAsync, "click btn_BlogComment", "more rv_list", "screen");
            Assert.Contains("Toolbar #toolbar_title \"博客评论\"", o);
            Assert.Contains($"\"Bob\"\n        TextView #TextView_item_blog_or_news_comment_date \"{Phone.Date("2026-11-21")}\"", o);
            Assert.Contains("\"Nice post\"\n        TextView #TextView_item_blog_or_news_comment_support \"支持1\"\n        TextView #TextView_blog_or_news_comment_bury \"反对0\"", o);
            Assert.Contains("TextView #TextView_item_blog_or_news_comment_text \"@Bob\u00a0Agreed\"", o); // Carol's reply to Bob
            Assert.Contains("FrameLayout #load_more_load_end_view\n          TextView \"没有更多数据\"", o);
        }

        [Fact]
        public void ManageComments_QuoteReply_Edit_Vote_Delete()
        {
            // Bob quotes Carol's reply in row 1, edits the new comment in row 2, votes twice on
            // row 1 and deletes row 2.
            var o = Run("bob", OpenAsync, "click btn_BlogComment", "click LinearLayout_item_blog_or_news_comment_quote 1", "click chb_IsQuote",
                "type et_Comment Me too, Carol", "click btn_confirm", "screen",
                "click LinearLayout_item_blog_or_news_comment_quote 2", "type et_Comment Me too, edited", "click btn_confirm", "screen",
                "click TextView_item_blog_or_news_comment_support 1", "click TextView_item_blog_or_news_comment_support 1",
                "click TextView_blog_or_news_comment_delete 2", "click btn_confirm", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("TextView #TextView_item_blog_or_news_recyclerView_quote_content \"Agreed\"\n        TextView #TextView_item_blog_or_news_comment_text \"@Carol\u00a0Me too, Carol\"", s[1]); // a later name stays
            Assert.Contains("toast: 修改评论成功", s[1] + s[2]);
            Assert.Contains("\"@Carol\u00a0Me too, edited\"", s[2]);
            // A second vote on the same row gets the already-voted toast instead of counting
            // again.
            Assert.Contains("toast: 支持成功\n> click TextView_item_blog_or_news_comment_support 1\ntoast: 您已经投过票了", o);
            Assert.Contains("toast: 删除评论成功", o);
            Assert.Contains("\"@Bob\u00a0Agreed\"\n        TextView #TextView_item_blog_or_news_comment_support \"支持1\"", s[3]);
            Assert.DoesNotContain("Me too", s[3]);
        }

        // 52 comments make two pages: rows of page 1 can still be deleted and voted on once page 2 is loaded, and pull-to-refresh works after a failed load-more.
        [Fact]
        public void CommentList_TwoPages_EarlierRowsDeleteAndVote_RefreshAfterFailedLoadMore()
        {
            // Fifty comments sent through the comment box join the post's two, making the 52 of
            // the two pages.
            var post = Enumerable.Range(1, 50).SelectMany(i => new[] { "click btnCommentWindow", $"type et_Comment Comment {i}", "click btn_confirm" });
            var s = Run("carol", new[] { OpenAsync, "click btn_BlogComment" }.Concat(post).Concat(new[] { "more rv_list", "screen",
                "click TextView_blog_or_news_comment_delete 0", "click btn_confirm", "screen", "site down", "more rv_list", "site up", "refresh swipe_refresh", "screen" }).ToArray())
                .Split("> screen\n");
            // 53 items are the 52 comments plus the load-more footer. After one delete and the
            // refresh, only page 1 is loaded: 50 rows plus the footer make 51.
            Assert.Contains("items 41-50 of 53\n      [41] LinearLayout", s[1]); // page 2 loaded; row 41 is on page 1
            Assert.Contains("\"Comment 40\"", s[1]);
            Assert.Contains("toast: 删除评论成功", s[1]);
            Assert.DoesNotContain("\"Comment 40\"", s[2]);
            // Neither the delete nor the failed load-more may leave the list or its
            // pull-to-refresh disabled.
            Assert.DoesNotContain("disabled", s[2] + s[3]);
            Assert.Contains("SwipeRefreshLayout #swipe_refresh\n    RecyclerView #rv_list items 41-50 of 51\n", s[3]); // page 1 again
            // Same site, so Bob sees Carol's comments. He votes on row 0 after asking for page 2.
            var o = Run("bob", OpenAsync, "click btn_BlogComment", "more rv_list", "click TextView_item_blog_or_news_comment_support 0");
            Assert.Contains("toast: 支持成功", o);
        }

        [Fact]
        public void Collect_FromDetailMenu_SecondTimeServerSaysDone()
        {
            // A second collect of the same post gets the already-collected toast.
            var o = Run("bob", OpenAsync, "menu menu_collect", "menu menu_collect");
            Assert.Contains("> menu menu_collect\ntoast: 收藏成功\n> menu menu_collect\ntoast: 已经收藏过了", o);
        }

        [Fact]
        public void Collections_ListOpenAndDelete()
        {
            // A long press on row 0 and confirm deletes that collection. Row 0 is then the Android
            // post, and tapping it opens the post screen.
            var o = Run("bob", "click tv_tab_mine", "click ll_myCollect", "screen", "longclick cv_collect 0", "click btn_confirm", "screen",
                "click cv_collect 0", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains($"TextView #tv_blog_title \"Compiler release notes\"\n        TextView #tv_collect_date \"{Phone.Date("2026-12-03")}\"\n        TextView #tv_collect_total \"收藏总人数 1\"", s[1]);
            Assert.Contains($"TextView #tv_blog_title \"Android layouts by hand\"\n        TextView #tv_collect_date \"{Phone.Date("2026-12-02")}\"\n        TextView #tv_collect_total \"收藏总人数 2\"", s[1]);
            Assert.Contains("toast: 删除收藏成功", s[1]);
            Assert.DoesNotContain("Compiler release notes", s[2]);
            Assert.Contains("== BlogDetailActivity", s[3]);
            Assert.Contains("TextView #tv_BlogTitle \"Android layouts by hand\"", s[3]);
        }

        [Fact]
        public void Collections_RefreshReplacesList_FailedMoreLeavesPullToRefresh()
        {
            // Bob collects one more post several screens deep, goes back four times and pulls to
            // refresh. Then a load-more fails with the site down, and a refresh follows with the
            // site up.
            var o = Run("bob", "click tv_tab_mine", "click ll_myCollect", "click cv_collect 1", "click btn_BloggerHome", "click linearLayoutUserInfoparent 0",
                "click cv_collect 0", "menu menu_collect", "back", "back", "back", "back", "refresh srl", "screen", "site down", "more rcv", "site up", "refresh srl", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("[0] CardView #cv_collect\n        TextView #tv_blog_title \"Recycler views explained\"", s[1]); // newest first, as the site lists them
            Assert.DoesNotContain("! #srl is disabled", o);
            Assert.Contains("SwipeRefreshLayout #srl\n", s[2]);
        }

        [Fact]
        public void History_ListsReadPost_ClearEmptiesIt()
        {
            // Opening a post while signed out is enough to add it to the reading history.
            var s = Run(null, OpenAsync, "back", "click tv_tab_mine", "click ll_blogReadHistory", "screen", "menu action_clear", "click btn_confirm", "screen")
                .Split("> screen\n");
            Assert.Contains(string.Join("\n        ", "TextView #tv_blog_title \"Async streams in CSharp\"", "XCircleImageView #iv_avatar img=https://pic.pelvodex.com/face/alice.png",
                "TextView #tv_comment_user_name \"Alice\"", "TextView #tv_blog_post_date \"2026-11-20 09:30\"", "TextView #tv_read_count \"浏览120  评论2  推荐5\"",
                "TextView #tv_read_date \"刚刚\""), s[1]);
            // After clearing, the list holds one empty-state row.
            Assert.Contains("items 0-0 of 1\n      [0] FrameLayout\n        TextView \"暂无数据\"", s[2]);
        }

        [Fact]
        public void Share_BoardCopyLink_CopiesPostUrl()
        {
            // Copy link puts the post's page address on the clipboard.
            var o = Run(null, OpenAsync, "click ibtn_Share", "screen", "click umeng_sharebutton_copylink");
            Assert.Contains("Button #qq \"QQ\"", o);
            Assert.Contains("Button #umeng_sharebutton_copylink \"复制链接\"", o);
            Assert.Contains("clipboard: https://www.pelvodex.com/alice/p/1001.html\ntoast: 已经复制到粘贴板", o);
        }
    }
}
