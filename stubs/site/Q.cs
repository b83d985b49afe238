// Stands in for the pelvodex.com web site, host q.: question lists (by category, a user's), a
// question with its answers and answer comments, add/edit/delete an answer, delete a question,
// and answer comments (add, vote, delete).
namespace PelvodexSite;

public static partial class Site
{
    static void Q(WebApplication app, State st)
    {
        var g = app.MapGroup("/q.pelvodex.com");
        IResult List(IEnumerable<Question> qs, int page) => Html(string.Concat(Page(qs, page, 20).Select(q =>
        {
            var u = st.User(q.Author);
            var answers = st.Answers.Count(a => a.Q == q.Id);
            return $"<div class=\"one_entity\"><div class=\"news_item\" id=\"news_item_{q.Id}\">{(answers > 0 ? $"<div class=\"diggnum answered\">{answers}</div>" : "")}" +
                $"<h2 class=\"news_entry\">{E(q.Title)}{(q.Reward > 0 ? $" <span class=\"gold\">{q.Reward}</span>" : "")}</h2>" +
                (q.Tags.Count > 0 ? "<div class=\"question-tag-div\">" + string.Concat(q.Tags.Select(t => $"<a class=\"detail_tag\">{E(t)}</a>")) + "</div>" : "") +
                $"<div class=\"news_footer_user\"><a href=\"/u/{u.Alias}/\"><img src=\"{u.Avatar}\"/></a><a class=\"news_contributor\">{E(u.Name)}</a>\n浏览({q.Views})\n<span class=\"date\" title=\"{D(q.Date)}\">{D(q.Date)}</span></div></div></div>";
        })));
        g.MapGet("/list/{kind}", (HttpContext c, string kind) =>
        {
            var me = Me(c);
            IEnumerable<Question> qs = st.Questions.OrderByDescending(q => q.Date);
            switch (kind)
            {
                case "unsolved": qs = qs.Where(q => q.Best == 0); break;
                case "highscore": qs = qs.Where(q => q.Best == 0 && q.Reward > 0).OrderByDescending(q => q.Reward); break;
                case "solved": qs = qs.Where(q => q.Best != 0); break;
                case "myquestion": if (me == null) return SignInPage(); qs = qs.Where(q => q.Author == me.Alias); break;
                default: return Results.NotFound();
            }
            return List(qs, QI(c, "page"));
        });
        g.MapGet("/u/{user}/question", (HttpContext c, string user) => st.User(user) is { } u
            ? List(st.Questions.Where(q => q.Author == u.Alias).OrderByDescending(q => q.Date), QI(c, "page")) : Results.NotFound());

        g.MapGet("/q/{id:int}/", (int id) =>
        {
            var q = st.Questions.FirstOrDefault(x => x.Id == id);
            if (q == null) return Results.NotFound();
            q.Views++;
            var u = st.User(q.Author);
            var answers = st.Answers.Where(a => a.Q == q.Id).OrderBy(a => a.Date).ToList();
            string Comments(Answer a) => string.Concat(st.AnswerComments.Where(x => x.On == a.Id).OrderBy(x => x.Date).Select(x =>
            {
                var cu = st.User(x.Author);
                return $"<div class=\"q_answercommlist\" id=\"c_{x.Id}\"><div class=\"q_comment_body q_content\">{E(x.Body)}</div><a id=\"digg_{x.Id}\"><span>{x.Digg}</span></a><a id=\"bury_{x.Id}\"><span>{x.Bury}</span></a>" +
                    $"<div class=\"answer_author\"><a id=\"q_a_comment_author_{x.Id}\" href=\"/u/{cu.Alias}/\">{E(cu.Name)}</a> {D(x.Date)}</div></div>";
            }));
            var html = $"<div class=\"qitem_question qclear\"><img class=\"q_avatar\" src=\"{u.Avatar}\" alt=\"{E(u.Name)}的主页\"/><a class=\"bluelink\" href=\"/u/{u.Alias}/\">{E(u.Name)}</a>" +
                $"<div id=\"qes_content\">{q.Content}</div><span id=\"question_award\">{answers.Count}</span><span id=\"question_user_allscore\">{u.Beans}</span></div>";
            var best = answers.FirstOrDefault(a => a.Id == q.Best);
            if (best != null)
            {
                var bu = st.User(best.Author);
                html += $"<div id=\"panelBestAnswer\"><div class=\"qitem_best_answer_inner qclear\" id=\"span_{best.Id}\"><span class=\"q_diggbury_count\">{best.Digg}</span><div class=\"q_content\">{best.Content}</div>" +
                    (q.Reward > 0 ? $"<span class=\"red\">{q.Reward}</span>" : "") + $"<div class=\"answer_author\"><a class=\"bluelink\" href=\"/u/{bu.Alias}/\">{E(bu.Name)}</a> 园豆：{bu.Beans} | {D(best.Date)}</div>{Comments(best)}</div></div>";
            }
            foreach (var a in answers.Where(a => a != best))
            {
                var au = st.User(a.Author);
                html += $"<div class=\"q_answeritem qclear\" id=\"span_{a.Id}\"><span class=\"q_diggbury_count\">{a.Digg}</span><div class=\"q_content\">{a.Content}</div>" +
                    $"<div class=\"answer_author\"><a class=\"bluelink\" href=\"/u/{au.Alias}/\">{E(au.Name)}</a> <span>园豆：</span>{au.Beans}<a class=\"graylink\">回复</a> <span>|</span>{D(a.Date)}</div>{Comments(a)}</div>";
            }
            return Html(html);
        });

        g.MapPost("/q/AddAnswer/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            if (st.Questions.All(q => q.Id != b.I("QID"))) return Text("问题不存在");
            if (b.S("Answer").Trim() == "") return Text("回答内容不能为空");
            var a = new Answer { Id = State.Next(st.Answers.Select(x => x.Id)), Q = b.I("QID"), Author = me.Alias, Content = $"<p>{E(b.S("Answer"))}</p>", Date = DateTime.Now };
            st.Answers.Add(a);
            return Text(a.Id.ToString());
        });
        g.MapPost("/q/ModifyAnswer/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var a = st.Answers.FirstOrDefault(x => x.Id == b.I("aid"));
            if (a == null || a.Author != me.Alias || b.S("answer").Trim() == "") return Text("fail");
            a.Content = $"<p>{E(b.S("answer"))}</p>";
            return Text("success");
        });
        g.MapPost("/q/DelAnswer/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var a = st.Answers.FirstOrDefault(x => x.Id == b.I("aid"));
            if (a == null || a.Author != me.Alias) return Text("fail");
            st.Answers.Remove(a);
            st.AnswerComments.RemoveAll(x => x.On == a.Id);
            return Text("success");
        });
        g.MapPost("/q/DelQuestion/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var q = st.Questions.FirstOrDefault(x => x.Id == b.I("qid"));
            if (q == null || q.Author != me.Alias) return Text("fail");
            st.Questions.Remove(q);
            st.AnswerComments.RemoveAll(x => st.Answers.Any(a => a.Id == x.On && a.Q == q.Id));
            st.Answers.RemoveAll(a => a.Q == q.Id);
            return Text("success");
        });

        g.MapPost("/q/AddComment/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            if (st.Answers.All(a => a.Id != b.I("answerId"))) return Text("回答不存在");
            if (b.S("content").Trim() == "") return Text("评论内容不能为空");
            var x = new Comment { Id = State.Next(st.AnswerComments.Select(y => y.Id)), On = b.I("answerId"), Parent = b.I("parentCommentId"), Author = me.Alias, Body = b.S("content"), Date = DateTime.Now };
            st.AnswerComments.Add(x);
            return Text(x.Id.ToString());
        });
        g.MapPost("/q/DiggComment/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.AnswerComments.FirstOrDefault(y => y.Id == b.I("cid"));
            if (x == null) return Json(new { IsSuccess = false, Message = "评论不存在" });
            if (x.Author == me.Alias) return Json(new { IsSuccess = false, Message = "不能给自己的评论投票" });
            if (!x.Voters.Add(me.Alias)) return Json(new { IsSuccess = false, Message = "您已经投过票了" });
            if (b.S("actionType") == "bury") x.Bury++; else x.Digg++;
            return Json(new { IsSuccess = true, Message = "投票成功" });
        });
        g.MapPost("/q/DelComment/", async (HttpContext c) =>
        {
            var me = Me(c);
            if (me == null) return Unauth();
            var b = await Body(c);
            var x = st.AnswerComments.FirstOrDefault(y => y.Id == b.I("cid"));
            if (x == null || x.Author != me.Alias) return Text("fail");
            st.AnswerComments.Remove(x);
            return Text("success");
        });
    }
}
