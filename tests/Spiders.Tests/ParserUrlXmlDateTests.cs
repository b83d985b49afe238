/*
 * Exercises three parsing helpers that need no network: UrlParseUtil turns site links and page
 * script text into a module kind and ids, XmlParseUtil turns an Atom user feed into user records,
 * and DatetimeUtil converts site date text to DateTime and back to display text. Relative times
 * are compared with DateTime.Now inside a five-second window, because the helper and the test read
 * the clock at different moments.
 */
using System;
using System.Linq;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using Xunit;

namespace Spiders.Tests
{
    public class ParserUrlXmlDateTests
    {
        [Fact]
        public void UrlParseUtil_ModulesAndIds()
        {
            // The two arrays pair up by position, so each link must sit at the same index as its
            // module; a host outside the site maps to Other.
            Assert.Equal(new[] { UrlModule.Blog, UrlModule.News, UrlModule.Knowledge, UrlModule.Question, UrlModule.Monment, UrlModule.Other },
                new[] { "https://www.pelvodex.com/bob/p/1001.html", "https://news.pelvodex.com/n/678/", "https://kb.pelvodex.com/page/12345/",
                        "https://q.pelvodex.com/q/125513/", "https://ing.pelvodex.com/u/bob/status/555/", "https://example.org/x" }.Select(UrlParseUtil.GetModelModuleByUrl));
            // The user id is the first path segment after the host, here bob2.
            Assert.Equal("bob2", UrlParseUtil.GetUserIdByUrl("https://www.pelvodex.com/bob2/p/1001.html"));
            // The number after /p/ is read with or without the .html suffix.
            Assert.Equal(1001, UrlParseUtil.GetBlogIdByString("https://www.pelvodex.com/bob2/p/1001.html"));
            Assert.Equal(1003, UrlParseUtil.GetBlogIdByString("https://www.pelvodex.com/bob/p/1003"));
            // Anything after the number, such as a fragment, is ignored: 125513 comes back without
            // #ans_for_me.
            Assert.Equal(125513, UrlParseUtil.GetQuestionIdByUrl("https://q.pelvodex.com/q/125513/#ans_for_me"));
            Assert.Equal(678, UrlParseUtil.GetNewsIdByUrl("https://news.pelvodex.com/n/678/#comment"));
            Assert.Equal(12345, UrlParseUtil.GetKnowledgeIdByString("https://kb.pelvodex.com/page/12345/"));
            // A relative path is enough for a moment id.
            Assert.Equal(555, UrlParseUtil.GetMonmentIdByUrl("/u/bob/status/555/"));
            // The number right after cb_blogId is taken (777), not the entry id 1001; with no such
            // marker the result is -1.
            Assert.Equal(777, UrlParseUtil.GetUserIdIntByString("varcb_blogId777cb_blogApp'bob'cb_entryId1001cb_entryCreatedDate"));
            Assert.Equal(-1, UrlParseUtil.GetUserIdIntByString("no ids"));
        }

        [Fact]
        public void XmlParseUtil_UserList()
        {
            // blogapp becomes UserId, title the display name and avatar the avatar URL.
            var users = XmlParseUtil.UserListParse(@"<?xml version=""1.0"" encoding=""utf-8""?><feed xmlns=""http://www.w3.org/2005/Atom""><entry><id>http://www.pelvodex.com/bob/</id><title>Bob</title><updated>2020-01-02T10:20:00</updated><link href=""x""/><blogapp>bob</blogapp><avatar>https://img/bob.png</avatar></entry></feed>");
            Assert.Equal(new[] { ("bob", "Bob", "https://img/bob.png") }, users.Select(u => (u.UserId, u.UserDisplayName, u.UserAvatarUrl)));
            // Text that isn't XML throws rather than giving an empty list.
            Assert.ThrowsAny<Exception>(() => XmlParseUtil.UserListParse("<html>not xml"));
        }

        [Fact]
        public void DatetimeUtil_SiteTextToDate_AndDisplayText()
        {
            // Surrounding spaces are trimmed before parsing.
            Assert.Equal(new DateTime(2020, 1, 2, 10, 20, 0), DatetimeUtil.StringToDateTime(" 2020-01-02 10:20 "));
            Assert.InRange(DateTime.Now.AddMinutes(-10) - DatetimeUtil.StringToDateTime("10分钟前"), TimeSpan.FromSeconds(-5), TimeSpan.FromSeconds(5));
            Assert.InRange(DateTime.Now.AddHours(-2) - DatetimeUtil.StringToDateTime("2小时前"), TimeSpan.FromSeconds(-5), TimeSpan.FromSeconds(5));

            // ToCommonString is called both as an extension and as a static; ten seconds old gives
            // 刚刚, and five minutes two seconds old gives the five-minute text.
            Assert.Equal("刚刚", DateTime.Now.AddSeconds(-10).ToCommonString());
            Assert.Equal("5分钟前", DatetimeUtil.ToCommonString(DateTime.Now.AddMinutes(-5).AddSeconds(-2)));
            Assert.Equal("3小时前", DateTime.Now.AddHours(-3).AddSeconds(-2).ToCommonString());
            var old = new DateTime(2020, 1, 2, 10, 20, 0);
            // A date far in the past shows only the day; passing true adds hours and minutes.
            Assert.Equal("2020-01-02", old.ToCommonString());
            Assert.Equal("2020-01-02 10:20", DatetimeUtil.ToCommonString(old, true));
        }
    }
}
