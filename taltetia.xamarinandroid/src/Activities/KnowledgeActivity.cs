/*
 * Shows a paged knowledge list with pull-to-refresh and load-more. On create it builds the
 * presenter, puts the adapter inside a LoadMoreWrapper, then queues a cached-list read and a
 * page-1 request. The presenter answers through GetKnowledgeListSuccess or GetKnowledgeListFail.
 * These run on the UI queue via recyclerView.Post, replace or extend the list depending on
 * pageIndex, and pass each received list to UpdateKnowledgeList. pageIndex is the shared state:
 * refreshes set it to 1, load-more raises it, and a failed later page lowers it again.
 */
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using taltetia.xamarinandroid.Contracts;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Models;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;
using System.Collections.Generic;

namespace taltetia.xamarinandroid.Activities
{
    [Android.App.ActivityAttribute(Label = "KnowledgeActivity")]
    public class KnowledgeActivity : BaseActivity<
        KnowledgeListContract.IKnowledgeListView, KnowledgeListPresenter>,
        KnowledgeListContract.IKnowledgeListView,
        View.IOnClickListener, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, KnowledgeListContract.IKnowledgeListCallBack
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private View emptyView;
        private View failView;
        private KnowledgeAdapter adapter;
        private CommonDialog commonDialog;
        /// <summary>
        /// Page number of the latest request; 1 makes a success replace the list instead of
        /// appending to it.
        /// </summary>
        private int pageIndex;
        /// <summary>
        /// Becomes the recycler view's adapter with adapter inside it, calls OnLoadMoreRequested,
        /// and is told how each later page ended.
        /// </summary>
        private LoadMoreWrapper loadMoreWrapper;

        protected override int LayoutResourceId => Resource.Layout.activity_knowledge_list;
        protected override string ToolbarTitle => "知识库";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Must be assigned before InitActivityView, whose queued work reaches presenter
            // through RequestStart and OnRefresh.
            presenter = this.CreatePresenter(this);
            this.InitActivityView(savedInstanceState);
        }

        public void OnClick(View v)
        {
            // Both failView and emptyView send clicks here; only a view whose id is btn_reload
            // starts a refresh, and other clicks do nothing.
            if (v.Id==Resource.Id.btn_reload)
            {
                OnRefresh();
            }
        }

        /// <summary>
        /// Starts again from page 1, so the success replaces the list.
        /// </summary>
        public async void OnRefresh()
        {
            pageIndex = 1;
            await presenter.GetKnowledgeListDataAsync(pageIndex, this);
        }

        protected override void InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_layout);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.rv_knowledge);
            swipe.SetColorSchemeResources(Resource.Color.schemeColor);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            // Passing the parent with attachToRoot false gives these views layout parameters from
            // the parent without adding them to it.
            emptyView = LayoutInflater.Inflate(Resource.Layout.blog_empty_view, (ViewGroup)
                recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.blog_fail_view, (ViewGroup)
                recyclerView.Parent, false);
            adapter = new KnowledgeAdapter(this);
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            // The wrapper replaces adapter on the recycler view, so later data changes go to
            // adapter and the wrapper is then notified.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            recyclerView.SetAdapter(loadMoreWrapper);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // SetLocalKnowledgeList only queues its read, so within this posted call
            // RequestStart's network request starts first.
            recyclerView.Post(() =>
            {
                this.SetLocalKnowledgeList();
                RequestStart();
            });
        }

        public void SetLocalKnowledgeList()
        {
            recyclerView.Post(async () => {
                try
                {
                    // Shows up to 20 cached items, if there are any, so an empty cache never replaces
                    // a page 1 that came first; if this read fails it is only reported, and the
                    // network load still goes ahead.
                    var list = await SqliteDatabase.Instance().GetKnowledgeList(LocalSettting.KnowledgeListPageSize);
                    if (list.Count > 0)
                    {
                        adapter.SetNewData(list);
                        loadMoreWrapper.NotifyAddData();
                    }
                }
                catch (Exception ex)
                {
                    BuglyUtil.PostException(ex);
                }
            });
        }

        public void RequestStart()
        {
            // The spinner is cleared by RequestEnd or by either presenter callback.
            swipe.Refreshing = true;
            pageIndex = 1;
            OnRefresh();
        }

        public void RequestEnd()
        {
            if (swipe.Refreshing)
                swipe.Refreshing = false;
        }

        public void GetKnowledgeListSuccess(List<KnowledgeModel> list)
        {
            recyclerView.Post(async ()=>
            {
                // Pull-to-refresh is turned off while a further page loads and turned back on
                // here, or in GetKnowledgeListFail.
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }
                if (swipe.Refreshing)
                    swipe.Refreshing = false;
                // Page 1 covers both the first load and pull-to-refresh.
                if (pageIndex == 1)
                {
                    if (swipe.Refreshing)
                        swipe.Post(() => swipe.Refreshing = false);
                    adapter.SetNewData(list);
                    loadMoreWrapper.NotifyAddData();
                }
                else
                {
                    // An empty later page means there is nothing more to load; pageIndex stays at
                    // that page.
                    if (list.Count > 0)
                    {
                        adapter.AddData(list);
                        loadMoreWrapper.LoadMoreComplete();
                    }
                    else {
                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                }

                try
                {
                    // Runs after the list on screen is updated, so a storage failure is only
                    // reported and never blocks the display.
                    await SqliteDatabase.Instance().UpdateKnowledgeList(list);
                }
                catch (Exception ex)
                {
                    BuglyUtil.PostException(ex);
                }
            });
        }

        public void GetKnowledgeListFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (!swipe.Enabled)
                {
                    swipe.Enabled = true;
                }
                if (swipe.Refreshing)
                    swipe.Refreshing = false;
                // Only a failed later page tells the wrapper so it can offer a retry; pageIndex is
                // wound back, so the retry asks for the same page.
                if (pageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                    pageIndex--;
                }
                // Every failure shows its error text, whatever the page.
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
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_clear)
            {
                // The cancel callback reads commonDialog, which is assigned before Show, so the
                // field is set by the time the callback runs.
                commonDialog = new CommonDialog(this, "清除提示", "你确定要清除所有浏览历史", "确定", "取消",
                    () =>
                    {
                    },
                    () =>
                    {
                        commonDialog.Dismiss();
                    });
                commonDialog.Show();
            }
            // The base handler still runs for every item, including action_clear.
            return base.OnMenuItemClick(item);
        }

        protected override KnowledgeListPresenter CreatePresenter(KnowledgeListContract.IKnowledgeListView v)
        {
            // The activity itself is handed to the presenter as its view and callback target.
            return new KnowledgeListPresenter(this);
        }

        /// <summary>
        /// pageIndex moves forward before the request; a failure winds it back, so a failed page
        /// is asked for again by the next load.
        /// </summary>
        public void OnLoadMoreRequested()
        {
            // For example, pageIndex goes from 1 to 2; if page 2 fails it returns to 1, and the
            // next load asks for 2 again.
            pageIndex++;
            recyclerView.Post(async ()=> {
                // While the swipe gesture is off it cannot start OnRefresh, which would reset
                // pageIndex to 1 while this page is still pending; the callbacks turn it back on.
                swipe.Enabled = false;
                await presenter.GetKnowledgeListDataAsync(pageIndex,this);
            });
        }
    }
}
