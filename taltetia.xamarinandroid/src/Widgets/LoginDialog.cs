/*
 * A minimal dialog with one login button that runs the caller's action. It uses the shared dialog
 * style and comment animation.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using System;

namespace taltetia.xamarinandroid.Widgets
{
    public class LoginDialog : Android.App.Dialog
    {
        Action loginAction;
        public LoginDialog(Context context) : base(context, Resource.Style.CommonDialog) { }

        public LoginDialog(Context context, Action loginAction) : base(context, Resource.Style.CommonDialog)
        {
            this.loginAction = loginAction;
            SetAnimation(Resource.Style.CommentAnimation);
        }
        public void SetAnimation(int resId)
        {
            Window.SetWindowAnimations(resId);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.dialog_login);
            // Unlike the other dialogs, tapping outside closes it.
            SetCanceledOnTouchOutside(true);
            InitView();
        }

        void InitView()
        {
            var btnLogin = FindViewById<Button>(Resource.Id.btn_login);
            btnLogin.Click += (s, e) =>
            {
                // The button does not dismiss the dialog; the action decides what happens next.
                loginAction.Invoke();
            };
        }
    }
}
