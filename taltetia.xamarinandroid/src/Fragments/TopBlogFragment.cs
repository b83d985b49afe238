/*
 * Shows one ranking list of blog posts, either the 48-hour most-read list or the 10-day
 * most-recommended list, chosen by the category name passed in the fragment arguments. When the
 * view is set up, it first shows posts cached in the SQLite database, then asks the presenter for
 * page one unless this category last succeeded within 60 seconds. Refresh resets both page indexes
 * and the running rank counter, and load-more fetches the next page while pull-to-refresh is
 * disabled. The presenter reports back through the success or fail callbacks, which sort and
 * number the posts, update the adapter on the UI thread, advance the page index and write the
 * posts back to the database.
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
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.TopContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// Serves as the presenter's view and as its request callback, because `this` is passed to each
    /// presenter request.
    /// </summary>
    public class TopBlogFragment : BaseV4Fragment<ITopListView, TopPresenter>, ITopListView, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener, IGetTop48HourViewBlogCallBack, IGetTop10DayDiggBlogCallBack
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private TopBlogAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        /// <summary>
        /// Tapping either view starts a full refresh through OnClick.
        /// </summary>
        private View emptyView,failView;
        private BlogCategoryModel categoryModel;
        /// <summary>
        /// Running 1-based rank carried across pages; OnRefresh resets it to 0, so a first page of
        /// 10 posts is ranked 1–10 and the next page continues at 11.
        /// </summary>
        private int rankingIndex = 0;

        /// <summary>
        /// PageIndex on these two request models holds the next page to fetch; 1 means the next
        /// successful response replaces the list instead of appending to it.
        /// </summary>
        private BlogCategoryModel modelTopView;
        private BlogCategoryModel modelTopDigg;

        /// <summary>
        /// 上次请求成功时间标记
        /// </summary>
        private static Dictionary<string, DateTime?> lastSuccessTimes;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_top_blog;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The model is stored as JSON under "categoryModel" by GetFragment; its CategoryName
            // decides which list, cache and callback pair this instance uses.
            categoryModel = ObjectTypeConvert.GetJsonModel<BlogCategoryModel>(Arguments, "categoryModel");

            presenter = new TopPresenter(this);

            modelTopView = new BlogCategoryModel("TopViews", "AggSitePostList",1,0,0);
            modelTopDigg = new BlogCategoryModel("TopDiggs", "AggSitePostList",1,0,0);

            // The dictionary is static, so it is shared by every instance of this fragment and
            // outlives any single one.
            if (lastSuccessTimes == null)
            {
                lastSuccessTimes = new Dictionary<string, DateTime?>();
            }

            // Seeding the key with null lets RequestStart index the dictionary without a
            // missing-key exception and treat the category as never loaded.
            if (!lastSuccessTimes.ContainsKey(categoryModel.CategoryName))
            {
                lastSuccessTimes.Add(categoryModel.CategoryName,null);
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);

            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });

            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            adapter = new TopBlogAdapter(Activity);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);

            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.recycleview_empty, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.recycleview_fail, recyclerView.Parent as ViewGroup, false);

            adapter.SetEmptyView(emptyView);

            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);

            // Posting waits for the view to be attached; the cached list is requested before the
            // network refresh starts.
            recyclerView.Post(() =>
            {
                SetLocalBlogList();
                RequestStart();
            });
        }

        /// <summary>
        /// Factory that stores the category model in the arguments bundle, where OnCreate reads it
        /// back.
        /// </summary>
        public static TopBlogFragment GetFragment(BlogCategoryModel model)
        {
            TopBlogFragment fragment = new TopBlogFragment();
            Bundle bundle = new Bundle();
            ObjectTypeConvert.PutJsonModel(bundle, "categoryModel", model);
            fragment.Arguments = bundle;
            return fragment;
        }

        /// <summary>
        /// Resets both page indexes and the rank counter so the next success callback takes the
        /// page-one path and renumbers from 1. A category name other than the two handled ones
        /// starts no request.
        /// </summary>
        public async void OnRefresh()
        {
            modelTopDigg.PageIndex = 1;
            modelTopView.PageIndex = 1;
            rankingIndex = 0;
            swipe.Refreshing = true;

            switch (categoryModel.CategoryName)
            {
                case "阅读榜":
                    await presenter.GetTop48HourViewBlogDataAsync(this, modelTopView);
                    break;
                case "推荐榜":
                    await presenter.GetTop10DayDiggBlogDataAsync(this, modelTopDigg);
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread; the page to fetch is the PageIndex that earlier success callbacks
        /// advanced.
        /// </summary>
        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is disabled while a page loads so a refresh cannot reset
                // PageIndex mid-load. The success and fail callbacks enable it again.
                swipe.Enabled = false;
                switch (categoryModel.CategoryName)
                {
                    case "阅读榜":
                        await presenter.GetTop48HourViewBlogDataAsync(this, modelTopView);
                        break;
                    case "推荐榜":
                        await presenter.GetTop10DayDiggBlogDataAsync(this, modelTopDigg);
                        break;
                }
            });
        }

        /// <summary>
        /// The empty and fail views both trigger the same full reload.
        /// </summary>
        public void OnClick(View v)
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

        #region 数据请求

        public void RequestStart()
        {
            // Refreshes only if this category never succeeded or its last success is more than 60
            // seconds old. For example, after a success at 10:00:00, a new instance at 10:00:45
            // shows only the cache, while one at 10:01:01 fetches again.
            if (!lastSuccessTimes[categoryModel.CategoryName].HasValue || (lastSuccessTimes[categoryModel.CategoryName].HasValue && ((lastSuccessTimes[categoryModel.CategoryName].Value).AddSeconds(60) < DateTime.Now)))
            {
                swipe.Refreshing = true;
                OnRefresh();
            }
        }

        /// <summary>
        /// Clears the spinner; the fail callbacks call this after posting their own UI reset.
        /// </summary>
        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        protected override TopPresenter CreatePresenter(ITopListView v)
        {
            return new TopPresenter(v);
        }

        /// <summary>
        /// 加载本地缓存文章
        /// </summary>
        public void SetLocalBlogList()
        {
            // An unknown category leaves the list empty and shows nothing. Only a non-empty cache
            // replaces the adapter data, and database errors are reported through BuglyUtil
            // instead of being thrown.
            recyclerView.Post(async () =>
            {
		        try
		        {
			        List<BlogModel> localBlogList = new List<BlogModel>();
			        switch (categoryModel.CategoryName)
			        {
				        case "阅读榜":
					        localBlogList = await SqliteDatabase.Instance().GetViewTopListAsync();
					        break;
				        case "推荐榜":
					        localBlogList = await SqliteDatabase.Instance().GetDiggTopListAsync();
					        break;
			        }

			        if (localBlogList.Count > 0)
			        {
				        adapter.SetNewData(localBlogList);
				        loadMoreWrapper.NotifyAddData();
			        }
		        }
		        catch (Exception e)
		        {
			        BuglyUtil.PostException(e);
		        }
            });
        }

        #region RequestStatus Callback

        public void GetTop10DayDiggBlogSuccess(List<BlogModel> blogList)
        {
            // The timestamp is set before any UI work, so the 60-second throttle in RequestStart
            // counts from the arrival of the data.
            lastSuccessTimes[categoryModel.CategoryName] = DateTime.Now;

            // Sorting applies within this page only, and ranks continue from rankingIndex. After a
            // refresh, a page with AgreeCount 5, 9, 7 becomes 9, 7, 5 with ranks 1, 2, 3, and the
            // next page starts at 4.
            blogList = blogList.OrderByDescending(s => s.AgreeCount).ToList();

            blogList.ForEach(item =>
            {
                rankingIndex++;
                item.Ranking = rankingIndex;
                item.Is10DayDiggTop = true;
            });


            recyclerView.Post(async () =>
            {
                // Re-enables the pull-to-refresh that OnLoadMoreRequested disabled.
                if(!swipe.Enabled)
                    swipe.Enabled = true;
                if (swipe.Refreshing)
                    swipe.Refreshing = false;

                // PageIndex 1 means this is a refresh result: replace the data and move on to page
                // 2. Any later page is appended, and the index advances only when the page is
                // non-empty.
                if (modelTopDigg.PageIndex == 1)
                {
                    if (swipe.Refreshing)
                        swipe.Post(() => { swipe.Refreshing = false; });
                    modelTopDigg.PageIndex++;
                    adapter.SetNewData(blogList);
                    loadMoreWrapper.NotifyAddData();
                }
                else
                {
                    if (blogList.Count > 0)
                    {
                        adapter.AddData(blogList);
                        loadMoreWrapper.LoadMoreComplete();
                        modelTopDigg.PageIndex++;
                    }
                    else
                    {
                        // An empty later page ends load-more, and PageIndex stays where it is.
                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                }

                try
                {
                    // Saves only this page's posts, whether they replaced the list or were
                    // appended to it; a save failure is reported and does not affect the list
                    // already shown.
                    await SqliteDatabase.Instance().UpdateTopBlogList(blogList);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }

        public void GetTop10DayDiggBlogFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (swipe.Refreshing)
                    swipe.Refreshing = false;
                if (!swipe.Enabled)
                    swipe.Enabled = true;

                // A PageIndex above 1 means a load-more failed, so the footer shows its failure
                // state. A failed first page only stops the spinner.
                if (modelTopDigg.PageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
            });
            // Runs at once, outside the posted block, so the spinner is cleared even before the
            // posted reset executes.
            RequestEnd();
        }

        /// <summary>
        /// Mirrors the recommendation callback, but sorts by ReadCount, flags posts as 48-hour view
        /// tops and pages with modelTopView.
        /// </summary>
        public void GetTop48HourViewBlogSuccess(List<BlogModel> blogList)
        {
            lastSuccessTimes[categoryModel.CategoryName] = DateTime.Now;
            blogList = blogList.OrderByDescending(s => s.ReadCount).ToList();

            blogList.ForEach(item =>
            {
                rankingIndex++;
                item.Ranking = rankingIndex;
                item.Is48HourViewTop = true;
            });
            
            recyclerView.Post(async () =>
            {
                if (!swipe.Enabled)
                    swipe.Enabled = true;
                if (swipe.Refreshing)
                    swipe.Refreshing = false;

                // Page-one replace versus later-page append, following the same rules as the
                // recommendation list.
                if (modelTopView.PageIndex == 1)
                {
                    if (swipe.Refreshing)
                        swipe.Post(() => { swipe.Refreshing = false; });
                    modelTopView.PageIndex++;
                    adapter.SetNewData(blogList);
                    loadMoreWrapper.NotifyAddData();
                }
                else
                {
                    if (blogList.Count > 0)
                    {
                        adapter.AddData(blogList);
                        loadMoreWrapper.LoadMoreComplete();
                        modelTopView.PageIndex++;
                    }
                    else
                    {
                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                }

                try
                {
                    // The cache write and its error handling match the recommendation callback.
                    await SqliteDatabase.Instance().UpdateTopBlogList(blogList);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }

        public void GetTop48HourViewBlogFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (swipe.Refreshing)
                    swipe.Refreshing = false;
                if (!swipe.Enabled)
                    swipe.Enabled = true;

                // Only a failed load-more page shows the footer failure; a failed first page just
                // stops the spinner.
                if (modelTopView.PageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
            });
            // Clears the spinner immediately, independent of the posted block above.
            RequestEnd();
        }

        #endregion

        #endregion

    }
}
