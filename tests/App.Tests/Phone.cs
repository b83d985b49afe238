using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace App.Tests
{
    // Starts the site stand-in once and points the app at it.
    public sealed class SiteFixture : IAsyncLifetime
    {
        public async Task InitializeAsync() =>
            Environment.SetEnvironmentVariable("PELVODEX_SITE", await PelvodexSite.Site.StartAsync());

        public Task DisposeAsync() => Task.CompletedTask;
    }

    // The device is one per process: every test runs in this collection, one at a time.
    [CollectionDefinition("device")]
    public sealed class DeviceCollection : ICollectionFixture<SiteFixture> { }

    // A phone: its data folder persists between starts, as a phone's storage does.
    public sealed class Phone
    {
        readonly string data = Directory.CreateTempSubdirectory("app-tests-").FullName;

        // Starts the app, types the lines, and returns what the device printed.
        public string Run(params string[] lines)
        {
            Environment.SetEnvironmentVariable("ANDROID_DEVICE_DATA", data);
            var output = new StringWriter();
            AndroidDevice.Device.Run(typeof(taltetia.xamarinandroid.MyApplication).Assembly,
                new Lines(string.Join("\n", lines) + "\nquit\n"), output);
            Assert.DoesNotContain("! crash:", output.ToString());
            return output.ToString().Replace("\r\n", "\n");
        }

        // The lines as the device reads them; "site down" and "site up" take the site away and give it back, as a lost network does.
        sealed class Lines : StringReader
        {
            string site;
            public Lines(string text) : base(text) { }

            public override string ReadLine()
            {
                var line = base.ReadLine();
                if (line != "site down" && line != "site up")
                    return line;
                if (line == "site down")
                    site = Environment.GetEnvironmentVariable("PELVODEX_SITE");
                Environment.SetEnvironmentVariable("PELVODEX_SITE", line == "site down" ? "http://127.0.0.1:9" : site);
                return "# " + line;
            }
        }

        // A date of stubs/site/seed.json as the app shows it: this year's as MM-dd, another year's in full; with the time when given.
        public static string Date(string seed)
        {
            var d = DateTime.Parse(seed);
            return d.ToString((d.Year == DateTime.Now.Year ? "MM-dd" : "yyyy-MM-dd") + (seed.Length > 10 ? " HH:mm" : ""));
        }
    }
}
