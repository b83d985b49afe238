/*
 * Shows the user's saved favorites as a paged list with pull-to-refresh, load-more paging and
 * deletion of single items. The activity passes itself to the presenter as the callback, so each
 * request started by OnRefresh, OnLoadMoreRequested or DeleteHandler is answered through
 * GetCollectListSuccess or GetCollectListFail, or through DeleteSuccess or DeleteFail. pageIndex
 * is shared by refresh and load-more: a refresh resets it to 1, and each page that returns items
 * moves it on by one. adapterDataSource is rebuilt on every first page and is the list that
 * deletions search, while removals are announced through the LoadMoreWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using taltetia.xamarinandroid.Contracts;
using static taltetia.xamarinandroid.Contracts.CollectListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "CollectActivity")]
    public class CollectActivity : BaseActivity<ICollectListView, CollectListPresenter>, ICollectListView, View.IOnClickListener, IOnLoadMoreListener,
        SwipeRefreshLayout.IOnRefreshListener, ICollectListCallBack, IDeleteCollectCallBack
        
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private View emptyView;
        private View failView;
        private CollectAdapter adapter;
        private CommonDialog commonDialog;

        /// <summary>
        /// Page number the next request asks for: 1 after a refresh, and one higher after each page
        /// that returned at least one item.
        /// </summary>
        private int pageIndex;
        private LoadMoreWrapper loadMoreWrapper;
        private List<CollectTable> adapterDataSource;
        /// <summary>
        /// The id chosen in DeleteHandler is kept here because DeleteSuccess gets no argument; it
        /// holds only the most recent choice.
        /// </summary>
        private int collectDeleteId;

        protected override int LayoutResourceId => Resource.Layout.activity_collect;

        protected override string ToolbarTitle => "我的收藏";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            presenter = CreatePresenter(this);

            adapterDataSource = new List<CollectTable>();

            InitActivityView(savedInstanceState);
        }

        /// <summary>
        /// The load-fail text refreshes directly, while the fail view goes through RequestStart,
        /// which also shows the spinner first.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.txt_loadfail)
                OnRefresh();

            if (v == failView)
                RequestStart();
        }

        /// <summary>
        /// Starting again at page 1 makes GetCollectListSuccess clear and rebuild the list rather
        /// than append to it. The method is async void because the refresh listener returns
        /// nothing, so results come back only through the callbacks.
        /// </summary>
        public async void OnRefresh()
        {
            pageIndex = 1;
            await presenter.GetCollectListDataAsync(pageIndex, this);
        }


        protected override void InitActivityView(Bundle savedInstanceState)
        {
            swipe = FindViewById<SwipeRefreshLayout>(Resource.Id.srl);
            recyclerView = FindViewById<RecyclerView>(Resource.Id.rcv);

            swipe.SetColorSchemeResources(Resource.Color.primaryColor);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));

            emptyView = LayoutInflater.Inflate(Resource.Layout.ui_empty, (ViewGroup) recyclerView.Parent, false);
            failView = LayoutInflater.Inflate(Resource.Layout.ui_fail, (ViewGroup) recyclerView.Parent, false);

            adapter = new CollectAdapter(this, DeleteHandler);
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            loadMoreWrapper.SetOnLoadMoreListener(this);

            // This replaces the adapter set just above, so the RecyclerView ends up bound to the
            // wrapper, which wraps adapter and reports load-more requests to this activity.
            recyclerView.SetAdapter(loadMoreWrapper);

            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);

            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);

            // Queued on the UI thread, so the first load starts only after OnCreate has finished
            // setting up the views.
            recyclerView.Post(() =>
            {
                SetLocalCollectList();
                RequestStart();
            });
        }

        public void SetLocalCollectList()
        {
            recyclerView.Post(async () => { });
        }

        public void RequestStart()
        {
            swipe.Refreshing = true;
            OnRefresh();
        }

        public void RequestEnd()
        {
            if (swipe.Refreshing) swipe.Refreshing = false;
        }


        /// <summary>
        /// Posting to the RecyclerView runs the view updates on the UI thread. Example: a refresh
        /// returns 10 items, so pageIndex becomes 2. The next load-more asks for page 2. If that
        /// returns 0 items, the wrapper is told the end was reached and pageIndex stays at 2.
        /// </summary>
        public void GetCollectListSuccess(List<CollectTable> list)
        {
            recyclerView.Post(async () =>
            {
                if (swipe.Enabled == false) swipe.Enabled = true;
                if (swipe.Refreshing) swipe.Refreshing = false;

                // A first page replaces the list, since the paging starts again from page 2 after
                // it; an item whose CollectId is already in the list is skipped.
                if (pageIndex == 1)
                {
                    if (swipe.Refreshing) swipe.Post(() => swipe.Refreshing = false);

                    adapterDataSource.Clear();

                    list.ForEach(item =>
                    {
                        if (adapterDataSource.FirstOrDefault(s => s.CollectId == item.CollectId) == null)
                            adapterDataSource.Add(item);
                    });

                    adapter.SetNewData(adapterDataSource);
                    loadMoreWrapper.NotifyAddData();
                } else
                {
                    if (list.Count > 0)
                    {
                        adapter.AddData(list);
                        loadMoreWrapper.LoadMoreComplete();
                    } else
                    {
                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                }

                if (list.Count > 0)
                    pageIndex = pageIndex + 1;
            });
        }

        public void GetCollectListFail(string error)
        {
            recyclerView.Post(() =>
            {
                if (swipe.Enabled == false) swipe.Enabled = true;
                if (swipe.Refreshing) swipe.Refreshing = false;

                // Only a failed load-more (page above 1) is reported to the wrapper. A failed
                // refresh just clears the spinner and shows the toast.
                if (pageIndex > 1)
                    loadMoreWrapper.LoadMoreFail();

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
            var id = item.ItemId;

            return base.OnOptionsItemSelected(item);
        }

        public override bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menu_clearhistory)
            {
                commonDialog = new CommonDialog(this, "清除提示", "你确定要清除所有浏览历史", "确定", "取消",
                    () => { }, () => { commonDialog.Dismiss(); });

                commonDialog.Show();
            }

            return base.OnMenuItemClick(item);
        }

        protected override CollectListPresenter CreatePresenter(ICollectListView v)
        {
            return new CollectListPresenter(this);
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is disabled while a page loads so the two requests cannot reset
                // pageIndex mid-load; success and failure re-enable it.
                swipe.Enabled = false;
                await presenter.GetCollectListDataAsync(pageIndex, this);
            });
        }

        /// <summary>
        /// Deletion is a two-step flow: confirm in the dialog, then wait for the presenter's answer
        /// before the row is removed.
        /// </summary>
        private void DeleteHandler(int collectId)
        {
            collectDeleteId = collectId;

            // The confirm action calls the presenter, whose answer arrives at DeleteSuccess or
            // DeleteFail, and both of those dismiss this dialog. Cancel only dismisses it.
            commonDialog = new CommonDialog(this, "删除提示", "你确定要清除？", "确定", "取消",
                async () => { await presenter.DeleteCollectAsync(collectId, this); }, () => { commonDialog.Dismiss(); });

            commonDialog.Show();
        }

        public void DeleteSuccess()
        {
            commonDialog.Dismiss();

            // If the id is no longer in the list, deletedItem is null and IndexOf returns -1.
            var deletedItem = adapterDataSource.Where(s => s.CollectId == collectDeleteId).FirstOrDefault();
            // The index is taken before the removal, so the wrapper is told which row position
            // disappeared.
            int index = adapterDataSource.IndexOf(deletedItem);
            adapterDataSource.Remove(deletedItem);
            loadMoreWrapper.NotifyItemRemoved(index);
            ToastUtil.ToastLong(this, "删除收藏成功");
        }

        public void DeleteFail(string error)
        {
            commonDialog.Dismiss();
            ToastUtil.ToastShort(this, error);
        }
    }
}
