/*
 * Feeds small hand-written HTML fragments to HtmlParseUtil's parse methods and compares the model
 * fields they fill, several at once as tuples. The fragments cover blog lists and pages, a user's
 * categories and posts, monments and their replies, questions with answers and comments, user
 * profiles, follower lists, top users, activity feeds, and blog and news comments. Several tests
 * also pin what a parser returns when its markup is absent or malformed: an empty list, null, -1,
 * an empty string or an exception.
 */
using System;
using System.Linq;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using Xunit;

namespace Spiders.Tests
{
    // HtmlParseUtil families on small pages in the shapes the site stand-in (stubs/site) serves.
    // One class: UserInfoParse changes HtmlAgilityPack's static element flags, so these run one at a time.
    public class ParserHtmlTests
    {
        /// <summary>
        /// The timestamp written into most fragments; comparing against it checks that the date,
        /// hour and minute were all parsed.
        /// </summary>
        static readonly DateTime D = new DateTime(2020, 1, 2, 10, 20, 0);

        [Fact]
        public void ListBlog_ReadsItem_UserIdFromHref_BadItemGivesNull()
        {
            // The post id is the suffix of the digg span id. The counts come from the numbers in
            // brackets, and the user id is the path segment of the author link.
            var html = @"<div class=""post_item""><div class=""digg""><span class=""diggnum"" id=""digg_count_1001"">5</span></div><div class=""post_item_body"">
 <h3><a class=""titlelnk"" href=""https://www.pelvodex.com/bob/p/1001.html"">Post title</a></h3>
 <p class=""post_item_summary""><a href=""https://www.pelvodex.com/bob/""><img src=""https://img/bob.png""/></a> Summary text</p>
 <div class=""post_item_foot""><a class=""lightblue"" href=""https://www.pelvodex.com/bob/"">Bob</a> 发布于 2020-01-02 10:20 <span class=""article_comment""><a>评论(3)</a></span><span class=""article_view""><a>阅读(100)</a></span></div></div></div>";
            var b = HtmlParseUtil.ListBlog(html).Single();
            Assert.Equal((1001, 5, 3, 100), (b.BlogId, b.AgreeCount, b.CommentCount, b.ReadCount));
            Assert.Equal(("bob", "Bob", "Post title", "Summary text", "https://img/bob.png"), (b.UserId, b.UserDisplayName, b.Title, b.Description, b.UserAvatarUrl));
            Assert.Equal(D, b.PostDate);
            // A page with no post item gives an empty list.
            Assert.Empty(HtmlParseUtil.ListBlog("<p>none</p>"));
            // A non-numeric id suffix makes the whole result null rather than a shorter list.
            Assert.Null(HtmlParseUtil.ListBlog(@"<div class=""post_item""><span class=""diggnum"" id=""digg_count_x"">?</span></div>"));
        }

        [Fact]
        public void BlogPage_ContentIdsAndCounts_LoginPageThrows()
        {
            var html = @"<title>Post title - Bob</title><a id=""cb_post_title_url"" href=""#"">Post title</a>
<div id=""pelvodex_post_body""><p>Body</p><img src=""https://img/1.png""/></div><span id=""post-date"">2020-01-02 10:20</span>
<input id=""antiforgery_token"" value=""TOKEN123""/>
<script>var cb_blogId = 777, cb_blogApp = 'bob', cb_blogUserGuid = '1c3b5a7e-0000-4000-8000-0123456789ab', cb_entryId = 1001, cb_entryCreatedDate = '2020-01-02';</script>";
            // The body's inner HTML and its image URLs come from the body div. The blog id and
            // user GUID come from the script variables, and the display name comes from after the
            // dash in the title.
            var m = HtmlParseUtil.BlogContentParse(html);
            Assert.Contains("<p>Body</p>", m.Content);
            Assert.Equal(new[] { "https://img/1.png" }, m.ImgUrlList);
            Assert.Equal((D, "TOKEN123", "1c3b5a7e-0000-4000-8000-0123456789ab", 777, "Bob"), (m.PostDate, m.AntiforgeryToken, m.UserGuid, m.UserIdInt, m.UserDisplayName));
            // A login page with none of the expected elements makes the parse throw.
            Assert.ThrowsAny<Exception>(() => HtmlParseUtil.BlogContentParse(@"<span class=""login-title"">登录</span><form id=""loginForm""></form>"));

            var digg = HtmlParseUtil.BlogDiggCountParse(@"<img class=""author_avatar"" src=""https://img/bob.png""/><span id=""digg_count"">7</span>");
            Assert.Equal(("https://img/bob.png", 7), (digg.UserAvatarUrl, digg.AgreeCount));
            Assert.Equal(12, HtmlParseUtil.BlogCountParse(@"<span id=""stats_post_count"">12</span>"));
            // -1 marks a page without the post-count span.
            Assert.Equal(-1, HtmlParseUtil.BlogCountParse("<p></p>"));
        }

