/*
 * Runs a new phone for each script against a site started for each test instance, covering
 * moments, comments, follows, a blogger's pages and messages. Run points the site variable at that
 * site only while the phone runs and restores the variable in finally, even when the script
 * throws. When a user is given, a sign-in through the Me tab comes before the script, and the
 * returned text begins at the echo of the script's first line. The output keeps its indentation,
 * so asserts match nested rows with their leading spaces.
 */
using System;
using System.Linq;
using Xunit;

namespace App.Tests
{
    // Jobs 22-26, 31-36 and 39: moments (feed, publish, detail and comments, delete, about me), a blogger's
    // home, follow and unfollow, followers and following, a blogger's posts, moments and questions, messages.
    [Collection("device")]
    public class MonmentUserTests
    {
        // A site of its own for every test, so the moments, comments, follows and replies one test writes meet no other test.
        readonly string site = PelvodexSite.Site.StartAsync().GetAwaiter().GetResult();

        // Types the lines on a new phone, signed in as user first when user is given, and returns the output after the start.
        string Run(string user, params string[] lines)
        {
            // Read on each call, so whatever value was there before this run is the one put back.
            var shared = Environment.GetEnvironmentVariable("PELVODEX_SITE");
            Environment.SetEnvironmentVariable("PELVODEX_SITE", site);
            try
            {
                var start = user == null ? new[] { "click btn_confirm" } : new[] { "click btn_confirm", "click tv_tab_mine", "click ll_userCenter",
                    $"web https://account.pelvodex.com/signin?UserName={user}&Password={user}-pw" };
                // Each call builds a new Phone, so two Run calls in one test share only what the
                // site stored, as with Alice's replies in the inbox test.
                var o = new Phone().Run(start.Concat(lines).ToArray());
                // Drops the start lines by finding the echo of lines[0]. lines needs at least one
                // entry, and if the echo is missing, IndexOf gives -1 and Substring throws.
                return o.Substring(o.IndexOf("> " + lines[0] + "\n"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVODEX_SITE", shared);
            }
        }

        // The 最新 feed is Carol's, Bob's and Alice's moment, newest first; Alice's (301) has two comments.
        const string Moments = "click tv_tab_monment";
        /// <summary>
        /// Index 2 is the third card, which is Alice's in the order given above.
        /// </summary>
        const string OpenAlicesMoment = "click MORE_CardView 2";
        // Alice's home, reached from her moment's author avatar.
        static readonly string[] AlicesHome = { Moments, OpenAlicesMoment, "click ivAuthorAvatar" };

        [Fact]
        public void MomentsFeed_SignedOutShowsLoginPanel_SigningInThereListsTheTabs()
        {
            // s[1] is the moments tab signed out, s[2] the tab after signing in through its own
            // login button, and s[3] the third tab.
            var s = Run(null, Moments, "screen", "click btnLogin", "web https://account.pelvodex.com/signin?UserName=bob&Password=bob-pw",
                "screen", "tab slidingTabLayout 2", "screen").Split("> screen\n");
            Assert.Contains("TextView \"登录后查看闪存\"", s[1]);
            Assert.Contains("SwipeRefreshLayout #swipe (gone)", s[1]);
            // Item counts here run one above the moments shown: three moments give 4 items, and
            // later four give 5 and two give 3.
            Assert.Contains("RecyclerView #recyclerView items 0-3 of 4", s[2]);
            Assert.Contains("TextView #ITEM_Content \"Hello from the new blog\"\n            TextView #ITEM_TvCommentCount \"2个回复\"", s[2]);
            Assert.Contains("tabs 最新 | 精彩 | *关注", s[3]); // Bob follows Alice and Carol: their two moments
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]);
            // Bob's own moment is the one left out of the followed tab.
            Assert.DoesNotContain("Reading about layouts", s[3]);
        }

