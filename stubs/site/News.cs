// Stands in for the pelvodex.com web site, host news.: news lists (newest, hot, recommended), an
// article, its vote, and news comments (list, add, edit, vote, delete).
using System.Text.RegularExpressions;

namespace PelvodexSite;

public static partial class Site
{
    static void News(WebApplication app, State st)
    {
        var g = app.MapGroup("/news.pelvodex.com");
        // recommended news: those with at least 3 diggs
        IResult List(IEnumerable<News> ns, int page) => Html(string.Concat(Page(ns, page, 20).Select(n =>
            $"<div class=\"news_block\"><span class=\"diggnum\" id=\"digg_num_{n.Id}\">{n.Diggs}</span><h2 class=\"news_entry\">{E(n.Title)}</h2><div class=\"entry_summary\"><img src=\"{n.Topic}\"/>{E(n.Summary)}</div>" +
            $"<span class=\"comment\">评论({st.NewsComments.Count(x => x.On == n.Id)})</span><span class=\"view\">{n.Views}人浏览</span><span class=\"gray\">{D(n.Date)}</span></div>")));
        g.MapGet("/n/page/{page:int}", (int page) => List(st.News.OrderByDescending(n => n.Date), page));
        g.MapGet("/n/digg", (HttpContext c) => List(st.News.OrderByDescending(n => n.Diggs).ThenByDescending(n => n.Date), QI(c, "page")));
        g.MapGet("/n/recommend", (HttpContext c) => List(st.News.Where(n => n.Diggs >= 3).OrderByDescending(n => n.Date), QI(c, "page")));
        g.MapGet("/n/{id:int}", (int id) =>
        {
            var n = st.News.FirstOrDefault(x => x.Id == id);
            if (n == null) return Results.NotFound();
            n.Views++;
            return Html($"<div id=\"news_body\"><img class=\"topic_img\" src=\"{n.Topic}\"/>{n.Body}</div>");
        });
        g.MapPost("/News/VoteNews", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var n = st.News.FirstOrDefault(x => x.Id == b.I("contentId"));
            if (n == null) return Json(new { IsSucceed = false, Message = "新闻不存在" });
            if (!n.Diggers.Add(me.Alias)) return Json(new { IsSucceed = false, Message = "你已经推荐过了", DiggCount = n.Diggs, BuryCount = 0 });
            n.Diggs++;
            return Json(new { IsSucceed = true, Message = "推荐成功，感谢您的推荐", DiggCount = n.Diggs, BuryCount = 0 });
        });

        g.MapGet("/CommentAjax/GetComments", (HttpContext c) =>
        {
            var id = QI(c, "contentId", 0);
            if (st.News.All(n => n.Id != id)) return Results.NotFound();
            return Html(string.Concat(st.NewsComments.Where(x => x.On == id).OrderBy(x => x.Date).Select(x =>
            {
                var u = st.User(x.Author);
                var parent = st.NewsComments.FirstOrDefault(y => y.Id == x.Parent);
                var reply = parent == null ? "" : $"<a title=\"查看所回复的评论\">@</a>{E(st.User(parent.Author).Name)}<br/>";
                return $"<div class=\"user_comment\" id=\"span_{x.Id}\"><a class=\"comment-author\" href=\"//home.pelvodex.com/u/{u.Id}/\">{E(u.Name)}</a><span class=\"time\">发表于 {D(x.Date)}</span>{reply}" +
                    $"<div class=\"comment_main\">{Regex.Replace(E(x.Body), @"\[quote\]\n?(.*?)\n?\[/quote\]\n?", "<fieldset class=\"comment_quote\">$1</fieldset>", RegexOptions.Singleline)}</div><span id=\"agree_{x.Id}\">{x.Digg}</span><span id=\"anti_{x.Id}\">{x.Bury}</span></div>";
            })));
        });
        g.MapPost("/Comment/InsertComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            if (st.News.All(n => n.Id != b.I("ContentID"))) return Json(new { isSuccess = false, message = "新闻不存在" });
            if (b.S("Content").Trim() == "") return Json(new { isSuccess = false, message = "评论内容不能为空" });
            st.NewsComments.Add(new Comment { Id = State.Next(st.NewsComments.Select(x => x.Id)), On = b.I("ContentID"), Parent = b.I("ParentCommentId"), Author = me.Alias, Body = b.S("Content"), Date = DateTime.Now });
            return Json(new { isSuccess = true, message = $"{me.Name} 刚刚发表了评论" });
        });
        g.MapPost("/Comment/UpdateComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.NewsComments.FirstOrDefault(y => y.Id == b.I("CommentID"));
            if (x == null || x.Author != me.Alias || b.S("CommentContent").Trim() == "") return Json(new { isSuccess = false, message = "修改失败" });
            x.Body = b.S("CommentContent");
            return Json(new { isSuccess = true, message = "修改成功" });
        });
        g.MapPost("/Comment/VoteNewsComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.NewsComments.FirstOrDefault(y => y.Id == b.I("commentId"));
            if (x == null) return Json(new { IsSucceed = false, Message = "评论不存在" });
            if (x.Author == me.Alias) return Json(new { IsSucceed = false, Message = "不能给自己的评论投票", AgreeCount = x.Digg, AntiCount = x.Bury });
            if (!x.Voters.Add(me.Alias)) return Json(new { IsSucceed = false, Message = "您已经投过票了", AgreeCount = x.Digg, AntiCount = x.Bury });
            if (b.S("action") == "anti") x.Bury++; else x.Digg++;
            return Json(new { IsSucceed = true, Message = "投票成功", AgreeCount = x.Digg, AntiCount = x.Bury });
        });
        g.MapDelete("/Comment/DelComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.NewsComments.FirstOrDefault(y => y.Id == b.I("commentId"));
            if (x == null || x.Author != me.Alias) return Json(new { isSuccess = false });
            st.NewsComments.Remove(x);
            return Json(new { isSuccess = true, commentId = x.Id });
        });
    }
}
