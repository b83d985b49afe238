// The site stand-in (stubs/site) started once on a free loopback port for the library's job tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using pelvodex.spiders.ClientRequest;
using RestSharp;
using Xunit;

namespace Spiders.Tests.Site
{
    public sealed class SiteFixture
    {
        public string Url { get; } = PelvodexSite.Site.StartAsync().GetAwaiter().GetResult();

        /// <summary>Bob's session cookie, got by submitting the sign-in form as the WebView does.</summary>
        public List<HttpCookie> Bob => SignIn("bob", "bob-pw");

        public List<HttpCookie> SignIn(string user, string password)
        {
            using var http = new HttpClient(new HttpClientHandler { UseCookies = false });
            var response = http.GetAsync($"{Url}/account.pelvodex.com/signin?UserName={user}&Password={password}").Result;
            return response.Headers.TryGetValues("Set-Cookie", out var set)
                ? set.Select(c => c.Split(';')[0].Split('=', 2)).Select(kv => new HttpCookie { Name = kv[0], Value = kv[1] }).ToList()
                : new List<HttpCookie>();
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    /// <summary>Each test runs with the library pointed at the stand-in and signed in as Bob.</summary>
    public abstract class SiteTest
    {
        protected readonly SiteFixture Fx;

        protected SiteTest(SiteFixture fx)
        {
            Fx = fx;
            Environment.SetEnvironmentVariable("PELVODEX_SITE", fx.Url);
            RequestClient.CnblogCookies = fx.Bob;
        }
    }
}
