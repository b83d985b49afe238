// Library jobs of CollectData, KnowledgeData and MsgData, run against the site stand-in.
using System.Linq;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model.Request;
using Xunit;

namespace Spiders.Tests.Site
{
    [Collection("site")]
    public class MineSiteTests : SiteTest
    {
        public MineSiteTests(SiteFixture fx) : base(fx) { }

        [Fact]
        public async Task Collections_AddAndDelete_ShowInMyList()
        {
            // My collections list newest first.
            Assert.Equal(new[] { "https://news.pelvodex.com/n/601/", "https://www.pelvodex.com/bob/p/1003.html" }, (await CollectData.GetCollectModelListAsync(1)).Data.Select(c => c.Link));
            var hot = (await CollectData.GetCollectModelListTop30DayAsync(1)).Data[0];
            // The top-30-days entry carries how many times it was collected, here 2.
            Assert.Equal(("Android layouts by hand", 2), (hot.Title, hot.CollectTotal));

            // The ampersand in the title checks that it survives the form encoding.
            Assert.True((await CollectData.AddCollectAsync("https://kb.pelvodex.com/page/802/", "Threads & tasks")).Success);
            var added = (await CollectData.GetCollectModelListAsync(1)).Data[0];
            Assert.Equal(("Threads & tasks", "https://kb.pelvodex.com/page/802/"), (added.Title, added.Link));
            // Collecting the same link again fails.
            Assert.False((await CollectData.AddCollectAsync("https://kb.pelvodex.com/page/802/", "again")).Success);
            Assert.True((await CollectData.DeleteCollectAsync(added.CollectId)).Success);
            // After the delete only the two seeded entries remain.
            Assert.Equal(2, (await CollectData.GetCollectModelListAsync(1)).Data.Count);
            // A second delete of the same id fails.
            Assert.False((await CollectData.DeleteCollectAsync(added.CollectId)).Success);
        }

        [Fact]
        public async Task Knowledge_ListAndArticle_AndADiggCountsOnce()
        {
            var list = (await KnowledgeData.GetKnowledgeModelListAsync(1)).Data;
            // The knowledge list is newest id first.
            Assert.Equal(new[] { 803, 802, 801 }, list.Select(k => k.Id));
            var article = (await KnowledgeData.GetKnowledgeModelAsync(801)).Data;
            Assert.Contains("generation zero", article.Content);
            // LinkSource points at a blog post URL.
            Assert.Equal("https://www.pelvodex.com/alice/p/1001.html", article.LinkSource);

            Assert.True((await KnowledgeData.DiggKnowledgeAsync(802)).Success);
            // Compared with the count from the list read before the digg.
            Assert.Equal(list.Single(k => k.Id == 802).Diggcount + 1, (await KnowledgeData.GetKnowledgeModelListAsync(1)).Data.Single(k => k.Id == 802).Diggcount);
            // Unlike a blog digg, a repeat does not toggle but is refused with the site's message.
            Assert.Equal("您已推荐过", (await KnowledgeData.DiggKnowledgeAsync(802)).Error);
        }

        [Fact]
        public async Task Messages_ReadingAThreadAndReplying_ShowInTheBoxes()
        {
            var inbox = (await MsgData.GetMsgInListAsync(1)).Data;
            Assert.Equal(new[] { ("Carol", "Layouts"), ("Alice", "Meetup") }, inbox.Select(m => (m.ReceiveUserName, m.Title)));
            var unread = (await MsgData.GetMsgUnreadCountAsync()).Data;
            // The unread count matches the number of entries on the first unread page.
            Assert.Equal(unread, (await MsgData.GetMsgUnreadListAsync(1)).Data.Count);

            var thread = (await MsgData.GetMsgContentListAsync(901)).Data;
            Assert.Equal(new[] { "See you on Friday?", "Yes, see you" }, thread.Select(m => m.MsgBody));
            Assert.Equal(10001, thread[0].UserIdInt);
            // Reading thread 901 marks one message read, which is why the count was taken before.
            Assert.Equal(unread - 1, (await MsgData.GetMsgUnreadCountAsync()).Data);

            // The reply goes to the ReplyMsgId of the first message.
            Assert.True((await MsgData.ReplyMsgAsync(new ReplyMsgDto { Id = thread[0].ReplyMsgId, Content = "Friday works" })).Success);
            var sent = (await MsgData.GetMsgOutListAsync(1)).Data[0];
            // The outbox shows the reply first, its title being 回复： plus the original title.
            Assert.Equal(("Alice", "回复：Meetup"), (sent.ReceiveUserName, sent.Title));
            // The reply is appended at the end of the thread.
            Assert.Equal("Friday works", (await MsgData.GetMsgContentListAsync(901)).Data.Last().MsgBody);

            RequestClient.CnblogCookies = null;
            // Without cookies the unread count call fails.
            Assert.False((await MsgData.GetMsgUnreadCountAsync()).Success);
        }
    }
}
