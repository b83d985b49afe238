using System;

namespace Run
{
    /// <summary>
    /// Starts the app on the device and types the commands read from standard input (one a line: click ID [N],
    /// type ID TEXT, screen, back, quit, ...). Set PELVODEX_SITE to the site stand-in's address first.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            AndroidDevice.Device.Run(typeof(taltetia.xamarinandroid.MyApplication).Assembly, Console.In, Console.Out);
        }
    }
}
