// Stands in for the pelvodex.com web site, host home.: a user's profile, the signed-in user's
// account page, following and followers, follow and unfollow, and a user's feed.
namespace PelvodexSite;

public static partial class Site
{
    static void Home(WebApplication app, State st)
    {
        var g = app.MapGroup("/home.pelvodex.com");
        string Profile(User u) =>
            $"<div id=\"user_profile_block\"><img class=\"img_avatar\" src=\"{u.Avatar}\"/><h1 class=\"display_name\">{E(u.Name)}</h1><ul class=\"user_profile\">" +
            $"<li>{E(u.Name)}</li><li><span class=\"text_gray\">园龄：</span><span title=\"入园时间：{u.Joined:yyyy-MM-dd}\">{Math.Max(DateTime.Now.Year - u.Joined.Year, 0)}年</span></li>" +
            $"<li><span class=\"text_gray\">博客：</span><a href=\"https://www.pelvodex.com/{u.Alias}/\">https://www.pelvodex.com/{u.Alias}/</a></li><li><span class=\"text_gray\">城市：</span>{E(u.City)}</li></ul>" +
            $"<a id=\"following_count\">{u.Follows.Count}</a> <a id=\"follower_count\">{st.Users.Count(x => x.Follows.Contains(u.Alias))}</a></div><script>var currentUserId = '{u.Guid}';</script>";
        g.MapGet("/u/{user}/", (string user) => st.User(user) is { } u ? Html(Profile(u)) : Results.NotFound());
        g.MapGet("/set/account/", (HttpContext c) => Me(c) is { } me ? Html(Profile(me)) : SignInPage());

        IResult Relation(HttpContext c, IEnumerable<User> users) => Html("<div class=\"avatar_list\"><ul>" + string.Concat(Page(users, QI(c, "page"), 50).Select(u =>
            $"<li id=\"{u.Guid}\">\n<a href=\"/u/{u.Alias}/\"><div class=\"avatar_pic\"><img src=\"{u.Avatar}\"/></div><div class=\"avatar_name\">{E(u.Name)}</div></a></li>")) + "</ul></div>");
        g.MapGet("/u/{user}/relation/following", (HttpContext c, string user) => st.User(user) is { } u
            ? Relation(c, u.Follows.Select(st.User)) : Results.NotFound());
        g.MapGet("/u/{user}/relation/followers", (HttpContext c, string user) => st.User(user) is { } u
            ? Relation(c, st.Users.Where(x => x.Follows.Contains(u.Alias))) : Results.NotFound());
        g.MapPost("/ajax/follow/followUser", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var u = st.Users.FirstOrDefault(x => x.Guid == b.S("userId"));
            if (u == null || u == me) return Json(new { isSucceed = false, message = "关注失败" });
            if (!me.Follows.Contains(u.Alias)) me.Follows.Add(u.Alias);
            return Json(new { isSucceed = true, message = "关注成功" });
        });
        g.MapPost("/ajax/follow/RemoveFollow", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var u = st.Users.FirstOrDefault(x => x.Guid == b.S("userId"));
            return u != null && me.Follows.Remove(u.Alias) ? Json(new { isSucceed = true, message = "取消关注成功" }) : Json(new { isSucceed = false, message = "取消关注失败" });
        });

        g.MapPost("/ajax/feed/recent", async (HttpContext c) =>
        {
            var u = st.User(QS(c, "alias"));
            if (u == null) return Results.NotFound();
            var b = await Body(c);
            string Entry(string phrase, string link, string text, DateTime date, string desc) =>
                $"<li><div class=\"feed_title\"><a class=\"feed_author\" href=\"/u/{u.Alias}/\">{E(u.Name)}</a> {phrase}：<a class=\"feed_link\" href=\"{link}\">{E(text)}</a> <span class=\"feed_date\">{D(date)}</span></div>" +
                (desc == null ? "" : $"<div class=\"feed_desc\">{E(desc)}</div>") + "</li>";
            var feed = st.Posts.Where(p => p.Author == u.Alias).Select(p => (p.Date, Entry("发表博客", $"//www.pelvodex.com/{p.Author}/p/{p.Id}.html", p.Title, p.Date, p.Summary)))
                .Concat(st.BlogComments.Where(x => x.Author == u.Alias).Join(st.Posts, x => x.On, p => p.Id, (x, p) => (x.Date, Entry("评论博客", $"//www.pelvodex.com/{p.Author}/p/{p.Id}.html", p.Title, x.Date, x.Body))))
                .Concat(st.Questions.Where(q => q.Author == u.Alias).Select(q => (q.Date, Entry("提出问题", $"//q.pelvodex.com/q/{q.Id}/", q.Title, q.Date, null))))
                .Concat(st.Answers.Where(a => a.Author == u.Alias).Join(st.Questions, a => a.Q, q => q.Id, (a, q) => (a.Date, Entry("回答问题", $"//q.pelvodex.com/q/{q.Id}/", q.Title, a.Date, null))))
                .Concat(st.NewsComments.Where(x => x.Author == u.Alias).Join(st.News, x => x.On, n => n.Id, (x, n) => (x.Date, Entry("评论新闻", $"//news.pelvodex.com/n/{n.Id}/", n.Title, x.Date, x.Body))))
                .Concat(st.Ings.Where(i => i.Author == u.Alias).Select(i => (i.Date,
                    $"<li><div class=\"feed_title\"><a class=\"feed_author\" href=\"/u/{u.Alias}/\">{E(u.Name)}</a>：{E(i.Content)}</div><a class=\"feed_date\" href=\"//ing.pelvodex.com/u/{u.Alias}/status/{i.Id}/\">{D(i.Date)}</a>" +
                    $"<a class=\"ing_reply gray\" id=\"a_{i.Id}\">{st.IngComments.Count(x => x.On == i.Id)}回应</a></li>")));
            return Html("<ul>" + string.Concat(Page(feed.OrderByDescending(t => t.Date), b.I("pageIndex"), b.I("pageSize") > 0 ? b.I("pageSize") : 30).Select(t => t.Item2)) + "</ul>");
        });
    }
}
