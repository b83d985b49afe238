/*
 * Shows the comments of one news item in a pull-to-refresh list and lets the user post, reply to,
 * quote, edit, delete, agree with and oppose comments. Each network action goes through the
 * presenter, which answers through this activity's callback methods; those methods update the
 * adapter's list, hide dialogs and show toasts. The news id is read once from the launching intent
 * and sent with every request. Before a per-comment action is sent, the chosen comment (and, for
 * votes, the vote kind) is stored in fields so the matching callback knows which row to change.
 * Successful posts and edits reload the whole list.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.NewsCommentListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System;
using System.Collections.Generic;
using System.Linq;

namespace taltetia.xamarinandroid.Activities
{
    [global::Android.App.ActivityAttribute(Label = "NewsCommentActivity")]

    public class NewsCommentActivity : BaseActivity<INewsCommentListView, NewsCommentListPresenter>, IAddCommentNewsCallBack, IDeleteCommentNewsCallBack, INewsCommentListView, IBaseView, INewsCommentListCallBack, IUpdateCommentNewsCallBack, IDiggOrBuryCommentCallBack, global::Android.Views.View.IOnClickListener, taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore.IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener
    {
        SwipeRefreshLayout swipe;
        RecyclerView recyclerView;
        /// <summary>
        /// Both are inflated in InitActivityView from their own layouts; only emptyView is handed
        /// to the adapter, while both are registered as click sources.
        /// </summary>
        View emptyView;
        View failView;
        BlogOrNewsCommentAdapter adapter;

        CommonDialog deleteCommentDialog;
        /// <summary>
        /// Rebuilt by ShowCommentDialogHandler for each reply or edit, so it stays null until the
        /// first one; the add callbacks check for that before hiding it.
        /// </summary>
        CommentDialog commentDialogAt;
        /// <summary>
        /// Created once for top-level comments and opened by the bottom button.
        /// </summary>
        CommentDialog defaultCommentDialog;
        /// <summary>
        /// Set to 1 by each OnRefresh; the list request itself is sent with only the news id and
        /// this callback.
        /// </summary>
        int pageIndex;
        /// <summary>
        /// The list last given to the adapter; the vote and delete callbacks search and change it
        /// by CommentId. It stays null until a non-empty list arrives.
        /// </summary>
        List<BlogCommentModel> adapterDataSource;
        int collectDeleteId;
        /// <summary>
        /// True after an agree and false after an oppose; DiggOrBuryCommentSuccess uses it to pick
        /// which counter to overwrite.
        /// </summary>
        bool tempIsDigg;
        int parameterNewsId;
        /// <summary>
        /// The comment last acted on by a vote, reply, edit or delete. Submit handlers and
        /// callbacks read it later, so starting a second action before the first answers makes them
        /// act on the newer comment.
        /// </summary>
        BlogCommentModel tempSelectedNewsCommentModel;
        UserProfileModel currentLoginUser;

        protected override int LayoutResourceId
        {
            get { return Resource.Layout.NewsComment; }
        }
        protected override string ToolbarTitle { get { return "新闻评论"; } }

        Button btnCommentWindow;
        EditText etComment;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter has to exist before InitActivityView, which posts the first list
            // request through it.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);

        }

        /// <summary>
        /// One listener serves the views registered in InitActivityView, matched either by id or by
        /// reference; the comment button opens the top-level comment dialog.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.failView)
            {
                OnRefresh();
            }
            if (v == failView)
            {
                RequestStart();
            }
            if (v.Id == Resource.Id.btnCommentWindow)
            {
                defaultCommentDialog.Show();
            }
        }
        /// <summary>
        /// Called by the swipe gesture and by RequestStart; the result comes back through
        /// GetNewsCommentListSuccess or GetNewsCommentListFail.
        /// </summary>
        public async void OnRefresh()
        {
            pageIndex = 1;
            await presenter.GetNewsCommentListAsync(parameterNewsId, this);
        }
        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // The intent must carry a bundle under "newsModel" holding a serialized NewsModel;
            // only its NewsId is kept.
            Bundle bundle = Intent.GetBundleExtra("newsModel");
            parameterNewsId = ObjectTypeConvert.GetJsonModel<NewsModel>(bundle, "newsModel").NewsId;
            currentLoginUser = UserInfoManager.Instance().GetLoginUserInfo();
            // Confirming deletes the comment that ShowDeleteCommentDialog stored in
            // tempSelectedNewsCommentModel.
            deleteCommentDialog = new CommonDialog(this, "删除评论", "你确定删除这条评论?", "确认", "取消", () =>
            {
                DeleteMySelfCommentHandler();
            }, () => { deleteCommentDialog.Hide(); });
            defaultCommentDialog = new CommentDialog(this, "我也来说两句", "确认", "取消", SubmitComment, () => { defaultCommentDialog.Hide(); });

            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.RecycleCommon);
            btnCommentWindow = FindViewById<Button>(Resource.Id.btnCommentWindow);

            var img = FindViewById<XCircleImageView>(Resource.Id.img);
            // The fallback icon is shown while the avatar loads and stays if loading fails.
            Glide.With(this)
                .AsBitmap()
                .Load(CurrentLoginUser.UserAvatarUrl)
                .Error(Resource.Mipmap.gaeheadicon)
                .Placeholder(Resource.Mipmap.gaeheadicon)
                .Into(img);

            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);

            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            // Inflated with the list's parent for layout parameters but not attached to it.
            emptyView = LayoutInflater.Inflate(Resource.Layout.EmptyView, (ViewGroup)recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.FailView, (ViewGroup)recyclerView.Parent, false);

            // Each row action calls back into one of these handlers with its own comment model.
            adapter = new BlogOrNewsCommentAdapter(this, "", CurrentLoginUser, loginDialog, PostDiggCommentHandler, PostBuryCommentHandler, ShowDeleteCommentDialog, ShowCommentDialogHandler);

            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            btnCommentWindow.SetOnClickListener(this);
            // Posted so that the first load runs on the UI thread after InitActivityView has
            // returned.
            recyclerView.Post(() =>
            {
                SetLocalNewsCommentList();
                RequestStart();
            });
        }


        public void SetLocalNewsCommentList()
        {
            recyclerView.Post(async () =>
            {
            });
        }
        public void RequestStart()
        {
            // The spinner is switched on by hand because setting Refreshing from code does not
            // fire OnRefresh.
            swipe.Refreshing = true;
            OnRefresh();
        }
        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }
        /// <summary>
        /// Handles both refresh and load-more results on the UI thread. A non-empty list replaces
        /// the adapter's data as a whole; an empty list leaves the shown rows and adapterDataSource
        /// as they were.
        /// </summary>
        public void GetNewsCommentListSuccess(List<BlogCommentModel> list)
        {

            recyclerView.Post(async () =>
            {
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                if (list.Count > 0)
                {
                    adapterDataSource = list;
                    adapter.SetNewData(adapterDataSource);
                    adapter.NotifyDataSetChanged();
                }

            });
        }
        /// <summary>
        /// RequestEnd runs at once, before the posted block.
        /// </summary>
        public void GetNewsCommentListFail(string error)
        {
            recyclerView.Post(() =>
            {
                // Load-more turned swipe off; a failed request must turn it back on as well.
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                ToastUtil.ToastShort(this, error);
            });
            RequestEnd();
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

            }

            return base.OnOptionsItemSelected(item);
        }
        protected override NewsCommentListPresenter CreatePresenter(INewsCommentListView view)
        {
            return new NewsCommentListPresenter(this);
        }
        /// <summary>
        /// Sends the same presenter request as OnRefresh but leaves pageIndex alone; the result
        /// goes through GetNewsCommentListSuccess, which replaces rather than appends.
        /// </summary>
        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
             {
                 // Swipe stays off until the list or a failure arrives, so a pull-to-refresh cannot
                 // overlap this request.
                 swipe.Enabled = false;
                 await presenter.GetNewsCommentListAsync(parameterNewsId, this);
             });
        }

        /// <summary>
        /// The response only carries counts, so the target comment and vote kind are stored first.
        /// The request holds the comment id, the news id and the action "agree";
        /// PostBuryCommentHandler differs only in "anti" and tempIsDigg being false.
        /// </summary>
        private void PostDiggCommentHandler(BlogCommentModel model)
        {
            tempSelectedNewsCommentModel = model;
            tempIsDigg = true;
            DiggOrBuryNewsCommentModel diggOrBuryCommentModel = new DiggOrBuryNewsCommentModel();
            diggOrBuryCommentModel.commentId = model.CommentId;
            diggOrBuryCommentModel.action = "agree";
            diggOrBuryCommentModel.contentId = parameterNewsId;
            swipe.Post(async () =>
            {
                await presenter.DiggOrBuryCommentAsync(diggOrBuryCommentModel, this);
            });
        }

        private void PostBuryCommentHandler(BlogCommentModel model)
        {
            tempSelectedNewsCommentModel = model;
            tempIsDigg = false;
            DiggOrBuryNewsCommentModel diggOrBuryCommentModel = new DiggOrBuryNewsCommentModel();
            diggOrBuryCommentModel.commentId = model.CommentId;
            diggOrBuryCommentModel.action = "anti";
            diggOrBuryCommentModel.contentId = parameterNewsId;

            swipe.Post(async () =>
            {
                await presenter.DiggOrBuryCommentAsync(diggOrBuryCommentModel, this);
            });
        }

        /// <summary>
        /// Builds a fresh reply-or-edit dialog for the tapped comment. When its display name
        /// matches the logged-in user's, the dialog opens in edit mode with the old text, quote
        /// state and the submit label changed; otherwise it opens empty as a reply addressed to the
        /// comment's author.
        /// </summary>
        private void ShowCommentDialogHandler(BlogCommentModel model)
        {
            string commentText = string.Empty;
            bool isQuoteChecked = false;
            string btnSubmitText = "确认";
            bool defaultQuoteChecked = true;
            string replyUserDisplayName = model.UserDisplayName;
            // Ownership is decided by comparing display names, not ids.
            if (model.UserDisplayName == currentLoginUser.UserDisplayName)
            {
                commentText = model.CommentText;
                isQuoteChecked = model.IsHasQuote;
                btnSubmitText = "修改";
                // When editing a reply, the dialog shows the original reply target instead of the
                // user's own name.
                if (!string.IsNullOrEmpty(model.ReplyUserDisplayName))
                {
                    replyUserDisplayName = model.ReplyUserDisplayName;
                    if (model.ReplyUserDisplayName == model.UserDisplayName)
                    {
                        model.ReplyUserDisplayName = model.UserDisplayName;
                    }
                }
                else
                {
                    // Clearing the reply name makes SubmitCommentAtOrQuote leave out the "@" line
                    // when the edit is saved.
                    model.ReplyUserDisplayName = "";
                }
                // With no quoted text, the dialog's quote option starts off unchecked.
                if (string.IsNullOrEmpty(model.QuoteText))
                {
                    defaultQuoteChecked = false;
                }
            }
            commentDialogAt = new CommentDialog(this, "我也来说两句", btnSubmitText, "取消", defaultQuoteChecked, isQuoteChecked, "@" + replyUserDisplayName, commentText,
                SubmitCommentAtOrQuote, () => { commentDialogAt.Hide(); });
            // Stored before Show so the submit callback acts on this comment.
            tempSelectedNewsCommentModel = model;
            commentDialogAt.Show();
        }
        private void ShowDeleteCommentDialog(BlogCommentModel model)
        {
            tempSelectedNewsCommentModel = model;
            deleteCommentDialog.Show();
        }

        /// <summary>
        /// Only sends the request; the row is removed from the list in DeleteCommentNewsSuccess.
        /// </summary>
        private void DeleteMySelfCommentHandler()
        {
            DeleteNewsCommentModel model = new DeleteNewsCommentModel(tempSelectedNewsCommentModel.CommentId);
            swipe.Post(async () =>
            {
                await presenter.DeleteCommentNews(model, this);
            });
        }
        /// <summary>
        /// Rejects null or empty text, then text whose trimmed length is under 3, so "  ab "
        /// (trimmed "ab") is refused and "abc" passes. Editing versus replying follows the same
        /// display-name test as ShowCommentDialogHandler.
        /// </summary>
        private void SubmitCommentAtOrQuote(string commentText, bool isQuoteChecked)
        {
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }
            if (commentText.Trim().Length < 3)
            {
                ToastUtil.ToastShort(this, "评论内容至少3个字符");
                return;
            }
            swipe.Post(async () =>
            {
                // Edit branch: the stored QuoteText and ReplyUserDisplayName are put back around
                // the new text. For reply name "bob", quote "hi" checked and text "abc", the
                // content becomes "@bob\n[quote]\nhi\n[/quote]\nabc".
                if (tempSelectedNewsCommentModel.UserDisplayName == CurrentLoginUser.UserDisplayName)
                {
                    string quoteText = string.Empty;
                    if (isQuoteChecked)
                    {
                        quoteText = "[quote]\n" + tempSelectedNewsCommentModel.QuoteText + "\n[/quote]\n" + commentText;
                    }
                    if (!string.IsNullOrEmpty(tempSelectedNewsCommentModel.ReplyUserDisplayName))
                    {
                        quoteText = "@" + tempSelectedNewsCommentModel.ReplyUserDisplayName + "\n" + (string.IsNullOrEmpty(quoteText) ? commentText : quoteText);
                    }
                    var updateModel = new UpdateNewsCommentModel();
                    updateModel.CommentContent = string.IsNullOrEmpty(quoteText) ? commentText : quoteText;
                    updateModel.ContentID = parameterNewsId;
                    updateModel.CommentID = tempSelectedNewsCommentModel.CommentId.ToString();
                    await presenter.UpdateCommentNewsAsync(updateModel, this);
                }
                else
                {
                    // Reply branch: the parent's CommentText is quoted and its author prefixed.
                    // For author "ann", comment "hi" quoted and text "yes", the content is
                    // "@ann\n[quote]\nhi\n[/quote]\nyes", and ParentCommentId is the parent's id
                    // as a string.
                    if (isQuoteChecked)
                    {
                        commentText = "[quote]\n" + tempSelectedNewsCommentModel.CommentText + "\n[/quote]\n" + commentText;
                    }
                    //添加新评论
                    if (!string.IsNullOrEmpty(tempSelectedNewsCommentModel.UserDisplayName))
                    {
                        commentText = "@" + tempSelectedNewsCommentModel.UserDisplayName + "\n" + commentText;
                    }

                    NewsAddCommentModel model = new NewsAddCommentModel();
                    model.Content = commentText;
                    model.ContentID = parameterNewsId;
                    model.ParentCommentId = tempSelectedNewsCommentModel.CommentId.ToString();
                    await presenter.AddCommentNewsAsync(model, this);
                }
            });
        }


        /// <summary>
        /// Uses the same length checks as SubmitCommentAtOrQuote; a ParentCommentId of "0" sends
        /// the comment as top-level.
        /// </summary>
        private void SubmitComment(string commentText)
        {
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }
            if (commentText.Trim().Length < 3)
            {
                ToastUtil.ToastShort(this, "评论内容至少3个字符");
                return;
            }
            swipe.Post(async () =>
            {
                NewsAddCommentModel model = new NewsAddCommentModel();
                model.Content = commentText;
                model.ContentID = parameterNewsId;
                model.ParentCommentId = "0";
                await presenter.AddCommentNewsAsync(model, this);
            });
        }

        /// <summary>
        /// Overwrites only the counter named by tempIsDigg on the stored comment with the count
        /// from the server, then redraws every row.
        /// </summary>
        public void DiggOrBuryCommentSuccess(ResponseDiggOrBuryNewsCommentModel model)
        {
            if (tempIsDigg)
            {
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedNewsCommentModel.CommentId).DiggCount = model.AgreeCount;
            }
            else
            {
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedNewsCommentModel.CommentId).BuryCount = model.AntiCount;
            }
            adapter.NotifyDataSetChanged();
            ToastUtil.ToastShort(this, model.Message);
        }
        public void DiggOrBuryCommentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        /// <summary>
        /// Either dialog may have been used, so both are hidden before the list is reloaded to show
        /// the new comment.
        /// </summary>
        public void AddCommentNewsSuccess()
        {
            if (commentDialogAt != null)
            {
                commentDialogAt.Hide();
            }
            if (defaultCommentDialog != null)
            {
                defaultCommentDialog.Hide();
            }
            RequestStart();
            ToastUtil.ToastShort(this, "评论成功");
        }

        public void AddCommentNewsFail(string error)
        {
            if (commentDialogAt != null)
            {
                commentDialogAt.Hide();
            }
            if (defaultCommentDialog != null)
            {
                defaultCommentDialog.Hide();
            }
            ToastUtil.ToastShort(this, error);
        }

        /// <summary>
        /// Removes the stored comment from adapterDataSource in place, matched by CommentId,
        /// without reloading from the server.
        /// </summary>
        public void DeleteCommentNewsSuccess()
        {
            BlogCommentModel deleteModel = adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedNewsCommentModel.CommentId);
            adapterDataSource.Remove(deleteModel);
            adapter.NotifyDataSetChanged();
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteCommentNewsFail(string error)
        {
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, error);
        }

        /// <summary>
        /// Reloads the list so the edited text is shown.
        /// </summary>
        public void UpdateCommentNewsSuccess()
        {
            RequestStart();
            commentDialogAt.Hide();
            ToastUtil.ToastShort(this, "修改评论成功");
        }

        public void UpdateCommentNewsFail(string error)
        {
            commentDialogAt.Hide();
            ToastUtil.ToastShort(this, error);
        }
    }
}
