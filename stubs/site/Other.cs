// Stands in for the pelvodex.com web site, hosts kb. (knowledge list, article, vote), wz.
// (collections: mine, top of the month, add, delete) and msg. (inbox, outbox, unread, a thread,
// reply, unread count).
namespace PelvodexSite;

public static partial class Site
{
    static void Other(WebApplication app, State st)
    {
        #region kb.
        var kb = app.MapGroup("/kb.pelvodex.com");
        kb.MapGet("/{page:int}/", (int page) => Html(string.Concat(Page(st.Kbs.OrderByDescending(k => k.Date), page, 20).Select(k =>
            $"<div class=\"aiticle_item\"><div class=\"msg_title\"><p><a href=\"/page/{k.Id}/\" title=\"{E(k.Title)}\">{E(k.Title)}</a></p></div><span class=\"classify_name\">{E(k.Category)}</span><div class=\"msg_summary\">{E(k.Summary)}</div>" +
            $"<div class=\"msg_tag\"><span class=\"view\">阅读({k.Views})</span><span class=\"recommend\">推荐({k.Diggs})</span><span class=\"green\">{D(k.Date)}</span></div></div>"))));
        kb.MapGet("/page/{id:int}/", (int id) =>
        {
            var k = st.Kbs.FirstOrDefault(x => x.Id == id);
            if (k == null) return Results.NotFound();
            k.Views++;
            return Html($"<div id=\"left_content_pages\"><a id=\"link_source\" href=\"{k.Source}\">原文链接</a><div id=\"ArticleCnt\">{k.Content}</div></div>");
        });
        kb.MapPut("/mvcajax/vote/VoteArticle", (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var k = st.Kbs.FirstOrDefault(x => x.Id == QI(c, "id", 0));
            if (k == null) return Json(new { IsSuccess = false, Message = "文章不存在" });
            if (!k.Diggers.Add(me.Alias)) return Json(new { IsSuccess = false, Message = "您已推荐过" });
            k.Diggs++;
            return Json(new { IsSuccess = true, Message = "推荐成功" });
        });
        #endregion

        #region wz.
        var wz = app.MapGroup("/wz.pelvodex.com");
        string Block(Collect x) =>
            $"<div class=\"wz_block\"><div class=\"wz_item_content\"><div class=\"list_block\" id=\"link_{x.Id}\"><h2><a href=\"{E(x.Url)}\">{E(x.Title)}</a></h2><div class=\"link_memo\">" +
            $"<span class=\"date\" title=\"{D(x.Date)}\">{x.Date:MM-dd}</span> <span class=\"wz_item_count\">{st.Collects.Count(y => y.Url == x.Url)}</span></div></div></div></div>";
        wz.MapGet("/my/{page:int}.html", (HttpContext c, int page) => Me(c) is { } me
            ? Html(string.Concat(Page(st.Collects.Where(x => x.Owner == me.Alias).OrderByDescending(x => x.Date), page, 20).Select(Block))) : SignInPage());
        // the most collected links, each shown by its latest collection
        wz.MapGet("/hot/onemonth/{page:int}", (int page) => Html(string.Concat(Page(st.Collects.GroupBy(x => x.Url)
            .OrderByDescending(x => x.Count()).ThenByDescending(x => x.Max(y => y.Date)).Select(x => x.OrderByDescending(y => y.Date).First()), page, 20).Select(Block))));
        wz.MapPost("/api/wz", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            if (b.S("Title").Trim() == "" || b.S("LinkUrl").Trim() == "") return Json(new { Success = false, Message = "标题和网址不能为空" });
            if (st.Collects.Any(x => x.Owner == me.Alias && x.Url == b.S("LinkUrl"))) return Json(new { Success = false, Message = "已经收藏过了" });
            st.Collects.Add(new Collect { Id = State.Next(st.Collects.Select(x => x.Id)), Owner = me.Alias, Title = b.S("Title"), Url = b.S("LinkUrl"), Date = DateTime.Now });
            return Json(new { Success = true, Message = "收藏成功" });
        });
        wz.MapDelete("/api/wz/{id:int}", (HttpContext c, int id) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var x = st.Collects.FirstOrDefault(y => y.Id == id && y.Owner == me.Alias);
            if (x == null) return Results.NotFound();
            st.Collects.Remove(x);
            return Text("true");
        });
        #endregion

        #region msg.
        var msg = app.MapGroup("/msg.pelvodex.com");
        string Row(Msg m, User other, bool status) =>
            $"<tr id=\"msg_item_{m.Id}\">{(status ? $"<td>{(m.Read ? "已读" : "未读")}</td>" : "")}<td><a class=\"contactLink\" href=\"//home.pelvodex.com/u/{other.Id}/\">{E(other.Name)}</a></td><td>{E(m.Title)}</td><td>{D(m.Date)}</td></tr>";
        IResult Box(HttpContext c, int page, Func<User, Msg, bool> pick, bool inbox) => Me(c) is { } me
            ? Html("<table>" + string.Concat(Page(st.Msgs.Where(m => pick(me, m)).OrderByDescending(m => m.Date), page, 20).Select(m => Row(m, st.User(inbox ? m.From : m.To), inbox))) + "</table>")
            : SignInPage();
        msg.MapGet("/Inbox/{page:int}", (HttpContext c, int page) => Box(c, page, (me, m) => m.To == me.Alias, true));
        msg.MapGet("/Outbox/{page:int}", (HttpContext c, int page) => Box(c, page, (me, m) => m.From == me.Alias, false));
        msg.MapGet("/unread/{page:int}", (HttpContext c, int page) => Box(c, page, (me, m) => m.To == me.Alias && !m.Read, true));
        msg.MapGet("/item/{id:int}", (HttpContext c, int id) =>
        {
            var me = Me(c);
            if (me == null) return SignInPage();
            var m0 = st.Msgs.FirstOrDefault(m => m.Id == id && (m.To == me.Alias || m.From == me.Alias));
            if (m0 == null) return Results.NotFound();
            var thread = st.Msgs.Where(m => m.Thread == m0.Thread).OrderBy(m => m.Date).ToList();
            thread.Where(m => m.To == me.Alias).ToList().ForEach(m => m.Read = true);
            return Html("<ul>" + string.Concat(thread.Select(m =>
            {
                var u = st.User(m.From);
                return $"<li id=\"li_msg_{m.Id}\"><a href=\"//home.pelvodex.com/u/{u.Id}/\" title=\"{E(u.Name)}\"><img src=\"{u.Avatar}\" title=\"{E(u.Name)}\"/></a><div>{E(u.Name)} {D(m.Date)}</div><div class=\"bubble-content\">{E(m.Body)}</div></li>";
            })) + $"</ul><a class=\"hand\" onclick=\"replyMsg({m0.Thread})\">回复</a>");
        });
        msg.MapPost("/api/message/reply", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var m0 = st.Msgs.FirstOrDefault(m => m.Id == b.I("Id") && (m.To == me.Alias || m.From == me.Alias));
            if (m0 == null) return Json(new { isSuccess = false, message = "消息不存在" });
            if (b.S("Content").Trim() == "") return Json(new { isSuccess = false, message = "内容不能为空" });
            var m = new Msg { Id = State.Next(st.Msgs.Select(x => x.Id)), Thread = m0.Thread, From = me.Alias, To = m0.From == me.Alias ? m0.To : m0.From, Title = "回复：" + st.Msgs.First(x => x.Id == m0.Thread).Title, Body = b.S("Content"), Date = DateTime.Now };
            st.Msgs.Add(m);
            return Json(new { isSuccess = true, id = m.Id });
        });
        msg.MapGet("/api/message/GetNewMsgCount", (HttpContext c) => Me(c) is { } me ? Text(st.Msgs.Count(m => m.To == me.Alias && !m.Read).ToString()) : Unauth());
        #endregion
    }
}
