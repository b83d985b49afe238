// Stand-in for Xamarin.Android's drawing types (Android.Graphics Canvas/Paint/Matrix/Shader, BitmapDrawable) and Android.Renderscripts' blur: the device draws nothing, a blurred bitmap remembers what it was made from.
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Graphics
{
    public partial class Bitmap
    {
        /// <summary>
        /// In this stub every bitmap not made by CreateBitmap reports 100 by 100, whatever its
        /// file; Android reports the decoded size.
        /// </summary>
        public int Width { get; internal set; } = 100;

        public int Height { get; internal set; } = 100;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap { Width = width, Height = height };

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
    }

    public class Paint : Java.Lang.Object
    {
        public Paint(PaintFlags flags) { }

        public float StrokeWidth { get; set; }

        public Color Color { get; set; }

        public Shader SetShader(Shader shader) => shader;

        public void SetStyle(Style style) { }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Stroke = new Style();
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public void SetScale(float sx, float sy) { }

        public bool PostTranslate(float dx, float dy) => true;
    }

    public class Shader : Java.Lang.Object
    {
        public void SetLocalMatrix(Matrix localM) { }

        public sealed class TileMode : Java.Lang.Object
        {
            public static readonly TileMode Clamp = new TileMode();
        }
    }

    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// Always null in this stub, because nothing sets it; Android's BitmapDrawable returns the
        /// bitmap it wraps.
        /// </summary>
        public Bitmap Bitmap { get; }
    }
}

namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object
    {
        public static RenderScript Create(Context context) => new RenderScript();

        public void Destroy() { }
    }

    public class Element : Java.Lang.Object
    {
        public static Element U8_4(RenderScript rs) => new Element();
    }

    public class Allocation : Java.Lang.Object
    {
        Android.Graphics.Bitmap source;

        public static Allocation CreateFromBitmap(RenderScript rs, Android.Graphics.Bitmap b) => new Allocation { source = b };

        public void CopyTo(Android.Graphics.Bitmap b)
        {
            if (source != null)
                b.Source = source.Source;
        }

        internal void BlurFrom(Allocation input) => source = input.source == null ? null : new Android.Graphics.Bitmap { Source = "blur(" + input.source.Source + ")" };
    }

    public class ScriptIntrinsicBlur : Java.Lang.Object
    {
        Allocation input;

        public static ScriptIntrinsicBlur Create(RenderScript rs, Element e) => new ScriptIntrinsicBlur();

        public void SetRadius(float radius) { }

        public void SetInput(Allocation ain) => input = ain;

        public void ForEach(Allocation aout) => aout.BlurFrom(input);
    }
}
