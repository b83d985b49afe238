/*
 * Checks the RequestGet, RequestPost, RequestPut and RequestDelete helpers against a throwaway
 * HttpListener on a loopback port. LocalSite points PELVODEX_SITE at itself, so requests for any
 * site host arrive there with that host as the first path segment, and it records the method, URL,
 * Cookie and X-Requested-With of the last request. The tests pin the callback contract: a failing
 * status reaches the error callback as status name plus reason, an exception thrown by the success
 * callback is handed to the error callback as its message, and an exception thrown by the error
 * callback reaches the awaiting caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using pelvodex.spiders.ClientRequest;
using Xunit;

namespace Spiders.Tests
{
    // Tests that set PELVODEX_SITE share this collection so they never run at the same time.
    [Collection("site")]
    public class RequestTests
    {
        // A local HTTP server answering every request with Status and "body"; remembers the last request.
        sealed class LocalSite : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Read for each request, so setting it between calls changes only later responses.
            /// </summary>
            public int Status = 200;
            /// <summary>
            /// Overwritten by every request, so they describe only the last one.
            /// </summary>
            public string Base, RawUrl, Method, Cookie, Ajax;

            public LocalSite()
            {
                // Binding port 0 lets the OS pick a free port; the probe is stopped so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Base = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
                probe.Stop();
                // HttpListener prefixes must end with a slash.
                listener.Prefixes.Add(Base + "/");
                listener.Start();
                Task.Run(async () =>
                {
                    // Serves one request at a time until Dispose closes the listener.
                    while (listener.IsListening)
                    {
                        var ctx = await listener.GetContextAsync();
                        (RawUrl, Method, Cookie, Ajax) = (ctx.Request.RawUrl, ctx.Request.HttpMethod, ctx.Request.Headers["Cookie"], ctx.Request.Headers["X-Requested-With"]);
                        ctx.Response.StatusCode = Status;
                        var bytes = Encoding.UTF8.GetBytes("body");
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });
                // Set only after the listener is running, so the library's requests land here.
                Environment.SetEnvironmentVariable("PELVODEX_SITE", Base);
            }

            public void Dispose()
            {
                // Cleared so later code does not send requests to a closed port.
                Environment.SetEnvironmentVariable("PELVODEX_SITE", null);
                listener.Close();
            }
        }

        [Fact]
        public async Task RequestGet_Ajax_GoesToSiteWithCookies_CallbackBeforeTaskEnds()
        {
            using var site = new LocalSite();
            string got = null;
            var cookies = new List<RestSharp.HttpCookie> { new RestSharp.HttpCookie { Name = "session", Value = "abc" } };
            // The await completes only after the success callback has run, so got is already set
            // when checked below.
            await RequestGet.GetContentStringAjaxAsync("https://ing.pelvodex.com/ajax/ing/GetIngList?IngListType=all&PageIndex=1", s => got = s, e => got = "error " + e, cookies);
            Assert.Equal("body", got);
            // The library keeps the original host as the first path segment and marks the call
            // with the Ajax header.
            Assert.Equal(("GET", "/ing.pelvodex.com/ajax/ing/GetIngList?IngListType=all&PageIndex=1", "XMLHttpRequest"), (site.Method, site.RawUrl, site.Ajax));
            Assert.Contains("session=abc", site.Cookie);
        }

        [Fact]
        public async Task RequestGet_ErrorPaths()
        {
            using var site = new LocalSite { Status = 500 };
            string err = null;
            await RequestGet.GetContentStringAsync("https://www.pelvodex.com/bob/p/1.html", s => err = "ok", e => err = e);
            // The error text is the status code name, a space, then the reason phrase.
            Assert.Equal("InternalServerError Internal Server Error", err);

            // A caller that throws from its error callback gets the exception.
            var ex = await Assert.ThrowsAnyAsync<Exception>(() => RequestGet.GetContentStringAsync("https://home.pelvodex.com/u/bob/", s => { }, e => throw new Exception("boom " + e)));
            Assert.Equal("boom InternalServerError Internal Server Error", ex.Message);

            // An exception in the success callback (e.g. a parser) reaches the error callback.
            site.Status = 200;
            // Only the exception message reaches the error callback.
            await RequestGet.GetContentStringAsync("https://www.pelvodex.com/bob/p/1.html", s => throw new FormatException("bad page"), e => err = e);
            Assert.Equal("bad page", err);
        }

        [Fact]
        public async Task PostPutDelete_ReportCallbackExceptionsThroughError()
        {
            using var site = new LocalSite();
            var errors = new List<string>();
            // The form body is passed already URL-encoded; each call is awaited, so errors fills
            // in call order.
            await RequestPost.PostAsync("https://ing.pelvodex.com/ajax/ing/Publish", "content=a%26b", s => throw new Exception("post"), errors.Add, null);
            await RequestPut.PutAsync("https://kb.pelvodex.com/mvcajax/vote/VoteArticle?id=1", s => throw new Exception("put"), errors.Add, cookieCollection: null);
            await RequestDelete.DeleteAsync("https://news.pelvodex.com/Comment/DelComment", new { commentId = 1 }, s => throw new Exception("delete"), errors.Add);
            Assert.Equal(new[] { "post", "put", "delete" }, errors);
            // The last request seen is the DELETE, sent to the host-prefixed path.
            Assert.Equal(("DELETE", "/news.pelvodex.com/Comment/DelComment"), (site.Method, site.RawUrl));
        }
    }
}