        [Fact]
        public void PublishMoment_LeaveAsksFirst_PublishedShowsFirstInFeed()
        {
            // The title tap raises the leave question. Cancel keeps the editor and its text, and
            // publish then goes through.
            var s = Run("bob", Moments, "click fabBtnPublishMonment", "type etContent Hi from the phone",
                "click ib_back", "click toolbar_title", "screen", "click btn_cancel", "click btnPublish", "screen").Split("> screen\n");
            Assert.Contains("> click ib_back\n! no view #ib_back on the screen (0 there)", s[0]); // no way out that skips the question
            Assert.Contains("TextView #tv_message \"确定离开,您的闪存还未保存\"", s[1]);
            Assert.Contains("toast: 发布成功", s[1]);
            // The new moment is row 0, ahead of the three seeded ones, with the just-now time.
            Assert.Contains("RecyclerView #recyclerView items 0-4 of 5\n          [0] LinearLayout #MORE_CardView\n" +
                "            XCircleImageView #ITEM_ItemBlogOrNewsRecyclerViews_authorImg img=https://pic.pelvodex.com/face/bob.png\n" +
                "            TextView #ITEM_UserDisplayName \"Bob\"\n            TextView #ITEM_DateAdded \"刚刚\"\n            TextView #ITEM_Content \"Hi from the phone\"", s[2]);
        }

        [Fact]
        public void MomentLists_FailedPublishOrLoadMore_RetryWorksAndPullStillRefreshes()
        {
            // Bob sends his first post again after it failed; with 29 more he has 31 moments (two pages), all 31 naming Alice.
            string[] More(string list, string swipe, string n) => new[] { "site down", "more " + list, "site up", "refresh " + swipe, "site down", "more " + list,
                "site up", "click load_more_retry_view " + n, "screen" };
            // The feed has 3 seeded moments plus 30 published, so 33. With 30 on page 1, the retry
            // must fetch the last 3, and 34 is those 33 plus one, as in the counts above. Each
            // More step fails a load-more, pulls, fails again, then taps the retry view at the
            // given index.
            var s = Run("bob", new[] { Moments, "click fabBtnPublishMonment", "type etContent Note 0 @Alice", "site down", "click btnPublish", "site up", "click btnPublish" }
                .Concat(Enumerable.Range(1, 29).SelectMany(i => new[] { "click fabBtnPublishMonment", $"type etContent Note {i} @Alice", "click btnPublish" }))
                .Concat(More("recyclerView 1", "swipe 2", "1")).Concat(new[] { "click MORE_CardView 0", "click ivAuthorAvatar", "click linearLayoutUserInfoparent 1" })
                .Concat(More("recyclerView", "swipe", "0")).ToArray()).Split("> screen\n");
            // Alice's mentions tab (tab 1) goes through the same fail, pull, fail and retry steps
            // on rvMain.
            var a = Run("alice", new[] { Moments, "click ibReplyMe", "tab tab 1" }.Concat(More("rvMain", "swipe", "0")).ToArray());
            Assert.Contains("toast: 请刷新再试试\n> click btnPublish\ntoast: 发布成功", s[0]); // a failed post can be sent again
            // Joining the pieces drops only the screen echoes, so every line of Bob's and Alice's
            // output is checked.
            Assert.DoesNotContain("is disabled", string.Join("", s) + a); // pull-to-refresh works after a failed load-more
            Assert.Contains("RecyclerView #recyclerView items 21-30 of 34", s[1]); // the retry brings the 3 moments of page 2
            // s[2] is Bob's own moments list, reached from his newest moment's avatar and the
            // second info row.
            Assert.Contains("RecyclerView #recyclerView items 21-30 of 32", s[2]);
            Assert.Contains("RecyclerView #rvMain items 21-30 of 32", a);
        }

