// Stands in for the pelvodex.com web site. Requests arrive as /{host}/{path}?query (the library's
// PELVODEX_SITE setting rewrites https://news.pelvodex.com/n/12 to {site}/news.pelvodex.com/n/12).
// This file: start-up, shared helpers, sign-in (account.), login info (passport.), the OAuth token
// endpoint (oauth.), the documents search (api.), the bloggers search (wcf.open.), the remote
// switch document and the images the pages name (pic.).
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace PelvodexSite;

public static partial class Site
{
    /// <summary>The session cookie that the sign-in page sets for .pelvodex.com.</summary>
    public const string CookieName = ".PelvodexCookie";

    public static Task Main(string[] args) => Build(args, null).RunAsync();

    /// <summary>Starts the site on url (port 0 picks a free port) and returns its address.</summary>
    public static async Task<string> StartAsync(string url = "http://127.0.0.1:0")
    {
        var app = Build(Array.Empty<string>(), url);
        await app.StartAsync();
        return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
    }

    static WebApplication Build(string[] args, string url)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.Urls.Add(url ?? builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
        var st = State.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
        var gate = new SemaphoreSlim(1);
        app.Use(async (c, next) =>
        {
            await gate.WaitAsync();
            try
            {
                var sid = c.Request.Cookies[CookieName];
                if (sid != null && st.Sessions.TryGetValue(sid, out var alias))
                {
                    c.Items["me"] = st.User(alias);
                }
                await next();
            }
            finally { gate.Release(); }
        });
        Www(app, st); News(app, st); Ing(app, st); Q(app, st); Home(app, st); Other(app, st); Account(app, st);
        return app;
    }

    #region helpers
    static readonly JsonSerializerOptions JsonOut = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static IResult Html(string s) => Results.Content(s, "text/html; charset=utf-8");
    static IResult Text(string s) => Results.Content(s, "text/plain; charset=utf-8");
    static IResult Json(object o) => Results.Content(JsonSerializer.Serialize(o, JsonOut), "application/json; charset=utf-8");
    static IResult Unauth() => Results.StatusCode(401);
    static string E(string s) => WebUtility.HtmlEncode(s);
    static string D(DateTime d) => d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
    static User Me(HttpContext c) => c.Items["me"] as User;
    static int QI(HttpContext c, string name, int def = 1) => int.TryParse((string)c.Request.Query[name], out var v) ? v : def;
    static string QS(HttpContext c, string name) => (string)c.Request.Query[name] ?? "";
    static IEnumerable<T> Page<T>(IEnumerable<T> xs, int page, int size) => xs.Skip((Math.Max(page, 1) - 1) * size).Take(size);

