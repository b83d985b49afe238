/*
 * Lists one user's blog posts within one category. It shows the copy cached in SQLite first, then
 * replaces it with the list from the network. The user and category arrive as JSON in the intent
 * bundle. They are used for the request, and they are also copied onto each downloaded post before
 * the list is saved back to the cache. A network load runs only when none has succeeded yet or the
 * last success is older than LocalSettting.RefreshExpireMinutes. Each success replaces the whole
 * list.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.UserBlogByCategoryListContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "UserBlogAndCategoryActivity")]
    public class UserBlogByCategoryActivity : BaseActivity<IUserBlogByCategoryListView, UserBlogListByCategoryPresenter>,
        IGetUserBlogByCategoryCallBack,
        IUserBlogByCategoryListView,  SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private int position;
        private SwipeRefreshLayout srlBlog;
        private RecyclerView recyclerview_blog;
        private UserBlogAdapter adapter;
        private View emptyView;
        private View failView;
        /// <summary>
        /// Set only when a load succeeds, so after a failure or on first open the next RequestStart
        /// always loads again.
        /// </summary>
        private DateTime? refreshTime;

        private int pageIndex;
        private UserBlogCategoryModel parameterBlogCategoryModel;
        private BaseUserInfoModel parameterBaseUserModel;

        protected override string ToolbarTitle => "";

        protected override int LayoutResourceId => Resource.Layout.activity_collect;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = CreatePresenter(this);

            // Both models come from the same bundle, stored under the keys blogCategoryModel and
            // baseUserModel. The category name then becomes the toolbar title.
            var parameters = this.Intent.GetBundleExtra("blogCategoryModel");
            parameterBlogCategoryModel =
                ObjectTypeConvert.GetJsonModel<UserBlogCategoryModel>(parameters, "blogCategoryModel");
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(parameters, "baseUserModel");

            SetToolbarTitle(parameterBlogCategoryModel.Name);

            InitActivityView(savedInstanceState);
        }


        public void GetUserBlogByCategorySuccess(List<BlogModel> blogList)
        {
            refreshTime = DateTime.Now;
            recyclerview_blog.Post(async () =>
            {
                if (!srlBlog.Enabled)
                    srlBlog.Enabled = true;

                if (srlBlog.Refreshing)
                    srlBlog.Refreshing = false;

                // The owner and category from the intent models are written onto every post, so
                // the saved rows carry the same user and category ids that
                // SetLocalUserBlogByCategoryList queries by.
                if (blogList.Count > 0)
                {
                    blogList.ForEach(s =>
                    {
                        s.UserId = parameterBaseUserModel.UserId;
                        s.UserDisplayName = parameterBaseUserModel.UserDisplayName;
                        s.UserAvatarUrl = parameterBaseUserModel.UserAvatarUrl;
                        s.UserBlogCategoryId = parameterBlogCategoryModel.CategoryId;
                    });
                }

                adapter.SetNewData(blogList);

                adapter.NotifyDataSetChanged();

                try
                {
                    // A failed cache write is only reported through BuglyUtil. The list already
                    // shown on screen is not changed.
                    await SqliteDatabase.Instance().UpdateBlogList(blogList);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });

            RequestEnd();
        }

        public void GetUserBlogByCategoryFail(string error)
        {
            recyclerview_blog.Post(() =>
            {
                if (srlBlog.Refreshing)
                    srlBlog.Refreshing = false;

                ToastUtil.ToastShort(this, error);
            });

            RequestEnd();
        }

        public void OnRefresh()
        {
            recyclerview_blog.Post(async () => {
                try
                {
                    // The presenter answers through GetUserBlogByCategorySuccess or
                    // GetUserBlogByCategoryFail. An exception thrown here is reported through
                    // BuglyUtil and not shown to the user.
                    await presenter.GetUserBlogByCategoryListAsync(parameterBaseUserModel.UserId,
                        parameterBlogCategoryModel.CategoryId, this);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
                
            });
        }

        public void OnClick(View v)
        {
            if (v == emptyView)
                RequestStart();

            if (v == failView)
                RequestStart();
        }

        public void RequestStart()
        {
            // Example: if RefreshExpireMinutes is 10 and the last success was at 12:00, a tap at
            // 12:05 does nothing, while a tap at 12:11 reloads.
            if (refreshTime == null || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                    srlBlog.Refreshing = true;
                    pageIndex = 1;
                    OnRefresh();
            }
        }


        protected override void InitActivityView(Bundle savedInstanceState)
        {
            srlBlog = FindViewById<SwipeRefreshLayout>(Resource.Id.srl);
            recyclerview_blog = FindViewById<RecyclerView>(Resource.Id.rcv);

            srlBlog.SetColorSchemeResources(Resource.Color.primaryColor);
            recyclerview_blog.SetLayoutManager(new LinearLayoutManager(this));

            adapter = new UserBlogAdapter(this);

            recyclerview_blog.SetAdapter(adapter);

            emptyView = LayoutInflater.Inflate(Resource.Layout.ui_empty,
                (ViewGroup) recyclerview_blog.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.ui_fail,
                (ViewGroup) recyclerview_blog.Parent, false);

            adapter.SetEmptyView(emptyView);

            srlBlog.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);

            // The cached list is queued first and the network request after it, so the cache can
            // fill the screen while the spinner runs.
            recyclerview_blog.Post(() =>
            {
                SetLocalUserBlogByCategoryList();
                RequestStart();
            });
        }

        public void RequestEnd()
        {
            if (srlBlog.Refreshing)
                srlBlog.Refreshing = false;
        }

        public void SetLocalUserBlogByCategoryList()
        {
            recyclerview_blog.Post(async () =>
            {
                try
                {
                    var list =await SqliteDatabase.Instance()
                        .GetBlogListByCategoryId(parameterBaseUserModel.UserId, parameterBlogCategoryModel.CategoryId);
                    // A missing or empty cache leaves the empty view in place until the network
                    // result arrives.
                    if (list != null && list.Count > 0)
                    {
                        adapter.SetNewData(list);
                        adapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e); 
                }
                
            });
        }

        protected override UserBlogListByCategoryPresenter CreatePresenter(IUserBlogByCategoryListView v)
        {
            return new UserBlogListByCategoryPresenter(v);
        }
    }
}
