/*
 * Exercises app start-up on Phone instances: the first-run agreement dialog, signing in through
 * the login screen, restored sign-in on a later start, and the home screen and its bottom tabs.
 * Calling Run again on the same Phone reuses its data folder, so saved state survives, while new
 * Phone() starts clean. Posts holds the expected fields of each home card. Block cuts one card's
 * lines out of the dump so the fields can be compared in order.
 */
using System;
using Xunit;

namespace App.Tests
{
    // Issue 5, jobs 1-3 and 9: the app's start and signing in, the agreement dialog and the main screen's tabs, typed as a person would.
    [Collection("device")]
    public class StartTests
    {
        /// <summary>
        /// Header printed while the agreement dialog lies over the main activity.
        /// </summary>
        const string Dialog = "== MainActivity / dialog QQDialog";

        [Fact]
        public void Launch_SplashThenMain_SignInRestoredOnNextStart()
        {
            var phone = new Phone();
            var first = phone.Run("screen", "click btn_confirm", "screen", "click tv_tab_mine", "click ll_userCenter", "screen",
                "web https://account.pelvodex.com/signin?UserName=bob&Password=bob-pw");
            // Confirming goes straight to the main activity with no dialog printed.
            Assert.Contains("> click btn_confirm\n> screen\n== MainActivity\n", first);
            Assert.Contains("== LoginActivity", first);
            Assert.Contains("toast: 获取用户信息成功", first);

            // The second start skips btn_confirm, so the accepted agreement and the sign-in cookie
            // were both kept in the phone's data folder.
            var next = phone.Run("click tv_tab_mine", "screen");
            Assert.Contains("> screen\n== MainActivity\n", next);
            // Membership years are computed from the current year so the expectation keeps
            // holding. The indentation is part of the match, which checks how the views are
            // nested.
            Assert.Contains("XCircleImageView #iv_avatar img=https://pic.pelvodex.com/face/bob.png\n        TextView #tv_userName \"Bob\"\n      TextView #tv_countFollow \"2 关注\"\n" +
                $"      TextView #tv_countFans \"1 粉丝\"\n      TextView #tv_countTimes \"{DateTime.Now.Year - 2017}年 园龄\"", next);
            Assert.Contains("TextView #tv_unReadCount \"2\"", next); // bob's two unread messages: the saved cookie is sent again
        }

        [Fact]
        public void FirstRun_AgreementDialog_AgreeStaysClosed_DeclineClosesApp()
        {
            var phone = new Phone();
            var first = phone.Run("screen", "click btn_confirm", "screen");
            Assert.Contains(Dialog + "\n  TextView #tv_title \"服务协议和隐私政策\"", first);
            Assert.Contains("> click btn_confirm\n> screen\n== MainActivity\n", first);
            Assert.Contains("> screen\n== MainActivity\n", phone.Run("screen"));

            // Declining ends the app, so the next dump finds no running activity.
            var declined = new Phone().Run("click btn_cancel", "screen");
            Assert.Contains("> screen\n! no activity is running", declined);
            // A separate new phone starts without saved consent, so the dialog shows again.
            Assert.Contains(Dialog, new Phone().Run("screen"));
        }

        // The posts of the first category (首页: every post, newest first) as stubs/site/seed.json holds them:
        // author, date, title, summary, views, comments, diggs.
        static readonly string[][] Posts =
        {
            new[] { "Bob", Phone.Date("2026-12-05"), "Recycler views explained", "Adapters and view holders", "30", "0", "0" },
            new[] { "Carol", Phone.Date("2026-12-02"), "Python generators", "Lazy sequences with yield", "50", "0", "1" },
            new[] { "Bob", Phone.Date("2026-11-28"), "Android layouts by hand", "Building a layout without the designer", "200", "1", "9" },
            new[] { "Alice", Phone.Date("2026-11-25"), "Notes on span and memory", "Slices without copies", "80", "0", "2" },
            new[] { "Alice", Phone.Date("2026-11-20"), "Async streams in CSharp", "How await foreach reads a stream", "120", "2", "5" },
        };

        [Fact]
        public void Home_ListsFirstCategoryPosts_EachTabOpensItsScreen()
        {
            // Visits each bottom tab in turn and returns home, giving one dump per stop.
            var o = new Phone().Run("click btn_confirm", "screen", "click tv_tab_monment", "screen", "click tv_tab_find", "screen",
                "click tv_tab_mine", "screen", "click tv_tab_home", "screen");
            var screens = o.Split("> screen\n");
            // Six pieces: the text before the first dump plus five dumps.
            Assert.Equal(6, screens.Length);

            var home = screens[1];
            Assert.Contains("SlidingTabLayout #stl_home tabs *首页 |", home);
            // The list holds six rows, so Block can find the "[5] " marker that ends the fifth
            // card; it could not cut out the last row.
            Assert.Contains("RecyclerView #recyclerView items 0-5 of 6", home);
            for (int i = 0; i < Posts.Length; i++)
            {
                var p = Posts[i];
                Assert.Contains($"[{i}] CardView #KnowledgeCardView\n", home);
                // The fields are joined in the order Block returns the card's trimmed lines.
                Assert.Contains(string.Join("\n", $"TextView #ItemBlogOrNewsRecyclerViews_userName \"{p[0]}\"", $"TextView #ITEM_Time \"{p[1]}\"",
                    $"TextView #ITEM_Title \"{p[2]}\"", $"TextView #ITEM_Summary \"{p[3]}\"", $"TextView #ITEM_TvViewCount \"{p[4]}\"",
                    $"TextView #ITEM_TvCommentCount \"{p[5]}\"", $"TextView #tv_recommend_ITEM_TvAgreeCount \"{p[6]}\""),
                    Block(home, i));
            }

            Assert.Contains("SlidingTabLayout #slidingTabLayout tabs *最新 | 精彩 | 关注", screens[2]);
            Assert.Contains("TabLayout #tabLayoutTop tabs *阅读榜 | 推荐榜 | 收藏榜 | 用户榜", screens[3]);
            Assert.Contains("LinearLayout #ll_userCenter", screens[4]);
            Assert.Contains("TextView \"我的博客\"", screens[4]);
            Assert.Contains("SlidingTabLayout #stl_home tabs *首页 |", screens[5]);
            // The Mine dump lacks the home tab strip, so each dump shows only its own screen.
            Assert.DoesNotContain("#stl_home", screens[4]);
        }

        // The item's lines of list item i, indentation dropped.
        static string Block(string screen, int i)
        {
            // The end marker is searched from start, so an earlier match cannot be used. If "[i+1]
            // " is missing, end is -1 and Substring throws. Unlike Item, the slice keeps every
            // line up to the next marker.
            var start = screen.IndexOf($"[{i}] ");
            var end = screen.IndexOf($"[{i + 1}] ", start);
            var lines = screen.Substring(start, end - start).Split('\n');
            return string.Join("\n", System.Array.ConvertAll(lines, l => l.Trim()));
        }
    }
}
