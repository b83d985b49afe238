// Stand-in for Xamarin.Android's Android.Widget (text, buttons, images, layouts, progress bar, Toast).
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidDevice;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                if (before != text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
                }
            }
        }

        public string Hint { get; set; }

        public ImeAction ImeOptions { get; set; } = ImeAction.Unspecified;


        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// The buffer type is ignored and only the sequence's string is kept.
        /// </summary>
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        /// <summary>
        /// Text colour and compound drawables are not stored or shown here.
        /// </summary>
        public void SetTextColor(Color color) { }

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { }

        internal bool OnEditorAction(ImeAction action)
        {
            var args = new EditorActionEventArgs(false, this, action, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }

        internal override string Describe() => "\"" + Text + "\"" + (Text.Length == 0 && !string.IsNullOrEmpty(Hint) ? " hint=\"" + Hint + "\"" : "");

        public enum BufferType
        {
            Spannable = 1,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, TextView v, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// A plain property: clicking does not toggle it and no change listener runs, whereas
        /// Android's CompoundButton toggles on click.
        /// </summary>
        public bool Checked { get; set; }

        internal override string Describe() => (Checked ? "[x] " : "[ ] ") + base.Describe();
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>What the view shows: an image URL (from Glide), a resource name or a bitmap's origin.</summary>
        internal string ImageSource { get; set; }

        /// <summary>
        /// Always null here, even after an image is set; Android returns the drawable the view
        /// shows.
        /// </summary>
        public Drawable Drawable => null;

        public void SetImageBitmap(Bitmap bm) => ImageSource = bm?.Source;

        public void SetScaleType(ScaleType scaleType) { }

        internal override string Describe() => ImageSource == null ? null : "img=" + ImageSource;

        public enum ScaleType
        {
            FitCenter = 3,
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Max { get; set; } = 100;
        /// <summary>
        /// Not clamped here; Android keeps progress between 0 and Max.
        /// </summary>
        public int Progress { get; set; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The context and duration are ignored; only the text is kept, and Show passes it to the
        /// device.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void SetText(string s) => text = s;

        public void Show() => Device.Toast(text);
    }
}

namespace Android.Widget
{
    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
