/*
 * Screen for writing a post and publishing it through MonmentAddPresenter. The publish button is
 * enabled only while the text box has characters. A tap checks login, trims the text and passes it
 * to the presenter, which answers through AddMonmentSuccess or AddMonmentFail. Success returns
 * Result.Ok with a "publishResult" extra and finishes, while failure shows the error and
 * re-enables the button. The back arrow is routed to NavBackHandler so that unsaved text asks for
 * confirmation before leaving.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.MonmentAddContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using Android.Support.V7.App;
using taltetia.xamarinandroid.Widgets;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "MonmentAddActivity")]
    public class MonmentAddActivity : BaseActivity<IMonmentAddView, MonmentAddPresenter>, IMonmentAddCallBack, IMonmentAddView, View.IOnClickListener
    {
        private Button btnPublish;
        private EditText etContent;
        private CommonDialog closeConfirmDialog;
        protected override int LayoutResourceId => Resource.Layout.activity_monment_add;

        protected override string ToolbarTitle => "发布闪存";
        /// <summary>
        /// Turned off so that the handler registered in InitActivityView through
        /// NavigationBackHandler decides what the back arrow does.
        /// </summary>
        protected override bool IsDefaultNavigationClick => false;



        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter is assigned before InitActivityView wires the click listener that uses
            // it.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);

        }

        protected override void OnResume()
        {
            // The null-conditional call skips the hide when the base class has not created a login
            // dialog.
            loginDialog?.Hide();
            base.OnResume();
        }
        public void OnClick(View v)
        {
            // A logged-out user gets the login dialog for any tapped view, and nothing else runs.
            if (IsLogin==false)
            {
                loginDialog.Show();
                return;
            }
            if (v.Id == Resource.Id.btnPublish)
            {
                // Trimming means input such as "   " becomes empty and gets the toast. The button
                // was still enabled for it, because EditContentTextChanged counts untrimmed
                // length.
                var content = etContent.Text.Trim();
                if (!string.IsNullOrEmpty(content))
                {
                    // The button is disabled before the request, so repeated taps send the post
                    // once. AddMonmentFail enables it again.
                    btnPublish.Enabled = false;
                    // The request runs in a lambda queued on the button's message queue, after
                    // this click handler has returned.
                    btnPublish.Post(async () =>
                    {
                        await presenter.AddMonmentAsync(content,this);
                    });
                }
                else
                {
                    ToastUtil.ToastShort(this, "请输入内容");
                }
            }
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // Built once and reused. Confirm finishes the activity, while cancel only hides the
            // dialog and keeps the text.
            closeConfirmDialog = new CommonDialog(this,"提示", "确定离开,您的闪存还未保存","确认","取消", () =>
            {
                ActivityCompat.FinishAfterTransition(this);//结束当前activity 
            }, () => {
                closeConfirmDialog.Hide();
            });
            btnPublish = FindViewById<Button>(Resource.Id.btnPublish);
            // Starts disabled because the box starts empty; EditContentTextChanged keeps it in
            // step afterwards.
            btnPublish.Enabled = false;
            btnPublish.SetOnClickListener(this);
            etContent = FindViewById<EditText>(Resource.Id.etContent);
            etContent.TextChanged += EditContentTextChanged;
            NavigationBackHandler(NavBackHandler);
        }

        private void NavBackHandler(object obj, Android.Support.V7.Widget.Toolbar.NavigationClickEventArgs e)
        {
            // Checks the untrimmed text, so even spaces bring up the confirmation dialog.
            if (!string.IsNullOrEmpty(etContent.Text))
            {
                closeConfirmDialog.Show();
            }
            else
            {
                ActivityCompat.FinishAfterTransition(this);//结束当前activity 
            }
        }

        protected override void SetToolbarTitle(string title)
        {
            base.SetToolbarTitle(title);
        }

        private void EditContentTextChanged(object sender, TextChangedEventArgs e)
        {
            if (etContent.Text.Length > 0)
            {
                btnPublish.Enabled = true;
            }
            else
            {
                btnPublish.Enabled = false;
            }
        }

        /// <summary>
        /// Interface member with no work on this screen; calls do nothing.
        /// </summary>
        public void SetLocalMonmentList()
        {
        }

        public void RequestStart()
        {
        }

        protected override MonmentAddPresenter CreatePresenter(IMonmentAddView view)
        {
            return new MonmentAddPresenter(view);
        }

        public void AddMonmentFail(string error)
        {
           ToastUtil.ToastShort(this, error);
            btnPublish.Enabled = true;
        }

        public void AddMonmentSuccess()
        {
            ToastUtil.ToastShort(this, "发布成功");
            var intent = new Intent();
            intent.PutExtra("publishResult", true);
            // The result is set before finishing so the calling activity receives Ok together with
            // the extra.
            SetResult(Result.Ok, intent);
            ActivityCompat.FinishAfterTransition(this);//结束当前activity 
        }

        public void RequestEnd()
        {
        }
    }
}
