/*
 * Runs scripted command lines on a simulated phone and checks the text it prints: rankings, the
 * sign-in gate, settings and sign-out, about and feedback, push taps and the daily reading cap.
 * Tests in the device collection run one at a time under xUnit, so swapping the process-wide site
 * variable per test does not race. Each instance starts its own site in the constructor, and
 * Dispose puts back the earlier value. Output is split on the echoed screen command, so index i
 * holds what followed the i-th screen and index 0 only the lines before the first.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace App.Tests
{
    // Jobs 5, 10, 38, 41-44: rankings, the sign-in gate, signing out, the Me tab's settings, about and feedback,
    // a push notification and the daily reading limit, typed as a person would.
    // Each test has a site of its own, so the views and diggs other tests add don't move its rankings.
    [Collection("device")]
    public class MineTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the value from before
        /// the constructor overwrites it. If the variable was unset it is null, and Dispose then
        /// removes the variable again.
        /// </summary>
        readonly string shared = Environment.GetEnvironmentVariable("PELVODEX_SITE");

        /// <summary>
        /// Blocks until the site has started, so its address is in the variable before any script
        /// line runs.
        /// </summary>
        public MineTests() => Environment.SetEnvironmentVariable("PELVODEX_SITE", PelvodexSite.Site.StartAsync().GetAwaiter().GetResult());

        /// <summary>
        /// xUnit calls this after each test, so the next test in the collection starts from the
        /// variable as it was.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("PELVODEX_SITE", shared);

        /// <summary>
        /// One slot used twice: string.Format(SignIn, "bob") yields user name bob and password
        /// bob-pw.
        /// </summary>
        const string SignIn = "web https://account.pelvodex.com/signin?UserName={0}&Password={0}-pw";

        // The device's output with the indentation dropped.
        static string Run(Phone phone, params string[] lines) => string.Join("\n", phone.Run(lines).Split('\n').Select(l => l.Trim()));

        /// <summary>
        /// Three trimmed lines of a ranking row: the rank text, a pin image that is gone, then the
        /// title. Callers append the tag and author lines or the next row. On the user ranking, the
        /// title slot holds a display name.
        /// </summary>
        static string Row(int rank, string title) =>
            $"TextView #textViewReadRanking \"{rank}\"\nImageView #imageViewPin (gone)\nTextView #textViewItemBlogTitle \"{title}\"\n";

        [Fact]
        public void HomeRankingTabs_RankPostsByReadsAndByDiggs()
        {
            // Pulled down: an earlier start in this process may have loaded them within the 60 s the tabs wait.
            var s = Run(new Phone(), "click btn_confirm", "tab stl_home 1", "refresh recyclerView", "screen", "tab stl_home 2", "refresh recyclerView", "screen")
                .Split("> screen\n");
            // s[1] is the reads tab (tab 1) and s[2] is the diggs tab (tab 2). Rank 1 with 200 and
            // rank 4 with 50 show the counts falling as rank rises.
            Assert.Contains(Row(1, "Android layouts by hand") + "TextView #textViewItemBlogTag \"200\"\nTextView #textViewBlogAuthor \"Bob\"", s[1]);
            Assert.Contains(Row(4, "Python generators") + "TextView #textViewItemBlogTag \"50\"\nTextView #textViewBlogAuthor \"Carol\"", s[1]);
            Assert.Contains(Row(2, "Async streams in CSharp") + "TextView #textViewItemBlogTag \"5\"", s[2]);
            // Rank 5 with a count of 0 shows that a post with no diggs still appears, below the
            // others.
            Assert.Contains(Row(5, "Recycler views explained") + "TextView #textViewItemBlogTag \"0\"", s[2]);
        }

        // A failed load-more on the home 阅读榜 and 推荐榜 tabs and on the find 阅读榜, 推荐榜 and 收藏榜 tabs leaves pull-to-refresh working.
        [Fact]
        public void Rankings_LoadMoreFails_PullStillRefreshes()
        {
            // For home tabs 1 and 2: select, pull, fail a load-more with the site down, bring it
            // back, show, pull again. The find tab repeats this for tabs 0 to 2 without the first
            // pull, and the final screen shows the last find tab after its pull.
            var o = Run(new Phone(), new[] { "click btn_confirm" }.Concat(Enumerable.Range(1, 2).SelectMany(i => new[] {
                $"tab stl_home {i}", "refresh recyclerView", "site down", "more recyclerView", "site up", "screen", "refresh recyclerView" }))
                .Append("click tv_tab_find").Concat(Enumerable.Range(0, 3).SelectMany(i => new[] {
                $"tab tabLayoutTop {i}", "site down", "more swipeLayout", "site up", "screen", "refresh swipeLayout" })).Append("screen").ToArray());
            // No output line in the run may mention disabled, and this covers all five pulls that
            // follow a failed load-more.
            Assert.DoesNotContain("disabled", o);
            // Counts the failure view by splitting on its line. Five failures (two home tabs plus
            // three find tabs) give six pieces, so Length - 1 is 5.
            Assert.Equal(5, o.Split("FrameLayout #load_more_load_fail_view\n").Length - 1);
        }

        [Fact]
        public void SignedOut_GatedEntryShowsLoginDialog_ItsButtonOpensSignIn()
        {
            // s[1] follows the gated tap while signed out and s[2] the dialog's button. s[3] is
            // the same tap after signing in as bob and going back.
            var s = Run(new Phone(), "click btn_confirm", "click tv_tab_mine", "click ll_myCollect", "screen", "click btn_login", "screen",
                string.Format(SignIn, "bob"), "back", "click ll_myCollect", "screen").Split("> screen\n");
            Assert.StartsWith("== MainActivity / dialog LoginDialog\nTextView \"登录后才能继续操作\"\nButton #btn_login \"登录\"", s[1]);
            Assert.StartsWith("== LoginActivity\n", s[2]);
            // The entry that showed the dialog now opens the collection page, so the gate sees the
            // sign-in made on the web page.
            Assert.StartsWith("== CollectActivity\n", s[3]);
        }

        [Fact]
        public void FindRankings_FourTabs_RowsOpenThePostOrTheUser()
        {
            // Clicks count from 0 and ranks from 1, so row 3 is rank 4. The screens are: s[1] tab
            // 0, s[2] the post opened from it, s[3] tab 1, s[4] tab 2, s[5] its row 0 opened, s[6]
            // tab 3, s[7] the user opened, s[8] tab 2's row 1 opened.
            var s = Run(new Phone(), "click btn_confirm", "click tv_tab_find", "screen", "click cardViewItemTopParentLayout 3", "screen", "back",
                "tab tabLayoutTop 1", "screen", "tab tabLayoutTop 2", "screen", "click cardViewItemTopParentLayout 0", "screen", "back",
                "tab tabLayoutTop 3", "screen", "click cardViewItemTopParentLayout 2", "screen",
                "back", "tab tabLayoutTop 2", "click cardViewItemTopParentLayout 1", "screen").Split("> screen\n");
            // The star marks the selected tab, here the first.
            Assert.Contains("TabLayout #tabLayoutTop tabs *阅读榜 | 推荐榜 | 收藏榜 | 用户榜\n", s[1]);
            Assert.Contains(Row(4, "Python generators"), s[1]);
            // Row 3 opens the post whose rank-4 row was just asserted, showing its author's avatar
            // and name.
            Assert.Contains("TextView #tv_BlogTitle \"Python generators\"\nXCircleImageView #iv_BloggerAvatar img=https://pic.pelvodex.com/face/carol.png\nTextView #tv_BlogAuthor \"Carol\"", s[2]);
            Assert.Contains(Row(2, "Async streams in CSharp"), s[3]);
            // 收藏榜: most collected first; a collected post opens as that post.
            Assert.Contains(Row(1, "Android layouts by hand") + "TextView #textViewItemBlogTag \"\"\nTextView #textViewBlogAuthor \"\"\nTextView #textViewBlogPostTime \"\"\n" +
                "[1] CardView #cardViewItemTopParentLayout\n" + Row(2, "Garbage collection basics"), s[4]);
            Assert.Contains("TextView #tv_BlogTitle \"Android layouts by hand\"\nXCircleImageView #iv_BloggerAvatar img=https://pic.pelvodex.com/face/bob.png\nTextView #tv_BlogAuthor \"Bob\"", s[5]);
            // Row 2 of the user tab is rank 3, and opening it in s[7] reaches that user's home.
            Assert.Contains(Row(3, "Carol"), s[6]);
            Assert.StartsWith("== BloggerHomeActivity\n", s[7]);
            Assert.Contains("Toolbar #toolbar_title \"Carol\"", s[7]);
            Assert.Contains("== KnowledgeDetailActivity\n", s[8]); // a collected knowledge article opens as that article
            Assert.Contains("text=\"Garbage collection basics", s[8]);
        }

        [Fact]
        public void Settings_ClearCacheShowsItsSize_LocalPages_SignOutResetsTheHeader()
        {
            // One phone serves both runs: the sign-in run's output is dropped, and the second run
            // starts signed in as alice.
            var phone = new Phone();
            phone.Run("click btn_confirm", "click tv_tab_mine", "click ll_userCenter", string.Format(SignIn, "alice"));
            // The device data folder variable must be set; otherwise Path.Combine receives null
            // and throws.
            var cache = Path.Combine(Environment.GetEnvironmentVariable("ANDROID_DEVICE_DATA"), "cache", "image_manager_disk_cache", "0");
            Directory.CreateDirectory(cache); // images Glide cached: 1 KB and 0.5 KB
            // 1024 + 512 = 1536 bytes, which at 1024 bytes per KB is the 1.50KB the first dialog
            // must show.
            File.WriteAllBytes(Path.Combine(cache, "a.0"), new byte[1024]);
            File.WriteAllBytes(Path.Combine(cache, "b.0"), new byte[512]);
            // After the confirmed clear, the dialog is opened again and cancelled, so it reports
            // 0Byte. The version check and the sign-out button come last. o is not split and is
            // searched whole.
            var o = Run(phone, "click tv_tab_mine", "click ll_slideSetting", "click llClear", "screen", "click btn_confirm", "click llClear", "screen",
                "click btn_cancel", "click tvServices", "screen", "back", "click tvPrivacy", "screen", "back", "click llCheckVersion", "click btnSign", "screen");
            Assert.Contains("TextView #tv_message \"清除缓存1.50KB\"", o);
            Assert.Contains("toast: 清除缓存成功", o);
            Assert.Contains("TextView #tv_message \"清除缓存0Byte\"", o);
            Assert.Contains("Toolbar #toolbar_title \"服务协议\"", o);
            Assert.Contains("Toolbar #toolbar_title \"隐私政策\"", o);
            // The upgrade-check line must follow the click echo directly.
            Assert.Contains("> click llCheckVersion\n[bugly] check upgrade", o);
            // The sign-out toast is followed straight away by the main activity on the next
            // screen.
            Assert.Contains("toast: 退出登录成功\n> screen\n== MainActivity\n", o);
            // The header falls back to the signed-out text with zero follows and zero fans.
            Assert.Contains("TextView #tv_userName \"点击登录\"\nTextView #tv_countFollow \"0 关注\"\nTextView #tv_countFans \"0 粉丝\"", o);
        }

        [Fact]
        public void AboutAndFeedback_VersionCopyAndNoQQOnThePhone()
        {
            // The second btn_confirm is the feedback dialog's button, which copies the text. The
            // feedback entry is then opened again and cancelled, which gives the last toast.
            var o = Run(new Phone(), "click btn_confirm", "click tv_tab_mine", "click ll_about_us", "screen", "back",
                "click ll_feedback_us", "click btn_confirm", "click ll_feedback_us", "click btn_cancel");
            Assert.Contains("TextView #tvVersion \"版本1.0.0\"", o);
            Assert.Contains("> click btn_confirm\nclipboard: feedback_demo01\ntoast: 复制成功", o);
            Assert.Contains("toast: 未安装手Q或安装的版本不支持", o);
        }

        [Fact]
        public void Push_TapOpensThePost_ExtrasWithoutANumberOpenNothing()
        {
            // Doubled braces are literal braces for string.Format, and {0} fills BlogId. The
            // extras value is JSON inside a JSON string, so with 1004 it reads
            // {"UserId":"carol","BlogId":"1004"} with each quote backslash-escaped.
            const string Push = "push {{\"title\":\"Python generators\",\"content\":\"Lazy\",\"extras\":\"{{\\\"UserId\\\":\\\"carol\\\",\\\"BlogId\\\":\\\"{0}\\\"}}\"}}";
            // The value latest is not a number, so s[1] is still the main activity. The value 1004
            // opens the post, and s[2] shows Carol's post body.
            var s = Run(new Phone(), "click btn_confirm", string.Format(Push, "latest"), "screen", string.Format(Push, "1004"), "screen").Split("> screen\n");
            Assert.StartsWith("== MainActivity\n", s[1]);
            Assert.StartsWith("== BlogDetailActivity\n", s[2]);
            Assert.Contains("TextView #tv_BlogAuthor \"Carol\"", s[2]);
            Assert.Contains("text=\"Yield hands back one value at a time.\"", s[2]);
        }

        [Fact]
        public void ReadingLimit_FifthPostOfTheDayAsksForActivation_WrongCodeRefused()
        {
            // Four posts are opened and closed, then s[1] shows the list. The fifth post raises
            // the dialog in s[2]. Three codes are then sent with btn_cancel: empty, abc and 1234,
            // as the toasts after those clicks show. A back and a last screen give s[3].
            var lines = new[] { "click btn_confirm" }.Concat(Enumerable.Range(0, 4).SelectMany(i => new[] { $"click KnowledgeCardView {i}", "back" }))
                .Concat(new[] { "screen", "click KnowledgeCardView 4", "screen", "click btn_cancel", "type et_code abc", "click btn_cancel",
                    "type et_code 1234", "click btn_cancel", "back", "screen" });
            var phone = new Phone();
            var s = Run(phone, lines.ToArray()).Split("> screen\n");
            Assert.StartsWith("== MainActivity\n", s[1]);
            Assert.StartsWith("== BlogDetailActivity / dialog InputCodeDialog\nTextView #tv_title \"阅读提示\"\nTextView #tv_message \"未激活用户每天只能阅读4篇博客", s[2]);
            Assert.Contains("toast: 请输入激活码", s[2]);
            Assert.Contains("toast: 请输入四位整数的激活码", s[2]);
            Assert.Contains("> click btn_cancel\ntoast: 激活码错误\n> back\n! the dialog stays: it cannot be cancelled", s[2]);
            // The dialog is still up after back, so the fifth post stays blocked.
            Assert.StartsWith("== BlogDetailActivity / dialog InputCodeDialog\n", s[3]);
            // The next day (the saved date set a day back in the phone's data folder): 4 posts open again, the 5th asks.
            var vip = Path.Combine(Environment.GetEnvironmentVariable("ANDROID_DEVICE_DATA"), "shared_prefs", "vip.json");
            // Swaps today's date text for yesterday's using the same culture-dependent ToString.
            // If the file holds the date in another form, Replace changes nothing.
            File.WriteAllText(vip, File.ReadAllText(vip).Replace(DateTime.Now.Date.ToString(), DateTime.Now.Date.AddDays(-1).ToString()));
            // Skip(1) drops the btn_confirm this phone has already run. Take(7) ends with the
            // fourth post open: three open-and-back pairs plus the fourth click. next[1] is that
            // post with no dialog, and next[2] is the fifth post asking again.
            var next = Run(phone, lines.Skip(1).Take(7).Concat(new[] { "screen", "back", "click KnowledgeCardView 4", "screen" }).ToArray()).Split("> screen\n");
            Assert.StartsWith("== BlogDetailActivity\n", next[1]);
            Assert.StartsWith("== BlogDetailActivity / dialog InputCodeDialog\n", next[2]);
        }
    }
}
