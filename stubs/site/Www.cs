// Stands in for the pelvodex.com web site, host www.: the blog lists and rankings, a post with its
// counts and digg, blog comments (list, add, edit, vote, delete), a user's blog categories, posts
// and post count, and the top bloggers page.
namespace PelvodexSite;

public static partial class Site
{
    static void Www(WebApplication app, State st)
    {
        var g = app.MapGroup("/www.pelvodex.com");
        int Comments(Post p) => st.BlogComments.Count(x => x.On == p.Id);
        string Counts(Post p) => $"<span class=\"post-view-count\">阅读({p.Views})</span> <span class=\"post-comment-count\">评论({Comments(p)})</span> <span class=\"post-digg-count\">推荐({p.Diggs})</span>";
        string Link(Post p) => $"https://www.pelvodex.com/{p.Author}/p/{p.Id}.html";
        // A comment body as the site renders it: the leading "@name" line of a reply is the reply link, runs of "> " lines are a quote, lines break with <br/>.
        string CommentBody(string body, string replyTo)
        {
            if (replyTo != null && body.StartsWith("@" + replyTo + "\n")) body = body.Substring(replyTo.Length + 2);
            var html = "";
            foreach (var line in body.Split('\n'))
            {
                bool quote = line.StartsWith(">");
                var text = E(quote ? line.TrimStart('>').Trim() : line);
                if (quote && html.EndsWith("</blockquote>"))
                    html = html.Substring(0, html.Length - "</blockquote>".Length) + (text == "" ? "" : "<br/>" + text) + "</blockquote>";
                else
                    html += (html == "" || html.EndsWith("</blockquote>") ? "" : "<br/>") + (quote ? "<blockquote>" + text + "</blockquote>" : text);
            }
            return html;
        }

        g.MapPost("/legacy/AggSite/AggSitePostList", async (HttpContext c) =>
        {
            var b = await Body(c);
            IEnumerable<Post> ps = st.Posts.OrderByDescending(p => p.Date);
            ps = b.S("CategoryType") switch
            {
                "SiteHome" => ps,
                "TopViews" => ps.OrderByDescending(p => p.Views),
                "TopDiggs" => ps.OrderByDescending(p => p.Diggs),
                _ => ps.Where(p => p.Cat == b.I("CategoryId"))
            };
            return Html(string.Concat(Page(ps, b.I("PageIndex"), 20).Select(p =>
            {
                var u = st.User(p.Author);
                return $"<div class=\"post_item\"><span class=\"diggnum\" id=\"digg_count_{p.Id}\">{p.Diggs}</span><a class=\"titlelnk\">{E(p.Title)}</a>" +
                    $"<p class=\"post_item_summary\"><img src=\"https:{u.Avatar}\"/> {E(p.Summary)}</p><div class=\"post_item_foot\"><a class=\"lightblue\" href=\"https://www.pelvodex.com/{u.Alias}/\">{E(u.Name)}</a> 发布于 {D(p.Date)} " +
                    $"<span class=\"article_comment\">评论({Comments(p)})</span><span class=\"article_view\">阅读({p.Views})</span></div></div>";
            })));
        });

        g.MapGet("/{user}/p/{id:int}.html", (HttpContext c, string user, int id) =>
        {
            var p = st.Post(user, id);
            if (p == null)
            {
                return Results.NotFound();
            }
            p.Views++;
            var u = st.User(p.Author);
            return Html($"<html><head><title>{E(p.Title)} - {E(u.Name)}</title></head><body><a id=\"cb_post_title_url\">{E(p.Title)}</a><div id=\"pelvodex_post_body\">{p.Body}</div>" +
                $"<span id=\"post-date\">{D(p.Date)}</span><input id=\"antiforgery_token\" value=\"{Tok(c)}\"/>" +
                $"<script>var cb_blogId = {u.BlogId}, cb_blogApp = '{u.Alias}', cb_blogUserGuid = '{u.Guid}', cb_entryId = {p.Id}, cb_entryCreatedDate = '{D(p.Date)}';</script></body></html>");
        });
        g.MapGet("/{user}/ajax/BlogPostInfo.aspx", (HttpContext c, string user) =>
        {
            var p = st.Post(user, QI(c, "postId", 0));
            return p == null ? Results.NotFound() : Html($"<img class=\"author_avatar\" src=\"https:{st.User(p.Author).Avatar}\"/><span id=\"digg_count\">{p.Diggs}</span>");
        });
        g.MapGet("/{user}/ajax/GetViewCount.aspx", (HttpContext c, string user) =>
            st.Post(user, QI(c, "postId", 0)) is { } p ? Text(p.Views.ToString()) : Results.NotFound());
        g.MapGet("/{user}/ajax/GetCommentCount.aspx", (HttpContext c, string user) =>
            st.Post(user, QI(c, "postId", 0)) is { } p ? Text(Comments(p).ToString()) : Results.NotFound());
        g.MapPost("/{user}/ajax/vote/blogpost", async (HttpContext c, string user) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            if (!TokOk(c)) return Results.BadRequest();
            var b = await Body(c);
            var p = st.Posts.FirstOrDefault(x => x.Id == b.I("PostId"));
            if (p == null) return Json(new { IsSuccess = false, Message = "博文不存在" });
            if (p.Author == me.Alias) return Json(new { IsSuccess = false, Message = "不能推荐自己的内容" });
            if (p.Diggers.Remove(me.Alias))
            {
                p.Diggs--;
                return Json(new { IsSuccess = true, Message = "取消推荐成功" });
            }
            p.Diggers.Add(me.Alias);
            p.Diggs++;
            return Json(new { IsSuccess = true, Message = "推荐成功" });
        });

