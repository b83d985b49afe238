/*
 * Shows a paged list of reply-me moments with pull-to-refresh and load-more. Position 0 loads the
 * "comment" type and every other position loads "mention". Once the views exist, the list is first
 * filled from the local SQLite cache and then page 1 is requested; the presenter answers through
 * GetMonmentReplyMeListSuccess or GetMonmentReplyMeListFail. Refresh, load-more and both callbacks
 * share pageIndex: 1 means replace the list and higher pages append. refreshTime holds the last
 * successful load; it gates RequestStart and stops a late cache read from replacing fresh data.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.MonmentContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;
using System.Collections.Generic;
using Android.Support.V4.Widget;

namespace taltetia.xamarinandroid.Fragments
{
    public class MonmentReplyMeFragment : BaseV4Fragment<IMonmentListView, MonmentListPresenter>, IMonmentListView, IGetMonmentReplyMeListCallBack, SwipeRefreshLayout.IOnRefreshListener, IOnLoadMoreListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private MonmentReplyMeAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private Android.Views.View emptyView;
        private Android.Views.View failView;
        /// <summary>
        /// Null until the first successful load; read by RequestStart and SetLocalMonmentList.
        /// </summary>
        private DateTime? refreshTime;
        private int fragmentPosition;
        /// <summary>
        /// Set to 1 by refresh, raised by load-more, and lowered again when a load-more fails.
        /// </summary>
        private int pageIndex;
        private string monmentType;

        protected override int GetLayoutId()
        {
            return Resource.Layout.RecyclerLTRFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Expects the bundle that GetFragment sets; the position picks the moment type.
            fragmentPosition = Arguments.GetInt("position");
            if (fragmentPosition == 0)
            {
                monmentType = "comment";
            }
            else
            {
                monmentType = "mention";
            }
            presenter = new MonmentListPresenter(this);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Acts only on request code 10 with a publish or delete flag; only positions 0 and 3
            // then reload from page 1.
            if (requestCode == 10)
            {
                if (data != null)
                {
                    var isPublishResult = data.GetBooleanExtra("publishResult", false);
                    var isDeleteResult = data.GetBooleanExtra("deleteResult", false);
                    if (isPublishResult || isDeleteResult)
                    {
                        if (fragmentPosition == 0 || fragmentPosition == 3)
                        {
                            OnRefresh();
                        }
                    }
                }

            }
        }
        protected override void InitFragmentChildView(View view)
        {
            swipe = this.rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = this.rootView.FindViewById<RecyclerView>(Resource.Id.rvMain);
            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new MonmentReplyMeAdapter(Activity, CurrentLoginUser);
            // The RecyclerView gets the wrapper; rows go to the inner adapter, and the load-more
            // footer state goes through the wrapper.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);

            // The parent supplies layout params, but the view is not attached; the adapter shows
            // emptyView when it has no rows.
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.view_common_empty, (ViewGroup)recyclerView.Parent, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.view_load_fail, (ViewGroup)recyclerView.Parent, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // Posted so both steps run after layout; the cache read starts before the network
            // request.
            this.recyclerView.Post(() =>
            {
                SetLocalMonmentList();
                RequestStart();
            });
        }

        public static MonmentReplyMeFragment GetFragment(int position)
        {
            var fragment = new MonmentReplyMeFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }
        public async void OnRefresh()
        {
            // Resetting to 1 makes the success handler replace the list instead of appending.
            pageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetMonmentReplyMeListAsync(monmentType, pageIndex, this);
        }

        public void OnLoadMoreRequested()
        {
            // The page number is raised before the request; a failed load-more steps it back, so
            // a retry asks for the same page.
            pageIndex++;
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is turned off while a page loads, so a refresh cannot reset
                // pageIndex mid-request; the success and fail handlers turn it back on.
                swipe.Enabled = false;
                await presenter.GetMonmentReplyMeListAsync(monmentType, pageIndex, this);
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
            // Loads only when nothing has succeeded yet or the last success has expired; with a
            // setting of 5 minutes and a success at 10:00, a call at 10:03 does nothing and one at
            // 10:06 reloads.
            if (!refreshTime.HasValue || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                swipe.Refreshing = true;
                pageIndex = 1;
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
        /// Stamped before posting, so a cache read that finishes later sees refreshTime and keeps
        /// the network data.
        /// </summary>
        public void GetMonmentReplyMeListSuccess(List<MonmentReplyMeModel> list)
        {
            refreshTime = DateTime.Now;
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
                // Page 1 replaces the rows; on later pages an empty result marks the end of the
                // list.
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

                try
                {
                    // Each successful page, appended ones included, goes to the cache; a failure
                    // is reported and not rethrown.
                    await SqliteDatabase.Instance().UpdateMonmentReplyMeList(list);
                }
                catch (Exception e)
                {
                    BuglyUtil.PostException(e);
                }
            });
        }


        public void GetMonmentReplyMeListFail(string error)
        {
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // Only a failed load-more steps the page back; a failed page 1 keeps whatever rows
                // are shown.
                if (pageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                    pageIndex--;
                }
            });
            RequestEnd();
        }
        protected override MonmentListPresenter CreatePresenter(IMonmentListView v)
        {
            return new MonmentListPresenter(v);
        }

        public void SetLocalMonmentList()
        {
            recyclerView.Post(async () =>
            {
                try
                {
                    // The flag passed is true only for position 0, which loads the comment type.
                    var localList = await SqliteDatabase.Instance().GetMonmentReplyMeList(30,fragmentPosition==0?true:false);
                    // A fresh page that came back before the cache read (refreshTime set) is kept.
                    if (refreshTime == null)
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
    }
}
