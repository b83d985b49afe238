/*
 * Shows a paged list of posts of type MonmentType.UserMonment for the user in the "baseUserModel"
 * bundle extra. monmentCategoryModel.PageIndex ties refresh, load-more and the presenter callbacks
 * together: page 1 replaces the adapter's data and later pages are appended through
 * LoadMoreWrapper. For the logged-in user's own posts, a SQLite copy selected by post type is
 * shown first and each successful page is stamped with that type and saved. Callback UI work is
 * queued with recyclerView.Post.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.MonmentContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "UserMonmentActivity")]
    public class UserMonmentActivity : BaseActivity<IMonmentListView, MonmentListPresenter>, View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener, IMonmentListView, IMonmentListCallBack, IOnLoadMoreListener
    {
        /// <summary>
        /// Holds the type, user id and PageIndex sent with each request. The type is also used to
        /// tag and read cached rows.
        /// </summary>
        private MonmentCategoryModel monmentCategoryModel;
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private MonmentAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView;
        private View failView;
        private BaseUserInfoModel parameterBaseUserModel;
        /// <summary>
        /// Shares the question screen's layout, so the same swipe and recyclerView ids are looked
        /// up in InitActivityView.
        /// </summary>
        protected override int LayoutResourceId => Resource.Layout.activity_question;

        protected override string ToolbarTitle => "我的闪存";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var bundle = Intent.GetBundleExtra("baseUserModel");
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(bundle, "baseUserModel");
            monmentCategoryModel = new MonmentCategoryModel(MonmentType.UserMonment);
            monmentCategoryModel.UserId = parameterBaseUserModel.UserId;
            // Viewing another user's posts changes the title, and elsewhere it turns off local
            // reading and writing.
            if (parameterBaseUserModel.UserId != CurrentLoginUser.UserId)
            {
                SetToolbarTitle("ta的闪存");
            }
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
        }

        public void OnClick(View v)
        {
            // The retry button refreshes from page 1, and so does a tap on failView through
            // RequestStart.
            if (v.Id==Resource.Id.btnRetry)
            {
                OnRefresh();
            }
            if (v == failView)
            {
                RequestStart();
            }
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorAccent });
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            adapter = new MonmentAdapter(this, false);
            // The RecyclerView is given the wrapper, so footer states go through loadMoreWrapper
            // and data goes through adapter.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            emptyView = LayoutInflater.Inflate(Resource.Layout.layout_recyclerview_empty, recyclerView.Parent as ViewGroup, false);
            failView = LayoutInflater.Inflate(Resource.Layout.layout_loadmore_error_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // Runs after layout: the cached list is requested, then page 1 is fetched from the
            // network.
            recyclerView.Post(() =>
            {
                SetLocalMonmentList();
                RequestStart();
            });
        }


        public async void OnRefresh()
        {
            // Back to page 1, so the success handler replaces the list rather than appending.
            monmentCategoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetMonmentListDataAsync(monmentCategoryModel, this);
        }

        public void OnLoadMoreRequested()
        {
            // The page is advanced before the request. On failure it steps back and LoadMoreFail
            // shows the footer, whose retry asks for the same page again.
            monmentCategoryModel.PageIndex += 1;
            recyclerView.Post(async () =>
            {
                // Swipe stays disabled during paging so that a pull cannot reset PageIndex
                // mid-load; success and failure turn it back on.
                swipe.Enabled = false;
                await presenter.GetMonmentListDataAsync(monmentCategoryModel, this);
            });
        }


        public void RequestStart()
        {
            swipe.Refreshing = true;
            monmentCategoryModel.PageIndex = 1;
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
        /// Branches on PageIndex and list size. For example, PageIndex 2 with 5 posts appends them
        /// and calls LoadMoreComplete, while PageIndex 2 with none calls LoadMoreEndEmpty.
        /// PageIndex 1 replaces the data even when the list is empty.
        /// </summary>
        public void GetMonmentListSuccess(List<MonmentModel> list)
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
                if (monmentCategoryModel.PageIndex == 1)
                {
                    if (swipe.Refreshing)
                    {
                        swipe.Post(() => swipe.Refreshing = false);
                    }
                    adapter.SetNewData(list);
                    loadMoreWrapper.NotifyAddData();
                }
                //添加尾部数据
                else if (list.Count > 0)
                {
                    adapter.AddData(list);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    loadMoreWrapper.LoadMoreEndEmpty();
                }
                if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId)
                {
                    // Each received post is tagged with the request's type before saving, which is
                    // the key SetLocalMonmentList reads by.
                    list.ForEach((f) =>
                    {
                        f.MonmentType = monmentCategoryModel.MonmentType;
                    });
                    try
                    {
                        // Only the current page is written. An exception is reported and does not
                        // change what is displayed.
                        await SqliteDatabase.Instance().UpdateMonmentList(list);
                    }
                    catch (Exception e)
                    {
                        BuglyUtil.PostException(e);
                    }
                }
            });
        }

        public void GetMonmentListFail(string error)
        {
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // Only load-more failures touch the footer and page. For example, a failed
                // PageIndex 4 shows the fail footer and returns to 3, so retry fetches page 4
                // again.
                if (monmentCategoryModel.PageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                    monmentCategoryModel.PageIndex--;
                }
            });
            // Called immediately, before the posted lambda runs, so the refresh indicator stops
            // even before the queued UI updates.
            RequestEnd();
        }

        protected override MonmentListPresenter CreatePresenter(IMonmentListView v)
        {
            return new MonmentListPresenter(v);
        }

        public void SetLocalMonmentList()
        {
            if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId)
            {
                recyclerView.Post(async () =>
                {
                    try
                    {
                        // Reads up to MonmentListPageSize cached posts by type rather than by user
                        // id. If the read throws, the exception is reported and the list keeps its
                        // previous contents.
                        var list = await SqliteDatabase.Instance().GetMonmentList(LocalSettting.MonmentListPageSize, monmentCategoryModel.MonmentType);
                        adapter.SetNewData(list);
                        loadMoreWrapper.NotifyAddData();
                    }
                    catch (Exception e)
                    {
                        BuglyUtil.PostException(e);
                    }
                });
            }
        }
    }
}
