/*
 * Shows a blog post's comments as a paged list with pull-to-refresh and load-more, and lets the
 * user add, reply to, edit, delete and vote on comments. The post id, user id and antiforgery
 * token come from the intent's "userIdBlogId" bundle and go with every presenter call, with the
 * activity passed as the callback. Results come back through the Success and Fail methods, which
 * update the adapter and redraw through the load-more wrapper. pageIndex holds the next page to
 * fetch, and tempSelectedBlogCommentModel with tempIsDigg carry the chosen comment from a user
 * action to its callback. Most successful writes reload from page 1.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.BlogCommentListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using static Android.Views.View;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "BlogCommentActivity")]
    public class BlogCommentActivity : BaseActivity<IBlogCommentListView, BlogCommentListPresenter>,
        IOnClickListener, IOnRefreshListener, Adapter.RecyclerViewBaseAdapter.LoadMore.IOnLoadMoreListener, IBlogCommentListView, IDeleteCommentBlogCallBack,
        IUpdateCommentBlogCallBack, IDiggOrBuryCommentCallBack, IAddCommentBlogCallBack, IBlogCommentListCallBack

    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private View emptyView, failView;
        private BlogOrNewsCommentAdapter adapter;

        private CommonDialog deleteCommentDialog;
        private CommentDialog commentDialogAt;
        private CommentDialog defaultCommentDialog;

        protected override int LayoutResourceId => Resource.Layout.activity_BlogComment;

        protected override string ToolbarTitle => "博客评论";

        /// <summary>
        /// Page to request next: 1 after a refresh, raised by one after each non-empty page in
        /// GetBlogCommentListSuccess.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Wraps the adapter and is the adapter the RecyclerView shows, so redraws after data
        /// changes are sent through it.
        /// </summary>
        private LoadMoreWrapper loadMoreWrapper;
        private List<BlogCommentModel> adapterDataSource;

        private int parameterBlogId;

        /// <summary>
        /// Set by the vote handlers so DiggOrBuryCommentSuccess knows whether to raise DiggCount or
        /// BuryCount.
        /// </summary>
        private bool tempIsDigg;

        private string parameterUserId;

        private string parameterAntiforgeryToken;

        /// <summary>
        /// The comment the latest action was taken on; the vote, delete, reply and edit callbacks
        /// all read it, so a newer selection replaces an older one before its reply arrives.
        /// </summary>
        private BlogCommentModel tempSelectedBlogCommentModel;

        private Button btnCommentWindow;

        private XCircleImageView iv_avatar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The activity is passed as the presenter's view, the same object that receives every
            // callback.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
        }

        public void OnClick(View v)
        {
            // This button and emptyView both route here through the shared listener; only a
            // matching id triggers a reload.
            if (v.Id == Resource.Id.btn_cancel)
            {
                OnRefresh();
            }
            // Matched by reference, because failView is an inflated view rather than a looked-up
            // id.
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
        /// Resets paging to page 1, so a successful result replaces the list instead of appending
        /// to it.
        /// </summary>
        public async void OnRefresh()
        {
            pageIndex = 1;
            await presenter.GetBlogCommentListAsync(parameterUserId, parameterBlogId, pageIndex, this);
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            // The activity must be started with this bundle; without it parameterBundle is null
            // and the reads below fail.
            var parameterBundle = Intent.GetBundleExtra("userIdBlogId");
            parameterBlogId = parameterBundle.GetInt("blogId");
            parameterUserId = parameterBundle.GetString("userId");
            parameterAntiforgeryToken = parameterBundle.GetString("antiforgeryToken");

            // Confirming deletes tempSelectedBlogCommentModel, which ShowDeleteCommentDialog sets
            // before showing this dialog.
            deleteCommentDialog = new CommonDialog(this, "删除评论", "你确定删除这条评论?", "确认", "取消", () => { DeleteMySelfCommentHandler(); }, () => deleteCommentDialog.Hide());

            // The plain "add comment" dialog; SubmitComment posts a top-level comment with no
            // parent.
            defaultCommentDialog = new CommentDialog(this, "我也来说两句", "确认", "取消", SubmitComment, () => defaultCommentDialog.Hide());

            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.rv_list);

            btnCommentWindow = FindViewById<Button>(Resource.Id.btnCommentWindow);

            var avatarView = FindViewById<XCircleImageView>(Resource.Id.iv_avatar);
            // Loads the logged-in user's avatar, falling back to the logo drawable while loading
            // and on error.
            Glide.With(this)
                .AsBitmap()
                .Load(CurrentLoginUser.UserAvatarUrl)
                .Error(Resource.Drawable.cnblog_logo)
                .Placeholder(Resource.Drawable.cnblog_logo)
                .Into(avatarView);

            swipe.SetColorSchemeResources(Resource.Color.colorAccent);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            emptyView = LayoutInflater.Inflate(Resource.Layout.item_empty, (ViewGroup)recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.item_fail, (ViewGroup)recyclerView.Parent, false);

            // The four handlers let row actions call back into this activity: vote up, vote down,
            // confirm delete and open the reply or edit dialog.
            adapter = new BlogOrNewsCommentAdapter(this, parameterUserId, CurrentLoginUser, loginDialog, PostDiggCommentHandler, PostBuryCommentHandler, ShowDeleteCommentDialog, ShowCommentDialogHandler);
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);

            // The wrapper replaces the plain adapter on the RecyclerView, so list changes
            // elsewhere notify loadMoreWrapper.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            recyclerView.SetAdapter(loadMoreWrapper);
            adapter.SetEmptyView(emptyView);

            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            btnCommentWindow.SetOnClickListener(this);

            // Queued on the view so the first load starts after view setup finishes; RequestStart
            // shows the spinner and fetches page 1.
            recyclerView.Post(() =>
            {
                SetLocalBlogCommentList();
                RequestStart();
            });
        }

        public void SetLocalBlogCommentList()
        {
            recyclerView.Post(async () =>
            {
            });
        }

        public void RequestStart()
        {
            // Shows the spinner first, then OnRefresh fetches page 1.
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

        #region 评论相关回调

        public void GetBlogCommentListSuccess(List<BlogCommentModel> list)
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

                // Page 1 replaces the list. Later pages append, and an empty later page ends
                // load-more.
                if (pageIndex == 1)
                {
                    if (swipe.Refreshing)
                    {
                        swipe.Post(() =>
                        {
                            swipe.Refreshing = false;
                        });
                    }

                    adapter.SetNewData(list);
                    loadMoreWrapper.NotifyAddData();
                }
                else
                {
                    if (list.Count > 0)
                    {
                        adapter.AddData(list);
                        loadMoreWrapper.LoadMoreComplete();
                    }
                    else
                    {

                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                }

                if (list.Count > 0)
                {
                    // Page 1's list is the one the adapter keeps and appends later pages to, so the
                    // vote and delete handlers find every loaded comment here. Before the first
                    // non-empty page this field is null.
                    if (pageIndex == 1)
                    {
                        adapterDataSource = list;
                    }
                    // Example: page 1 returns 10 comments, so pageIndex becomes 2, the page
                    // OnLoadMoreRequested asks for next.
                    pageIndex++;
                }
                else if (pageIndex > 1)
                {
                    pageIndex--;
                }
            });
        }

        public void GetBlogCommentListFail(string error)
        {
            recyclerView.Post(() =>
            {
                // Load-more turned swipe off; a failed page must turn it back on as well.
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }

                // Only a load-more page has a footer to mark as failed; page 1 failures show just
                // the toast.
                if (pageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
                ToastUtil.ToastShort(this, error);
            });
            // Called right after queuing the block above, outside it, so the spinner is cleared
            // there as well as inside the block.
            RequestEnd();

        }

        #endregion 评论相关回调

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

        protected override BlogCommentListPresenter CreatePresenter(IBlogCommentListView view)
        {
            return new BlogCommentListPresenter(this);
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is switched off while a page is loading so a refresh cannot
                // reset pageIndex mid-request. GetBlogCommentListSuccess and GetBlogCommentListFail
                // turn it back on.
                swipe.Enabled = false;
                // Asks for the current pageIndex, which the previous successful page has already
                // advanced.
                await presenter.GetBlogCommentListAsync(parameterUserId, parameterBlogId, pageIndex, this);
            });
        }

        #region 点赞或者反对评论的逻辑代码實現
        private void PostDiggCommentHandler(BlogCommentModel model)
        {
            // Stores the target and the vote kind before the request, since the presenter's reply
            // carries neither.
            tempSelectedBlogCommentModel = model;
            tempIsDigg = true;
            swipe.Post(async () =>
            {
                // "Digg" is sent as the action name; PostBuryCommentHandler sends "Bury" through
                // the same call.
                await presenter.DiggOrBuryBlogCommentAsync(parameterUserId, parameterAntiforgeryToken, tempSelectedBlogCommentModel.CommentId, parameterBlogId, "Digg", this);
            });
        }

        private void PostBuryCommentHandler(BlogCommentModel model)
        {
            tempSelectedBlogCommentModel = model;
            tempIsDigg = false;
            swipe.Post(async () =>
            {
                await presenter.DiggOrBuryBlogCommentAsync(parameterUserId, parameterAntiforgeryToken, tempSelectedBlogCommentModel.CommentId, parameterBlogId, "Bury", this);
            });
        }
        #endregion

        #region 回复的逻辑
        private void ShowCommentDialogHandler(BlogCommentModel model)
        {
            string commentText = string.Empty;
            bool isQuoteChecked = false;
            string btnText = "确认";
            bool isFullScreen = true;

            // A reply to someone else opens with an empty box titled "@" plus the author's name.
            // The branch below instead prefills the user's own comment for editing.
            string title = "@" + model.UserDisplayName;
            if (model.UserId == CurrentLoginUser.UserId)
            {
                commentText = model.CommentText;
                isQuoteChecked = model.IsHasQuote;
                btnText = "修改";
                if (string.IsNullOrEmpty(model.ReplyUserDisplayName))
                {
                    // No replied-to user means the comment was top-level, so the edit dialog has
                    // no "@" title.
                    title = string.Empty;
                }
                else
                {
                    title = "@" + model.ReplyUserDisplayName;
                }


                if (string.IsNullOrEmpty(model.QuoteText))
                {
                    // The dialog only opens full-screen when there is quoted text to show.
                    isFullScreen = false;
                }

            }

            commentDialogAt = new CommentDialog(this, "我也来说两句", btnText, "取消", isFullScreen, isQuoteChecked, title, commentText, SubmitReplyComment, () => commentDialogAt.Hide());
            // Set after the dialog is built so SubmitReplyComment knows which comment was answered
            // or edited.
            this.tempSelectedBlogCommentModel = model;
            commentDialogAt.Show();
        }

        #endregion 回复的逻辑

        #region 显示和删除评论

        private void ShowDeleteCommentDialog(BlogCommentModel model)
        {
            tempSelectedBlogCommentModel = model;
            deleteCommentDialog.Show();
        }

        private void DeleteMySelfCommentHandler()
        {
            // PageIndex is sent as 0 and ParentId carries the blog post id.
            var deleteModel = new DeleteCommentBlogModel() { CommentId = tempSelectedBlogCommentModel.CommentId, PageIndex = 0, ParentId = parameterBlogId };
            swipe.Post(async () =>
            {
                await presenter.DeleteCommentBlog(parameterUserId, parameterAntiforgeryToken, deleteModel, this);
            });
        }

        private void SubmitReplyComment(string commentText, bool isQuoteChecked)
        {
            // Empty text is rejected with a toast before any request.
            if (string.IsNullOrEmpty(commentText))
            {
                ToastUtil.ToastShort(this, "评论内容不能为空");
                return;
            }

            swipe.Post(async () =>
            {
                // The user's own comment is edited in place; anyone else's comment gets a new
                // reply below it.
                if (CurrentLoginUser.UserId == tempSelectedBlogCommentModel.UserId)
                {
                    var postText = string.Empty;
                    if (isQuoteChecked)
                    {
                        // Rebuilds the quote the edit dialog started with, e.g. replying user
                        // "Bob", quote "nice" and text "thanks" give "@Bob\n> nice\n> \nthanks".
                        postText = "@" + tempSelectedBlogCommentModel.ReplyUserDisplayName + "\n> " + tempSelectedBlogCommentModel.QuoteText + "\n> \n" + commentText;
                    }
                    else if (string.IsNullOrEmpty(tempSelectedBlogCommentModel.ReplyUserDisplayName))
                    {
                        postText = commentText;
                    }
                    else
                    {
                        postText = "@" + tempSelectedBlogCommentModel.ReplyUserDisplayName + "\n" + commentText;
                    }
                    // An edit sends only the rebuilt text and the comment's id, not the blog id or
                    // token.
                    var requestModel = new UpdateCommentBlogModel(postText, tempSelectedBlogCommentModel.CommentId);
                    await presenter.UpdateCommentBlog(parameterUserId, requestModel, this);
                }
                else
                {
                    // A reply names the comment's author and, if quoting, quotes their text:
                    // author "Ann", comment "hi" and text "yo" give "@Ann\n> hi\n> \nyo", or
                    // "@Ann\nyo" without the quote.
                    StringBuilder sb = new StringBuilder();
                    if (isQuoteChecked)
                    {
                        sb.Append("@");
                        sb.Append(tempSelectedBlogCommentModel.UserDisplayName);
                        sb.Append("\n> ");
                        sb.Append(tempSelectedBlogCommentModel.CommentText);
                        sb.Append("\n> \n");
                        sb.Append(commentText);
                    }
                    else
                    {
                        sb.Append("@");
                        sb.Append(tempSelectedBlogCommentModel.UserDisplayName);
                        sb.Append("\n");
                        sb.Append(commentText);
                    }
                    // The answered comment's id is the parent here, where SubmitComment passes 0
                    // for a top-level comment.
                    var requestModel = new AddCommentBlogModel(sb.ToString(), parameterBlogId, tempSelectedBlogCommentModel.CommentId);
                    await presenter.AddCommentBlog(parameterUserId, parameterAntiforgeryToken, requestModel, this);
                }
            });
        }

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
                    // Parent id 0 makes this a top-level comment on the post.
                    await presenter.AddCommentBlog(parameterUserId, parameterAntiforgeryToken, new AddCommentBlogModel(commentText, parameterBlogId, 0), this);
                });
            });
        }


        #endregion 显示和删除评论

        public void DiggOrBuryCommentSuccess(ResponseJsonModel model)
        {
            if (tempIsDigg)
            {
                // Raises the count locally for an immediate redraw. The comment is looked up by id
                // in adapterDataSource, the list that later pages are appended to.
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedBlogCommentModel.CommentId).DiggCount += 1;
            }
            else
            {
                adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedBlogCommentModel.CommentId).BuryCount += 1;
            }

            loadMoreWrapper.NotifyDataSetChanged();

            // Reloads from page 1, so the list is replaced with the fresh counts.
            swipe.Post(async () =>
            {
                // Assigns 1 to pageIndex and passes it, so paging restarts from the first page.
                await presenter.GetBlogCommentListAsync(parameterUserId, parameterBlogId, pageIndex = 1, this);
            });

            ToastUtil.ToastShort(this, model.Message);
        }

        public void DiggOrBuryCommentFail(string error)
        {
            ToastUtil.ToastShort(this, error);
        }

        public void AddCommentBlogSuccess(ResponseAddCommentBlogModel model)
        {
            // The list is reloaded from page 1 whether or not the server accepted the comment.
            swipe.Post(async () =>
            {
                await presenter.GetBlogCommentListAsync(parameterUserId, parameterBlogId, pageIndex = 1, this);
            });

            if (model.IsSuccess)
            {
                // Either dialog may have sent the comment, so both are hidden when they exist.
                if (commentDialogAt != null)
                {
                    commentDialogAt.Hide();
                }

                if (defaultCommentDialog != null)
                {
                    defaultCommentDialog.Hide();
                }

                ToastUtil.ToastShort(this, "感谢回复,服务器端执行耗时" + model.Seconds + "毫秒");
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

        public void DeleteCommentBlogSuccess()
        {
            // The comment is removed from the adapter's list by id, then redrawn through the
            // wrapper, with no reload from the server.
            var deleteModel = adapterDataSource.FirstOrDefault(s => s.CommentId == tempSelectedBlogCommentModel.CommentId);
            adapterDataSource.Remove(deleteModel);
            loadMoreWrapper.NotifyDataSetChanged();
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, "删除评论成功");
        }

        public void DeleteCommentBlogFail(string error)
        {
            // The dialog is closed even when deletion fails, and the comment stays in the list.
            deleteCommentDialog.Hide();
            ToastUtil.ToastShort(this, error);
        }

        public void UpdateCommentBlogSuccess(ResponseJsonModel model)
        {
            if (model.IsSuccess)
            {
                // Only an accepted edit reloads page 1 and closes the dialog; otherwise the dialog
                // stays open with the server's message.
                swipe.Post(async () =>
                {
                    await presenter.GetBlogCommentListAsync(parameterUserId, parameterBlogId, pageIndex = 1, this);
                });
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
    }
}
