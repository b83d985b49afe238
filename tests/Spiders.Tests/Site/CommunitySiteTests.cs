// Library jobs of MonmentData, QuestionData and FansFocusUserData, with the moment and answer
// comments of CommentData, run against the site stand-in.
using System.Linq;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using Xunit;

namespace Spiders.Tests.Site
{
    [Collection("site")]
    public class CommunitySiteTests : SiteTest
    {
        public CommunitySiteTests(SiteFixture fx) : base(fx) { }

        /// <summary>
        /// All moments, page 1, 30 per page; used both to find the new moment and to check it is
        /// gone.
        /// </summary>
        const string AllMoments = "https://ing.pelvodex.com/ajax/ing/GetIngList?IngListType=all&PageIndex=1&PageSize=30";

        [Fact]
        public async Task Moments_PublishCommentDelete_ShowInListAndDetail()
        {
            // Published as Bob, whose cookies the base class set.
            Assert.True((await MonmentData.AddMonmentAsync("Trying the stand-in")).Success);
            // The newest moment comes first, so index 0 is the one just published.
            var mine = (await MonmentData.GetMonmentListAsync(AllMoments)).Data[0];
            Assert.Equal(("Trying the stand-in", "bob", 0), (mine.Content, mine.UserId, mine.CommentCount));
            Assert.Contains((await MonmentData.GetMonmentListAsync("https://ing.pelvodex.com/u/bob/1")).Data, m => m.MonmentId == mine.MonmentId);

            // 10001 is the user named in the @Alice prefix, which uses a full-width colon.
            Assert.True((await CommentData.AddCommentMonmentAsync(new MonmentAddCommentModel { IngId = mine.MonmentId, ReplyToUserId = 10001, Content = "@Alice：see this" })).Success);
            var detail = (await MonmentData.GetMonmentDetailAsync("bob", mine.MonmentId)).Data;
            var comment = Assert.Single(detail.Comments);
            // The parser moves the @-prefix into AtUserDisplayName, leaving only see this as the
            // content.
            Assert.Equal(("see this", "Alice", 10002), (comment.Content, comment.AtUserDisplayName, detail.UserIdInt));

            var replies = (await MonmentData.GetMonmentReplyMeListAsync("comment", 1)).Data;
            // Seeded data: a comment by alice on moment 301 appears among the replies to Bob.
            Assert.Contains(replies, r => r.IsReplyComment && r.UserId == "alice" && r.MonmentId == 301);

            Assert.True((await CommentData.DeleteMonmentCommentAsync(comment.CommentId)).Success);
            // The detail is fetched again because the earlier detail object is not updated.
            Assert.Empty((await MonmentData.GetMonmentDetailAsync("bob", mine.MonmentId)).Data.Comments);
            Assert.True((await MonmentData.DeleteMonmentAsync(mine.MonmentId)).Success);
            Assert.DoesNotContain((await MonmentData.GetMonmentListAsync(AllMoments)).Data, m => m.MonmentId == mine.MonmentId);
            // Blank content is refused.
            Assert.False((await MonmentData.AddMonmentAsync(" ")).Success);
        }

        [Fact]
        public async Task Questions_AnswerAndCommentOnIt_ShowInTheDetail()
        {
            var unsolved = (await QuestionData.GetQuestionListAsync("https://q.pelvodex.com/list/unsolved?page=1")).Data;
            // Question 502 is missing here because it is solved, as its detail below shows.
            Assert.Equal(new[] { 503, 501 }, unsolved.Select(q => q.QuestionId));
            Assert.Equal(("How to parse dates safely", 20, "bob"), (unsolved[1].Title, unsolved[1].RewardScore, unsolved[1].UserId));
            var solved = (await QuestionData.GetQuestionDetailAsync(502)).Data;
            // The best answer 552 is listed first.
            Assert.Equal(new[] { (552, true), (553, false) }, solved.AnswerList.Select(a => (a.AnswerId, a.IsBest)));
            Assert.Equal("Agreed", solved.AnswerList[0].CommentList.Single().CommentText);

            Assert.True((await QuestionData.AddAnswerAsync("Generators save memory", 503)).Success);
            // SingleOrDefault gives null once Bob has no answer, and throws if he had two.
            async Task<AnswerModel> Mine() => (await QuestionData.GetQuestionDetailAsync(503)).Data.AnswerList.SingleOrDefault(a => a.UserId == "bob");
            var answer = await Mine();
            Assert.Equal("Generators save memory", answer.Content);
            Assert.True((await QuestionData.ModifyAnswerAsync("Generators save memory on big inputs", answer.AnswerId)).Success);
            Assert.Equal("Generators save memory on big inputs", (await Mine()).Content);

            // Arguments are answer 551 and question 501, matching the lookup below.
            Assert.True((await CommentData.AddCommentAnswerAsync(new QuestionAnswerAddCommentModel(551, 501, "Works for me"))).Success);
            // Comment 5601 reaches 2 diggs, so it starts with one.
            Assert.True((await CommentData.DiggOrBuryAnswerCommentAsync(5601, "digg")).Success);
            var comments = (await QuestionData.GetQuestionDetailAsync(501)).Data.AnswerList.Single(a => a.AnswerId == 551).CommentList;
            Assert.Equal(2, comments.Single(c => c.CommentId == 5601).DiggCount);
            var added = comments.Single(c => c.CommentText == "Works for me");
            // Deleting an answer comment needs both the question id and the comment id.
            Assert.True((await CommentData.DeleteAnswerCommentAsync(501, added.CommentId)).Success);
            Assert.DoesNotContain((await QuestionData.GetQuestionDetailAsync(501)).Data.AnswerList.Single(a => a.AnswerId == 551).CommentList, c => c.CommentId == added.CommentId);

            Assert.True((await QuestionData.DeleteAnswerAsync(answer.AnswerId)).Success);
            Assert.Null(await Mine());
            // Deleting question 503 is refused, and so is an empty answer.
            Assert.False((await QuestionData.DeleteQuestionAsync(503)).Success);
            Assert.False((await QuestionData.AddAnswerAsync("", 503)).Success);
        }

        [Fact]
        public async Task Follows_UnfollowAndFollowAgain_ShowInTheLists()
        {
            // With 0 the list is whom bob follows; with 1, as used for carol, it lists her
            // followers.
            var following = (await FansFocusUserData.GetFansFocusUserListAsync("bob", 1, 0)).Data;
            Assert.Equal(new[] { "alice", "carol" }, following.Select(u => u.UserId));
            // Follow and unfollow take the UserGuid, not the UserId.
            var carol = following[1].UserGuid;

            Assert.True((await FansFocusUserData.DeleteFocusAsync(carol)).Success);
            Assert.Empty((await FansFocusUserData.GetFansFocusUserListAsync("carol", 1, 1)).Data);
            Assert.True((await FansFocusUserData.AddFocusAsync(carol)).Success);
            Assert.Equal("Bob", Assert.Single((await FansFocusUserData.GetFansFocusUserListAsync("carol", 1, 1)).Data).UserDisplayName);

            // Clearing the cookies makes later calls anonymous; xUnit builds a new class instance
            // per test, so the base constructor restores them for the next one.
            RequestClient.CnblogCookies = null;
            Assert.False((await FansFocusUserData.AddFocusAsync(carol)).Success);
        }
    }
}
