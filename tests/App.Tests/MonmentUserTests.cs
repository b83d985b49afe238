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
            var shared = Environment.GetEnvironmentVariable("PELVODEX_SITE");
            Environment.SetEnvironmentVariable("PELVODEX_SITE", site);
            try
            {
                var start = user == null ? new[] { "click btn_confirm" } : new[] { "click btn_confirm", "click tv_tab_mine", "click ll_userCenter",
                    $"web https://account.pelvodex.com/signin?UserName={user}&Password={user}-pw" };
                var o = new Phone().Run(start.Concat(lines).ToArray());
                return o.Substring(o.IndexOf("> " + lines[0] + "\n"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELVODEX_SITE", shared);
            }
        }

        // The 最新 feed is Carol's, Bob's and Alice's moment, newest first; Alice's (301) has two comments.
        const string Moments = "click tv_tab_monment";
        const string OpenAlicesMoment = "click MORE_CardView 2";
        // Alice's home, reached from her moment's author avatar.
        static readonly string[] AlicesHome = { Moments, OpenAlicesMoment, "click ivAuthorAvatar" };

        [Fact]
        public void MomentsFeed_SignedOutShowsLoginPanel_SigningInThereListsTheTabs()
        {
            var s = Run(null, Moments, "screen", "click btnLogin", "web https://account.pelvodex.com/signin?UserName=bob&Password=bob-pw",
                "screen", "tab slidingTabLayout 2", "screen").Split("> screen\n");
            Assert.Contains("TextView \"登录后查看闪存\"", s[1]);
            Assert.Contains("SwipeRefreshLayout #swipe (gone)", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-3 of 4", s[2]);
            Assert.Contains("TextView #ITEM_Content \"Hello from the new blog\"\n            TextView #ITEM_TvCommentCount \"2个回复\"", s[2]);
            Assert.Contains("tabs 最新 | 精彩 | *关注", s[3]); // Bob follows Alice and Carol: their two moments
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]);
            Assert.DoesNotContain("Reading about layouts", s[3]);
        }

        [Fact]
        public void PublishMoment_LeaveAsksFirst_PublishedShowsFirstInFeed()
        {
            var s = Run("bob", Moments, "click fabBtnPublishMonment", "type etContent Hi from the phone",
                "click ib_back", "click toolbar_title", "screen", "click btn_cancel", "click btnPublish", "screen").Split("> screen\n");
            Assert.Contains("> click ib_back\n! no view #ib_back on the screen (0 there)", s[0]); // no way out that skips the question
            Assert.Contains("TextView #tv_message \"确定离开,您的闪存还未保存\"", s[1]);
            Assert.Contains("toast: 发布成功", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-4 of 5\n          [0] LinearLayout #MORE_CardView\n" +
                "            XCircleImageView #ITEM_ItemBlogOrNewsRecyclerViews_authorImg img=https://pic.pelvodex.com/face/bob.png\n" +
                "            TextView #ITEM_UserDisplayName \"Bob\"\n            TextView #ITEM_DateAdded \"刚刚\"\n            TextView #ITEM_Content \"Hi from the phone\"", s[2]);
        }

        [Fact]
        public void MomentDetail_CommentReplyAndDeleteOwnComment()
        {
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
            var s = Run("bob", Moments, "click MORE_CardView 1", "screen", "click btnPostAge", "screen", "click btn_confirm", "screen").Split("> screen\n");
            Assert.Contains("Button #btnPostAge \"删除\"", s[1]);
            Assert.Contains("TextView #tv_message \"你确定删除这条闪存?\"", s[2]);
            Assert.Contains("toast: 删除成功", s[2]);
            Assert.Contains("== MainActivity", s[3]);
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]);
            Assert.DoesNotContain("Reading about layouts", s[3]);
        }

        [Fact]
        public void MomentsAboutMe_RepliesMentionsAndOwn_TapOpensTheMoment()
        {
            var s = Run("alice", Moments, "click ibReplyMe", "screen", "tab tab 1", "screen", "tab tab 2", "screen",
                "click MORE_CardView 0", "screen", "click btnPostAge", "click btn_confirm", "screen").Split("> screen\n");
            Assert.Contains("tabs *回复我 | 提到我 | 我发布", s[1]);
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
            var s = Run("bob", AlicesHome.Concat(new[] { "screen", "tab blogger_home_onlinelist_tab 1", "screen", "click cv_collect 1", "screen" }).ToArray())
                .Split("> screen\n");
            Assert.Contains("CollapsingToolbarLayout #mCollapsingToolbarLayout \"Alice\"", s[1]);
            Assert.Contains("TextView #tv_countFollow \"1 关注\"\n        TextView #tv_countFans \"1 粉丝\"", s[1]);
            Assert.Contains("TextView #textViewItemUserInfoKey \"Ta的博客\"", s[1]);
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
            var s = Run("bob", "click tv_countFans", "screen", "tab tabs 0", "screen", "click bt_do_focus_flag 1", "screen",
                "click bt_do_focus_flag 1", "click cv_collect 0", "screen").Split("> screen\n");
            Assert.Contains("tabs 我的关注 | *我的粉丝", s[1]);
            Assert.Contains("TextView #tv_user_name \"Alice\"\n          TextView #tv_user_id \"alice\"\n          Button #bt_do_focus_flag \"关注\"", s[1]);
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[2]);
            Assert.Contains("TextView #tv_user_name \"Carol\"\n          TextView #tv_user_id \"carol\"\n          Button #bt_do_focus_flag \"取消关注\"", s[2]);
            Assert.Contains("toast: 取消关注成功", s[2]);
            Assert.Contains("TextView #tv_user_id \"carol\"\n          Button #bt_do_focus_flag \"关注\"", s[3]);
            Assert.Contains("toast: 关注成功", s[3]);
            Assert.Contains("CollapsingToolbarLayout #mCollapsingToolbarLayout \"Alice\"", s[4]);
        }

        [Fact]
        public void BloggerPosts_AllTab_CategoryTabAndCategoryPosts()
        {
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

        [Fact]
        public void SearchBloggerPosts_KeepsOnlyMatchingPosts()
        {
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
        public void Messages_BadgeTabsThread_ReplyAndEmptyReply()
        {
            // Pulling the Me tab (swipe 1; 0 is the hidden home list's) fetches the unread count.
            var s = Run("bob", "refresh swipe 1", "screen", "click ll_message", "screen", "tab msgTabLayout 1", "screen", "click cardViewItemMsgParentLayout 1",
                "click btnSend", "type etMsg See you there", "click btnSend", "screen").Split("> screen\n");
            Assert.Contains("TextView #tv_unReadCount \"2\"", s[1]);
            Assert.Contains("tabs *官方消息 | 收件箱 | 我的未读", s[2]);
            Assert.Contains("TextView \"暂无数据\"", s[2]); // no site message for Bob
            Assert.Contains("TextView #textViewItemMsgTitle \"Layouts\"\n          TextView #textViewMsgAuthor \"Carol\"", s[3]);
            Assert.Contains("TextView #textViewItemMsgTitle \"Meetup\"\n          TextView #textViewMsgAuthor \"Alice\"", s[3]);
            Assert.Contains("toast: 回复消息不能为空\n", s[3]);
            Assert.Contains("toast: 回复成功", s[3]);
            Assert.Contains("Toolbar #toolbar_title \"Alice\"", s[4]);
            Assert.Contains("TextView #other_user_message_left_info \"See you on Friday?\"", s[4]);
            Assert.Contains("TextView #message_time \"刚刚\"", s[4]);
            Assert.Contains("TextView #user_message_right_info \"See you there\"", s[4]);
        }
    }
}
