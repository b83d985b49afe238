/*
 * Shows one news category as a paged list with pull-to-refresh. The category comes from the
 * "position" argument and is held in newsCategoryModel, whose PageIndex is the page counter shared
 * by refresh and load-more. OnRefresh restarts at page 1 behind the isRefreshing guard, while
 * RequestStart refreshes only when no page 1 has arrived yet or the last one is older than
 * LocalSettting.RefreshExpireMinutes. The presenter answers through GetNewsListSuccess or
 * GetNewsListFail, which move the counter first and then apply the result inside
 * recyclerView.Post.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.NewsListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// One tab of the news screen: the news of one category (position 0 newest, 1 hot,
    /// 2 recommended), paged.
    /// </summary>
    public class NewsFragment : BaseV4Fragment<INewsListView, NewsListPresenter>, INewsListView, INewsListCallBack, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private NewsAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        private NewsCategoryModel newsCategoryModel;
        /// <summary>
        /// The time page 1 last arrived, null until then; RequestStart compares it with the expiry
        /// setting.
        /// </summary>
        private DateTime? refreshTime;
        /// <summary>
        /// True from the start of OnRefresh until the presenter call awaited there returns.
        /// </summary>
        private bool isRefreshing;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        public static NewsFragment GetFragment(int position)
        {
            var fragment = new NewsFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter reads both the category and PageIndex from this one object.
            newsCategoryModel = new NewsCategoryModel(Arguments.GetInt("position"));
            // PageIndex is the page to ask for next; it moves on only when a page arrives.
            newsCategoryModel.PageIndex = 1;
            presenter = CreatePresenter(this);
        }

        protected override NewsListPresenter CreatePresenter(INewsListView v)
        {
            return new NewsListPresenter(v);
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new NewsAdapter(Activity);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // Load-more is wired for every category, unlike the search mode of the user list.
            loadMoreWrapper.SetOnLoadMoreListener(this);
            recyclerView.Post(() =>
            {
                RequestStart();
            });
        }

        /// <summary>
        /// Also called by the pager (when the screen opens and when the tab is selected). A call
        /// while page 1 is still on its way is dropped, so that page is not added twice.
        /// </summary>
        public async void OnRefresh()
        {
            if (isRefreshing)
            {
                return;
            }
            isRefreshing = true;
            // Reset before the request, so GetNewsListSuccess treats the answer as page 1.
            newsCategoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetNewsListDataAsync(newsCategoryModel, this);
            isRefreshing = false;
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh stays off while a further page loads; both callbacks turn it
                // back on.
                swipe.Enabled = false;
                // PageIndex is sent as the last success left it, one past the page shown.
                await presenter.GetNewsListDataAsync(newsCategoryModel, this);
            });
        }

        public void OnClick(View v)
        {
            if (v == emptyView || v == failView)
            {
                OnRefresh();
            }
        }

        public void RequestStart()
        {
            // Example with a 10-minute setting: if page 1 arrived 5 minutes ago nothing happens,
            // and if it arrived 11 minutes ago the list refreshes. A failed page 1 leaves
            // refreshTime null, so the next call always refreshes.
            if (refreshTime == null || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                OnRefresh();
            }
        }

        public void RequestEnd()
        {
            if (swipe.Refreshing)
            {
                swipe.Refreshing = false;
            }
        }

        /// <summary>
        /// News are not kept in the local cache, so there is nothing to show before page 1.
        /// </summary>
        public void SetLocalNewsList()
        {
        }

        public void GetNewsListSuccess(List<NewsModel> list)
        {
            // The page is told apart and counted here, when the answer arrives: a refresh that
            // comes before the posted work runs must not see the count of the earlier page.
            var isFirstPage = newsCategoryModel.PageIndex == 1;
            // Example: page 1 with no news still moves PageIndex to 2. A later empty page leaves
            // it unchanged and ends paging below.
            if (isFirstPage || list.Count > 0)
            {
                newsCategoryModel.PageIndex++;
            }
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                if (isFirstPage)
                {
                    // Only a page 1 answer stamps refreshTime, so loading later pages does not put
                    // off the next refresh.
                    refreshTime = DateTime.Now;
                    // The empty view is set back to emptyView in case a failed refresh left
                    // failView in its place.
                    adapter.SetEmptyView(emptyView);
                    adapter.SetNewData(list);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (list.Count > 0)
                {
                    adapter.AddData(list);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    loadMoreWrapper.LoadMoreEndEmpty();
                }
            });
        }

        public void GetNewsListFail(string error)
        {
            // Read before the post. PageIndex is not moved on failure, so a retry asks for the
            // same page.
            var isFirstPage = newsCategoryModel.PageIndex == 1;
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                // A failed later page keeps the rows and shows the wrapper's failure state. A
                // failed page 1 makes failView the placeholder, and a tap on it calls OnRefresh.
                if (!isFirstPage)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
                else
                {
                    adapter.SetEmptyView(failView);
                    ToastUtil.ToastShort(Activity, error);
                }
            });
        }
    }
}
