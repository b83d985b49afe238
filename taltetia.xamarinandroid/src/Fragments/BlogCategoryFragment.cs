using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.BlogListContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// One home tab: the posts of one site category, newest first, paged. The category is the
    /// "position"-th of the categories shown on the home screen, in their saved order. The cached
    /// posts of the category show until page 1 arrives.
    /// </summary>
    public class BlogCategoryFragment : BaseV4Fragment<IBlogListView, BlogListPresenter>, IBlogListView, IBlogListCallBack, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private BlogAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        private BlogCategoryModel categoryModel;

        /// <summary>
        /// Time of the last successful page 1; RequestStart reloads only when it is older than
        /// LocalSettting.RefreshExpireMinutes.
        /// </summary>
        private DateTime? refreshTime;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_top_blog;
        }

        public static BlogCategoryFragment GetFragment(int position)
        {
            var fragment = new BlogCategoryFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var position = Arguments.GetInt("position");
            // Same order as the home pager's tabs: the shown categories by their saved Position.
            categoryModel = BlogCategorySharedPreferences.GetBlogCategory(Activity)
                .Where(s => s.IsShowIndex).OrderBy(s => s.Position).ElementAt(position);
            // PageIndex is the page to ask for next; it moves on only when a page arrives.
            categoryModel.PageIndex = 1;
            presenter = CreatePresenter(this);
        }

        protected override BlogListPresenter CreatePresenter(IBlogListView v)
        {
            return new BlogListPresenter(v);
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new BlogAdapter(Activity);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.recycleview_empty, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.recycleview_fail, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            recyclerView.Post(() =>
            {
                SetLocalBlogList();
                RequestStart();
            });
        }

        public async void OnRefresh()
        {
            categoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetBlogListDataAsync(categoryModel, this);
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // No pull-to-refresh while a page loads, so PageIndex is not reset under it.
                swipe.Enabled = false;
                await presenter.GetBlogListDataAsync(categoryModel, this);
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

        public void SetLocalBlogList()
        {
            recyclerView.Post(async () =>
            {
                try
                {
                    var localList = await SqliteDatabase.Instance().GetBlogListBySiteCategoryId(categoryModel.CategoryId, LocalSettting.BlogListPageSize);
                    // A page 1 that came back before the cache read (refreshTime set) is kept.
                    if (localList.Count > 0 && refreshTime == null)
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

        public void GetBlogListSuccess(List<BlogModel> list)
        {
            // The posts are saved under this category for the next start.
            list.ForEach(f => f.CategoryId = categoryModel.CategoryId);
            // The page is told apart and counted here, when the answer arrives: a refresh that
            // comes before the posted work runs must not see the count of the earlier page.
            var isFirstPage = categoryModel.PageIndex == 1;
            if (isFirstPage || list.Count > 0)
            {
                categoryModel.PageIndex++;
            }
            recyclerView.Post(async () =>
            {
                swipe.Enabled = true;
                RequestEnd();
                if (isFirstPage)
                {
                    refreshTime = DateTime.Now;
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
                try
                {
                    await SqliteDatabase.Instance().UpdateBlogList(list);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }

        public void GetBlogListFail(string error)
        {
            var isFirstPage = categoryModel.PageIndex == 1;
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                if (!isFirstPage)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
                else
                {
                    // Shown only while the list has no posts; tapping it loads again.
                    adapter.SetEmptyView(failView);
                    ToastUtil.ToastShort(Activity, error);
                }
            });
        }
    }
}
