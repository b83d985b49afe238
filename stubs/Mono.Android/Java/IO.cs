// Stand-in for Xamarin.Android's Java.IO, Java.Net, Java.Util and Java.Util.Concurrent bindings (the members the app calls).
using System;
using System.Collections.Generic;
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// Path.GetFullPath also removes . and .. segments, which Java's getAbsolutePath leaves in
        /// place.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool IsDirectory => Directory.Exists(Path);

        public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;

        public File[] ListFiles()
        {
            if (!Directory.Exists(Path))
                return null;
            var list = new List<File>();
            foreach (var entry in Directory.GetFileSystemEntries(Path))
                list.Add(new File(entry));
            return list.ToArray();
        }

        public override string ToString() => Path;
    }
}

namespace Java.Net
{
    public abstract class CookieHandler : Java.Lang.Object
    {
        // No Java cookie handler is installed on the device.
        public static CookieHandler Default => null;
    }
}

namespace Java.Util
{
    public class Properties : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void Load(Stream inStream)
        {
            var reader = new StreamReader(inStream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == '!')
                    continue;
                // Unlike Java, which reads the stream as ISO-8859-1 and also accepts whitespace as
                // a separator, backslash escapes and continued lines, this stub reads with a
                // StreamReader and keeps only lines holding a key before = or :.
                int eq = line.IndexOfAny(new[] { '=', ':' });
                if (eq > 0)
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public string GetProperty(string name, string defaultValue) => values.TryGetValue(name, out var v) ? v : defaultValue;
    }
}

namespace Java.Util.Concurrent
{
    public interface IFuture : Android.Runtime.IJavaObject
    {
        Java.Lang.Object Get();
    }
}