        #region a user's blog
        g.MapGet("/{user}/ajax/sidecolumn.aspx", (string user) => st.User(user) is { } u
            ? Html(string.Concat(u.Cats.Select(k => $"<a href=\"https://www.pelvodex.com/{u.Alias}/category/{k.Id}.html\">{E(k.Name)}({st.Posts.Count(p => p.Author == u.Alias && p.UserCat == k.Id)})</a>")))
            : Results.NotFound());
        g.MapGet("/{user}/default.html", (HttpContext c, string user) =>
        {
            var u = st.User(user);
            if (u == null) return Results.NotFound();
            var ps = Page(st.Posts.Where(p => p.Author == u.Alias).OrderByDescending(p => p.Date), QI(c, "page"), 10);
            return Html($"<a id=\"Header1_HeaderTitle\">{E(u.Name)}</a>" + string.Concat(ps.Select(p =>
                $"<div class=\"day\"><div class=\"postTitle\"><a href=\"{Link(p)}\">{E(p.Title)}</a></div><div class=\"c_b_p_desc\">{E(p.Summary)}</div><div class=\"postDesc\">posted @ {D(p.Date)} {E(u.Name)} {Counts(p)}</div></div>")));
        });
        g.MapGet("/{user}/category/{id:int}.html", (string user, int id) =>
        {
            var u = st.User(user);
            if (u == null || u.Cats.All(k => k.Id != id)) return Results.NotFound();
            return Html(string.Concat(st.Posts.Where(p => p.Author == u.Alias && p.UserCat == id).OrderByDescending(p => p.Date).Select(p =>
                $"<div class=\"entrylistItem\"><a class=\"entrylistItemTitle\" href=\"{Link(p)}\">{E(p.Title)}</a><div class=\"c_b_p_desc\">{E(p.Summary)}</div><div class=\"entrylistItemPostDesc\"><a title=\"permalink\">{D(p.Date)}</a> {E(u.Name)} {Counts(p)}</div></div>")));
        });
        g.MapGet("/{user}", (string user) => st.User(user) is { } u
            ? Html($"<span id=\"stats_post_count\">{st.Posts.Count(p => p.Author == u.Alias)}</span>") : Results.NotFound());
        g.MapGet("/AllBloggers.aspx", () =>
        {
            var rows = st.Users.Select(u => (u, n: st.Posts.Count(p => p.Author == u.Alias), score: st.Posts.Where(p => p.Author == u.Alias).Sum(p => p.Views + 10 * p.Diggs)))
                .OrderByDescending(x => x.score).Select((x, i) => $"<tr><td><small>{i + 1}.&nbsp;</small><a href=\"https://www.pelvodex.com/{x.u.Alias}/\">{E(x.u.Name)}</a><small>({x.n},{x.score})</small></td></tr>");
            return Html("<table><tbody>" + string.Concat(rows) + "</tbody></table>");
        });
        #endregion