        [Fact]
        public void UserBlogPages_Categories_ByCategory_AllPosts()
        {
            // The id is the number in a category link's file name, and the name and count come
            // from "Name(n)", so "CSharp(12)" gives ("CSharp", 12). Ids of eight, nine and three
            // digits all parse, and the link outside a category path is dropped.
            var cats = HtmlParseUtil.UserBlogCategoryListParse(@"<a href=""https://www.pelvodex.com/bob/category/12345678.html"">CSharp(12)</a>
<a href=""https://www.pelvodex.com/bob/category/123456789.html"">Go(3)</a><a href=""https://www.pelvodex.com/bob/category/101.html"">Rust(1)</a><a href=""/bob/p/1.html"">x</a>");
            Assert.Equal(new[] { (12345678, "CSharp", 12), (123456789, "Go", 3), (101, "Rust", 1) }, cats.Select(c => (c.CategoryId, c.Name, c.BlogCount)));

            // The read-more link text is cut from the summary. The user id is taken from the post
            // URL's first path segment.
            var byCat = HtmlParseUtil.ListUserBlogByCategoryParse(@"<div class=""entrylistItem""><div class=""entrylistPosttitle""><a class=""entrylistItemTitle"" href=""https://www.pelvodex.com/bob/p/1001.html"">Post title</a></div>
 <div class=""entrylistPostSummary""><div class=""c_b_p_desc"">Summary<a>阅读全文</a></div></div>
 <div class=""entrylistItemPostDesc""><a title=""permalink"" href=""#"">2020-01-02 10:20</a> Bob <span class=""post-view-count"">阅读(10)</span> <span class=""post-comment-count"">评论(2)</span> <span class=""post-digg-count"">推荐(1)</span></div></div>").Single();
            Assert.Equal(("bob", 1001, "Summary", D, 10, 2, 1), (byCat.UserId, byCat.BlogId, byCat.Description, byCat.PostDate, byCat.ReadCount, byCat.CommentCount, byCat.AgreeCount));

            // Here the read-more text is plain text after the summary and is cut as well.
            var all = HtmlParseUtil.ListUserAllBlogParse(@"<a id=""Header1_HeaderTitle"" href=""#"">Bob</a>
<div class=""day""><div class=""dayTitle""><a>2020-01-02</a></div><div class=""postTitle""><a href=""https://www.pelvodex.com/bob/p/1001.html"">Post title</a></div>
 <div class=""postCon""><div class=""c_b_p_desc"">Summary阅读全文</div></div>
 <div class=""postDesc"">posted @ 2020-01-02 10:20 Bob <span class=""post-view-count"">阅读(10)</span> <span class=""post-comment-count"">评论(2)</span> <span class=""post-digg-count"">推荐(1)</span></div></div>").Single();
            Assert.Equal(("bob", 1001, "Post title", "Summary", D, 10), (all.UserId, all.BlogId, all.Title, all.Description, all.PostDate, all.ReadCount));
        }

        [Fact]
        public void Monments_List_ReplyMe_Detail()
        {
            // The id comes from the feed_content_ suffix and the reply count from the number
            // before the suffix text. The user id comes from the protocol-relative profile link.
            var m = HtmlParseUtil.MonmentList(@"<div class=""ing-item""><div class=""feed_avatar""><a href=""//home.pelvodex.com/u/bob/""><img src=""https://img/bob.png""/></a></div>
 <div class=""feed_body"" id=""feed_content_555""><a class=""ing-author"" href=""//home.pelvodex.com/u/bob/"">Bob</a>：<span class=""ing_body"">Hello</span>
 <a class=""ing_time gray"" href=""#"">2020-01-02 10:20</a> <a class=""ing_reply gray"">3回应</a></div></div>").Single();
            Assert.Equal((555, "Hello", D, 3, "bob", "Bob", "https://img/bob.png"), (m.MonmentId, m.Content, m.DateAdded, m.CommentCount, m.UserId, m.UserDisplayName, m.UserAvatarUrl));

            // The monment id and its owner come from the status link's path. The phrase before it
            // marks this as a reply to a comment rather than to the monment.
            var r = HtmlParseUtil.MonmentReplyMyList(@"<div><ul><li><div class=""feed_avatar""><a href=""#""><img src=""https://img/alice.png""/></a></div><div class=""feed_body"">
 <a class=""big_font blue"" href=""//home.pelvodex.com/u/alice/"">Alice</a> 回复了你的评论：<a class=""comment-body-gray"" href=""/u/bob/status/555/"">original text</a>
 <span class=""ing_body"">reply text</span><a class=""ing_time gray"">2020-01-02 10:20</a></div></li></ul></div>").Single();
            Assert.Equal((555, "bob", "alice", true, false, "original text", "reply text"), (r.MonmentId, r.MonmentUserId, r.UserId, r.IsReplyComment, r.IsReplyMonment, r.ReferenceContent, r.ReplyContent));

            // The user's numeric id is read from the script variable, and the content keeps its
            // inner tags. For the comment, the id is the li suffix, the @ link gives the mentioned
            // name without its @, and the text after the colon is the content.
            var d = HtmlParseUtil.MonmentModelDetailParse(@"<div class=""ing_detail_title""><a class=""ing_item_author"" href=""//home.pelvodex.com/u/bob/"">Bob</a>：<br/>2020-01-02 10:20</div>
<img class=""ing_item_face"" src=""https://img/bob.png""/><div id=""ing_detail_body"">Hello <b>world</b></div>
<script>var replyToSpaceUserId = 123; var x = 1;</script>
<div class=""comment_list_block""><ul><li id=""comment_999""><a id=""comment_author_999"" href=""//home.pelvodex.com/u/alice/"">Alice</a><img class=""ing_comment_face"" src=""https://img/a.png""/><bdo><a href=""#"">@Bob</a>：reply text</bdo><span class=""text_green"">2020-01-03 11:00</span></li></ul></div>");
            Assert.Equal(("bob", D, 123, "Hello <b>world</b>"), (d.UserId, d.DateAdded, d.UserIdInt, d.Content));
            var c = d.Comments.Single();
            Assert.Equal((999, "alice", "Bob", "reply text"), (c.CommentId, c.UserId, c.AtUserDisplayName, c.Content));
        }

        [Fact]
        public void Questions_List_Detail()
        {
            // The id comes from the item suffix, the answer count from diggnum and the reward from
            // the gold span. The avatar's protocol-relative URL gains https:. DateAdded is parsed
            // from the span's title after its prefix, while DateAddedStr keeps the relative text
            // shown.
            var q = HtmlParseUtil.QuestionList(@"<div class=""one_entity""><div class=""news_item"" id=""news_item_125513""><div class=""diggnum answered"">2</div>
 <h2 class=""news_entry""><a href=""/q/125513/"">Question title</a> <span class=""gold"">20</span></h2>
 <div class=""question-tag-div""><a class=""detail_tag"">C#</a></div>
 <div class=""news_footer_user""><a href=""/u/bob/""><img src=""//img/bob.png""/></a><a class=""news_contributor"" href=""/u/bob/"">Bob</a>
   浏览(100)
   <span class=""date"" title=""解决于 2020-01-02 10:20"">3天前</span></div></div></div>").Single();
            Assert.Equal((125513, "Question title", 20, "bob", "https://img/bob.png", 100, 2, D, "3天前"), (q.QuestionId, q.Title, q.RewardScore, q.UserId, q.UserAvatarUrl, q.ViewCount, q.AnswerCount, q.DateAdded, q.DateAddedStr));
            Assert.Equal(new[] { "C#" }, q.QuestionTags);

            // Content joins the question body and the supply text with no separator. Answer ids
            // are the span_ suffixes. The author's coins are parsed from the label text, the
            // bounty from the red span and the digg count from the count span. The comment id and
            // its digg count come from the c_ and digg_ ids.
            var d = HtmlParseUtil.QuestionDetailParse(@"<div class=""qitem_question qclear""><img class=""q_avatar"" src=""//img/bob.png"" alt=""Bob的主页""/><a class=""bluelink"" href=""/u/bob/"">Bob</a>
 <div id=""qes_content"">question html</div><div class=""question-supply q_content"">supply</div><span id=""question_user_allscore"">100</span></div>
<div id=""panelBestAnswer""><div class=""qitem_best_answer_inner qclear"" id=""span_111""><span class=""q_diggbury_count"">3</span><div class=""q_content"">best answer</div><span class=""red"">20</span>
 <div class=""answer_author""><a class=""bluelink"" href=""/u/alice/"">Alice</a> 园豆：50 | 2020-01-02 10:20</div>
 <div class=""q_answercommlist"" id=""c_222""><div class=""q_comment_body q_content"">comment text</div><a id=""digg_222""><span>1</span></a><a id=""bury_222""><span>0</span></a><div class=""answer_author""><a id=""q_a_comment_author_222"" href=""/u/dave/"">Dave</a> 2020-01-03 09:00</div></div></div></div>
<div class=""q_answeritem qclear"" id=""span_112""><span class=""q_diggbury_count"">1</span><div class=""q_content""><p>answer two</p></div>
 <div class=""answer_author""><a class=""bluelink"" href=""/u/carol/"">Carol</a> <span>园豆：</span>30<a class=""graylink"" href=""#"">回复</a> <span>|</span>2020-01-04 08:00</div></div>");
            Assert.Equal(("bob", "Bob", "https://img/bob.png", "question htmlsupply", 100), (d.UserId, d.UserDisplayName, d.UserAvatarUrl, d.Content, d.AuthorYuanDouCount));
            var best = d.AnswerList[0];
            Assert.Equal((111, true, "alice", 50, 20, 3, D), (best.AnswerId, best.IsBest, best.UserId, best.YuanDouCount, best.BestAnswerYuanDouCount, best.DiggCount, best.PostDate));
            Assert.Equal((222, "dave", 1), (best.CommentList.Single().CommentId, best.CommentList.Single().UserId, best.CommentList.Single().DiggCount));
            var two = d.AnswerList[1];
            // Here the coin count follows a separate label span and the date follows a "|" span.
            // The compared content is the answer's text without its p tags.
            Assert.Equal((112, "answer two", "carol", 30, new DateTime(2020, 1, 4, 8, 0, 0)), (two.AnswerId, two.ContentHtml, two.UserId, two.YuanDouCount, two.PostDate));
        }

        [Fact]
        public void Users_Profile_LoginId_Fans_Top()
        {
            // The join date is read from the title attribute of the age item. The city is keyed by
            // its label without the colon, and the GUID comes from the script variable.
            var u = HtmlParseUtil.UserInfoParse(@"<div id=""user_profile_block""><img class=""img_avatar"" src=""//img/bob.png""/><h1 class=""display_name"">Bob</h1>
 <ul class=""user_profile""><li>ignored first</li><li><span class=""text_gray"">园龄：</span><span title=""入园时间：2012-01-05"">8年</span></li><li><span class=""text_gray"">城市：</span>Beijing</li></ul>
 <a id=""following_count"">3</a> <a id=""follower_count"">4</a></div><script>var currentUserId = '1c3b5a7e-0000-4000-8000-0123456789ab';</script>");
            Assert.Equal(("Bob", "https://img/bob.png", new DateTime(2012, 1, 5), "Beijing", 3, 4, "1c3b5a7e-0000-4000-8000-0123456789ab"),
                (u.UserDisplayName, u.UserAvatarUrl, u.AddPelvodexDate, u.ProfileItems["城市"], u.CountFollow, u.CountFans, u.UserGuid));
            // A signed-out page gives a model with a null display name instead of throwing.
            Assert.Null(HtmlParseUtil.UserInfoParse("<p>signed out</p>").UserDisplayName);

            // The id is read from the blog nav link or from a home profile link. A page with
            // neither gives an empty string.
            Assert.Equal("bob", HtmlParseUtil.UserIdParse(@"<a id=""user_nav_blog_link"" href=""https://www.pelvodex.com/bob/"">我的博客</a>"));
            Assert.Equal("bob", HtmlParseUtil.UserIdParse(@"<a href=""https://home.pelvodex.com/u/bob/"">home</a>"));
            Assert.Equal("", HtmlParseUtil.UserIdParse(@"<a href=""/signin"">登录</a>"));

            // The GUID is the li id, the user id is the /u/ path segment, and the
            // protocol-relative avatar gains https:.
            var f = HtmlParseUtil.FansFocusUserListParse(@"<div class=""avatar_list""><ul><li id=""1c3b5a7e-0000-4000-8000-0123456789ab"">
<a href=""/u/alice/""><div class=""avatar_pic""><img src=""//img/alice.png""/></div><div class=""avatar_name"">Alice</div></a>
</li></ul></div>").Single();
            Assert.Equal(("alice", "1c3b5a7e-0000-4000-8000-0123456789ab", "https://img/alice.png", "Alice"), (f.UserId, f.UserGuid, f.UserAvatarUrl, f.UserDisplayName));

            // The ranking is the number before the dot, and BlogScore is the second number inside
            // the brackets.
            var t = HtmlParseUtil.ListTopUserParse(@"<table><tbody><tr><td><small>1.&nbsp;</small><a href=""https://www.pelvodex.com/bob/"">Bob</a><small>(120,4567)</small></td></tr></tbody></table>").Single();
            Assert.Equal((1, "bob", "Bob", 4567), (t.Ranking, t.UserId, t.UserDisplayName, t.BlogScore));
        }

        [Fact]
        public void UserMonments_TypeFromPhrase_AppNamesAlias()
        {
            // The type is chosen by the phrase after the author link: a bare colon is a plain
            // monment, and the two phrases give a blog post and a news comment.
            var list = HtmlParseUtil.UserMonmentParse(@"<ul>
<li><div class=""feed_title""><a class=""feed_author"" href=""/u/bob/"">Bob</a>：hello all</div><a class=""feed_date"" href=""//ing.pelvodex.com/u/bob/status/555/"">2020-01-02 10:20</a><a class=""ing_reply gray"" id=""a_555"">回应</a></li>
<li><div class=""feed_title""><a class=""feed_author"" href=""/u/bob/"">Bob</a> 发表博客：<a class=""feed_link"" href=""//www.pelvodex.com/bob/p/1001.html"">Post title</a> <span class=""feed_date"">2020-01-02 10:20</span></div><div class=""feed_desc"">desc</div></li>
<li><div class=""feed_title""><a class=""feed_author"" href=""/u/bob/"">Bob</a> 评论新闻：<a class=""feed_link"" href=""//news.pelvodex.com/n/678/"">News</a> <span class=""feed_date"">2020-01-02 10:20</span></div></li>
</ul>");
            Assert.Equal(new[] { UserMonmentType.Monment, UserMonmentType.Blog, UserMonmentType.NewsComment }, list.Select(m => m.MonmentType));
            // Both Blog and AddBlog pass for the same item, so the two enum names share one value.
            Assert.Equal(UserMonmentType.AddBlog, list[1].MonmentType);
            // Each content id is the number in its link path: status, p and n.
            Assert.Equal(new[] { 555, 1001, 678 }, list.Select(m => m.ContentId));
            Assert.Equal(("hello all", "https://www.pelvodex.com/bob/p/1001.html", "desc", "bob"), (list[0].UrlText, list[1].ContentUrl, list[1].Descript, list[1].OriginAuthorUserId));
        }

        [Fact]
        public void Comments_Blog_ReplyAndVotes_News()
        {
            // The id comes from the floor link's anchor, and the parent id from the reply link's
            // target. The quote comes from the blockquote, and CommentText keeps only the text
            // after it. Votes are the bracketed numbers, and the avatar is read from the hidden
            // span.
            var b = HtmlParseUtil.BlogCommentListParse(@"<div class=""feedbackItem""><div class=""feedbackListSubtitle""><a href=""#4567"" class=""layer"">#1楼</a> <span class=""comment_date"">2020-01-02 10:20</span> <a id=""a_comment_author_4567"" href=""https://www.pelvodex.com/alice/"">Alice</a></div>
 <div class=""feedbackCon""><div id=""comment_body_4567""><a href=""#4560"" title=""查看所回复的评论"" onclick=""commentManager.renderComments(0,50,4560);"">@</a>Bob<br/><blockquote>nice</blockquote>nice post</div>
 <div class=""comment_vote""><a class=""comment_digg"">支持(1)</a> <a class=""comment_burry"">反对(0)</a></div><span id=""comment_4567_avatar"" style=""display:none"">https://img/alice.png</span></div></div>").Single();
            Assert.Equal((4567, D, "alice", "Bob", 4560, "nice post", 1, 0, "https://img/alice.png", "nice"),
                (b.CommentId, b.CommentDateTime, b.UserId, b.ReplyUserDisplayName, b.ParentCommentId, b.CommentText, b.DiggCount, b.BuryCount, b.UserAvatarUrl, b.QuoteText));

            // The numeric user id comes from the profile path and the date from after the label.
            // The leading mention and the fieldset quote are removed from CommentText, while a
            // mention inside the text stays. Votes come from the agree_ and anti_ spans.
            var n = HtmlParseUtil.NewsCommentListParse(@"<div class=""user_comment"" id=""span_789""><div class=""comment_option""><a class=""comment-author"" href=""//home.pelvodex.com/u/12345/"">Alice</a> <span class=""time"">发表于 2020-01-02 10:20</span></div><a title=""查看所回复的评论"">@</a>Bob<br/>
 <div class=""comment_main"">@Bob<br/><fieldset class=""comment_quote"">Indeed</fieldset>Indeed, thanks @Bob</div><div class=""comment_vote""><span id=""agree_789"">2</span><span id=""anti_789"">0</span></div></div>").Single();
            Assert.Equal((789, D, 12345, "Alice", "Bob", "Indeed", "Indeed, thanks @Bob", 2, 0), (n.CommentId, n.CommentDateTime, n.UserIdInt, n.UserDisplayName, n.ReplyUserDisplayName, n.QuoteText, n.CommentText, n.DiggCount, n.BuryCount));
        }
    }
}
