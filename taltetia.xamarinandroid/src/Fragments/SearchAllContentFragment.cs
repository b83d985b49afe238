/*
 * Shows search results for one category: position 0 is Blog, 1 News, 2 Question and 3 Kb. The
 * keywords come from SearchAllContentActivity.searchKeywords. Once the views exist and keywords
 * are present, cached results for the category are shown and page 1 is requested through the
 * presenter; an expired access token is renewed first. searchDto.PageIndex holds the paging state:
 * refresh resets it to 1, and a success with items raises it, so the next load-more asks for the
 * following page. The activity's search button is disabled while a request runs and re-enabled by
 * the callbacks.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.SearchAllContentContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders;
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using System;
using System.Collections.Generic;
using Android.Support.V4.Widget;
using taltetia.xamarinandroid.Shared;

namespace taltetia.xamarinandroid.Fragments
{
    public class SearchAllContentFragment : BaseV4Fragment<ISearchAllContentListView, SearchAllContentPresenter>, ISearchAllContentListView, IGetSearchAllContentListCallBack, SwipeRefreshLayout.IOnRefreshListener, IOnLoadMoreListener, View.IOnClickListener
    {
        private int position;
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private SearchContentAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private Android.Views.View emptyView;
        private Android.Views.View failView;
        private DateTime? refreshTime;
        private int pageIndex = 1;
        private SearchDto searchDto;
        private static string keywords;
        public SearchAllContentActivity searchAllContentActivity;
        /// <summary>
        /// Loaded from preferences in OnCreate and replaced whenever a renewal succeeds.
        /// </summary>
        private Token token;

        protected override int GetLayoutId()
        {
            return Resource.Layout.RecyclerLTRFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            presenter = CreatePresenter(this);
            position = Arguments.GetInt("position");
            // The host must be a SearchAllContentActivity; the as-cast gives null otherwise, and
            // the later tvSearch accesses would throw.
            searchAllContentActivity = Activity as SearchAllContentActivity;
            searchDto = new SearchDto();
            // Takes the activity's static keywords as they are when the fragment is created;
            // OnRefresh reads them again each time.
            searchDto.KeyWords = SearchAllContentActivity.searchKeywords;
            token = TokenSharedPreferences.GetToken(Activity);
            // Must run after searchDto is created, because it writes the Category.
            SetSearchCategory(position);
        }
        protected override void InitFragmentChildView(View view)
        {
            swipe = this.rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = this.rootView.FindViewById<RecyclerView>(Resource.Id.rvMain);
            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new SearchContentAdapter(Activity);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);

            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.view_common_empty, (ViewGroup)recyclerView.Parent, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.view_load_fail, (ViewGroup)recyclerView.Parent, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            this.recyclerView.Post(async () =>
            {
                // With no keywords nothing is loaded: no cache read and no request.
                if (!string.IsNullOrEmpty(searchDto.KeyWords))
                {
                    SetLocalSearchContentList();
                    RequestStart();
                }
            });
        }

        /// <summary>
        /// A position outside 0 to 3 leaves Category as SearchDto sets it.
        /// </summary>
        private void SetSearchCategory(int position)
        {
            switch (position)
            {
                case 0:
                    searchDto.Category = "Blog";
                    break;
                case 1:
                    searchDto.Category = "News";
                    break;
                case 2:
                    searchDto.Category = "Question";
                    break;
                case 3:
                    searchDto.Category = "Kb";
                    break;
                default:
                    break;
            }
        }


        public static SearchAllContentFragment GetFragment(int position)
        {
            var fragment = new SearchAllContentFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public void Search(string searchKeywords)
        {
            OnRefresh();
        }

        public async void OnRefresh()
        {
            // Empty keywords only stop the spinner and send no request.
            if (string.IsNullOrEmpty(SearchAllContentActivity.searchKeywords))
            {
                swipe.Refreshing = false;
                return;
            }
            searchDto.KeyWords = SearchAllContentActivity.searchKeywords;
            // Page 1 makes the success handler replace the rows.
            searchDto.PageIndex = 1;
            swipe.Post(async () => 
            {
                try
                {
                    // When expired, a new token is fetched first; on success it is saved, set on
                    // RequestClient, and then the search runs. On error a toast is shown and the
                    // fail handler resets the UI.
                    if (token.IsExpire)
                    {
                        await RequestPost.Client_Credentials(async newToken =>
                        {
                            TokenSharedPreferences.SaveToken(newToken,Activity);
                            RequestClient.AccessToken = token = newToken;
                            await presenter.GetSearchAllContentListAsync(searchDto, this);
                        }, error => { ToastUtil.ToastLong(Activity, error); GetSearchAllContentListFail("未授权，请刷新试试"); });
                    }
                    else
                    {
                        RequestClient.AccessToken = token;
                        await presenter.GetSearchAllContentListAsync(searchDto, this);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions thrown outside the token callbacks stop the spinner and are
                    // reported.
                    swipe.Refreshing = false;
                    BuglyUtil.PostException(e);
                }
            });
            
        }

        public void OnLoadMoreRequested()
        {
            // The page is not changed here; the request uses searchDto.PageIndex as the last
            // success left it, so after a first page with items it asks for page 2.
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is off during the load so a refresh cannot reset PageIndex
                // mid-request; both callbacks turn it back on.
                swipe.Enabled = false;
                try
                {
                    await presenter.GetSearchAllContentListAsync(searchDto, this);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }
        public void OnClick(View v)
        {
            if (v == emptyView)//重新加载
            {
                OnRefresh();
            }
            if (v == failView)//点击加载失败就自动重新加载
            {
                OnRefresh();
            }
        }

        public void RequestStart()
        {

            // Stays disabled until the success or fail callback runs.
            searchAllContentActivity.tvSearch.Enabled = false;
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
        public void GetSearchAllContentListSuccess(List<SearchContentModel> list)
        {

            // Here refreshTime only keeps a late cache read from replacing these results.
            refreshTime = DateTime.Now;
            recyclerView.Post(async () =>
            {
                searchAllContentActivity.tvSearch.Enabled = true;
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // Checked before the increment below, so 1 still means this was the first page.
                if (searchDto.PageIndex==1)
                {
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

                // An empty page does not advance the index, so the next load-more asks for the
                // same page again.
                if (list.Count > 0)
                {
                    searchDto.PageIndex++;
                }
            });
            RequestEnd();
        }


        public void GetSearchAllContentListFail(string error)
        {
            searchAllContentActivity.tvSearch.Enabled = true;
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }

                // The footer shows failure whichever page failed; PageIndex is unchanged, so a
                // retry asks for the same page.
                loadMoreWrapper.LoadMoreFail();
            });
            RequestEnd();
        }

        public void SetLocalSearchContentList()
        {
            recyclerView.Post(async () =>
            {
                try
                {
                    // The cache is read per category; only a non-empty list replaces the rows, and
                    // only if no network result has arrived yet.
                    var localList = await SqliteDatabase.Instance().GetSearchContentModelList(searchDto.Category);
                    // A fresh page that came back before the cache read (refreshTime set) is kept.
                    if (localList != null && localList.Count > 0 && refreshTime == null)
                    {
                        adapter.SetNewData(localList);
                        loadMoreWrapper.NotifyAddData();
                    }
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }

        protected override SearchAllContentPresenter CreatePresenter(ISearchAllContentListView v)
        {
            return new SearchAllContentPresenter(v);
        }
    }
}
