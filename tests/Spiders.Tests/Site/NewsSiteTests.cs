// Library jobs of NewsData and the news comments of CommentData, run against the site stand-in.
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
    [Collection("site")]
    public class NewsSiteTests : SiteTest
    {
        public NewsSiteTests(SiteFixture fx) : base(fx) { }

        [Fact]
        public async Task News_ListsAndArticle_AndAVoteMovesItIntoRecommended()
        {
            // Category 0 lists all three news items, newest id first.
            Assert.Equal(new[] { 603, 602, 601 }, (await NewsData.GetNewsModelListAsync(new NewsCategoryModel(0) { PageIndex = 1 })).Data.Select(n => n.NewsId));
            // Category 1 puts 601 first.
            Assert.Equal(601, (await NewsData.GetNewsModelListAsync(new NewsCategoryModel(1) { PageIndex = 1 })).Data[0].NewsId);
            var article = (await NewsData.GetNewsContentAsync(601)).Data;
            Assert.Contains("faster", article);
            // The content comes back as text with no topic_img left in it.
            Assert.DoesNotContain("topic_img", article);

            // Before the vote, category 2 lacks 602; the vote moves it in.
            Assert.DoesNotContain((await NewsData.GetNewsModelListAsync(new NewsCategoryModel(2) { PageIndex = 1 })).Data, n => n.NewsId == 602);
            var vote = await NewsData.AgreeNewsAsync(602);
            // The vote result carries the site's message and the new count 3.
            Assert.Equal(("推荐成功", 3), (vote.Data.Message, vote.Data.DiggCount));
            Assert.Contains((await NewsData.GetNewsModelListAsync(new NewsCategoryModel(2) { PageIndex = 1 })).Data, n => n.NewsId == 602);
            // A second vote on 602 fails rather than toggling.
            Assert.False((await NewsData.AgreeNewsAsync(602)).Success);
        }

        [Fact]
        public async Task NewsComments_AddEditVoteDelete_ShowInTheList()
        {
            // Comments come back as HTML and go through the news comment parser.
            async Task<System.Collections.Generic.List<pelvodex.spiders.Model.BlogCommentModel>> List() =>
                HtmlParseUtil.NewsCommentListParse((await CommentData.GetCommentNewsAsync(601)).Data);

            // ParentCommentId is a string; 702 is Alice's comment, so the new one is a reply to
            // her.
            Assert.True((await CommentData.AddCommentNewsAsync(new NewsAddCommentModel { ContentID = 601, Content = "Looking forward", ParentCommentId = "702" })).Success);
            var mine = (await List()).Single(c => c.CommentText == "Looking forward");
            // 10002 is Bob's numeric id, the author of the new comment.
            Assert.Equal((10002, "Alice"), (mine.UserIdInt, mine.ReplyUserDisplayName));

            // CommentID is sent as a string, so the int id is converted.
            Assert.True((await CommentData.UpdateCommentNewsAsync(new UpdateNewsCommentModel { ContentID = 601, CommentID = mine.CommentId.ToString(), CommentContent = "Can't wait" })).Success);
            // The vote returns the new AgreeCount directly, and the list below shows the same
            // count.
            var vote = await CommentData.DiggOrBuryNewsCommentAsync(new DiggOrBuryNewsCommentModel { contentId = 601, commentId = 702, action = "agree" });
            Assert.Equal(1, vote.Data.AgreeCount);
            var list = await List();
            Assert.Equal("Can't wait", list.Single(c => c.CommentId == mine.CommentId).CommentText);
            Assert.Equal(1, list.Single(c => c.CommentId == 702).DiggCount);

            // DeleteNewsCommentModel takes only the comment id.
            Assert.True((await CommentData.DeleteNewsCommentAsync(new DeleteNewsCommentModel(mine.CommentId))).Success);
            Assert.DoesNotContain(await List(), c => c.CommentId == mine.CommentId);

            RequestClient.CnblogCookies = null;
            // Without cookies, adding a comment fails.
            Assert.False((await CommentData.AddCommentNewsAsync(new NewsAddCommentModel { ContentID = 601, Content = "as a visitor" })).Success);
        }
    }
}
