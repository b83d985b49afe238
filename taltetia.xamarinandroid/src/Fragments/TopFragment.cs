/*
 * Shows one ranking list in a pull-to-refresh RecyclerView, with extra pages fetched through a
 * load-more footer. GetFragment stores the tab position in the arguments, and OnCreate reads it
 * and builds the two request models. InitFragmentChildView wires the views and queues the first
 * load, and OnRefresh or OnLoadMoreRequested then calls the matching presenter method with the
 * fragment as its callback. The Success callbacks turn the results into numbered TopModel rows and
 * post the UI update, while the Fail callbacks undo the page step. pageIndex, the models'
 * PageIndex, rankingIndex, refreshTime and the swipe flags are shared by all of these paths, and
 * pageIndex decides whether rows replace or append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using static taltetia.xamarinandroid.Contracts.TopContract;
using taltetia.xamarinandroid.Presenter;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Utils;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// Fragment for one ranking tab. The "position" argument picks the list: 0 loads the 48-hour
    /// read ranking, 1 the ten-day recommendation ranking, 2 the 30-day collect ranking and 3 the
    /// user ranking.
    /// </summary>
    public class TopFragment :
        BaseV4Fragment<ITopListView, TopPresenter>,
        ITopListView,
        IGetTop30DayCollectCallBack,
        IGetTop10DayDiggBlogCallBack,
        IGetTop48HourViewBlogCallBack,
        IGetTop3000UserCallBack,
        Adapter.RecyclerViewBaseAdapter.LoadMore.IOnLoadMoreListener,
        SwipeRefreshLayout.IOnRefreshListener,
        View.IOnClickListener
    {
        /// <summary>
        /// Its Enabled flag doubles as state: false means a load-more request is running, and every
        /// callback except the user-ranking fail sets it back to true.
        /// </summary>
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        /// <summary>
        /// Rows are set and appended through adapter, while footer states go through
        /// loadMoreWrapper, which is what the RecyclerView actually holds.
        /// </summary>
        private TopAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        /// <summary>
        /// Tapping emptyView or failView runs OnRefresh through OnClick.
        /// </summary>
        private View emptyView;
        private View failView;

        /// <summary>
        /// Null until the first successful load; RequestStart compares it with
        /// LocalSettting.RefreshExpireMinutes to decide whether to reload.
        /// </summary>
        private DateTime? refreshTime;
        /// <summary>
        /// Only 0 to 3 are handled; any other value makes every switch a no-op, so nothing loads.
        /// </summary>
        private int fragmentPosition;
        /// <summary>
        /// Stays 0 until the first OnRefresh sets it to 1. It is sent only by the collect ranking,
        /// but every Success callback uses it to choose between replacing and appending.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Running rank counter shared across pages, so numbering carries on from one page to the
        /// next. For example, page 1 with 20 items gets ranks 1 to 20 and page 2 starts at 21.
        /// OnRefresh and the success of a first page set it back to 0.
        /// </summary>
        private int rankingIndex;

        /// <summary>
        /// Request model for tab 0. Its PageIndex moves in step with pageIndex on refresh,
        /// load-more and failure.
        /// </summary>
        private BlogCategoryModel modelTopView;//48小时阅读指数
        private BlogCategoryModel modelTopDigg;//十天推荐指数

        /// <summary>
        /// The layout must contain the swipeLayout and recyclerView ids that InitFragmentChildView
        /// looks up.
        /// </summary>
        protected override
            int GetLayoutId()
        {
            return Resource.Layout.dimmer_swipe_refresh_layout;
        }

        /// <summary>
        /// Arguments must already hold "position", as GetFragment ensures. Both models are built
        /// here so that OnRefresh can reset their PageIndex.
        /// </summary>
        public override
            void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            fragmentPosition = Arguments.GetInt("position");
            presenter = new TopPresenter(this);
            modelTopView =
                new BlogCategoryModel("TopViews", "AggSitePostList", 1, 0, 0);
            modelTopDigg =
                new BlogCategoryModel("TopDiggs", "AggSitePostList", 1, 0, 0);
        }

        /// <summary>
        /// Looks the views up in rootView, chains adapter into loadMoreWrapper, and registers this
        /// fragment as the refresh, click and load-more listener.
        /// </summary>
        protected override
            void InitFragmentChildView(View view)
        {
            swipe =
                rootView.FindViewById
                    <SwipeRefreshLayout>(Resource.Id.swipeLayout);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(Resource.Color.primary);
            recyclerView
                .SetLayoutManager(new Android.Support
                .V7.Widget.LinearLayoutManager(Activity));
            adapter = new TopAdapter(Activity);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            // The parent is passed only for layout params; attachToRoot false keeps these views
            // out of the hierarchy here.
            emptyView = Activity.LayoutInflater.Inflate
                (Resource.Layout.dimmer_empty_view, (ViewGroup) recyclerView.Parent, false);
            failView = Activity.LayoutInflater.Inflate
                (Resource.Layout.dimmer_failed_view, (ViewGroup) recyclerView.Parent, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // The initial load is queued on the RecyclerView, so it runs on the UI thread after
            // this setup returns.
            recyclerView
                .Post(() =>
                {
                    SetLocalTopList();
                    RequestStart();
                });
        }

        /// <summary>
        /// Factory that puts the position into a Bundle, since OnCreate reads it from Arguments
        /// rather than from a constructor.
        /// </summary>
        public static
            TopFragment GetFragment(int position)
        {
            var fragment = new TopFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        /// <summary>
        /// Restarts at the first page. It is async void because it is a listener callback, so
        /// results come back only through the callback methods, not through this call.
        /// </summary>
        public async
            void OnRefresh()
        {
            pageIndex = 1;
            modelTopDigg.PageIndex = 1;
            modelTopView.PageIndex = 1;
            rankingIndex = 0;
            swipe.Refreshing = true;
            switch (fragmentPosition)
            {
                case 0: await presenter.GetTop48HourViewBlogDataAsync(this, modelTopView); break;
                case 1: await presenter.GetTop10DayDiggBlogDataAsync(this, modelTopDigg); break;
                // The collect ranking is paged by the plain pageIndex rather than by a model.
                case 2: await presenter.GetTop30DayCollectDataAsync(this, pageIndex); break;
                // The user ranking takes no page argument.
                case 3: await presenter.GetTop3000UserDataAsync(this); break;
            }
        }
        /// <summary>
        /// Advances both page counters before the request, so the success callback sees pageIndex
        /// above 1 and appends. The fail callbacks step them back.
        /// </summary>
        public
            void OnLoadMoreRequested()
        {
            // After a refresh, for example, pageIndex and both PageIndex values go from 1 to 2
            // before the request is sent.
            pageIndex++;
            modelTopDigg.PageIndex += 1;
            modelTopView.PageIndex += 1;
            recyclerView
                .Post(async () =>
                {
                    // Pull-to-refresh is turned off while a page loads, so a refresh cannot reset
                    // the counters mid-page. The success and fail callbacks turn it back on.
                    swipe.Enabled = false;
                    switch (fragmentPosition)
                    {
                        case 0:
                            await presenter.GetTop48HourViewBlogDataAsync(this, modelTopView);
                            break;
                        case 1:
                            await presenter.GetTop10DayDiggBlogDataAsync(this, modelTopDigg);
                            break;
                        case 2:
                            await presenter.GetTop30DayCollectDataAsync(this, pageIndex);
                            break;
                        case 3:
                            // The user ranking comes in one page.
                            swipe.Enabled = true;
                            // Marks the footer as finished with no request, so the counters raised
                            // above remain until the next OnRefresh.
                            loadMoreWrapper.LoadMoreEndEmpty();
                            break;
                    }
                });
        }

        /// <summary>
        /// Both views lead to the same full reload.
        /// </summary>
        public
            void OnClick(View v)
        {
            if (v == emptyView)
            {
                OnRefresh();
            }
            if (v == failView)
            {
                OnRefresh();
            }
        }

        /// <summary>
        /// Reloads only when nothing has loaded yet or the data is stale. With a setting of 30 and
        /// a refreshTime of 10:00, a call at 10:20 does nothing and one at 10:31 reloads.
        /// </summary>
        public void RequestStart()
        {
            if (refreshTime == null || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                swipe.Refreshing = true;
                OnRefresh();
            }
        }

        /// <summary>
        /// Stops the spinner only if it is showing.
        /// </summary>
        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        protected override
            TopPresenter CreatePresenter(ITopListView v)
        {
            return new TopPresenter(v);
        }

        /// <summary>
        /// Replaces the adapter rows with localData only when it holds at least one row; with none,
        /// the view is left as it is.
        /// </summary>
        public void SetLocalTopList()
        {
            recyclerView
                .Post(async () =>
                {
                    var localData = new List<TopModel>();
                    if (localData.Count > 0)
                    {
                        adapter.SetNewData(localData);
                        loadMoreWrapper.NotifyAddData();
                    }
                });
        }

        #region IGetTop30DayCollectCallBack

        /// <summary>
        /// Numbers the collected posts by CollectTotal and then shows them.
        /// </summary>
        public
            void GetTop30DayCollectSuccess(List<CollectTable> list)
        {
            refreshTime = DateTime.Now;
            // A first page is numbered from 1 even when two refreshes were in flight at once.
            if (pageIndex == 1) rankingIndex = 0;
            var topList = new List<TopModel>();
            // The sort covers only this page. Totals 5, 9 and 7 on page 1 get ranks 1, 2 and 3 in
            // the order 9, 7, 5, and page 2 continues from 4.
            list = list.OrderByDescending((s) => s.CollectTotal).ToList();
            list.ForEach((item) =>
            {
                rankingIndex += 1;
                var top = new TopModel();
                // A collected post opens as that post: its id and author come from the link.
                var isBlog = UrlParseUtil.GetModelModuleByUrl(item.Link) == UrlModule.Blog;
                // Links that are not blog posts keep the collect record's own CollectId and
                // UserId.
                top.ContentId = isBlog ? UrlParseUtil.GetBlogIdByString(item.Link) : item.CollectId;
                top.Title = item.Title;
                top.Ranking = rankingIndex;
                top.StatisCount = item.CollectTotal;
                top.UserId = isBlog ? UrlParseUtil.GetUserIdByUrl(item.Link) : item.UserId;
                top.TopType = TopType.CollectionNumberIn30Days;
                top.Link = item.Link;
                topList.Add(top);
            });
            // Adapter and SwipeRefreshLayout changes are posted so they run on the UI thread.
            recyclerView
                .Post(async () =>
                {
                    // Undoes the disable done in OnLoadMoreRequested.
                    if (!swipe.Enabled)
                    {
                        swipe.Enabled = true;
                    }
                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    // Page 1 replaces all rows. A later page appends, and an empty later page ends
                    // the footer so load-more stops.
                    if (pageIndex == 1)
                    {
                        if(swipe.Refreshing)
                        {
                            swipe.Post(() => swipe.Refreshing = false);
                        }
                        adapter.SetNewData(topList);
                        loadMoreWrapper.NotifyAddData();
                    }
                    else
                    {
                        if (topList.Count > 0)
                        {
                            adapter.AddData(topList);
                            loadMoreWrapper.LoadMoreComplete();
                        }
                        else
                        {
                            loadMoreWrapper.LoadMoreEndEmpty();
                        }
                    }
                });
        }

        /// <summary>
        /// Handled the same way as the digg and read failures.
        /// </summary>
        public void GetTop30DayCollectFail(string error)
        {
            LoadFail();
        }
        #endregion

        #region IGetTop10DayDiggBlogCallBack

        /// <summary>
        /// Same flow as the collect ranking, but ranked by AgreeCount and carrying the author
        /// avatar.
        /// </summary>
        public
            void GetTop10DayDiggBlogSuccess(List<BlogModel> blogList)
        {
            refreshTime = DateTime.Now;
            // A first page is numbered from 1 even when two refreshes were in flight at once.
            if (pageIndex == 1) rankingIndex = 0;
            var topList = new List<TopModel>();
            // Sorted within this page only, before the ranks are assigned.
            blogList = blogList.OrderByDescending((s) => s.AgreeCount).ToList();
            blogList.ForEach((item) =>
            {
                rankingIndex += 1;
                var top = new TopModel();
                top.ContentId = item.BlogId;
                top.Title = item.Title;
                top.Ranking = rankingIndex;
                top.StatisCount = item.AgreeCount;
                top.UserId = item.UserId;
                top.TopType = TopType.BlogDiggIn10Days;
                top.UserAvatarUrl = item.UserAvatarUrl;
                topList.Add(top);
            });
            recyclerView
                .Post(async () =>
                {
                    if (!swipe.Enabled)
                    {
                        swipe.Enabled = true;
                    }
                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    if (pageIndex == 1)
                    {
                        if(swipe.Refreshing)
                        {
                            swipe.Post(() => swipe.Refreshing = false);
                        }
                        adapter.SetNewData(topList);
                        loadMoreWrapper.NotifyAddData();
                    }
                    else
                    {
                        if (topList.Count > 0)
                        {
                            adapter.AddData(topList);
                            loadMoreWrapper.LoadMoreComplete();
                        }
                        else
                        {
                            loadMoreWrapper.LoadMoreEndEmpty();
                        }
                    }
                });
        }

        /// <summary>
        /// Shares LoadFail with the other two paged rankings.
        /// </summary>
        public void GetTop10DayDiggBlogFail(string error)
        {
            LoadFail();
        }
        #endregion

        #region IGetTop48HourViewBlogCallBack

        /// <summary>
        /// Same flow as the digg ranking, ranked by ReadCount.
        /// </summary>
        public
            void GetTop48HourViewBlogSuccess(List<BlogModel> blogList)
        {
            refreshTime = DateTime.Now;
            // A first page is numbered from 1 even when two refreshes were in flight at once.
            if (pageIndex == 1) rankingIndex = 0;
            var topList = new List<TopModel>();
            // Sorted within this page only, before the ranks are assigned.
            blogList = blogList.OrderByDescending((s) => s.ReadCount).ToList();
            blogList.ForEach((item) =>
            {
                rankingIndex += 1;
                var top = new TopModel();
                top.ContentId = item.BlogId;
                top.Title = item.Title;
                top.Ranking = rankingIndex;
                top.StatisCount = item.ReadCount;
                top.UserId = item.UserId;
                top.TopType = TopType.BlogViewIn48Hours;
                top.UserAvatarUrl = item.UserAvatarUrl;
                topList.Add(top);
            });
            recyclerView
                .Post(async () =>
                {
                    if (!swipe.Enabled)
                    {
                        swipe.Enabled = true;
                    }
                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    if (pageIndex == 1)
                    {
                        if (swipe.Refreshing)
                        {
                            swipe.Post(() => swipe.Refreshing = false);
                        }
                        adapter.SetNewData(topList);
                        loadMoreWrapper.NotifyAddData();
                    }
                    else
                    {
                        if (topList.Count > 0)
                        {
                            adapter.AddData(topList);
                            loadMoreWrapper.LoadMoreComplete();
                        }
                        else
                        {
                            loadMoreWrapper.LoadMoreEndEmpty();
                        }
                    }
                });
        }

        public void GetTop48HourViewBlogFail(string error)
        {
            LoadFail();
        }

        /// <summary>
        /// A failed page of the read, digg or collect ranking: pull-to-refresh back on, the spinner
        /// off, and after a load-more the counters step back and the footer offers a retry.
        /// </summary>
        private void LoadFail()
        {
            // The counters are stepped back inside the posted block, so they change on the UI
            // thread after the current message.
            recyclerView
                .Post(() =>
                {
                    if (!swipe.Enabled)
                    {
                        swipe.Enabled = true;
                    }
                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    // The failed page is asked for again on retry, so the counters step back.
                    if (pageIndex > 1)
                    {
                        // A load-more that moved 1 to 2 and failed returns to 1, so the retry
                        // raises it to 2 again. A failed first page (pageIndex 1) keeps its
                        // counters.
                        pageIndex--;
                        modelTopDigg.PageIndex -= 1;
                        modelTopView.PageIndex -= 1;
                        loadMoreWrapper.LoadMoreFail();
                    }
                });
            // Runs immediately, before the posted block. Both check Refreshing first, so clearing
            // it twice is harmless.
            RequestEnd();

        }
        #endregion

        #region IGetTop3000UserCallBack

        /// <summary>
        /// Ranks come from each item's own Ranking, and rankingIndex is not touched. ContentId also
        /// holds that rank rather than a content id.
        /// </summary>
        public void GetTop3000UserSuccess(List<TopUserModel> userList)
        {
            refreshTime = DateTime.Now;
            var topList = new List<TopModel>();
            userList.ForEach((item) =>
            {
                var top = new TopModel();
                top.ContentId = item.Ranking;
                top.Title = item.UserDisplayName;
                top.Ranking = item.Ranking;
                top.StatisCount = item.BlogScore;
                top.UserId = item.UserId;
                top.TopType = TopType.UserDetail;
                topList.Add(top);
            });
            recyclerView
                .Post(async () =>
                {
                    if (!swipe.Enabled)
                    {
                        swipe.Enabled = true;
                    }
                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    if (pageIndex == 1)
                    {
                        if (swipe.Refreshing)
                        {
                            swipe.Post(() => swipe.Refreshing = false);
                        }
                        adapter.SetNewData(topList);
                        loadMoreWrapper.NotifyAddData();
                    }
                    else
                    {
                        if (topList.Count > 0)
                        {
                            adapter.AddData(topList);
                            loadMoreWrapper.LoadMoreComplete();
                        }
                        else
                        {
                            loadMoreWrapper.LoadMoreEndEmpty();
                        }
                    }
                });
        }

        /// <summary>
        /// Unlike LoadFail, this leaves pageIndex and swipe.Enabled as they are and only stops the
        /// spinner and, after a later page, marks the footer failed.
        /// </summary>
        public void GetTop3000UserFail(string error)
        {
            recyclerView
                .Post(() =>
                {

                    if (swipe.Refreshing)
                    {
                        swipe.Refreshing = false;
                    }
                    // A first-page failure shows no footer error.
                    if (pageIndex > 1)
                        loadMoreWrapper.LoadMoreFail();
                });
            RequestEnd();

        }
        #endregion
    }
}