        #region blog comments
        g.MapGet("/{user}/ajax/GetComments.aspx", (HttpContext c, string user) =>
        {
            var p = st.Post(user, QI(c, "postId", 0));
            if (p == null) return Results.NotFound();
            var cs = st.BlogComments.Where(x => x.On == p.Id).OrderBy(x => x.Date).ToList();
            return Html(string.Concat(Page(cs, QI(c, "pageIndex"), 50).Select(x =>
            {
                var u = st.User(x.Author);
                var parent = st.BlogComments.FirstOrDefault(y => y.Id == x.Parent);
                var reply = parent == null ? "" : $"<a title=\"查看所回复的评论\" onclick=\"commentManager.renderComments(0,50,{parent.Id});\">@</a>{E(st.User(parent.Author).Name)}<br/>";
                return $"<div class=\"feedbackItem\"><a href=\"#{x.Id}\" class=\"layer\">#{cs.IndexOf(x) + 1}楼</a> <span class=\"comment_date\">{D(x.Date)}</span> <a id=\"a_comment_author_{x.Id}\" href=\"https://www.pelvodex.com/{u.Alias}/\">{E(u.Name)}</a>" +
                    $"<div id=\"comment_body_{x.Id}\">{reply}{CommentBody(x.Body, parent == null ? null : st.User(parent.Author).Name)}</div><a class=\"comment_digg\">支持({x.Digg})</a> <a class=\"comment_burry\">反对({x.Bury})</a><span id=\"comment_{x.Id}_avatar\">https:{u.Avatar}</span></div>";
            })));
        });
        g.MapPost("/{user}/ajax/PostComment/Add.aspx", async (HttpContext c, string user) =>
        {
            var started = DateTime.Now;
            var me = Me(c);
            if (me == null) return Unauth();
            if (!TokOk(c)) return Results.BadRequest();
            var b = await Body(c);
            var p = st.Posts.FirstOrDefault(x => x.Id == b.I("PostId"));
            if (p == null) return Json(new { IsSuccess = false, Message = "博文不存在", Duration = "0" });
            if (b.S("Body").Trim() == "") return Json(new { IsSuccess = false, Message = "评论内容不能为空", Duration = "0" });
            st.BlogComments.Add(new Comment { Id = State.Next(st.BlogComments.Select(x => x.Id)), On = p.Id, Parent = b.I("ParentCommentId"), Author = me.Alias, Body = b.S("Body"), Date = DateTime.Now });
            return Json(new { IsSuccess = true, Message = "评论成功", Duration = ((int)(DateTime.Now - started).TotalMilliseconds).ToString() });
        });
        g.MapPost("/{user}/ajax/PostComment/Update.aspx", async (HttpContext c, string user) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.BlogComments.FirstOrDefault(y => y.Id == b.I("CommentId"));
            if (x == null || x.Author != me.Alias) return Json(new { IsSuccess = false, Message = "只能修改自己的评论" });
            if (b.S("Body").Trim() == "") return Json(new { IsSuccess = false, Message = "评论内容不能为空" });
            x.Body = b.S("Body");
            return Json(new { IsSuccess = true, Message = "修改成功" });
        });
        g.MapPost("/{user}/ajax/comment/DeleteComment.aspx", async (HttpContext c, string user) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            if (!TokOk(c)) return Results.BadRequest();
            var b = await Body(c);
            var x = st.BlogComments.FirstOrDefault(y => y.Id == b.I("CommentId"));
            if (x == null || (x.Author != me.Alias && st.Posts.First(p => p.Id == x.On).Author != me.Alias)) return Text("false");
            st.BlogComments.Remove(x);
            return Text("true");
        });
        g.MapPost("/{user}/ajax/vote/comment", async (HttpContext c, string user) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            if (!TokOk(c)) return Results.BadRequest();
            var b = await Body(c);
            var x = st.BlogComments.FirstOrDefault(y => y.Id == b.I("CommentId"));
            if (x == null) return Json(new { IsSuccess = false, Message = "评论不存在" });
            if (x.Author == me.Alias) return Json(new { IsSuccess = false, Message = "不能给自己的评论投票" });
            if (!x.Voters.Add(me.Alias)) return Json(new { IsSuccess = false, Message = "您已经投过票了" });
            if (b.S("VoteType") == "Bury") x.Bury++; else x.Digg++;
            return Json(new { IsSuccess = true, Message = b.S("VoteType") == "Bury" ? "反对成功" : "支持成功" });
        });
        #endregion
    }
}