    /// <summary>The antiforgery token of the caller's session, as the post page hands it out.</summary>
    static string Tok(HttpContext c) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(c.Request.Cookies[CookieName] ?? "visitor")))[..32];
    static bool TokOk(HttpContext c) => c.Request.Headers["RequestVerificationToken"] == Tok(c);

    /// <summary>Request body fields, from a JSON object or a form (names case-insensitive).</summary>
    class Args : Dictionary<string, string>
    {
        public Args() : base(StringComparer.OrdinalIgnoreCase) { }
        public string S(string k) => TryGetValue(k, out var v) ? v ?? "" : "";
        public int I(string k) => int.TryParse(S(k), out var v) ? v : 0;
    }

    static async Task<Args> Body(HttpContext c)
    {
        var a = new Args();
        var raw = await new StreamReader(c.Request.Body, Encoding.UTF8).ReadToEndAsync();
        if (raw.TrimStart().StartsWith("{"))
        {
            foreach (var p in JsonDocument.Parse(raw).RootElement.EnumerateObject())
            {
                a[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString();
            }
            return a;
        }
        foreach (var pair in raw.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var i = pair.IndexOf('=');
            string Dec(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
            a[Dec(i < 0 ? pair : pair[..i])] = i < 0 ? "" : Dec(pair[(i + 1)..]);
        }
        return a;
    }
    #endregion

    #region account, passport, oauth, api, wcf.open, remote switch, pic
    static string SignInForm(string error) =>
        "<html><head><title>用户登录</title></head><body><span class=\"login-title\">用户登录</span>" + (error == null ? "" : $"<p>{E(error)}</p>") +
        "<form id=\"loginForm\" method=\"get\" action=\"https://account.pelvodex.com/signin\"><input name=\"UserName\"/><input name=\"Password\" type=\"password\"/><button type=\"submit\">登录</button></form></body></html>";

    /// <summary>What a page that needs a user shows a visitor: the sign-in page.</summary>
    static IResult SignInPage() => Html(SignInForm(null));

    static void Account(WebApplication app, State st)
    {
        app.MapGet("/account.pelvodex.com/signin", (HttpContext c) =>
        {
            if (!c.Request.Query.ContainsKey("UserName"))
            {
                return SignInPage();
            }
            var u = st.User(QS(c, "UserName"));
            if (u == null || u.Password != QS(c, "Password"))
            {
                return Html(SignInForm("用户名或密码错误"));
            }
            var sid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
            st.Sessions[sid] = u.Alias;
            c.Response.Cookies.Append(CookieName, sid, new CookieOptions { Domain = ".pelvodex.com", Path = "/", HttpOnly = true });
            return Html($"<html><body><p>{E(u.Name)}，登录成功</p></body></html>");
        });
        app.MapGet("/passport.pelvodex.com/user/LoginInfo", (HttpContext c) =>
        {
            var me = Me(c);
            return Text(me == null ? "('<a href=\"https://account.pelvodex.com/signin\">登录</a>')"
                : $"('<a id=\"user_nav_blog_link\" href=\"https://www.pelvodex.com/{me.Alias}/\">我的博客</a>')");
        });
        app.MapPost("/oauth.pelvodex.com/connect/token", async (HttpContext c) =>
        {
            var b = await Body(c);
            // This stub hands a token to any non-empty client_id and client_secret and checks them
            // against no registered client. An OAuth 2.0 token endpoint for the client credentials
            // grant instead authenticates the client and refuses unknown credentials with
            // invalid_client.
            if (b.S("grant_type") != "client_credentials" || b.S("client_id") == "" || b.S("client_secret") == "")
            {
                return Results.Content("{\"error\":\"invalid_client\"}", "application/json", statusCode: 400);
            }
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
            // Tokens stay in st.Tokens for as long as the process runs, so the expires_in of 3600
            // seconds given below is never enforced here. An OAuth 2.0 server stops accepting a
            // token once that lifetime has passed.
            st.Tokens.Add(token);
            return Json(new { access_token = token, expires_in = 3600, token_type = "Bearer" });
        });
        app.MapGet("/api.pelvodex.com/api/ZzkDocuments/{category}", (HttpContext c, string category) =>
        {
            var auth = (string)c.Request.Headers.Authorization ?? "";
            if (!auth.StartsWith("Bearer ") || !st.Tokens.Contains(auth[7..]))
            {
                return Unauth();
            }
            var k = QS(c, "keyWords");
            bool Has(params string[] s) => k != "" && s.Any(x => x != null && x.Contains(k, StringComparison.OrdinalIgnoreCase));
            var docs = category switch
            {
                "Blog" => st.Posts.Where(p => Has(p.Title, p.Summary)).Select(p => Doc(p.Id, p.Title, p.Summary, st.User(p.Author), $"https://www.pelvodex.com/{p.Author}/p/{p.Id}.html", p.Views, p.Diggs, st.BlogComments.Count(x => x.On == p.Id), p.Date)),
                "News" => st.News.Where(n => Has(n.Title, n.Summary)).Select(n => Doc(n.Id, n.Title, n.Summary, null, $"https://news.pelvodex.com/n/{n.Id}/", n.Views, n.Diggs, st.NewsComments.Count(x => x.On == n.Id), n.Date)),
                "Question" => st.Questions.Where(q => Has(q.Title, q.Content)).Select(q => Doc(q.Id, q.Title, q.Content, st.User(q.Author), $"https://q.pelvodex.com/q/{q.Id}/", q.Views, 0, st.Answers.Count(x => x.Q == q.Id), q.Date)),
                "Kb" => st.Kbs.Where(x => Has(x.Title, x.Summary)).Select(x => Doc(x.Id, x.Title, x.Summary, null, $"https://kb.pelvodex.com/page/{x.Id}/", x.Views, x.Diggs, 0, x.Date)),
                _ => null
            };
            return docs == null ? Results.NotFound() : Json(Page(docs, QI(c, "pageIndex"), 10).ToList());
        });
        app.MapGet("/wcf.open.pelvodex.com/blog/bloggers/search", (HttpContext c) =>
        {
            var t = QS(c, "t");
            var users = st.Users.Where(u => t != "" && (u.Alias.Contains(t, StringComparison.OrdinalIgnoreCase) || u.Name.Contains(t, StringComparison.OrdinalIgnoreCase)));
            return Results.Content("<?xml version=\"1.0\" encoding=\"utf-8\"?><feed xmlns=\"http://www.w3.org/2005/Atom\">" + string.Concat(users.Select(u =>
                $"<entry><id>http://www.pelvodex.com/{u.Alias}/</id><title>{E(u.Name)}</title><updated>{u.Joined:yyyy-MM-ddTHH:mm:ss}</updated><link href=\"http://www.pelvodex.com/{u.Alias}/\"/><blogapp>{u.Alias}</blogapp><avatar>https:{u.Avatar}</avatar></entry>")) + "</feed>",
                "application/xml; charset=utf-8");
        });
        // The remote switch document the app reads at start (UserData.GetIsEnableDialogAsync): the switch is on.
        app.MapGet("/shimo.im/docs/{doc}/read", () => Html("<div id=\"editor\">2004</div>"));
        // An image the pages name (avatars, images in posts, news topics): a blank 1×1 GIF (header, screen
        // size with a white/black colour table, one image of one LZW-coded white pixel, trailer).
        app.MapGet("/pic.pelvodex.com/{**path}", (string path) =>
            Regex.Matches(JsonSerializer.Serialize(st, new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }),
                "//pic\\.pelvodex\\.com/([^\"'\\\\\\s]+)").Any(m => m.Groups[1].Value == path)
                ? Results.Bytes(Encoding.ASCII.GetBytes("GIF89a").Concat(new byte[] { 1, 0, 1, 0, 0x80, 0, 0, 255, 255, 255, 0, 0, 0, 0x2c, 0, 0, 0, 0, 1, 0, 1, 0, 0, 2, 2, 0x44, 1, 0, 0x3b }).ToArray(), "image/gif")
                : Results.NotFound());
    }

    static object Doc(int id, string title, string content, User u, string uri, int views, int votes, int comments, DateTime date) =>
        new { Id = id, Title = title, Content = content, UserName = u?.Name, UserAlias = u?.Alias, Uri = uri, ViewTimes = views, VoteTimes = votes, CommentTimes = comments, PublishTime = date };
    #endregion
}
