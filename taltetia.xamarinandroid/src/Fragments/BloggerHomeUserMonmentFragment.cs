/*
 * Loads and pages a blogger's moment posts into a RecyclerView for one tab of the blogger home
 * activity. Requests go through UserHomePresenter with this fragment as the callback, and results
 * come back to GetUserMonmentSuccess or GetUserMonmentFail, which post their adapter work to the
 * RecyclerView's UI thread queue. The shared pageIndex field is the page to request next: Refresh
 * resets it to 1, load-more requests reuse it, and the success callback moves it. The list adapter
 * is wrapped in a LoadMoreWrapper that triggers OnLoadMoreRequested and shows the loading,
 * complete, empty-end and failure states.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Widget;
using Android.Support.V7.Widget;

using static taltetia.xamarinandroid.Contracts.UserHomeContract;
using taltetia.xamarinandroid.Presenter;
using pelvodex.spiders.Model;
using Android.Content;
using Android.App;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using Android.Views;
using pelvodex.spiders;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Activities;

namespace taltetia.xamarinandroid.Fragments
{
    public class BloggerHomeUserMonmentFragment : BaseV4Fragment<IUserHomeView, UserHomePresenter>, IUserHomeView, IGetUserMonmentCallBack, Adapter.RecyclerViewBaseAdapter.LoadMore.IOnLoadMoreListener, View.IOnClickListener
    {
        private View emptyView;
        private View failView;
        private UserMonmentAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private RecyclerView recyclerView;
        private BloggerHomeActivity bloggerActivity;
        /// <summary>
        /// Starts at 1, and a value of 1 is also how the success callback tells a refresh from a
        /// load-more.
        /// </summary>
        private int pageIndex = 1;
        protected override int GetLayoutId()
        {
            return Resource.Layout.include_xamarinandroid_list_view;
        }
        public static BloggerHomeUserMonmentFragment GetFragment()
        {
            return new BloggerHomeUserMonmentFragment();
        }
        protected override UserHomePresenter CreatePresenter(IUserHomeView v)
        {
            return new UserHomePresenter(v);
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            presenter = CreatePresenter(this);
            // Cached here because every request and callback reads the viewed user from it. A host
            // of another type leaves it null.
            bloggerActivity = this.Activity as BloggerHomeActivity;
        }

        protected override void InitFragmentChildView(View view)
        {
            recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);

            recyclerView.SetLayoutManager(new LinearLayoutManager(this.Activity));

            emptyView = this.LayoutInflater.Inflate(Resource.Layout.list_empty_view, (ViewGroup)recyclerView.Parent, false);
            failView = this.LayoutInflater.Inflate(Resource.Layout.list_fail_view, (ViewGroup)recyclerView.Parent, false);
            adapter = new UserMonmentAdapter(this.Activity);
            adapter.SetEmptyView(emptyView);
            recyclerView.SetAdapter(adapter);
            loadMoreWrapper = new LoadMoreWrapper(this.adapter);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // This second SetAdapter replaces the first, so the list shows the wrapper rather than
            // the bare adapter. Item changes still go through adapter.
            recyclerView.SetAdapter(loadMoreWrapper);
            adapter.SetEmptyView(emptyView);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            // The first page comes from the activity's first OnRefresh, which refreshes this tab
            // with the profile; a second request here would add page 1 twice.
        }

        public void GetUserMonmentSuccess(List<UserMonmentModel> monmentList)
        {
            monmentList.ForEach(item =>
            {
                // Each post is stamped with the viewed user's name and avatar before binding.
                item.CurrentUserDisplayName = bloggerActivity.parameterBaseUserModel.UserDisplayName;
                item.CurrentUserAvatarUrl = bloggerActivity.parameterBaseUserModel.UserAvatarUrl;
            }
            );
            recyclerView.Post(new Action(async () =>
            {
                if (pageIndex == 1)
                {
                    adapter.SetNewData(monmentList);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (monmentList.Count > 0)
                {
                    this.adapter.AddData(monmentList);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    this.loadMoreWrapper.LoadMoreEndEmpty();
                }

                // A non-empty page advances the index, so a first page with items leaves it at 2
                // for the next load-more. An empty page steps it back, for example from 3 to 2,
                // while an empty first page keeps it at 1.
                if (monmentList.Count > 0)
                {
                    pageIndex = pageIndex + 1;
                }
                else
                {
                    if (pageIndex > 1)
                        pageIndex = pageIndex - 1;
                }
            }));
        }
        public void GetUserMonmentFail(string error)
        {
            recyclerView.Post(new Action(() =>
            {
                // Only a load-more has a footer to mark as failed; a failed first page shows just
                // the toast.
                if (pageIndex > 1)
                {
                    this.loadMoreWrapper.LoadMoreFail();
                }
                ToastUtil.ToastShort(Activity, error);
            }));
        }
        public void OnLoadMoreRequested()
        {
            recyclerView.Post(new Action(async () =>
            {
                await presenter.GetUserMonmentDataAsync(bloggerActivity.parameterBaseUserModel.UserId, pageIndex, this);
            }));
        }
        public void Refresh()
        {
            // Reset before posting so that the success callback sees page 1 and replaces the list
            // instead of appending to it.
            pageIndex = 1;
            recyclerView.Post(new Action(async () =>
            {
                await presenter.GetUserMonmentDataAsync(bloggerActivity.parameterBaseUserModel.UserId, pageIndex, this);
            }));
        }
        public void RequestStart()
        {
        }
        public void RequestEnd()
        {

        }

        public void OnClick(View v)
        {
        }
    }
}
