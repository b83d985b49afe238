using Android.Content;
using Android.Graphics;
using Android.Renderscripts;

namespace taltetia.xamarinandroid.Utils
{
    /// <summary>
    /// Image effects done with RenderScript.
    /// </summary>
    public static class ImageFilter
    {
        /// <summary>
        /// Returns a blurred copy of the bitmap; the radius must be above 0 and at most 25.
        /// </summary>
        public static Bitmap BlurBitmap(Context context, Bitmap bitmap, float radius)
        {
            var outBitmap = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            var renderScript = RenderScript.Create(context);
            var blurScript = ScriptIntrinsicBlur.Create(renderScript, Element.U8_4(renderScript));
            var allIn = Allocation.CreateFromBitmap(renderScript, bitmap);
            var allOut = Allocation.CreateFromBitmap(renderScript, outBitmap);
            blurScript.SetRadius(radius);
            blurScript.SetInput(allIn);
            blurScript.ForEach(allOut);
            allOut.CopyTo(outBitmap);
            renderScript.Destroy();
            return outBitmap;
        }
    }
}
