/*
 * Shows one category's questions page by page, with pull-to-refresh, load-more and an empty or
 * failure view. The presenter fetches the page named by questionCategoryModel and answers through
 * GetQuestionListSuccess or GetQuestionListFail. These callbacks settle the page count at once and
 * post the view updates to the RecyclerView. A refresh resets PageIndex to 1 and replaces the
 * list, while load-more appends to it. InitFragmentChildView must run before any request, because
 * every request path uses the views it builds.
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
using static taltetia.xamarinandroid.Contracts.QuestionListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid.ViewModels.Request;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// One tab of the question screen: the questions of one category (see QuestionCategoryModel:
    /// 0 unsolved, 1 high reward, 2 solved, 3 my questions), paged.
    /// </summary>
    public class QuestionFragment : BaseV4Fragment<IQuestionListView, QuestionListPresenter>, IQuestionListView, IQuestionListCallBack, IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private QuestionAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        private QuestionCategoryModel questionCategoryModel;
        /// <summary>
        /// Null until a first page arrives. Only a successful page 1 sets it, so failures and later
        /// pages never push back the expiry that RequestStart checks.
        /// </summary>
        private DateTime? refreshTime;
        private bool isRefreshing;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        /// <summary>
        /// The position travels in Arguments, which Android keeps when it recreates the fragment;
        /// OnCreate builds the category from it.
        /// </summary>
        public static QuestionFragment GetFragment(int position)
        {
            var fragment = new QuestionFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // PageIndex is the page to ask for next; it moves on only when a page arrives.
            questionCategoryModel = new QuestionCategoryModel(Arguments.GetInt("position"));
            presenter = CreatePresenter(this);
        }

        protected override QuestionListPresenter CreatePresenter(IQuestionListView v)
        {
            return new QuestionListPresenter(v);
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new QuestionAdapter(Activity, CurrentLoginUser, loginDialog);
            // The RecyclerView gets the wrapper rather than the adapter. Data goes to the adapter,
            // while load-more states (complete, fail, end) go to the wrapper.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            // The parent is passed only for layout parameters and the view is not attached; the
            // adapter decides whether emptyView or failView is shown.
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // Posted so the first request starts after the list is attached; RequestStart skips it
            // while the last first page is still fresh.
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
            questionCategoryModel.PageIndex = 1;
            swipe.Refreshing = true;
            await presenter.GetQuestionListDataAsync(questionCategoryModel, this);
            isRefreshing = false;
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is turned off while a next page loads, and both callbacks turn
                // it back on.
                swipe.Enabled = false;
                await presenter.GetQuestionListDataAsync(questionCategoryModel, this);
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
            // Example: with an expiry of 5 minutes and page 1 loaded at 10:00, a call at 10:04
            // does nothing, while a call at 10:06 refreshes.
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
        /// Only a user's own questions are cached (QuestionUserActivity), so the category lists
        /// have nothing to show before page 1.
        /// </summary>
        public void SetLocalQuestionList()
        {
        }

        public void GetQuestionListSuccess(List<QuestionModel> list)
        {
            // The page is told apart and counted here, when the answer arrives: a refresh that
            // comes before the posted work runs must not see the count of the earlier page.
            var isFirstPage = questionCategoryModel.PageIndex == 1;
            // Example: a first page always moves PageIndex to 2, even when it is empty. An empty
            // page 3 leaves PageIndex at 3, so the next load-more asks for page 3 again.
            if (isFirstPage || list.Count > 0)
            {
                questionCategoryModel.PageIndex++;
            }
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                if (isFirstPage)
                {
                    refreshTime = DateTime.Now;
                    // Restores emptyView in case an earlier failed first load left failView in its
                    // place.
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

        public void GetQuestionListFail(string error)
        {
            // PageIndex is not changed on failure, so a retry asks for the same page.
            var isFirstPage = questionCategoryModel.PageIndex == 1;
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
                    // Tapping failView reaches OnClick, which starts a new refresh from page 1.
                    adapter.SetEmptyView(failView);
                    ToastUtil.ToastShort(Activity, error);
                }
            });
        }
    }
}
