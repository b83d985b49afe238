/*
 * A dialog asking the user to enter a code, with a title, a message and two buttons. The
 * constructor stores its arguments crosswise: capyText and copyAction go to the confirm button,
 * while confimInputCodeText and the code callback go to the cancel button. InitView binds the
 * views when the dialog is created, and neither button dismisses the dialog itself.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace taltetia.xamarinandroid.Widgets
{
    public class InputCodeDialog : Android.App.Dialog
    {
        string title;
        string message;
        string confirmText;
        string cancelText;
        Action cancelAction;
        Action<string> confirmAction;

        public InputCodeDialog(Context context) : base(context, Resource.Style.CommonDialog) { }

        /// <summary>
        /// Unlike the other dialogs, no animation is set here; callers wanting one call
        /// SetAnimation.
        /// </summary>
        public InputCodeDialog(Context context, string title, string message, string confimInputCodeText, string capyText, Action copyAction, Action<string> confirmAction) : base(context, Resource.Style.CommonDialog)
        {
            this.title = title;
            this.message = message;
            // The confirm button label comes from capyText and the cancel button label from
            // confimInputCodeText.
            this.confirmText = capyText;
            this.cancelText = confimInputCodeText;
            this.confirmAction = confirmAction;
            this.cancelAction = copyAction;
        }

        public void SetAnimation(int resId)
        {
            Window.SetWindowAnimations(resId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.dialog_input_code);
            SetCanceledOnTouchOutside(false);
            InitView();
        }

        void InitView()
        {
            var btnConfirm = FindViewById<Button>(Resource.Id.btn_confirm);
            var btnCancel = FindViewById<Button>(Resource.Id.btn_cancel);
            var tvTitle = FindViewById<TextView>(Resource.Id.tv_title);
            var tvMessage = FindViewById<TextView>(Resource.Id.tv_message);
            var etCode = FindViewById<EditText>(Resource.Id.et_code);

            if (!string.IsNullOrEmpty(title))
            {
                tvTitle.Text = title;
            }
            if (!string.IsNullOrEmpty(message))
            {
                tvMessage.Text = message;
            }
            if (!string.IsNullOrEmpty(confirmText))
            {
                btnConfirm.Text = confirmText;
            }
            if (!string.IsNullOrEmpty(cancelText))
            {
                btnCancel.Text = cancelText;
            }

            btnConfirm.Click += (s, e) =>
            {

                // The confirm button runs the copy action, which is stored in cancelAction.
                cancelAction.Invoke();

            };
            btnCancel.Click += (s, e) =>
            {
                // The cancel button passes the typed code to confirmAction.
                confirmAction.Invoke(etCode.Text);

            };
        }
        public InputCodeDialog ShowDialog()
        {
            Show();
            return this;
        }
    }
}
