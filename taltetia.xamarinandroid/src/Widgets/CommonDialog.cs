/*
 * Shows a title, a message and buttons that only hand control back to the caller. The constructors
 * store the texts and actions and set the window animation. When the dialog is created, OnCreate
 * inflates dialog_common and InitView copies the stored texts into it and attaches the button
 * handlers. The caller's actions must dismiss the dialog themselves.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace taltetia.xamarinandroid.Widgets
{
    /// <summary>
    /// Confirm dialog with a title, a message and one or two buttons. The buttons only run the
    /// caller's actions; closing the dialog is up to those actions.
    /// </summary>
    public class CommonDialog : Android.App.Dialog
    {
        private string title;
        private string message;
        private string confirmText;
        private string cancelText;
        private bool showCancel;
        private Action confirmAction;
        private Action cancelAction;

        /// <summary>
        /// Two-button form. A null action is skipped by its button, so that button then does
        /// nothing.
        /// </summary>
        public CommonDialog(Context context, string title, string message, string confirmText, string cancelText, Action confirmAction, Action cancelAction)
            : base(context, Resource.Style.CommonDialog)
        {
            this.title = title;
            this.message = message;
            this.confirmText = confirmText;
            this.cancelText = cancelText;
            this.showCancel = true;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
            SetAnimation(Resource.Style.CommentAnimation);
        }

        /// <summary>
        /// One-button form: with showCancel false only the confirm button is shown.
        /// </summary>
        public CommonDialog(Context context, string title, string message, string confirmText, bool showCancel, Action confirmAction)
            : base(context, Resource.Style.CommonDialog)
        {
            this.title = title;
            this.message = message;
            // cancelText and cancelAction stay null here. They are only read when showCancel is
            // true.
            this.confirmText = confirmText;
            this.showCancel = showCancel;
            this.confirmAction = confirmAction;
            SetAnimation(Resource.Style.CommentAnimation);
        }

        public void SetAnimation(int resId)
        {
            // The window exists once the base constructor has run, so the constructors can set the
            // animation before the dialog is shown.
            Window.SetWindowAnimations(resId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.dialog_common);
            // A tap outside the dialog leaves it open, so it closes through a button's action or
            // the back key.
            SetCanceledOnTouchOutside(false);
            InitView();
        }

        /// <summary>
        /// Runs after SetContentView, because the views are looked up in the layout that call
        /// inflates.
        /// </summary>
        void InitView()
        {
            var tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            var tvMessage = FindViewById<TextView>(Resource.Id.tv_message);
            var btnConfirm = FindViewById<Button>(Resource.Id.btn_confirm);
            var btnCancel = FindViewById<Button>(Resource.Id.btn_cancel);

            tvTitle.Text = title;
            tvMessage.Text = message;
            btnConfirm.Text = confirmText;
            btnConfirm.Click += (s, e) =>
            {
                confirmAction?.Invoke();
            };
            if (showCancel)
            {
                btnCancel.Text = cancelText;
                btnCancel.Click += (s, e) =>
                {
                    cancelAction?.Invoke();
                };
            }
            else
            {
                // Gone rather than invisible, so the hidden button takes no room and the confirm
                // button stands alone.
                btnCancel.Visibility = ViewStates.Gone;
            }
        }
    }
}
