/*
 * Lists the categories of one user's blog, fetched whole in a single request with pull-to-refresh
 * and no paging. OnCreate reads the user from the hosting intent, and that user is also handed to
 * the adapter. OnRefresh asks the presenter for the user's categories. The presenter answers
 * through GetUserBlogCategorySuccess or GetUserBlogCategoryFail, and both apply their result to
 * the views inside recyclerView.Post.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using static taltetia.xamarinandroid.Contracts.UserBlogCategoryListContract;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Fragments
{
    /// <summary>
    /// The "分类" tab of a user's blog: the user's post categories with their post counts, all in
    /// one list. The user is the "baseUserModel" of the hosting screen's intent.
    /// </summary>
    public class UserBlogCategoryFragment : BaseV4Fragment<IUserBlogListView, UserBlogListPresenter>, IUserBlogListView, IGetUserBlogCategoryListCallBack, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        private UserBlogCategoryAdapter adapter;
        private View emptyView, failView;
        /// <summary>
        /// Built by ObjectTypeConvert.GetJsonModel from the "baseUserModel" entry of the intent
        /// bundle of the same name. Its UserId keys every request.
        /// </summary>
        private BaseUserInfoModel parameterBaseUserModel;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        public static UserBlogCategoryFragment GetFragment(int position)
        {
            var fragment = new UserBlogCategoryFragment();
            var bundle = new Bundle();
            bundle.PutInt("position", position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var bundle = Activity.Intent.GetBundleExtra("baseUserModel");
            parameterBaseUserModel = ObjectTypeConvert.GetJsonModel<BaseUserInfoModel>(bundle, "baseUserModel");
            presenter = CreatePresenter(this);
        }

        protected override UserBlogListPresenter CreatePresenter(IUserBlogListView v)
        {
            return new UserBlogListPresenter(v);
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(new int[] { Resource.Color.colorPrimary });
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new UserBlogCategoryAdapter(Activity, parameterBaseUserModel);
            // With no paging there is no load-more wrapper, so the adapter is set on the
            // RecyclerView directly.
            recyclerView.SetAdapter(adapter);
            // Both placeholders are inflated with the parent's layout params but not attached. The
            // adapter shows whichever one is set as its empty view.
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, recyclerView.Parent as ViewGroup, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, recyclerView.Parent as ViewGroup, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // The first load is posted, so it runs after this setup has returned and swipe is
            // assigned.
            recyclerView.Post(() =>
            {
                OnRefresh();
            });
        }

        public async void OnRefresh()
        {
            swipe.Refreshing = true;
            // There is no page counter: every answer replaces the whole list.
            await presenter.GetUserBlogCategoryListAsync(parameterBaseUserModel.UserId, this);
        }

        public void OnClick(View v)
        {
            // A tap on either placeholder fetches the categories again.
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
        /// Categories are not cached, so there is nothing to show before they arrive.
        /// </summary>
        public void SetLocalUserBlogCategoryList()
        {
        }

        public void GetUserBlogCategorySuccess(List<UserBlogCategoryModel> list)
        {
            recyclerView.Post(() =>
            {
                RequestEnd();
                // emptyView is set back in case an earlier failure left failView as the
                // placeholder.
                adapter.SetEmptyView(emptyView);
                adapter.SetNewData(list);
            });
        }

        public void GetUserBlogCategoryFail(string error)
        {
            recyclerView.Post(() =>
            {
                RequestEnd();
                // The rows already shown are not cleared. failView becomes the placeholder, and a
                // tap on it calls OnRefresh.
                adapter.SetEmptyView(failView);
                ToastUtil.ToastShort(Activity, error);
            });
        }
    }
}
