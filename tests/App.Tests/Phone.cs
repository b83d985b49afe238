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
                new StringReader(string.Join("\n", lines) + "\nquit\n"), output);
            Assert.DoesNotContain("! crash:", output.ToString());
            return output.ToString().Replace("\r\n", "\n");
        }

        // A date of stubs/site/seed.json as the app shows it: this year's as MM-dd, another year's in full; with the time when given.
        public static string Date(string seed)
        {
            var d = DateTime.Parse(seed);
            return d.ToString((d.Year == DateTime.Now.Year ? "MM-dd" : "yyyy-MM-dd") + (seed.Length > 10 ? " HH:mm" : ""));
        }
    }
}