        [Fact]
        public void MomentDetail_CommentReplyAndDeleteOwnComment()
        {
            // Row 1 gets the reply thanks, then Nice one is added through the comment window,
            // which takes the count from 2 to 4. The delete on row 3, the fourth row, is then
            // confirmed.
            var s = Run("bob", Moments, OpenAlicesMoment, "screen", "click ll_comment_layout 1", "type et_Comment thanks", "click btn_confirm",
                "click btnCommentWindow", "type et_Comment Nice one", "click btn_confirm", "screen", "click tv_delete_comment 3", "click btn_confirm", "screen")
                .Split("> screen\n");
            Assert.Contains("TextView #tvCommentCount \"所有回复（2)\"", s[1]);
            Assert.Contains("TextView #tv_ref_content_of_comment \"@Bob\u00a0Welcome\"", s[1]);
            Assert.Contains("TextView #tvCommentCount \"所有回复（4)\"", s[2]);
            Assert.Contains("TextView #tv_ref_content_of_comment \"@Bob\u00a0thanks\"", s[2]); // the reply to Bob's "Hi there"
            Assert.Contains("TextView #tv_delete_comment \"删除\"\n        TextView #tv_ref_content_of_comment \"Nice one\"", s[2]);
            Assert.Contains("toast: 删除评论成功", s[2]);
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]);
            Assert.DoesNotContain("\"Hi there\"", s[3]);
        }

        [Fact]
        public void DeleteOwnMoment_ConfirmClosesDetail_FeedDropsIt()
        {
            // Card 1 is Bob's own moment, so its header button reads delete rather than follow.
            var s = Run("bob", Moments, "click MORE_CardView 1", "screen", "click btnPostAge", "screen", "click btn_confirm", "screen").Split("> screen\n");
            Assert.Contains("Button #btnPostAge \"删除\"", s[1]);
            Assert.Contains("TextView #tv_message \"你确定删除这条闪存?\"", s[2]);
            Assert.Contains("toast: 删除成功", s[2]);
            // Confirming closes the detail and returns to the main activity with one moment fewer.
            Assert.Contains("== MainActivity", s[3]);
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]);
            Assert.DoesNotContain("Reading about layouts", s[3]);
        }

        [Fact]
        public void MomentsAboutMe_RepliesMentionsAndOwn_TapOpensTheMoment()
        {
            // Tabs 0 to 2 are replies to Alice, mentions of her and her own moments. s[4] is her
            // moment opened from the third tab, and s[5] is that tab after deleting it.
            var s = Run("alice", Moments, "click ibReplyMe", "screen", "tab tab 1", "screen", "tab tab 2", "screen",
                "click MORE_CardView 0", "screen", "click btnPostAge", "click btn_confirm", "screen").Split("> screen\n");
            Assert.Contains("tabs *回复我 | 提到我 | 我发布", s[1]);
            // The expected time is built by Phone.Date, not written out, so it matches the phone's
            // date format.
            Assert.Contains($"TextView #textViewUserDisplayName \"Bob\"\n          TextView #textViewMonmentTime \"{Phone.Date("2026-12-07 09:00")}\"\n" +
                "          TextView #textViewReplyContent \"Hi there\"\n          TextView #textViewReferenceContent \"回复闪存：Hello from the new blog\"", s[1]);
            Assert.Contains("TextView #textViewReplyContent \"Reading about layouts @Alice\"", s[2]);
            Assert.Contains("RecyclerView #recyclerView items 0-1 of 2", s[3]);
            Assert.Contains("TextView #ITEM_Content \"Hello from the new blog\"", s[3]);
            Assert.Contains("== MonmentDetailActivity", s[4]);
            Assert.Contains("Button #btnPostAge \"删除\"", s[4]);
            Assert.StartsWith("== MonmentAboutMeActivity", s[5]); // deleted there, it is gone from 我发布
            Assert.DoesNotContain("Hello from the new blog", s[5]);
        }

        [Fact]
        public void BloggerHome_ProfileAndActivityTabs_ActivityRowOpensItsItem()
        {
            // s[1] is the profile tab, s[2] the activity tab, and s[3] the activity's row 1
            // opened.
            var s = Run("bob", AlicesHome.Concat(new[] { "screen", "tab blogger_home_onlinelist_tab 1", "screen", "click cv_collect 1", "screen" }).ToArray())
                .Split("> screen\n");
            Assert.Contains("CollapsingToolbarLayout #mCollapsingToolbarLayout \"Alice\"", s[1]);
            Assert.Contains("TextView #tv_countFollow \"1 关注\"\n        TextView #tv_countFans \"1 粉丝\"", s[1]);
            Assert.Contains("TextView #textViewItemUserInfoKey \"Ta的博客\"", s[1]);
            // The seniority text is the current year minus the starting year written here, so the
            // expectation moves with the clock.
            Assert.Contains($"TextView #textViewItemUserInfoKey \"园龄\"\n          TextView #textViewItemUserInfoValue \"{DateTime.Now.Year - 2015}年\"", s[1]);
            Assert.Contains("TextView #textViewItemUserInfoValue \"Beijing\"", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-8 of 9", s[2]); // her eight doings, once each
            Assert.Contains($"TextView #tv_blog_title \"Generators or lists\"\n          TextView #tv_monment_date \"{Phone.Date("2026-12-04")}  博问\"", s[2]);
            Assert.Contains($"TextView #tv_blog_title \"Compiler release notes\"\n          TextView #tv_monment_date \"{Phone.Date("2026-12-01")}  评论新闻\"\n" +
                "          TextView #tv_monment_content \"Indeed\"", s[2]);
            Assert.Contains("== QuestionDetailActivity", s[3]);
            Assert.Contains("TextView #tvTitle \"Generators or lists\"", s[3]);
        }

        [Fact]
        public void Follow_Unfollow_OnBloggerHomeAndMomentDetail()
        {
            // Follow, then unfollow, on her home page. Back on her moment, the header button that
            // deletes one's own moment follows her and then unfollows her. Both toasts come before
            // the last screen.
            var s = Run("carol", AlicesHome.Concat(new[] { "click tv_focusOn", "screen", "click tv_focusOn", "screen", "back",
                "click btnPostAge", "click btnPostAge", "screen" }).ToArray()).Split("> screen\n");
            Assert.Contains("toast: 关注成功", s[0]);
            Assert.Contains("TextView #tv_focusOn \"取消关注\"", s[1]);
            Assert.Contains("toast: 取消成功", s[1]);
            Assert.Contains("TextView #tv_focusOn \"加关注\"", s[2]);
            Assert.Contains("toast: 关注成功\n> click btnPostAge\ntoast: 取消成功", s[2]);
            Assert.Contains("Button #btnPostAge \"加关注\"", s[3]);
        }

        [Fact]
        public void FollowersAndFollowing_TabsRowsButtonsAndRowOpensBlogger()
        {
            // Run ends on the Me tab after sign-in, so the fans count is there to tap. The list
            // opens on followers (tab 1), and s[2] is the following tab.
            var s = Run("bob", "click tv_countFans", "screen", "tab tabs 0", "screen", "click bt_do_focus_flag 1", "screen",
                "click bt_do_focus_flag 1", "click cv_collect 0", "screen").Split("> screen\n");
            Assert.Contains("tabs 我的关注 | *我的粉丝", s[1]);
            Assert.Contains("TextView #tv_user_name \"Alice\"\n          TextView #tv_user_id \"alice\"\n          Button #bt_do_focus_flag \"关注\"", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[2]);
            // Row 1 of following is Carol. One tap unfollows and flips the button, and the second
            // tap, before s[3], follows her again.
            Assert.Contains("TextView #tv_user_name \"Carol\"\n          TextView #tv_user_id \"carol\"\n          Button #bt_do_focus_flag \"取消关注\"", s[2]);
            Assert.Contains("toast: 取消关注成功", s[2]);
            Assert.Contains("TextView #tv_user_id \"carol\"\n          Button #bt_do_focus_flag \"关注\"", s[3]);
            Assert.Contains("toast: 关注成功", s[3]);
            // Row 0 of following opens Alice's home.
            Assert.Contains("CollapsingToolbarLayout #mCollapsingToolbarLayout \"Alice\"", s[4]);
        }

        [Fact]
        public void BloggerPosts_AllTab_CategoryTabAndCategoryPosts()
        {
            // Info row 0 opens her posts, tab 1 lists categories with counts, and the first
            // category opens a list of its own.
            var s = Run("bob", AlicesHome.Concat(new[] { "click linearLayoutUserInfoparent 0", "screen", "tab tabs 1", "screen", "click cv_collect 0", "screen" })
                .ToArray()).Split("> screen\n");
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[1]);
            Assert.Contains("TextView #tv_blog_title \"Notes on span and memory\"\n          TextView #tv_monment_content \"Slices without copies\"", s[1]);
            Assert.Contains("TextView #tv_blog_title \"Async streams in CSharp\"", s[1]);
            Assert.Contains("TextView #tv_other_user_message_left_date \"CSharp\"\n          TextView #tv_blog_category_count \"1\"", s[2]);
            Assert.Contains("TextView #tv_other_user_message_left_date \"Notes\"", s[2]);
            Assert.Contains("Toolbar #toolbar_title \"CSharp\"", s[3]);
            Assert.Contains("RecyclerView #rcv items 0-0 of 1", s[3]);
            Assert.Contains("TextView #tv_blog_title \"Async streams in CSharp\"", s[3]);
        }

        // A pull on a blogger's posts asks for page 1 again: the post just read shows its new read count.
        [Fact]
        public void BloggerPosts_PullAfterReadingAPost_ReloadsFirstPage()
        {
            // The post in row 1 is opened and closed before the pull, so the list must be fetched
            // again rather than kept.
            var o = Run("bob", AlicesHome.Concat(new[] { "click linearLayoutUserInfoparent 0", "click cv_collect 1", "back", "refresh swipe", "screen" }).ToArray());
            Assert.Contains("TextView #tv_blog_title \"Async streams in CSharp\"", o);
            Assert.DoesNotContain("TextView #tv_blog_read_count \"120\"", o); // read once more since the list came
            // Page 1 fetched by the pull shows no end-of-list text.
            Assert.DoesNotContain("没有更多数据", o);
        }

        [Fact]
        public void SearchBloggerPosts_KeepsOnlyMatchingPosts()
        {
            // The first search is sent by the tvSearch tap. The second has no tap, so the trailing
            // backslash-n in the typed text is what sends it, as the results in s[2] require.
            var s = Run("bob", AlicesHome.Concat(new[] { "click linearLayoutUserInfoparent 0", "click ib_search", "type etSearchText span", "click tvSearch",
                "screen", "type etSearchText stream\\n", "screen" }).ToArray()).Split("> screen\n");
            Assert.Contains("TextView #tv_blog_title \"Notes on span and memory\"", s[1]);
            Assert.DoesNotContain("Async streams", s[1]);
            Assert.Contains("TextView #tv_blog_title \"Async streams in CSharp\"", s[2]);
            Assert.DoesNotContain("Notes on span", s[2]);
        }

        [Fact]
        public void BloggerMomentsAndQuestions_ListThatUsersOwn()
        {
            // Info rows 1 and 2 open her moments and her questions, with back returning to her
            // home between them.
            var s = Run("bob", AlicesHome.Concat(new[] { "click linearLayoutUserInfoparent 1", "screen", "back", "click linearLayoutUserInfoparent 2", "screen" })
                .ToArray()).Split("> screen\n");
            Assert.Contains("Toolbar #toolbar_title \"ta的闪存\"", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-1 of 2", s[1]);
            Assert.Contains("TextView #ITEM_Content \"Hello from the new blog\"", s[1]);
            Assert.Contains("Toolbar #toolbar_title \"ta的提问\"", s[2]);
            Assert.Contains("TextView #ITEM_Title \"Generators or lists\"", s[2]);
            Assert.Contains("TextView #ITEM_TvRewardScore \"50\"", s[2]);
            Assert.DoesNotContain("How to parse dates", s[2]);
        }

        [Fact]
        public void Messages_InboxPastOnePage_RefreshShowsPageOne_LoadMoreFailLeavesPull()
        {
            // Alice's 20 replies fill Bob's inbox page 1 and push Layouts and Meetup to page 2.
            Run("alice", new[] { "click ll_message", "tab msgTabLayout 1", "click cardViewItemMsgParentLayout 0" }
                .Concat(Enumerable.Range(1, 20).SelectMany(i => new[] { $"type etMsg Reply {i}", "click btnSend" })).ToArray());
            // 收件箱 asks for the outbox once the inbox is in, which the device may not wait for: each step is followed by a screen that lets it end.
            var o = Run("bob", "click ll_message", "tab msgTabLayout 1", "screen", "more recyclerView", "screen", "screen", "refresh swipe", "screen", "screen",
                "site down", "more recyclerView", "screen", "site up", "refresh swipe", "screen", "screen");
            // Screens come in pairs and the asserts read the second of each pair. s[3] follows the
            // load-more and s[5] the pull. s[6] is single, and s[8] follows the pull after the
            // failed load-more.
            var s = o.Split("> screen\n");
            Assert.Contains("TextView #textViewItemMsgTitle \"Layouts\"", s[3]); // page 2 is shown
            Assert.Contains("TextView #textViewItemMsgTitle \"回复：Meetup\"\n          TextView #textViewMsgAuthor \"Alice\"", s[5]); // refreshed: page 1 again
            Assert.Contains(" of 21\n", s[5]);
            Assert.DoesNotContain("is disabled", o); // a failed load-more leaves pull-to-refresh on
            // A count of 21 again shows that the pull after the failed load-more also brings back
            // page 1.
            Assert.Contains(" of 21\n", s[8]);
        }

        [Fact]
        public void Messages_BadgeTabsThread_ReplyAndEmptyReply()
        {
            // Pulling the Me tab (swipe 1; 0 is the hidden home list's) fetches the unread count.
            var s = Run("bob", "refresh swipe 1", "screen", "click ll_message", "screen", "tab msgTabLayout 1", "screen", "click cardViewItemMsgParentLayout 1",
                "click btnSend", "type etMsg See you there", "click btnSend", "screen").Split("> screen\n");
            // s[1] follows the pull on the Me tab and s[2] is the messages page on its first tab.
            // s[3] is the inbox plus the two sends on its row 1, and s[4] is the thread.
            Assert.Contains("TextView #tv_unReadCount \"2\"", s[1]);
            Assert.Contains("tabs *官方消息 | 收件箱 | 我的未读", s[2]);
            Assert.Contains("TextView \"暂无数据\"", s[2]); // no site message for Bob
            Assert.Contains("TextView #textViewItemMsgTitle \"Layouts\"\n          TextView #textViewMsgAuthor \"Carol\"", s[3]);
            Assert.Contains("TextView #textViewItemMsgTitle \"Meetup\"\n          TextView #textViewMsgAuthor \"Alice\"", s[3]);
            // A send with the box empty is refused before the typed reply goes through.
            Assert.Contains("toast: 回复消息不能为空\n", s[3]);
            Assert.Contains("toast: 回复成功", s[3]);
            Assert.Contains("Toolbar #toolbar_title \"Alice\"", s[4]);
            Assert.Contains("TextView #other_user_message_left_info \"See you on Friday?\"", s[4]);
            Assert.Contains("TextView #message_time \"刚刚\"", s[4]);
            Assert.Contains("TextView #user_message_right_info \"See you there\"", s[4]);
        }
    }
}
