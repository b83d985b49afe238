/*
 * Draws the view's bitmap as a filled circle at the view's centre and then strokes a border ring
 * on top. The three setters store the border width, colour and overlay mode and call Invalidate,
 * so the next OnDraw uses the new values. A drawable that is not a BitmapDrawable, or none at all,
 * gets the plain ImageView drawing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace taltetia.xamarinandroid.Widgets
{
    /// <summary>
    /// Image view that draws its picture cropped to a circle, with an optional border ring. With
    /// border overlay the ring is drawn over the picture's edge, otherwise around it.
    /// </summary>
    public class XCircleImageView : ImageView
    {
        private int borderWidth;
        /// <summary>
        /// Black until setBorderColor is called. The width starts at 0, and a width of 0 draws no
        /// ring.
        /// </summary>
        private Color borderColor = Color.Black;
        private bool borderOverlay;

        public XCircleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void setBorderWidth(int borderWidth)
        {
            this.borderWidth = borderWidth;
            Invalidate();
        }

        public void setBorderColor(Color borderColor)
        {
            this.borderColor = borderColor;
            Invalidate();
        }

        public void setBorderOverlay(bool borderOverlay)
        {
            this.borderOverlay = borderOverlay;
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            var bitmap = (Drawable as BitmapDrawable)?.Bitmap;
            if (bitmap == null)
            {
                base.OnDraw(canvas);
                return;
            }
            float cx = Width / 2f;
            float cy = Height / 2f;
            float outerRadius = Math.Min(Width - PaddingLeft - PaddingRight, Height - PaddingTop - PaddingBottom) / 2f;
            // A stroke is centred on its radius, so drawing the ring half a width in keeps it
            // inside the padded area. For example, 100 px across with a border of 4 gives
            // outerRadius 50 and a ring at 48 that covers 46 to 50.
            float borderRadius = outerRadius - borderWidth / 2f;
            // Without overlay, the picture stops where the ring begins (radius 46 in that
            // example). With overlay it reaches 50 and the ring covers its edge.
            float imageRadius = borderOverlay ? outerRadius : outerRadius - borderWidth;

            // The picture is scaled to fill the circle and centred on it.
            float scale = Math.Max(imageRadius * 2 / bitmap.Width, imageRadius * 2 / bitmap.Height);
            var matrix = new Matrix();
            matrix.SetScale(scale, scale);
            // Scaling comes first, then the scaled bitmap's centre is moved onto (cx, cy). For
            // example, a 200×100 bitmap and radius 46 give scale max(0.46, 0.92) = 0.92, so the
            // bitmap becomes 184×92 and its height just spans the circle.
            matrix.PostTranslate(cx - bitmap.Width * scale / 2f, cy - bitmap.Height * scale / 2f);
            // Clamp repeats the edge pixels wherever the scaled bitmap falls short, although the
            // larger of the two scales already makes it cover the circle.
            var shader = new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            shader.SetLocalMatrix(matrix);

            var bitmapPaint = new Paint(PaintFlags.AntiAlias);
            bitmapPaint.SetShader(shader);
            canvas.DrawCircle(cx, cy, imageRadius, bitmapPaint);

            if (borderWidth > 0)
            {
                var borderPaint = new Paint(PaintFlags.AntiAlias);
                borderPaint.SetStyle(Paint.Style.Stroke);
                borderPaint.StrokeWidth = borderWidth;
                borderPaint.Color = borderColor;
                canvas.DrawCircle(cx, cy, borderRadius, borderPaint);
            }
        }
    }
}
