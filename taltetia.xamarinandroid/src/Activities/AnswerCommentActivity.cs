/*
 * Shows the comments on one answer to a question, and lets the user refresh them, post or reply,
 * vote a comment up or down, and delete one. The first list comes from the starting intent's
 * bundle. Every later action goes through the presenter with this activity as the callback, and
 * the result arrives in the matching Success or Fail method. The comment picked in the adapter is
 * kept in tempSelectedAnswerCommentModel, and tempIsDigg records the vote direction, so the
 * callbacks can find that comment in adapterDataSource. Vote and delete results change that list
 * in place, while a successful add reloads the whole list through OnRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;

using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using static taltetia.xamarinandroid.Contracts.AnswerCommentContract;

using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Response;
using Java.Lang;
using static Android.Views.ViewGroup;
using Activity = Android.App.Activity;
using Console = System.Console;
using ProgressDialog = Android.App.ProgressDialog;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "AnswerCommentActivity")]
    public class AnswerCommentActivity : BaseActivity<IAnswerCommentView, AnswerCommentPresenter>, IAnswerCommentView,
        IDeleteAnswerCommentCallBack, IDiggOrBuryAnswerCommentCallBack, IGetAnswerCommentListCallBack, IAddAnswerCommentCallBack,
        View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private View emptyView;
        private View failView;
        private BlogOrNewsCommentAdapter adapter;
        private CommonDialog deleteCommentDialog;
        private CommentDialog commentDialogAt;//评论弹窗
        private CommentDialog defaultCommentDialog;//评论弹窗默认
        /// <summary>
        /// The list on screen. Vote and delete callbacks change entries here and then call
        /// NotifyDataSetChanged. It is replaced on each sort, so it is the list last passed to
        /// SetNewData.
        /// </summary>
        private List<BlogCommentModel> adapterDataSource;
        private int parameterQuestionId;
        private int parameterAnswerId;
        /// <summary>
        /// True for an up vote and false for a down vote. DiggOrBuryAnswerCommentSuccess reads it
        /// to choose whether DiggCount or BuryCount goes up.
        /// </summary>
        private bool tempIsDigg;
        private string parameterUserId;//用于判断当前页面用户id和当前登录用户id是否相等的
        /// <summary>
        /// The comment the latest vote, reply or delete was started on, read later by the
        /// callbacks. Starting a second action before the first returns replaces it, so the first
        /// callback then acts on the second comment.
        /// </summary>
        private BlogCommentModel tempSelectedAnswerCommentModel;
        private Button btnCommentWindow;
        protected override int LayoutResourceId => Resource.Layout.activity_blogOrNewsCommentList;

        protected override string ToolbarTitle => "回答评论";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter is set before the view is built, so every handler wired in
            // InitActivityView finds it assigned when it runs.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
        }

        protected override void OnResume()
        {
            // Hides the login dialog, if it was created and shown, each time the activity returns
            // to the foreground.
            if (loginDialog != null)
                loginDialog.Hide();
            base.OnResume();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btn_comment:

                    // Posting a comment needs a logged-in user, so a guest is shown the login
                    // dialog instead of the comment dialog.
                    if (!IsLogin)
                    {
                        loginDialog.Show();

                    }
                    else
                    {
                        defaultCommentDialog.Show();

                    }



                    break;
                default:
                    // A tap on the fail or empty view reloads the list.
                    if (v == failView || v == emptyView)
                    {
                        OnRefresh();
                    }
                    break;
            }
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // The bundle extra and the JSON entry inside it share one key, and the starting code
            // must use that same spelling. The question and answer ids read below are used by
            // every later request.
            var _bundle = Intent.GetBundleExtra("answerCommnetList");
            adapterDataSource = ObjectTypeConvert.GetJsonModel<List<BlogCommentModel>>(_bundle, "answerCommnetList");
            parameterQuestionId = _bundle.GetInt("questionId");
            parameterAnswerId = _bundle.GetInt("answerId");
            // Confirming deletes tempSelectedAnswerCommentModel. The dialog stays open until
            // DeleteAnswerCommentSuccess or DeleteAnswerCommentFail hides it.
            deleteCommentDialog = new CommonDialog(this, "删除评论", "你确定删除这条评论?", "确认", "取消",
                () =>
                {
                    DeleteMySelfCommentHandler();
                },
                () =>
                {
                    deleteCommentDialog.Hide();
                });
            //我也来说两句-默认
            defaultCommentDialog = new CommentDialog(this, "我也来说两句", "确认", "取消",
               new Action<string>(SubmitComment), () => { defaultCommentDialog.Hide(); });
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_btl);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.btl_recyclerView);
            btnCommentWindow = FindViewById<Button>(Resource.Id.btn_comment);
            var img_commentAvatar = FindViewById<XCircleImageView>(Resource.Id.img_commentAvatar);
            // The avatar beside the comment button shows the logged-in user's picture, or the
            // not-logged-in image for a guest.
            if (IsLogin)
            {
                Glide.With(this).AsBitmap().Load(CurrentLoginUser.UserAvatarUrl)
                    .Error(Resource.Drawable.Image_Default_Error)
                    .Placeholder(Resource.Drawable.Image_Default_Loading).Into(img_commentAvatar);
            }
            else
            {
                Glide.With(this).AsBitmap().Load(Resource.Drawable.Image_Default_Notlogin)
                  .Error(Resource.Drawable.Image_Default_Error)
                  .Placeholder(Resource.Drawable.Image_Default_Loading).Into(img_commentAvatar);
            }


            recyclerView.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(this));
            // Both views are inflated against the list's parent for layout parameters but not
            // attached. The adapter shows emptyView, and failView is only given a click listener
            // here.
            emptyView = LayoutInflater.Inflate(Resource.Layout.layout_emptydata, (ViewGroup)recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.layout_requestdatafail, (ViewGroup)recyclerView.Parent, false);
            // The adapter receives this empty user id together with the current login user.
            parameterUserId = "";
            //适配器初始化
            adapter = new BlogOrNewsCommentAdapter(this,
                           parameterUserId, CurrentLoginUser,
                           loginDialog,
                           new Action<BlogCommentModel>(PostDiggCommentHandler),
                           new Action<BlogCommentModel>(PostBuryCommentHandler),
                           new Action<BlogCommentModel>(ShowDeleteCommentDialog), new Action<BlogCommentModel>(ShowCommentDialogHandler));
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            adapter.SetEmptyView(emptyView);
            //重新加载事件
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            btnCommentWindow.SetOnClickListener(this);
            swipe.SetOnRefreshListener(this);
            // Filling the list is posted so that it runs after the view setup finishes. Comments
            // are sorted newest first, so times 10:00, 12:00 and 11:00 show as 12:00, 11:00,
            // 10:00. A null or empty bundle list leaves the empty view in place.
            recyclerView.Post(() =>
            {
                if (adapterDataSource != null && adapterDataSource.Count > 0)
                {
                    adapterDataSource = adapterDataSource.OrderByDescending(s => s.CommentDateTime).ToList();
                    adapter.SetNewData(adapterDataSource);
                    adapter.NotifyDataSetChanged();
                }
            });

        }

        /// <summary>
        /// Delivers the list fetched by OnRefresh and applies it on the UI thread. A non-empty
        /// result replaces adapterDataSource with a newly sorted list, so later lookups by id
        /// search the fresh data.
        /// </summary>
        public void GetAnswerCommentListSuccess(List<BlogCommentModel> list)
        {
            recyclerView.Post(() =>
            {
                // An empty result is ignored, so the previously shown comments stay on screen.
                if (list.Count > 0)
                {
                    adapterDataSource = list.OrderByDescending(s => s.CommentDateTime).ToList();
                    adapter.SetNewData(adapterDataSource);
                    adapter.NotifyDataSetChanged();
                }

            });
        }

        public void GetAnswerCommentListFail(string error)
        {
            recyclerView.Post(() =>
            {
                ToastUtil.ToastShort(this, error);
            });
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_answerCommentBack:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// 赞成评论
        /// </summary>
        /// <param name="model"></param>
        private void PostDiggCommentHandler(BlogCommentModel model)
        {
            // The comment and vote direction are stored before the request, because the success
            // callback gets only the server response and needs them to update the right counter.
            tempSelectedAnswerCommentModel = model;
            tempIsDigg = true;
            swipe.Post(async () =>
            {
                await presenter.DiggOrBuryAnswerCommentAsync(tempSelectedAnswerCommentModel.CommentId, "digg", this);
            });
        }

        /// <summary>
        /// 反对评论
        /// </summary>
        /// <param name="model"></param>
        private void PostBuryCommentHandler(BlogCommentModel model)
        {
            tempSelectedAnswerCommentModel = model;
            tempIsDigg = false;
            swipe.Post(async () =>
            {
                // Same request as an up vote, but with "bury", and tempIsDigg is false so the
                // down-vote count is raised.
                await presenter.DiggOrBuryAnswerCommentAsync(tempSelectedAnswerCommentModel.CommentId, "bury", this);
            });
        }

        /// <summary>
        /// 显示评论text界面
        /// </summary>
        private void ShowCommentDialogHandler(BlogCommentModel model)
        {
            // No reply dialog opens for the user's own comment.
            if (model.UserId == CurrentLoginUser.UserId)
            {
                return;
            }

            var content = string.Empty;
            // A new reply dialog is built on each call, prefilled with "@" and the author's
            // display name. It sends its result to SubmitReplyComment.
            commentDialogAt = new CommentDialog(this, "我也来说两句", "确认", "取消",
                false, false, "@" + model.UserDisplayName, content, new Action<string, bool>(SubmitReplyComment), () => { commentDialogAt.Hide(); });
            tempSelectedAnswerCommentModel = model;
            commentDialogAt.Show();
        }


        /// <summary>
        /// 删除评论Dialog
        /// </summary>
        /// <param name="model"></param>
        private void ShowDeleteCommentDialog(BlogCommentModel model)
        {
            tempSelectedAnswerCommentModel = model;
            deleteCommentDialog.Show();
        }

        private void DeleteMySelfCommentHandler()
        {
            swipe.Post(async () =>
            {
                // The delete request sends the question id together with the comment id.
                await presenter.DeleteAnswerCommentAsync(parameterQuestionId, tempSelectedAnswerCommentModel.CommentId, this);
            });
        }


        private void SubmitReplyComment(string commentText, bool isQuoteChecked)
        {
            // An empty reply is rejected here before it reaches SubmitComment, which checks the
            // same condition again.
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }
            swipe.Post(async () =>
            {
                // A reply uses the same add request as a top-level comment, built from the answer
                // and question ids and the dialog's text.
                SubmitComment(commentText);
            });
        }

        /// <summary>
        /// 提交评论
        /// </summary>
        /// <param name="commentText"></param>
        private void SubmitComment(string commentText)
        {
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }
            swipe.Post(() =>
            {
                swipe.Post(async () =>
                {
                    // The new comment is attached to this answer and question, and
                    // AddAnswerCommentSuccess or AddAnswerCommentFail receives the outcome.
                    await presenter.AddAnswerCommentAsync(new QuestionAnswerAddCommentModel(parameterAnswerId, parameterQuestionId, commentText), this);
                });
            });
        }

        public void DiggOrBuryAnswerCommentSuccess(ResponseJsonModel model)
        {
            // Updates the vote count locally instead of reloading. The comment is found by
            // CommentId, so a DiggCount of 4 becomes 5 after an up vote succeeds, and the server's
            // message is then shown.
            if (tempIsDigg)
            {
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedAnswerCommentModel.CommentId).DiggCount += 1;
            }
            else
            {
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedAnswerCommentModel.CommentId).BuryCount += 1;
            }
            swipe.Post(async () =>
            {

            });
            adapter.NotifyDataSetChanged();

            ToastUtil.ToastShort(this, model.Message);
        }

        public void DiggOrBuryAnswerCommentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }
        #region 评论回复回调

        public void AddCommentBlogSuccess(ResponseAddCommentBlogModel model)
        {
            swipe.Post(async () =>
            {
            });
            // On success both comment dialogs that have been created are closed. On failure they
            // stay open with their text while the server's message is shown.
            if (model.IsSuccess)
            {
                if (commentDialogAt != null)
                {
                    commentDialogAt.Hide();
                }
                if (defaultCommentDialog != null)
                {
                    defaultCommentDialog.Hide();
                }
                ToastUtil.ToastShort(this, "感谢回复,服务器端执行耗时" + model.Seconds.ToString() + "毫秒");
            }
            else
            {
                ToastUtil.ToastShort(this, model.Message);
            }
        }

        public void AddCommentBlogFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        #endregion

        /// <summary>
        /// 删除回答评论回调
        /// </summary>
        public void DeleteAnswerCommentSuccess()
        {
            // Removes the deleted comment from the local list by CommentId rather than reloading,
            // then closes the confirm dialog.
            var deletedComment = adapterDataSource.FirstOrDefault(o => o.CommentId == tempSelectedAnswerCommentModel.CommentId);
            adapterDataSource.Remove(deletedComment);
            adapter.NotifyDataSetChanged();
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteAnswerCommentFail(string error)
        {
            // The confirm dialog closes on failure too, and the error is then shown.
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, error);
        }

        public void UpdateCommentBlogSuccess(ResponseJsonModel model)
        {
            if (model.IsSuccess)
            {
                swipe.Post(async () =>
                {
                });
                // Only the reply dialog is closed here.
                commentDialogAt.Hide();
                ToastUtil.ToastShort(this, "修改评论成功");
            }
            else
            {
                ToastUtil.ToastShort(this, model.Message);
            }
        }

        public void UpdateCommentBlogFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void RequestStart()
        {

        }

        public void RequestEnd()
        {
        }

        protected override AnswerCommentPresenter CreatePresenter(IAnswerCommentView v)
        {
            // Called from OnCreate with this activity as the view.
            return new AnswerCommentPresenter(v);
        }

        public void AddAnswerCommentSuccess()
        {
            // Either dialog may have sent the comment, so both are closed if they exist before the
            // list is reloaded to show the new comment.
            if (commentDialogAt != null)
            {
                commentDialogAt.Hide();
            }
            if (defaultCommentDialog != null)
            {
                defaultCommentDialog.Hide();
            }
            ToastUtil.ToastShort(this, "添加评论成功");
            //刷新列表
            OnRefresh();
        }

        public void AddAnswerCommentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        /// <summary>
        /// Runs on a swipe, on a tap of the empty or fail view, and after a comment is added.
        /// </summary>
        public void OnRefresh()
        {
            swipe.Post(async () =>
            {
                // The spinner is cleared only after the request is awaited. The list itself
                // arrives through GetAnswerCommentListSuccess or GetAnswerCommentListFail.
                await presenter.GetAnswerCommentListAsync(parameterQuestionId, parameterAnswerId, this);
                swipe.Refreshing = false;
            });
        }
    }
}
