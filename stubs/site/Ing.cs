// Stands in for the pelvodex.com web site, host ing.: moments (lists by type, replies to me,
// a user's moments, detail), publish and delete, and comments on moments (add, delete).
namespace PelvodexSite;

public static partial class Site
{
    static void Ing(WebApplication app, State st)
    {
        var g = app.MapGroup("/ing.pelvodex.com");
        string Item(Ing i)
        {
            var u = st.User(i.Author);
            var n = st.IngComments.Count(x => x.On == i.Id);
            return $"<div class=\"ing-item\"><div class=\"feed_avatar\"><a><img src=\"https:{u.Avatar}\"/></a></div><div class=\"feed_body\" id=\"feed_content_{i.Id}\">" +
                $"<a class=\"ing-author\" href=\"//home.pelvodex.com/u/{u.Alias}/\">{E(u.Name)}</a>：<span class=\"ing_body\">{E(i.Content)}</span><a class=\"ing_time gray\">{D(i.Date)}</a><a class=\"ing_reply gray\">{(n > 0 ? n.ToString() : "")}回应</a></div></div>";
        }
        string ReplyItem(User from, string flag, Ing i, string text, DateTime date) =>
            $"<li><div class=\"feed_avatar\"><a><img src=\"https:{from.Avatar}\"/></a></div><a class=\"big_font blue\" href=\"//home.pelvodex.com/u/{from.Alias}/\">{E(from.Name)}</a>{flag}" +
            $"<a class=\"comment-body-gray\" href=\"/u/{i.Author}/status/{i.Id}/\">{E(i.Content)}</a><span class=\"ing_body\">{E(text)}</span><a class=\"ing_time gray\">{D(date)}</a></li>";

        g.MapGet("/ajax/ing/GetIngList", (HttpContext c) =>
        {
            var me = Me(c);
            var type = QS(c, "IngListType");
            int page = QI(c, "PageIndex"), size = QI(c, "PageSize", 30);
            if (me == null && type is "following" or "my" or "comment" or "mention") return Unauth();
            if (type is "comment" or "mention")
            {
                // replies to my moments and comments, or moments that mention me
                var items = type == "comment"
                    ? st.IngComments.Where(x => x.Author != me.Alias).Select(x => (x, i: st.Ings.First(i => i.Id == x.On)))
                        .Where(t => t.x.ReplyTo == me.Id || (t.x.ReplyTo == 0 && t.i.Author == me.Alias))
                        .Select(t => (t.x.Date, html: ReplyItem(st.User(t.x.Author), t.x.ReplyTo == me.Id ? "回复了你的评论：" : "回应了你的闪存：", t.i, t.x.Body, t.x.Date)))
                    : st.Ings.Where(i => i.Author != me.Alias && i.Content.Contains("@" + me.Name)).Select(i => (i.Date, html: ReplyItem(st.User(i.Author), "提到了你：", i, i.Content, i.Date)));
                return Html("<div><ul>" + string.Concat(Page(items.OrderByDescending(t => t.Date), page, size).Select(t => t.html)) + "</ul></div>");
            }
            IEnumerable<Ing> ings = st.Ings.OrderByDescending(i => i.Date);
            ings = type switch
            {
                "recentcomment" => st.Ings.Where(i => st.IngComments.Any(x => x.On == i.Id)).OrderByDescending(i => st.IngComments.Where(x => x.On == i.Id).Max(x => x.Date)),
                "following" => ings.Where(i => me.Follows.Contains(i.Author)),
                "my" => ings.Where(i => i.Author == me.Alias),
                _ => ings
            };
            return Html(string.Concat(Page(ings, page, size).Select(Item)));
        });
        g.MapGet("/u/{user}/{page:int}", (string user, int page) => st.User(user) is { } u
            ? Html(string.Concat(Page(st.Ings.Where(i => i.Author == u.Alias).OrderByDescending(i => i.Date), page, 30).Select(Item))) : Results.NotFound());
        g.MapGet("/u/{user}/status/{id:int}/", (string user, int id) =>
        {
            var i = st.Ings.FirstOrDefault(x => x.Id == id && string.Equals(x.Author, user, StringComparison.OrdinalIgnoreCase));
            if (i == null) return Results.NotFound();
            var u = st.User(i.Author);
            var comments = st.IngComments.Where(x => x.On == i.Id).OrderBy(x => x.Date).Select(x =>
            {
                var a = st.User(x.Author);
                var to = st.Users.FirstOrDefault(y => y.Id == x.ReplyTo);
                var at = to == null ? "" : $"<a href=\"//home.pelvodex.com/u/{to.Alias}/\">@{E(to.Name)}</a>：";
                return $"<li id=\"comment_{x.Id}\"><a id=\"comment_author_{x.Id}\" href=\"//home.pelvodex.com/u/{a.Alias}/\">{E(a.Name)}</a><img class=\"ing_comment_face\" src=\"https:{a.Avatar}\"/>" +
                    $"<bdo>{at}{E(x.Body)}</bdo><span class=\"text_green\">{D(x.Date)}</span></li>";
            });
            return Html($"<div class=\"ing_detail_title\"><a class=\"ing_item_author\" href=\"//home.pelvodex.com/u/{u.Alias}/\">{E(u.Name)}</a>：<br/>{D(i.Date)}</div>" +
                $"<img class=\"ing_item_face\" src=\"https:{u.Avatar}\"/><div id=\"ing_detail_body\">{E(i.Content)}</div><script>var replyToSpaceUserId = {u.Id};</script>" +
                $"<div class=\"comment_list_block\"><ul>{string.Concat(comments)}</ul></div>");
        });

        g.MapPost("/ajax/ing/Publish", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var text = (await Body(c)).S("content").Trim();
            if (text == "") return Json(new { isSuccess = false, responseText = "内容不能为空" });
            st.Ings.Add(new Ing { Id = State.Next(st.Ings.Select(x => x.Id)), Author = me.Alias, Content = text, Date = DateTime.Now });
            return Json(new { isSuccess = true, responseText = "发布成功" });
        });
        g.MapPost("/ajax/ing/del", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var i = st.Ings.FirstOrDefault(x => x.Id == b.I("ingId"));
            if (i == null || i.Author != me.Alias) return Json(new { isSuccess = false, responseText = "删除失败" });
            st.Ings.Remove(i);
            st.IngComments.RemoveAll(x => x.On == i.Id);
            return Json(new { isSuccess = true, responseText = "删除成功" });
        });
        g.MapPost("/ajax/ing/PostComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var i = st.Ings.FirstOrDefault(x => x.Id == b.I("IngId"));
            var text = b.S("Content").Trim();
            // a reply starts with "@Name："; ReplyToUserId naming the moment's author is a comment on the moment itself
            var to = st.Users.FirstOrDefault(u => text.StartsWith("@" + u.Name + "：")) ?? st.Users.FirstOrDefault(u => u.Id == b.I("ReplyToUserId") && u.Alias != i?.Author);
            if (to != null && text.StartsWith("@" + to.Name + "：")) text = text[(to.Name.Length + 2)..].Trim();
            if (i == null || text == "") return Json(new { isSuccess = false, responseText = i == null ? "闪存不存在" : "内容不能为空" });
            st.IngComments.Add(new Comment { Id = State.Next(st.IngComments.Select(x => x.Id)), On = i.Id, Parent = b.I("ParentCommentId"), ReplyTo = to == null ? 0 : to.Id, Author = me.Alias, Body = text, Date = DateTime.Now });
            return Json(new { isSuccess = true, responseText = "回应成功" });
        });
        g.MapPost("/ajax/ing/DeleteComment", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.IngComments.FirstOrDefault(y => y.Id == b.I("commentId"));
            if (x == null || (x.Author != me.Alias && st.Ings.First(i => i.Id == x.On).Author != me.Alias)) return Json(new { isSuccess = false });
            st.IngComments.Remove(x);
            return Json(new { isSuccess = true });
        });
    }
}
