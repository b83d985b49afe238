// Stand-in for Xamarin.Android's Android.Text, Android.Graphics(.Drawables), Android.Net, Android.Icu.Math and Android.Manifest, plus placeholders for namespaces the code only imports.
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content.Res;
using Android.Runtime;
using AndroidDevice;

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface IEditable : Java.Lang.ICharSequence
    {
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        ModeCompact = 63,
    }

    public class Html : Java.Lang.Object
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        // The text a TextView shows for the html: tags dropped, line breaks kept, entities decoded.
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            // flags are ignored here, and the result is plain text with no styling spans. On
            // Android the mode changes paragraph spacing, and bold text and links stay as spans.
            var s = source ?? "";
            s = Regex.Replace(s, @"<\s*br\s*/?\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</\s*(p|div|li|h\d)\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            return new Spanned(WebUtility.HtmlDecode(s).Trim());
        }

        sealed class Spanned : Java.Lang.Object, ISpanned
        {
            readonly string text;

            public Spanned(string text)
            {
                this.text = text;
            }

            public override string ToString() => text;
        }
    }

    public class Editable : Java.Lang.Object, IEditable
    {
        readonly string text;

        internal Editable(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public string Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Transparent => new Color(0);

        public static Color ParseColor(string colorString)
        {
            // Unlike Android, a string without '#' is accepted here, and names such as "red" make
            // uint.Parse throw FormatException instead of being recognized. A 6-digit value gets
            // full alpha, so "#336699" becomes FF336699.
            var hex = colorString.TrimStart('#');
            uint v = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6)
                v |= 0xFF000000;
            return new Color(unchecked((int)v));
        }

        public static implicit operator int(Color c) => c.argb;

        public override string ToString() => "#" + argb.ToString("X8");
    }

    public partial class Bitmap : Java.Lang.Object
    {
        /// <summary>Where the bitmap came from (file path or resource name); `screen` shows it on the ImageView.</summary>
        internal string Source { get; set; }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName) => pathName == null ? null : new Bitmap { Source = pathName };

        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap { Source = "@" + Device.Res.NameOf(id) };
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface SERIF = new Typeface();

        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string ResourceName { get; set; }

        public void SetBounds(int left, int top, int right, int bottom) { }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color)
        {
            Color = color;
        }

        public Android.Graphics.Color Color { get; }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        public abstract string Scheme { get; }

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value)
            {
                this.value = value;
            }

            public override string Scheme => value.Contains(":") ? value.Substring(0, value.IndexOf(':')) : null;

            public override string ToString() => value;
        }
    }
}

namespace Android.Icu.Math
{
    public enum RoundOptions
    {
        HalfUp = 4,
    }

    public class BigDecimal : Java.Lang.Object
    {
        readonly decimal value;

        public BigDecimal(string val)
        {
            value = decimal.Parse(val, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public BigDecimal(double val)
        {
            value = (decimal)val;
        }

        BigDecimal(decimal val)
        {
            value = val;
        }

        int scale = -1;

        /// <summary>
        /// roundingMode is ignored and rounding is always half away from zero, which matches
        /// HalfUp: 2.345 at scale 2 gives 2.35. Android honors the other modes.
        /// </summary>
        public BigDecimal SetScale(int newScale, RoundOptions roundingMode) =>
            new BigDecimal(System.Math.Round(value, newScale, MidpointRounding.AwayFromZero)) { scale = newScale };

        public override string ToString() => scale >= 0 ? value.ToString("F" + scale, CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
    }
}

namespace Android.Animation
{
    /// <summary>Placeholder so that `using Android.Animation;` resolves.</summary>
    public class Animator : Java.Lang.Object { }
}

namespace Android.Database
{
    /// <summary>Placeholder so that `using Android.Database;` resolves.</summary>
    public interface ICursor : IJavaObject { }
}

namespace Android.Provider
{
    /// <summary>Placeholder so that `using Android.Provider;` resolves.</summary>
    public sealed class Settings : Java.Lang.Object { }
}

namespace Org.Json
{
    /// <summary>Placeholder so that `using Org.Json;` resolves.</summary>
    public class JSONObject : Java.Lang.Object { }
}

namespace Org.Xml.Sax
{
    /// <summary>Placeholder so that `using Org.Xml.Sax;` resolves.</summary>
    public interface IAttributes : IJavaObject { }
}
