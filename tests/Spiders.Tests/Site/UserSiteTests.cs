// Library jobs of UserData and SearchData (with the OAuth token of RequestPost), run against the
// site stand-in.
using System.Linq;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.HttpData;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using Xunit;

namespace Spiders.Tests.Site
{
    /// <summary>
    /// The shared "site" collection keeps these tests from running in parallel with each other,
    /// which matters because they change static request state such as cookies, the access token and
    /// the site address.
    /// </summary>
    [Collection("site")]
    public class UserSiteTests : SiteTest
    {
        /// <summary>
        /// The fixture goes to the base class, and its Url is used later to restore the site
        /// address.
        /// </summary>
        public UserSiteTests(SiteFixture fx) : base(fx) { }

        [Fact]
        public async Task SignedInUser_AndProfiles_FeedAndTopList_ComeFromTheSite()
        {
            string userId = null;
            // The result arrives through the success callback rather than a return value. A null
            // error callback means no failure handler is given.
            await UserData.GetUserIdByUserCookie((id, html) => userId = id, null);
            Assert.Equal("bob", userId);
            UserProfileModel me = null;
            await UserData.GetLoginUserProfileDataAsync(userId, m => me = m, null);
            // Comparing tuples checks display name, id, follow count and the city profile entry in
            // one assertion.
            Assert.Equal(("Bob", "bob", 2, "Shanghai"), (me.UserDisplayName, me.UserId, me.CountFollow, me.ProfileItems["城市"]));
            Assert.Equal("Bob", (await UserData.GetBaseUserInfoAsync(RequestClient.CnblogCookies)).Data.UserDisplayName);

            var alice = (await UserData.GetUserProfileDataAsync("alice")).Data;
            Assert.Equal(("5f0c2a9e-3b1d-4c6e-9a7f-0a1b2c3d4e01", 1, new System.DateTime(2015, 3, 2)), (alice.UserGuid, alice.CountFans, alice.AddPelvodexDate));
            var feed = (await UserData.GetUserMonmentListAsync("alice", 1)).Data;
            Assert.Contains(feed, f => f.MonmentType == UserMonmentType.AddBlog && f.ContentId == 1002);
            Assert.Contains(feed, f => f.MonmentType == UserMonmentType.AddMonment && f.ContentId == 301);
            Assert.Contains(feed, f => f.MonmentType == UserMonmentType.CommentNews && f.ContentId == 601);
            Assert.Equal("bob", (await UserData.GetTop3000UserListAsync()).Data[0].UserId);
            Assert.True(await UserData.GetIsEnableDialogAsync());

            // Clearing the cookies makes the following calls anonymous. Without a cookie, the id
            // comes back as an empty string and the display name as null.
            RequestClient.CnblogCookies = null;
            await UserData.GetUserIdByUserCookie((id, html) => userId = id, null);
            Assert.Equal("", userId);
            Assert.Null((await UserData.GetBaseUserInfoAsync(null)).Data.UserDisplayName);
        }

        [Fact]
        public async Task SignIn_FailedProfileOrLoginInfoRequest_ReachesTheErrorCallback()
        {
            string err = null;
            await UserData.GetLoginUserProfileDataAsync("nobody", m => { }, e => err = e);
            Assert.Equal("NotFound Not Found", err);
            // Port 1 on the loopback address forces the request to fail to connect, so the error
            // callback receives the offline message.
            System.Environment.SetEnvironmentVariable("PELVODEX_SITE", "http://127.0.0.1:1");
            await UserData.GetUserIdByUserCookie((id, html) => { }, e => err = e);
            // The address is restored before the assertion, so a failed check does not leave later
            // tests pointing at the unreachable port.
            System.Environment.SetEnvironmentVariable("PELVODEX_SITE", Fx.Url);
            Assert.Equal("请打开网络连接", err);
        }

        [Fact]
        public async Task Search_NeedsTheOAuthToken_AndFindsDocumentsAndBloggers()
        {
            Token token = null;
            // The client-credentials token is stored in RequestClient.AccessToken, where the
            // search calls read it.
            await RequestPost.Client_Credentials(t => token = t, null);
            RequestClient.AccessToken = token;
            var blogs = (await SearchData.GetSearchAllContentListAsync(new SearchDto { Category = "Blog", KeyWords = "layouts", PageIndex = 1 })).Data;
            // Assert.Single fails unless exactly one result came back, and returns that result for
            // the title and Uri checks.
            Assert.Equal(("Android layouts by hand", "https://www.pelvodex.com/bob/p/1003.html"), (Assert.Single(blogs).Title, blogs[0].Uri));
            Assert.Equal(501, Assert.Single((await SearchData.GetSearchAllContentListAsync(new SearchDto { Category = "Question", KeyWords = "dates", PageIndex = 1 })).Data).Id);
            var users = (await SearchData.GetSearchUserAsync("car")).Data;
            Assert.Equal(("carol", "Carol", "https://pic.pelvodex.com/face/carol.png"), (Assert.Single(users).UserId, users[0].UserDisplayName, users[0].UserAvatarUrl));

            // With a token the site does not recognise, the search reports Success false instead
            // of throwing.
            RequestClient.AccessToken = new Token { access_token = "made-up", token_type = "Bearer", expires_in = 3600 };
            Assert.False((await SearchData.GetSearchAllContentListAsync(new SearchDto { Category = "Blog", KeyWords = "layouts", PageIndex = 1 })).Success);
        }
    }
}
