/*
 * Shows a list of users, each with a follow or unfollow button, in one of two modes fixed when the
 * fragment is created. On the search screen it runs one unpaged search for the activity's
 * keywords. Elsewhere it pages through a follow list of the intent's user, and the "position"
 * argument tells the presenter which list to fetch. Refresh, load-more, the empty and fail views
 * and the adapter's buttons all call the presenter with this fragment as the callback. The
 * callbacks apply their results inside recyclerView.Post, so view changes run on the UI thread.
 * pageIndex is shared by refresh and load-more, and focusUserGuid carries the user of a button
 * press over to the follow result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Activities;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.FansFocusUserContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// A list of users with a follow button. In the search screen it lists the users found for
    /// SearchAllContentActivity.searchKeywords; otherwise position 0 lists the users that the
    /// "userHome"/"userId" user of the hosting intent follows and position 1 that user's fans,
    /// paged.
    /// </summary>
    public class FolloerFocusUserFragment : BaseV4Fragment<IFansFocusUserListView, FansFocusUserPresenter>, IFansFocusUserListView,
        IFansFocusUserCallBack, IAddUserFocusCallBack, IDeleteUserFocusCallBack, IGetSearchUserListCallBack,
        IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private FansFocusUserAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        /// <summary>
        /// The list last passed to SetNewData, and the one SetFocusState searches; it stays null
        /// until the first list or search result arrives.
        /// </summary>
        private List<FansFocusUserModel> userList;
        /// <summary>
        /// The "position" argument: it is passed to the presenter to choose the list, and the
        /// success callback checks whether it is 0.
        /// </summary>
        private int fragmentPosition;
        /// <summary>
        /// Fixed in OnCreate by the type of the host activity. It chooses the presenter call that
        /// OnRefresh makes and whether load-more is wired.
        /// </summary>
        private bool isSearch;
        /// <summary>
        /// Read from the hosting intent only outside search; it is the user whose list is fetched.
        /// </summary>
        private string userId;
        /// <summary>
        /// The page to ask for next, starting at 1. OnRefresh resets it, and only
        /// GetFansFocusUserListSuccess moves it on.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Guid of the user whose follow state is being changed, for the result callbacks.
        /// </summary>
        private string focusUserGuid;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        public static FolloerFocusUserFragment GetFragment(int position)
        {
            var fragment = new FolloerFocusUserFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            fragmentPosition = Arguments.GetInt("position");
            // Any other host is treated as a user screen, whose intent carries a "userHome" bundle
            // holding "userId".
            isSearch = Activity is SearchAllContentActivity;
            if (!isSearch)
            {
                userId = Activity.Intent.GetBundleExtra("userHome").GetString("userId");
            }
            pageIndex = 1;
            presenter = CreatePresenter(this);
        }

        protected override FansFocusUserPresenter CreatePresenter(IFansFocusUserListView v)
        {
            return new FansFocusUserPresenter(v);
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            // The first handler follows the given user and the second unfollows. Both show the
            // login dialog instead when no one is signed in. Both store the guid before calling
            // the presenter, so the result callback can find the row.
            adapter = new FansFocusUserAdapter(Activity, async guid =>
            {
                if (!IsLogin)
                {
                    loginDialog.Show();
                    return;
                }
                focusUserGuid = guid;
                await presenter.AddFollowAsync(guid, this);
            }, async guid =>
            {
                if (!IsLogin)
                {
                    loginDialog.Show();
                    return;
                }
                focusUserGuid = guid;
                await presenter.DeleteFocusAsync(guid, this);
            });
            // The wrapper, not the adapter, is set on the RecyclerView, which is why row changes
            // are notified through it.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            // Both placeholders are inflated with the RecyclerView's parent for layout params but
            // are not attached. The adapter shows whichever one is currently set as its empty
            // view.
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // Search results come in one list, so only the follow lists page.
            if (!isSearch)
            {
                loadMoreWrapper.SetOnLoadMoreListener(this);
            }
            // The first load is posted rather than run here, so it starts after this setup has
            // returned.
            recyclerView.Post(() =>
            {
                RequestStart();
            });
        }

        /// <summary>
        /// Also called by the pagers: on a new search, or when the tab is selected.
        /// </summary>
        public async void OnRefresh()
        {
            // Every refresh starts again at page 1, and the success callback reads this to replace
            // the rows instead of appending them.
            pageIndex = 1;
            swipe.Refreshing = true;
            if (isSearch)
            {
                // With no keywords there is nothing to search: the spinner is stopped and the rows
                // are left as they were.
                if (string.IsNullOrEmpty(SearchAllContentActivity.searchKeywords))
                {
                    RequestEnd();
                    return;
                }
                await presenter.GetSearchUserListAsync(SearchAllContentActivity.searchKeywords, this);
            }
            else
            {
                // The answer comes back through GetFansFocusUserListSuccess or
                // GetFansFocusUserListFail.
                await presenter.GetFansFocusUserListDataAsync(userId, pageIndex, fragmentPosition, this);
            }
        }

        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is turned off while the next page loads, and both callbacks turn
                // it back on.
                swipe.Enabled = false;
                // Asks for pageIndex as it stands; the last success has already moved it one past
                // the page shown.
                await presenter.GetFansFocusUserListDataAsync(userId, pageIndex, fragmentPosition, this);
            });
        }

        public void OnClick(View v)
        {
            // A tap on either placeholder retries from page 1.
            if (v == emptyView || v == failView)
            {
                OnRefresh();
            }
        }

        public void RequestStart()
        {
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
        /// Users are not cached, so there is nothing to show before the first page.
        /// </summary>
        public void SetLocalFansFocusList()
        {
        }

        public void GetFansFocusUserListSuccess(List<FansFocusUserModel> list)
        {
            // The users that the signed-in user follows are followed by definition; for any
            // other list the site does not say, so the button offers to follow.
            if (fragmentPosition == 0 && IsLogin && userId == CurrentLoginUser.UserId)
            {
                list.ForEach(f => f.IsMyFocus = true);
            }
            // The page is told apart and counted here, when the answer arrives: a refresh that
            // comes before the posted work runs must not see the count of the earlier page.
            var isFirstPage = pageIndex == 1;
            // Worked example: page 1 with no users still moves pageIndex to 2. Page 2 with 20
            // users moves it to 3. A later page with no users leaves it unchanged.
            if (isFirstPage || list.Count > 0)
            {
                pageIndex++;
            }
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                // The empty view is reset to emptyView in case an earlier failed refresh left
                // failView there.
                if (isFirstPage)
                {
                    userList = list;
                    adapter.SetEmptyView(emptyView);
                    adapter.SetNewData(userList);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (list.Count > 0)
                {
                    adapter.AddData(list);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    // An empty later page ends paging in the wrapper.
                    loadMoreWrapper.LoadMoreEndEmpty();
                }
            });
        }

        public void GetFansFocusUserListFail(string error)
        {
            // Captured before the post, as on the success path. pageIndex is not moved, so a
            // retried load asks for the same page again.
            var isFirstPage = pageIndex == 1;
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                RequestEnd();
                // A failed later page keeps the rows and lets the wrapper show the failure. A
                // failed first page makes failView the placeholder, and a tap on it calls
                // OnRefresh.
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

        /// <summary>
        /// Search results replace the rows in one step. pageIndex is not used here, and load-more
        /// was never wired for search.
        /// </summary>
        public void GetSearchUserListSuccess(List<FansFocusUserModel> list)
        {
            recyclerView.Post(() =>
            {
                RequestEnd();
                userList = list;
                adapter.SetEmptyView(emptyView);
                adapter.SetNewData(userList);
                loadMoreWrapper.NotifyAddData();
            });
        }

        public void GetSearchUserListFail(string error)
        {
            recyclerView.Post(() =>
            {
                RequestEnd();
                adapter.SetEmptyView(failView);
                ToastUtil.ToastShort(Activity, error);
            });
        }

        public void AddUserFocusSuccess()
        {
            // Both follow and unfollow results go through SetFocusState, which finds the row by
            // focusUserGuid.
            SetFocusState(true, "关注成功");
        }

        public void AddUserFocusFail(string error)
        {
            // On failure the row's button state is left as it was, and only the error is shown.
            recyclerView.Post(() => ToastUtil.ToastShort(Activity, error));
        }

        public void DeleteUserFocusSuccess()
        {
            SetFocusState(false, "取消关注成功");
        }

        public void DeleteUserFocusFail(string error)
        {
            recyclerView.Post(() => ToastUtil.ToastShort(Activity, error));
        }

        private void SetFocusState(bool isMyFocus, string message)
        {
            recyclerView.Post(() =>
            {
                // focusUserGuid is read when the posted work runs, so it names the user of the
                // latest button press. A null userList or an unknown guid leaves the rows
                // untouched, but the message is still shown.
                var user = userList?.FirstOrDefault(f => f.UserGuid == focusUserGuid);
                if (user != null)
                {
                    user.IsMyFocus = isMyFocus;
                    loadMoreWrapper.NotifyDataSetChanged();
                }
                ToastUtil.ToastShort(Activity, message);
            });
        }
    }
}
