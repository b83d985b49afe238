// Library jobs of BlogData and the blog comments of CommentData, run against the site stand-in.
using System.Linq;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Data;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using Xunit;

namespace Spiders.Tests.Site
{
    /// <summary>
    /// Sharing the site collection gives one SiteFixture to all these classes and keeps them from
    /// running in parallel; site state changed here is seen by later tests.
    /// </summary>
    [Collection("site")]
    public class BlogSiteTests : SiteTest
    {
        /// <summary>
        /// The base constructor points the library at the fixture's URL and signs in as Bob before
        /// each test.
        /// </summary>
        public BlogSiteTests(SiteFixture fx) : base(fx) { }

        [Fact]
        public async Task BlogLists_AndAUsersBlog_ComeFromThePosts()
        {
            // Page 1 of the home list holds all five posts, newest id first.
            var home = await BlogData.GetBlogModelListAsync(new BlogCategoryModel { CategoryType = "SiteHome", PageIndex = 1 });
            Assert.Equal(new[] { 1005, 1004, 1003, 1002, 1001 }, home.Data.Select(b => b.BlogId));
            // Category 108706 narrows it to 1005 and 1003, both by bob.
            var android = await BlogData.GetBlogModelListAsync(new BlogCategoryModel { CategoryType = "SiteCategory", CategoryId = 108706, PageIndex = 1 });
            Assert.Equal(new[] { 1005, 1003 }, android.Data.Select(b => b.BlogId));
            Assert.Equal("bob", android.Data[0].UserId);
            Assert.Equal(1003, (await BlogData.GetBlogModelListTop10DiggAsync(new BlogCategoryModel("TopDiggs", "AggSitePostList", 1, 0, 0))).Data[0].BlogId);
            Assert.Equal(1003, (await BlogData.GetBlogModelListTop48ViewAsync(new BlogCategoryModel("TopViews", "AggSitePostList", 1, 0, 0))).Data[0].BlogId);

            var categories = (await BlogData.GetUserBlogCategoryAsync("alice")).Data;
            Assert.Equal(new[] { "CSharp", "Notes" }, categories.Select(c => c.Name));
            // The category id comes from the parsed list rather than a fixed number.
            Assert.Equal(1001, Assert.Single((await BlogData.GetUserBlogByCategoryAsync("alice", categories[0].CategoryId)).Data).BlogId);
            Assert.Equal(new[] { 1002, 1001 }, (await BlogData.GetUserAllBlogAsync("alice", 1)).Data.Select(b => b.BlogId));
            Assert.Equal(2, (await BlogData.GetUserBlogCountAsync("alice")).Data);
            // An unknown user yields Success false instead of an exception.
            Assert.False((await BlogData.GetUserAllBlogAsync("nobody", 1)).Success);
        }

        [Fact]
        public async Task Post_CountsItsReaders_AndADiggIsTakenBackByASecondDigg()
        {
            // The baseline must be read before the content fetch, which adds one view; reading it
            // after would make the +1 check fail.
            var views = (await BlogData.GetBlogViewCountAsync("alice", 1001)).Data;
            var post = (await BlogData.GetBlogContentAsync("alice", 1001)).Data;
            Assert.Contains("Await foreach", post.Content);
            Assert.Equal("Alice", post.UserDisplayName.Trim());
            Assert.Equal(views + 1, (await BlogData.GetBlogViewCountAsync("alice", 1001)).Data);
            Assert.True((await BlogData.GetBlogCommentCountAsync("alice", 1001)).Data >= 2);

            // Digg counts need the numeric user id and GUID parsed from the post page.
            async Task<int> Diggs() => (await BlogData.GetBlogDiggCountAndUserAvatarUrlAsync("alice", post.UserIdInt, 1001, post.UserGuid)).Data.AgreeCount;
            var before = await Diggs();
            // Digging twice toggles: the first call adds one, the second also succeeds and takes
            // it back, so the count returns to before.
            Assert.True((await BlogData.DiggBlogAsync("alice", 1001, post.AntiforgeryToken)).Success);
            Assert.Equal(before + 1, await Diggs());
            Assert.True((await BlogData.DiggBlogAsync("alice", 1001, post.AntiforgeryToken)).Success);
            Assert.Equal(before, await Diggs());

            // The site's refusal text is passed through in Error; this call reuses the token taken
            // from Alice's post.
            Assert.Equal("不能推荐自己的内容", (await BlogData.DiggBlogAsync("bob", 1003, post.AntiforgeryToken)).Error);
            Assert.False((await BlogData.GetBlogContentAsync("alice", 9999)).Success);
        }

        [Fact]
        public async Task BlogComments_AddEditVoteDelete_ShowInTheList()
        {
            // The anti-forgery token from the post page is needed to add, vote on and delete
            // comments.
            var token = (await BlogData.GetBlogContentAsync("bob", 1003)).Data.AntiforgeryToken;
            async Task<System.Collections.Generic.List<pelvodex.spiders.Model.BlogCommentModel>> List() =>
                HtmlParseUtil.BlogCommentListParse((await CommentData.GetCommentBlogAsync("bob", 1003, 1)).Data);

            // Replies to comment 4003 on post 1003; the parsed entry shows Alice as the one
            // replied to.
            Assert.True((await CommentData.AddCommentBlogAsync("bob", token, new AddCommentBlogModel("Thanks for reading", 1003, 4003))).Success);
            // Single assumes Bob has no other comment on this post.
            var mine = (await List()).Single(c => c.UserId == "bob");
            Assert.Equal(("Thanks for reading", 4003, "Alice"), (mine.CommentText, mine.ParentCommentId, mine.ReplyUserDisplayName));

            Assert.True((await CommentData.UpdateCommentBlogAsync("bob", new UpdateCommentBlogModel("Thanks, all", mine.CommentId))).Success);
            // A Digg on 4003 makes its count 1, so it starts at zero.
            Assert.True((await CommentData.DiggOrBuryBlogCommentAsync("bob", token, 4003, 1003, "Digg")).Success);
            var list = await List();
            Assert.Equal("Thanks, all", list.Single(c => c.CommentId == mine.CommentId).CommentText);
            Assert.Equal(1, list.Single(c => c.CommentId == 4003).DiggCount);

            // ParentId carries the post id 1003.
            Assert.True((await CommentData.DeleteCommentBlogAsync("bob", token, new DeleteCommentBlogModel { CommentId = mine.CommentId, ParentId = 1003 })).Success);
            Assert.DoesNotContain(await List(), c => c.CommentId == mine.CommentId);
            // Whitespace-only text is refused with the site's message in Error.
            Assert.Equal("评论内容不能为空", (await CommentData.AddCommentBlogAsync("bob", token, new AddCommentBlogModel(" ", 1003, 0))).Error);
        }
    }
}
