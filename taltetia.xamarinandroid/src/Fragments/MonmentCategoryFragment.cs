/*
 * Shows one category of moments as a pull-to-refresh, load-more list, with the category chosen by
 * the "position" argument that GetFragment sets. A signed-out user sees only a login panel, and
 * the list is never built. For a signed-in user, InitFragmentChildView wires the adapter, shows
 * cached rows from SQLite and starts a network refresh once the previous one has expired. The
 * presenter fetches the page named by monmentCategoryModel.PageIndex and answers through
 * GetMonmentListSuccess or GetMonmentListFail, which update the list on the UI thread through
 * recyclerView.Post. PageIndex is the shared state: a refresh resets it to 1, load-more raises it,
 * and a failed load-more lowers it again.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.MonmentContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.Model;
using Android.Support.Design.Widget;
using Android.Content;
using taltetia.xamarinandroid.Shared;
using taltetia.xamarinandroid.Utils;

namespace taltetia.xamarinandroid.Fragments
{
    public class MonmentCategoryFragment : BaseV4Fragment<IMonmentListView, MonmentListPresenter>, IMonmentListView, IMonmentListCallBack, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private MonmentCategoryModel monmentCategoryModel;
        private SwipeRefreshLayout swipe;

        private LinearLayout ll_unlogin;

        private RecyclerView recyclerView;

        private MonmentAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        /// <summary>
        /// Time of the last successful network page, null until one arrives. RequestStart compares
        /// it with the expiry setting, and SetLocalMonmentList stops applying the cache once it is
        /// set.
        /// </summary>
        private DateTime? refreshTime;

        private FloatingActionButton fabPostMonment;
        /// <summary>
        /// Read from the arguments in OnCreate. A value of 3 hides the post button, and 0 or 3
        /// reload after a post or delete returns.
        /// </summary>
        private int fragmentPosition;


        private ImageButton ibReplyMe;
        private Button btnLogin;

        protected override int GetLayoutId()
        {
            return Resource.Layout.layout_monment_category_fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Only GetFragment fills Arguments, so a fragment created another way has no bundle
            // here and this line throws.
            fragmentPosition = this.Arguments.GetInt("position");
            monmentCategoryModel = new MonmentCategoryModel(fragmentPosition);
            presenter = new MonmentListPresenter(this);

        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // 10 is the request code of the post screen (opened in OnClick), the moment detail and
            // signing in, so only their results trigger a reload.
            if (requestCode == 10 && data != null)
            {
                bool publishResult = data.GetBooleanExtra("publishResult", false);
                bool deleteResult = data.GetBooleanExtra("deleteResult", false);
                // Signing in from MainActivity (the login panel's button) also returns 10: the
                // panel, shown while no list was set up, gives way to the list, which loads.
                if (data.GetBooleanExtra("loginResult", false) && recyclerView == null)
                {
                    InitFragmentChildView(rootView);
                }
                else if (publishResult || deleteResult)
                {
                    // Other tabs keep their current list after a post or delete until their next
                    // refresh.
                    if (fragmentPosition == 0 || fragmentPosition == 3) //我的闪存
                    {
                        OnRefresh();
                    }
                }
            }
        }

        protected override void InitFragmentChildView(View view)
        {
            // Views are looked up on rootView, not on the view parameter. The login panel and
            // swipe are found before the login check so that both branches can toggle them.
            ll_unlogin = rootView.FindViewById<LinearLayout>(Resource.Id.ll_unlogin);
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);

            btnLogin = rootView.FindViewById<Button>(Resource.Id.btnLogin);

            btnLogin.SetOnClickListener(this);
            
            // Returning here leaves recyclerView, adapter and the listeners unset.
            // OnActivityResult tests recyclerView for null so it can build the list after sign-in.
            if (!UserInfoManager.Instance().IsLogin())
            {
                ll_unlogin.Visibility = ViewStates.Visible;
                swipe.Visibility = ViewStates.Gone;
                ll_unlogin.SetOnClickListener(this);
                return;
            }
            else
            {
                ll_unlogin.Visibility = ViewStates.Gone;
                swipe.Visibility = ViewStates.Visible;
            }

            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);


            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new MonmentAdapter(Activity, true);
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);

            fabPostMonment = FindViewById<FloatingActionButton>(Resource.Id.fabBtnPublishMonment);


            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.loadmore_empty_view, (ViewGroup)recyclerView.Parent, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.loadmore_error_view, (ViewGroup)recyclerView.Parent, false);
            adapter.SetEmptyView(emptyView);


            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);


            fabPostMonment.SetOnClickListener(this);
            if (fragmentPosition == 3)
            {
                fabPostMonment.Visibility = ViewStates.Gone;
            }

            // Posting defers the cache read and the first network request until the RecyclerView's
            // queued work has run on the UI thread.
            recyclerView.Post(() =>
            {
                SetLocalMonmentList();
                RequestStart();
            });
        }


        private void CheckLogin()
        {
            if (!IsLogin)
            {
                loginDialog.Show();
                return;
            }

        }

        public static MonmentCategoryFragment GetFragment(int position)
        {
            var frag = new MonmentCategoryFragment();
            var args = new Bundle();
            args.PutInt("position", position);
            frag.Arguments = args;
            return frag;
        }

        private bool IsLogged()
        {
            return false;
        }

        /// <summary>
        /// Called by the swipe layout and by RequestStart, OnClick and OnActivityResult. When the
        /// guard lets it through, it reloads page 1.
        /// </summary>
        public async void OnRefresh()
        {

            // With a signed-out user, a refresh is refused once paging has moved past page 1,
            // while PageIndex 1 passes through.
            if (!UserInfoManager.Instance().IsLogin() && monmentCategoryModel.PageIndex > 1)
            {
                return;//未登录时加载前两页数据
            }

            monmentCategoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetMonmentListDataAsync(this.monmentCategoryModel, this);
        }

        public void OnLoadMoreRequested()
        {
            // PageIndex is raised before the request. With three pages shown, the presenter is
            // asked for page 4, and GetMonmentListFail lowers it back to 3 on failure.
            monmentCategoryModel.PageIndex++;

            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is disabled while a page loads, so a pull cannot reset PageIndex
                // mid-request; success and failure turn it back on.
                swipe.Enabled = false;
                await presenter.GetMonmentListDataAsync(this.monmentCategoryModel, this);
            });
        }

        public void OnClick(View v)
        {
            // Tapping the empty view or the failure view restarts from page 1 through OnRefresh.
            if (v == emptyView)
            {
                OnRefresh();
            }

            if (v == failView)
            {
                OnRefresh();
            }

            // These are separate ifs, not else-ifs, so each check is made for every click.
            if (v.Id == Resource.Id.btnLogin)
            {
                ActivityRoute.GotoWebLoginActivity(Activity);
            }

            if (v.Id == Resource.Id.fabBtnPublishMonment)
            {
                // Request code 10 routes the post screen's result back to OnActivityResult.
                ActivityRoute.GotoMonmentAddActivityForResult(Activity, 10);
            }

        }

        public void RequestStart()
        {

            // For example, with RefreshExpireMinutes at 5 and a last load at 10:00, a call at
            // 10:04 does nothing and one at 10:06 reloads.
            if (refreshTime == null || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                swipe.Refreshing = true;

                // Resetting PageIndex first means the signed-out guard in OnRefresh never blocks
                // this call.
                monmentCategoryModel.PageIndex = 1;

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

        public void GetMonmentListSuccess(List<MonmentModel> list)
        {
            // Set at once, before the posted UI work runs, so a cache read that finishes later
            // sees it and leaves the fresh data in place.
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

                // Page 1 replaces the whole list. Later pages are appended, and an empty later
                // page marks the end of the list.
                if (monmentCategoryModel.PageIndex == 1) //第一条
                {
                    if (swipe.Refreshing)
                        swipe.Post(() => { swipe.Refreshing = false; });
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

                //如果是第一条数据，则先更新数据库
                if (monmentCategoryModel.PageIndex == 1)
                {
                    // Each row is stamped with this tab's MonmentType so SetLocalMonmentList can
                    // read it back by type. Only page 1 is written to the cache.
                    list.ForEach(f => f.MonmentType = monmentCategoryModel.MonmentType);
                    try
                    {
                        await SqliteDatabase.Instance().UpdateMonmentList(list);
                    }
                    catch (Exception e)
                    {
                        // A failed cache write is reported, and the list already shown is left as
                        // it is.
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
                // Only a load-more failure shows the failure footer, and PageIndex steps back so a
                // retry asks for the same page; a failed page-1 load keeps the current list.
                if (monmentCategoryModel.PageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                    monmentCategoryModel.PageIndex--;
                }
            });
            // RequestEnd runs now, while the posted block runs later on the UI thread.
            RequestEnd();
        }

        /// <summary>
        /// Builds a presenter for the base class. OnCreate also assigns presenter directly.
        /// </summary>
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
                    // Reads at most MonmentListPageSize cached rows of this tab's type.
                    var localList = await SqliteDatabase.Instance().GetMonmentList(LocalSettting.MonmentListPageSize, monmentCategoryModel.MonmentType);
                    // A fresh page that came back before the cache read (refreshTime set) is kept.
                    if (refreshTime == null)
                    {
                        adapter.SetNewData(localList);
                        loadMoreWrapper.NotifyAddData();
                    }
                }
                catch (Exception e)
                {
                    // A failed cache read is only reported. The network request started in
                    // InitFragmentChildView can still fill the list.
                    BuglyUtil.PostException(e);
                }

            });
        }
    }
}
