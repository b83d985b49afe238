/*
 * Shows a paged list of questions for one user, whose model arrives as JSON in the "baseUserModel"
 * bundle extra. questionCategoryModel.PageIndex is the state shared by refresh, load-more and the
 * presenter callbacks. Page 1 replaces the adapter's data, and later pages are appended through
 * LoadMoreWrapper. When that user is the logged-in user, a SQLite copy is shown first and each
 * successful page is written back to it; for anyone else only network data is used. The callbacks
 * do their UI work inside recyclerView.Post.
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
using static taltetia.xamarinandroid.Contracts.QuestionListContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.ViewModels.Request;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Activities
{
    [Activity(Label = "QuestionUserActivity")]
    public class QuestionUserActivity : BaseActivity<IQuestionListView, QuestionListPresenter>, View.IOnClickListener, SwipeRefreshLayout.IOnRefreshListener, IQuestionListView, IQuestionListCallBack, IOnLoadMoreListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private QuestionAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView;
        private View failView;
        private DateTime? refreshTime;
        /// <summary>
        /// Request parameters sent on every load. PageIndex is changed by OnRefresh,
        /// OnLoadMoreRequested and GetQuestionListFail.
        /// </summary>
        private QuestionCategoryModel questionCategoryModel;
        private BaseUserInfoModel parameterBaseUserModel;
        protected override int LayoutResourceId => Resource.Layout.activity_question;

        protected override string ToolbarTitle => "我的提问";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var bundle = Intent.GetBundleExtra("baseUserModel");
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(bundle, "baseUserModel");
            questionCategoryModel = new QuestionCategoryModel(4);
            questionCategoryModel.UserId = parameterBaseUserModel.UserId;
            // Comparing user ids is what switches the title and, in other methods, turns local
            // caching on or off.
            if (parameterBaseUserModel.UserId!= CurrentLoginUser.UserId)
            {
                SetToolbarTitle("ta的提问");
            }
            // Created before InitActivityView, whose posted lambda starts the first request
            // through it.
            presenter = CreatePresenter(this);
            InitActivityView(savedInstanceState);
        }

        public void OnClick(View v)
        {
            // The retry button refreshes from page 1, and so does a tap on failView through
            // RequestStart.
            if (v.Id == Resource.Id.btnRetry)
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
            adapter = new QuestionAdapter(this, CurrentLoginUser, loginDialog);
            // The RecyclerView gets the wrapper, not the adapter, so data changes go through
            // adapter and footer states go through loadMoreWrapper.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            emptyView = LayoutInflater.Inflate(Resource.Layout.layout_recyclerview_empty, recyclerView.Parent as ViewGroup, false);
            failView = LayoutInflater.Inflate(Resource.Layout.layout_loadmore_error_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // Deferred until the view is laid out. The cached list is requested first, then the
            // network load for page 1 starts.
            recyclerView.Post(() =>
            {
                SetLocalQuestionList();
                RequestStart();
            });
        }


        public async void OnRefresh()
        {
            // Resetting to 1 is what makes the success handler replace the data instead of
            // appending.
            questionCategoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetQuestionListDataAsync(questionCategoryModel, this);
        }

        public void OnLoadMoreRequested()
        {
            // PageIndex is incremented before the request. If the request fails, the fail handler
            // steps it back, so the footer's retry asks for the same page.
            questionCategoryModel.PageIndex += 1;
            // The posted lambda runs after the increment, so the request always carries the new
            // page number.
            recyclerView.Post(async () =>
            {
                // Swipe is disabled while a page loads so that a pull cannot reset PageIndex in
                // the middle of the load. The success and fail handlers enable it again.
                swipe.Enabled = false;
                await presenter.GetQuestionListDataAsync(questionCategoryModel, this);
            });
        }


        public void RequestStart()
        {
            swipe.Refreshing = true;
            questionCategoryModel.PageIndex = 1;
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
        /// Chooses what to do from PageIndex and the list size. For example, PageIndex 3 with 10
        /// items appends them and calls LoadMoreComplete, while PageIndex 3 with 0 items calls
        /// LoadMoreEndEmpty to mark the end. Any PageIndex 1 result replaces the list, even an
        /// empty one.
        /// </summary>
        public void GetQuestionListSuccess(List<QuestionModel> list)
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
                if (questionCategoryModel.PageIndex == 1)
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
                // Only the logged-in user's own questions are cached, and only the page just
                // received is written. A failed write is reported but does not affect what is
                // shown.
                if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId)
                {
                    try
                    {
                        await SqliteDatabase.Instance().UpdateQuestionList(list);
                    }
                    catch (Exception e)
                    {
                        BuglyUtil.PostException(e);
                    }
                }
            });
        }

        /// <summary>
        /// When a page after the first fails, the load-more footer is marked as failed and
        /// PageIndex is stepped back, so the footer's retry asks for that page again.
        /// </summary>
        public void GetQuestionListFail(string error)
        {
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // A page-1 failure leaves the shown data and footer as they are and only stops the
                // indicator. For example, PageIndex 3 becomes 2 and the footer switches to its
                // fail state.
                if (questionCategoryModel.PageIndex > 1)
                {
                    questionCategoryModel.PageIndex -= 1;
                    loadMoreWrapper.LoadMoreFail();
                }
            });
            // Runs at once, before the posted lambda, so the indicator stops even before the
            // queued UI work.
            RequestEnd();
        }

        protected override QuestionListPresenter CreatePresenter(IQuestionListView v)
        {
            return new QuestionListPresenter(v);
        }

        public void SetLocalQuestionList()
        {
            if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId)
            {
                recyclerView.Post(async () =>
                {
                    try
                    {
                        // Reads up to QuestionListPageSize cached questions for the current user.
                        // If the read throws, the exception is reported and the list keeps its
                        // earlier contents.
                        var list = await SqliteDatabase.Instance().GetListQuestionAsync(LocalSettting.QuestionListPageSize, CurrentLoginUser.UserId);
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
