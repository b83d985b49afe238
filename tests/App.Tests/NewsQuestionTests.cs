/*
 * Drives the app on a fresh Phone through scripted command lines and checks the printed screen
 * dumps for news, the knowledge base, questions and answers, and search. The scripts include
 * clicks, typing, tab switches, pulls and "site down"/"site up" outages. NewsQuestionSite starts
 * its own site once per class through PelvodexSite.Site.StartAsync. Run points the app at that
 * site only while its script runs, then restores the shared address. Each test splits the output
 * on "> screen\n", so piece 0 is everything before the first dump and piece k is the k-th dump
 * plus whatever was printed after it. Item cuts one numbered row out of a dump so assertions hit
 * the intended row.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace App.Tests
{
    // A site of its own for this class, so the counts and items these tests write are not
    // changed by the other classes' tests (and theirs not by these).
    public sealed class NewsQuestionSite : IAsyncLifetime
    {
        /// <summary>
        /// Filled by InitializeAsync before xUnit builds the test class, so the constructor can
        /// read it.
        /// </summary>
        public string Address;
        public async System.Threading.Tasks.Task InitializeAsync() => Address = await PelvodexSite.Site.StartAsync();
        /// <summary>
        /// Nothing is stopped here; the site started for this class is left running.
        /// </summary>
        public System.Threading.Tasks.Task DisposeAsync() => System.Threading.Tasks.Task.CompletedTask;
    }

    // Jobs 18-21, 28-30 and 37: news, knowledge base, questions and answers, global search.
    [Collection("device")]
    public class NewsQuestionTests : IClassFixture<NewsQuestionSite>
    {
        /// <summary>
        /// Read on every Run call to redirect the app to this class's site.
        /// </summary>
        readonly string site;
        public NewsQuestionTests(NewsQuestionSite s) => site = s.Address;

        // Types the lines on a new phone, signed in as user first when user is given.
        string Run(string user, params string[] lines)
        {
            // Keeps the address that SiteFixture set for the whole collection, so other test
            // classes still find their own site after this call.
            var shared = Environment.GetEnvironmentVariable("PELVODEX_SITE");
            Environment.SetEnvironmentVariable("PELVODEX_SITE", site);
            try
            {
                // Confirming dismisses the first-run agreement dialog and opens the Mine tab. With
                // a user, the user centre leads to login, and the "web" line submits the sign-in
                // with the password built as the user name plus "-pw".
                var start = user == null ? new[] { "click btn_confirm", "click tv_tab_mine" } : new[] { "click btn_confirm", "click tv_tab_mine",
                    "click ll_userCenter", $"web https://account.pelvodex.com/signin?UserName={user}&Password={user}-pw" };
                // A new Phone has a new data folder, so no sign-in, cache or agreement carries
                // over between tests.
                return new Phone().Run(start.Concat(lines).ToArray());
            }
            finally
            {
                // Runs even when the crash check inside Phone.Run throws, so a failing test cannot
                // leave the app pointed at this class's site.
                Environment.SetEnvironmentVariable("PELVODEX_SITE", shared);
            }
        }

        // The lines of list item i on the screen, indentation dropped.
        static string Item(string screen, int i)
        {
            // Skips to the line whose trimmed text starts with "[i] " and keeps following lines
            // until another "[digits] " marker. For example, with i=1 the lines "[0] x", "a", "[1]
            // y", "b", "[2] z" give "[1] y" and "b". The trailing space keeps "[1] " from matching
            // "[10] ". If no row i exists, the result is an empty string.
            var lines = screen.Split('\n').SkipWhile(l => !l.TrimStart().StartsWith($"[{i}] "))
                .TakeWhile((l, n) => n == 0 || !Regex.IsMatch(l, @"^\s*\[\d+\] "));
            // Trimming removes the dump's indentation, so expected lines can be written without
            // leading spaces.
            return string.Join("\n", lines.Select(l => l.Trim()));
        }

        /// <summary>
        /// Piece 1 is the first tab, piece 2 follows "tab tab 1" and piece 3 follows "tab tab 2".
        /// </summary>
        [Fact]
        public void News_EachTabListsItsCategory()
        {
            var s = Run(null, "click ll_news", "screen", "tab tab 1", "screen", "tab tab 2", "screen").Split("> screen\n");
            Assert.Contains("SlidingTabLayout #tab tabs *最新 | 热门 | 推荐", s[1]);
            Assert.Contains("\"New open data portal\"", Item(s[1], 0));
            // The footer packs views, comments and recommendations into one string. Rows 0 and 1
            // here hold 90 and 150 views.
            Assert.Contains("TextView #ITEM_Footer \"浏览90 评论0 推荐3\"", Item(s[1], 0));
            Assert.Contains("TextView #ITEM_Footer \"浏览150 评论0 推荐2\"", Item(s[1], 1));
            Assert.Contains("\"Compiler release notes\"", Item(s[1], 2));
            // The article in row 2 of the first tab is row 0 of the second tab.
            Assert.Contains("\"Compiler release notes\"", Item(s[2], 0)); // 热门: most diggs first
            Assert.Contains("\"Phone sales rise\"", Item(s[2], 2));
            Assert.Contains("RecyclerView #recyclerView items 0-2 of 3", s[3]); // 推荐: 3 diggs or more
            Assert.DoesNotContain("Phone sales rise", s[3]);
        }

        /// <summary>
        /// KnowledgeCardView 2 is row 2 of the first news tab, which the list test shows is the
        /// compiler-notes article.
        /// </summary>
        [Fact]
        public void NewsDetail_ShowsArticle_RecommendCountsUp()
        {
            var o = Run("bob", "click ll_news", "click KnowledgeCardView 2", "screen", "click btnAgree", "screen");
            var s = o.Split("> screen\n");
            // The read count is matched as \d+ because other tests in this class open articles on
            // the same site in no fixed order. The date from Phone.Date holds only digits and
            // dashes, so it is safe inside the pattern.
            Assert.Matches($"text=\"Compiler release notes {Phone.Date("2026-12-01")} \\d+次阅读 The new compiler is faster.\"", s[1]);
            Assert.Contains("Button #btnAgree \"4\"", s[1]);
            // The toast was printed after the first dump, so it lands in piece 1 together with the
            // count of 4 shown before the click.
            Assert.Contains("toast: 推荐成功", s[1]);
            Assert.Contains("Button #btnAgree \"5\"", s[2]);
        }

        /// <summary>
        /// The script posts a comment and opens the comment list, then tries a two-character
        /// comment and cancels it. It then quotes row 0 in a reply, edits that reply at row 3 and
        /// deletes it.
        /// </summary>
        [Fact]
        public void NewsComments_AddFromArticle_ShortRefused_ReplyEditDelete()
        {
            var o = Run("alice", "click ll_news", "click KnowledgeCardView 2", "click btnCommentWindow", "type et_Comment Good to know",
                "click btn_confirm", "screen", "click btnComment",
                "click btnCommentWindow", "type et_Comment ab", "click btn_confirm", "click btn_cancel",
                "click LinearLayout_item_blog_or_news_comment_quote 0", "click chb_IsQuote", "type et_Comment Thanks Bob", "click btn_confirm", "screen",
                "click LinearLayout_item_blog_or_news_comment_quote 3", "type et_Comment Thanks a lot Bob", "click btn_confirm", "screen",
                "click TextView_blog_or_news_comment_delete 3", "click btn_confirm", "screen");
            var s = o.Split("> screen\n");
            // Checked on the whole output because the toast and the next screen header sit on both
            // sides of a split point.
            Assert.Contains("toast: 评论成功\n> screen\n== NewsDetailActivity\n", o); // the comment box closes
            // The refused two-character comment keeps its box open, so the toast follows directly
            // after its confirm click.
            Assert.Contains("> click btn_confirm\ntoast: 评论内容至少3个字符\n", s[1]);
            Assert.Contains("== NewsCommentActivity", s[2]);
            Assert.Contains("\"Good to know\"", Item(s[2], 2));
            // The mention ends in a non-breaking space, and the dump prints the line break as a
            // backslash and n.
            Assert.Contains("\"@Bob\u00a0\\nThanks Bob\"", Item(s[2], 3));
            Assert.Contains("TextView #TextView_item_blog_or_news_recyclerView_quote_content \"Good news\"", Item(s[2], 3)); // the quote shows in its box
            // Joining two pieces accepts the toast whether it was printed before or after the dump
            // it follows.
            Assert.Contains("toast: 修改评论成功", s[2] + s[3]);
            Assert.Contains("\"@Bob\u00a0\\nThanks a lot Bob\"", Item(s[3], 3));
            Assert.Contains("toast: 删除评论成功", s[3] + s[4]);
            Assert.DoesNotContain("Thanks a lot Bob", s[4]);
            // A different comment ending in this text stays listed, so only the one row was
            // deleted.
            Assert.Contains("Indeed\"", s[4]);
        }

        [Fact]
        public void Knowledge_ListOpenRecommendCollect()
        {
            // The pull before the first dump makes the list load from the site before the rows are
            // read.
            var o = Run("bob", "click ll_myKnowledge", "refresh swipe_layout", "screen", "click KnowledgeCardView 0", "screen",
                "click btnAgree", "screen", "click btnCollect");
            var s = o.Split("> screen\n");
            // Only the tail is checked, so the expectation holds whether Phone.Date would print
            // the year or not; the point is that hours and minutes appear.
            Assert.Contains("-10-20 09:30\"", Item(s[1], 1)); // the time shows hours and minutes
            Assert.Contains("TextView #ITEM_Footer \"Web  浏览25  推荐0  2026-11-01 00:00\"", Item(s[1], 0));
            Assert.Contains("text=\"HTTP caching Web 25次阅读 2026-11-01 00:00 Cache-Control decides.\"", s[2]);
            // The count starts at 0 in piece 2 and reads 1 in piece 3 after the recommend click.
            Assert.Contains("Button #btnAgree \"0\"", s[2]);
            Assert.Contains("toast: 推荐成功", s[2]);
            Assert.Contains("Button #btnAgree \"1\"", s[3]);
            Assert.Contains("toast: 收藏成功", s[3]);
        }

        [Fact]
        public void Knowledge_FailedMoreLeavesPullToRefresh()
        {
            // Lines swaps the site address for an unreachable port during "site down", so the
            // load-more fails; "site up" puts the saved address back before the pull.
            var o = Run("bob", "click ll_myKnowledge", "screen", "site down", "more rv_knowledge", "site up", "refresh swipe_layout", "screen");
            var s = o.Split("> screen\n");
            // Row 0 of the first dump must come from the site's page 1.
            Assert.Contains("\"HTTP caching\"", Item(s[1], 0)); // page 1, not the empty cache of a new phone
            // Scanning the whole output proves the failed load-more did not leave pull-to-refresh
            // disabled.
            Assert.DoesNotContain("! #swipe_layout is disabled", o);
            // The layout's line ends right after its id, so nothing else is printed on it.
            Assert.Contains("SwipeRefreshLayout #swipe_layout\n", s[2]);
        }

        [Fact]
        public void QuestionAnswers_BestFirst_AddEditDeleteOwn()
        {
            // Row 2 of the user centre opens this user's question list. The script answers
            // question 0 and then edits and deletes that answer at row 1.
            var o = Run("carol", "click ll_myblog", "click linearLayoutUserInfoparent 2", "refresh swipe", "click KnowledgeCardView 0",
                "click btnAddComment", "type et_Comment Try a RecyclerView", "click btn_confirm", "screen",
                "click linearLayoutAnswerModifyParent 1", "type et_Comment Try a RecyclerView with DiffUtil", "click btn_confirm", "screen",
                "click textViewItemAnswerDelete 1", "click btn_confirm", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("TextView #tvTitle \"Which list view to use\"", s[1]);
            // The best answer sorts into row 0, so the new answer lands in row 1.
            Assert.Contains("TextView #textViewItemAnswerBestFlag \"最佳答案 \"", Item(s[1], 0));
            // The bracketed tag sits beside the name because the signed-in user answered a
            // question from her own list.
            Assert.Contains("TextView #textViewItemAnswerNickName \"Carol [楼主]\"", Item(s[1], 1));
            Assert.Contains("TextView #textViewItemAnswerContent \"Try a RecyclerView\"", Item(s[1], 1));
            Assert.Contains("toast: 修改答案成功", s[1]);
            Assert.Contains("TextView #textViewItemAnswerContent \"Try a RecyclerView with DiffUtil\"", Item(s[2], 1));
            // Deleting an answer shows the same toast text as deleting a news comment.
            Assert.Contains("toast: 删除评论成功", s[2]);
            Assert.DoesNotContain("Try a RecyclerView", s[3]);
        }

        [Fact]
        public void OwnQuestion_Delete_GoneFromList()
        {
            // On the user's own question btnFollow deletes, as the search test also shows, and
            // btn_confirm accepts the confirmation dialog.
            var o = Run("alice", "click ll_myblog", "click linearLayoutUserInfoparent 2", "refresh swipe", "click KnowledgeCardView 0",
                "click btnFollow", "screen", "click btn_confirm", "back", "refresh swipe", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("TextView #tv_message \"你确定删除这条提问?\"", s[1]);
            Assert.Contains("toast: 删除成功", s[1]);
            // After "back" and a pull, piece 2 is the user's question list again.
            Assert.Contains("== QuestionUserActivity", s[2]);
            Assert.DoesNotContain("Generators or lists", s[2]);
        }

        [Fact]
        public void AnswerComments_AddAndSupport()
        {
            // The script opens the comment list of answer 0, adds a comment, supports row 1 and
            // pulls to reload.
            var o = Run("bob", "click ll_myblog", "click linearLayoutUserInfoparent 2", "refresh swipe", "click KnowledgeCardView 0",
                "click textViewItemBtnComment 0", "click btn_comment", "type et_Comment Me too", "click btn_confirm", "screen",
                "click TextView_item_blog_or_news_comment_support 1", "refresh swipe_btl", "screen");
            var s = o.Split("> screen\n");
            // The add happened before the first dump, so its toast lands in piece 0.
            Assert.Contains("toast: 添加评论成功", s[0]);
            Assert.Contains("== AnswerCommentActivity", s[1]);
            Assert.Contains("\"Me too\"", Item(s[1], 0));
            Assert.Contains("TextView #TextView_item_blog_or_news_comment_support \"支持1\"", Item(s[1], 1));
            Assert.Contains("toast: 投票成功", s[1]);
            // Row 1 reads 1 before the vote and 2 after the reload.
            Assert.Contains("TextView #TextView_item_blog_or_news_comment_support \"支持2\"", Item(s[2], 1));
            Assert.Contains("SwipeRefreshLayout #swipe_btl\n", s[2]); // pulled down, it reloads and stops spinning
        }

        [Fact]
        public void UserQuestions_LoadMoreFails_FooterRetries_PullStillRefreshes()
        {
            // Load-more fails while the site is down. The footer's retry runs after it is back,
            // and a pull follows.
            var o = Run("bob", "click ll_myblog", "click linearLayoutUserInfoparent 2", "refresh swipe", "site down", "more recyclerView", "site up",
                "screen", "click load_more_retry_view", "screen", "refresh swipe", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("FrameLayout #load_more_load_fail_view\n", s[1]); // the failed page offers a retry
            // After the retry succeeds, the footer shows its end view, so the list had a single
            // page.
            Assert.Contains("FrameLayout #load_more_load_end_view\n", s[2]); // retried: no more pages
            Assert.DoesNotContain("is disabled", o); // pull-to-refresh works again
            Assert.Contains("\"How to parse dates safely\"", Item(s[3], 0));
        }

        [Fact]
        public void Questions_FromMe_TabsListTheSitesQuestions_SignedOutRowAsksToSignIn()
        {
            // Signed out, the script walks all three tabs and then opens row 0 of the last one.
            var s = Run(null, "click ll_question", "screen", "tab tab 1", "screen", "tab tab 2", "screen", "click KnowledgeCardView 0", "screen").Split("> screen\n");
            Assert.Contains("TabLayout #tab tabs *待解决 | 高奖励 | 已解决", s[1]);
            Assert.Contains("\"How to parse dates safely\"", s[1]);
            Assert.Contains("TextView #ITEM_TvRewardScore \"20\"", s[2]); // 高奖励
            // The solved question is missing from both of the first two tabs.
            Assert.DoesNotContain("Which list view to use", s[1] + s[2]);
            Assert.Contains("\"Which list view to use\"", Item(s[3], 0)); // 已解决
            // The dump header names the activity and the dialog laid over it, so a signed-out tap
            // on a row brings up the login dialog.
            Assert.StartsWith("== QuestionActivity / dialog LoginDialog", s[4]);
        }

        [Fact]
        public void Search_TabsListResults_OpenOwnQuestionAndArticle()
        {
            // The one-letter query matches many titles. The dumps are tab 0, tab 1, the question
            // opened from tab 2, the article opened from tab 3, and tab 4.
            var o = Run("carol", "click tv_tab_home", "click ib_search", "type etSearchText o", "click tvSearch", "screen",
                "tab tab 1", "screen", "tab tab 2", "click cardViewItemRecyclerViewSearchContentParent 1", "screen", "back",
                "tab tab 3", "click cardViewItemRecyclerViewSearchContentParent 0", "screen", "back", "tab tab 4", "screen");
            var s = o.Split("> screen\n");
            Assert.Contains("TextView #textViewItemBlogTitle \"Android layouts by hand\"", s[1]);
            // The second tab uses the same title view for a news result.
            Assert.Contains("TextView #textViewItemBlogTitle \"Compiler release notes\"", s[2]);
            // A question hit carries its author: carol's own question offers 删除, as from her list.
            Assert.Contains("TextView #tvTitle \"Which list view to use\"", s[3]);
            Assert.Contains("Button #btnFollow \"删除\"", s[3]);
            // A knowledge hit carries its vote count to the article.
            Assert.Contains("text=\"Garbage collection basics", s[4]);
            Assert.Contains("Button #btnAgree \"3\"", s[4]);
            // The user tab lists more than one matching account.
            Assert.Contains("TextView #tv_user_name \"Bob\"", s[5]);
            Assert.Contains("TextView #tv_user_name \"Carol\"", s[5]);
        }

        /// <summary>
        /// Signed out, a failed load-more on the search results must not block a later pull.
        /// </summary>
        [Fact]
        public void Search_LoadMoreFails_PullToRefreshStillReloads()
        {
            var o = Run(null, "click tv_tab_home", "click ib_search", "type etSearchText o", "click tvSearch",
                "site down", "more rvMain", "site up", "refresh swipe", "screen");
            Assert.DoesNotContain("! #swipe is disabled", o);
            // The whole output is checked, and the line ending after the id shows the pull
            // finished.
            Assert.Contains("SwipeRefreshLayout #swipe\n", o);
        }
    }
}
