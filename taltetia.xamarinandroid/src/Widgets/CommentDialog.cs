/*
 * A modal comment-entry dialog that reports the typed text through a caller-supplied callback. The
 * constructor chosen decides the confirm path: the four-callback form stores a plain text action,
 * while the quote form stores a text-plus-checkbox action and settings for the quote checkbox,
 * input hint and prefilled text. OnCreate inflates the layout and InitView applies the stored
 * fields to the views, so fields must be set before the dialog is shown.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace taltetia.xamarinandroid.Widgets
{
    public class CommentDialog : Android.App.Dialog
    {
        string title;
        string confirmText;
        string cancelText;
        string atUserDisplayName;
        string commentModifyText;
        /// <summary>
        /// Used only when confirmAction is null, which is the case after the quote constructor.
        /// </summary>
        Action<string, bool> confirmAtUserAction;
        Action<string> confirmAction;
        Action cancelAction;
        bool isShowQuoteCheckBox;
        bool isQuoteChecked;

        public CommentDialog(Context context) : base(context, Resource.Style.CommonDialog) { }

        public CommentDialog(Context context, string title, string confirmText, string cancelText, Action<string> confirmAction, Action cancelAction) : base(context, Resource.Style.CommonDialog)
        {
            this.title = title;
            this.confirmText = confirmText;
            this.cancelText = cancelText;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
            // Window exists once the base constructor has run, so the animation can be set before
            // OnCreate.
            SetAnimation(Resource.Style.CommentAnimation);
        }

        public CommentDialog(Context context, string title, string confirmText, string cancelText, bool isShowQuoteCheckBox, bool isQuoteChecked, string atUserDisplayName, string commentModifyText, Action<string, bool> confirmAtUserAction, Action cancelAction) : base(context, Resource.Style.CommonDialog)
        {
            this.title = title;
            this.confirmText = confirmText;
            this.cancelText = cancelText;
            this.confirmAtUserAction = confirmAtUserAction;
            this.cancelAction = cancelAction;
            this.isShowQuoteCheckBox = isShowQuoteCheckBox;
            this.atUserDisplayName = atUserDisplayName;
            this.isQuoteChecked = isQuoteChecked;
            this.commentModifyText = commentModifyText;
            SetAnimation(Resource.Style.CommentAnimation);
        }

        public void SetAnimation(int resId)
        {
            Window.SetWindowAnimations(resId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.dialog_common_comment);
            // Tapping outside does not close the dialog, so only the two buttons end it.
            SetCanceledOnTouchOutside(false);
            InitView();
        }

        void InitView()
        {
            var btnConfirm = FindViewById<Button>(Resource.Id.btn_confirm);
            var btnCancel = FindViewById<Button>(Resource.Id.btn_cancel);
            var tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            var etComment = FindViewById<EditText>(Resource.Id.et_Comment);
            var llCheckBoxContainer = FindViewById<LinearLayout>(Resource.Id.ll_checkbox_container);
            var chbIsQuote = FindViewById<CheckBox>(Resource.Id.chb_IsQuote);
            // The checkbox label and the input hint both come from atUserDisplayName. A null
            // name simply drops out of the concatenated label.
            chbIsQuote.Text = "引用" + atUserDisplayName + "的评论";
            // Gone removes the container from layout rather than leaving an empty gap.
            if (isShowQuoteCheckBox)
            {
                llCheckBoxContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                llCheckBoxContainer.Visibility = ViewStates.Gone;
            }
            chbIsQuote.Checked = isQuoteChecked;
            etComment.Focusable = true;
            etComment.Hint = atUserDisplayName;
            // Prefilled text is only applied when non-empty; otherwise the field starts blank with
            // the name as hint.
            if (!string.IsNullOrEmpty(commentModifyText))
            {
                etComment.Text = commentModifyText;
            }

            // Empty or null strings leave the layout's own text on the title and buttons.
            if (!string.IsNullOrEmpty(title))
            {
                tvTitle.Text = title;
            }
            if (!string.IsNullOrEmpty(confirmText))
            {
                btnConfirm.Text = confirmText;
            }
            if (!string.IsNullOrEmpty(cancelText))
            {
                btnCancel.Text = cancelText;
            }

            // The click reads the field and checkbox at click time, so the callback gets whatever
            // the user has edited. The dialog is not dismissed here; closing it is left to the
            // callback.
            btnConfirm.Click += (s, e) =>
            {
                if (confirmAction == null)
                {
                    confirmAtUserAction.Invoke(etComment.Text, chbIsQuote.Checked);
                }
                else
                {
                    confirmAction.Invoke(etComment.Text);
                }
            };
            btnCancel.Click += (s, e) =>
            {
                // Cancel also leaves dismissal to the callback.
                cancelAction.Invoke();
            };
        }
        /// <summary>
        /// Returns the same instance so callers can show and keep a reference in one expression.
        /// </summary>
        public CommentDialog ShowDialog()
        {
            Show();
            return this;
        }
    }
}
