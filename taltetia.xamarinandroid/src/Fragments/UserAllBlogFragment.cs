/*
 * Lists one user's blog posts in a RecyclerView with pull-to-refresh and load-more paging. In
 * search mode it instead shows a fetched page filtered by searchKeyword. The user comes from the
 * activity intent, read from the "baseUserModel" bundle or else the "search" bundle. The presenter
 * fetches page pageIndex and calls GetUserAllBlogSuccess or GetUserAllBlogFail. The success
 * handler stamps each post with its author's id, name and avatar, updates the list and, for the
 * logged-in user's own non-search list, saves the page to the local SQLite database. Search mode
 * sets the plain adapter without a LoadMoreWrapper, so it has no paging footer and each result
 * replaces the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.UserAllBlogListContract;
using taltetia.xamarinandroid.Db;
using taltetia.xamarinandroid.Presenter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using Java.Interop;

namespace taltetia.xamarinandroid.Fragments
{
    public class UserAllBlogFragment : BaseV4Fragment<IUserAllBlogListView, UserAllBlogListPresenter>, IGetUserAllBlogListCallBack, IUserAllBlogListView,
        SwipeRefreshLayout.IOnRefreshListener, IOnLoadMoreListener, View.IOnClickListener
    {
        private int position;
        private SwipeRefreshLayout srlBlog;
        private RecyclerView recyclerview_blog;
        private UserBlogAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        private DateTime? refreshTime;
        /// <summary>
        /// Starts at 0. RequestStart and OnRefresh set it to 1 before the first fetch, and only the
        /// non-search success path increments it.
        /// </summary>
        private int pageIndex;
        BaseUserInfoModel parameterBaseUserModel;
        /// <summary>
        /// Set by the constructor. It decides whether the adapter is wrapped for paging and whether
        /// fetched posts are filtered by searchKeyword.
        /// </summary>
        private bool isSearch;
        /// <summary>
        /// Not assigned in this class. While it is null or empty, a search-mode refresh stops the
        /// spinner and fetches nothing.
        /// </summary>
        public string searchKeyword;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var bundle = Activity.Intent.GetBundleExtra("baseUserModel");//判断是否搜索的页面。如果搜索的话，就没有
            if (bundle == null)
            {
                bundle = Activity.Intent.GetBundleExtra("search");
            }

            // Either bundle is read under the same "baseUserModel" key, so the search screen also
            // has to supply the user whose posts are searched.
            parameterBaseUserModel = bundle.GetJsonModel<BaseUserInfoModel>("baseUserModel");
            presenter = CreatePresenter(this);
            // Arguments is null when the fragment is made through GetFragment(bool), and position
            // then stays at 0.
            if (Arguments != null)
            {
                position = Arguments.GetInt("position");
            }
        }

        public UserAllBlogFragment(bool isSearch)
        {
            this.isSearch = isSearch;
        }

        public static UserAllBlogFragment GetFragment(bool isSearch)
        {
           return new UserAllBlogFragment(isSearch);
        }

        public static UserAllBlogFragment GetFragment(int position)
        {
            var fragment = new UserAllBlogFragment(false);
            Bundle data = new Bundle();
            data.PutInt("position", position);
            fragment.Arguments = data;
            return fragment;
        }

        public void GetUserAllBlogSuccess(List<BlogModel> blogList)
        {
            //这里对项目代码进行异常：不管是哪个状态，需要根据自己的用户信息情况判断是否登录
            if (isSearch && !string.IsNullOrEmpty(searchKeyword))
            {
                // The filter applies to the one page just fetched and uses ordinal, case-sensitive
                // matching. For example, the keyword "C#" keeps a post titled "C# tips" but not
                // one titled "c# tips".
                blogList=blogList.Where(s => s.Title.Contains(searchKeyword)|| s.Description.Contains(searchKeyword)).ToList();
            }
            refreshTime = DateTime.Now;
            if (blogList.Count > 0)
            {
                blogList.ForEach(f =>
                {
                    // Every post on the page is given the author's identity. When the listed user
                    // is the logged-in user, the current login details are used so that newer name
                    // or avatar changes show.
                    if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId)
                    {
                        f.UserId = CurrentLoginUser.UserId;
                        f.UserDisplayName = CurrentLoginUser.UserDisplayName;
                        f.UserAvatarUrl = CurrentLoginUser.UserAvatarUrl;
                    }
                    else
                    {
                        f.UserId = parameterBaseUserModel.UserId;
                        f.UserDisplayName = parameterBaseUserModel.UserDisplayName;
                        f.UserAvatarUrl = parameterBaseUserModel.UserAvatarUrl;
                    }

                });
            }
            recyclerview_blog.Post(async () =>
            {
                if (!srlBlog.Enabled)
                {
                    srlBlog.Enabled = true;
                }
                if (srlBlog.Refreshing)
                {
                    srlBlog.Refreshing = false;
                }
                // Search results replace the list and notify the adapter directly, because no
                // wrapper exists in this mode. pageIndex is not advanced here, so every search
                // fetch asks for page 1.
                if (isSearch)
                {
                    adapter.SetNewData(blogList);
                    adapter.NotifyDataSetChanged();
                }
                else
                {
                    // Page 1 replaces the list and later pages append. An empty later page
                    // switches the footer to its end state, and only a non-empty page advances
                    // pageIndex.
                    if (pageIndex == 1)
                    {
                        adapter.SetNewData(blogList);
                        loadMoreWrapper.NotifyAddData();
                    }
                    else if (blogList.Count > 0)
                    {
                        adapter.AddData(blogList);
                        loadMoreWrapper.LoadMoreComplete();
                    }
                    else
                    {
                        loadMoreWrapper.LoadMoreEndEmpty();
                    }
                    if (blogList.Count > 0)
                    {
                        pageIndex++;
                    }
                }

                //保存数据用的
                if (parameterBaseUserModel.UserId == CurrentLoginUser.UserId && !isSearch)
                {
                    try
                    {
                        await SqliteDatabase.Instance().UpdateBlogList(blogList);
                    }
                    catch (Exception ex)
                    {
                        BuglyUtil.PostException(ex);
                    }
                }
            });
            RequestEnd();
        }

        public void GetUserAllBlogFail(string error)
        {
            recyclerview_blog.Post(() =>
            {
                if (srlBlog.Refreshing)
                {
                    srlBlog.Refreshing = false;
                }
                // In search mode pageIndex never goes above 1, so this branch never touches the
                // wrapper, which is not created in that mode.
                if (pageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                }

                ToastUtil.ToastShort(Activity, error);
            });
            RequestEnd();
        }

        public void OnRefresh()
        {
            // A refresh always asks for page 1 again, so the list is replaced, not appended to.
            pageIndex = 1;
            recyclerview_blog.Post(async () =>
            {
                try
                {
                    if (!isSearch)
                    {
                        await presenter.GetUserAllBlogListAsync(parameterBaseUserModel.UserId, pageIndex, this);
                    }
                    else
                    {
                        // In search mode the spinner is shown only when a keyword is set.
                        // Otherwise it is turned off and no request is made.
                        if (srlBlog.Refreshing)
                        {
                            srlBlog.Refreshing = false;
                        }
                        if (!string.IsNullOrEmpty(searchKeyword))
                        {
                            srlBlog.Refreshing = true;
                            await presenter.GetUserAllBlogListAsync(parameterBaseUserModel.UserId, pageIndex, this);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A request that throws is shown to the user as a failure toast and also
                    // reported through BuglyUtil.
                    GetUserAllBlogFail(ex.Message);
                    BuglyUtil.PostException(ex);
                }
            });
        }

        /// <summary>
        /// 加载更多
        /// </summary>
        public void OnLoadMoreRequested()
        {
            // Requests the page that the last success already advanced to. Errors here are only
            // reported, and the footer is left as it is.
            recyclerview_blog.Post(async () =>
            {
                try
                {
                    if (!isSearch)
                    {
                        await presenter.GetUserAllBlogListAsync(parameterBaseUserModel.UserId, pageIndex, this);

                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(searchKeyword))
                            await presenter.GetUserAllBlogListAsync(parameterBaseUserModel.UserId, pageIndex, this);
                    }
                }
                catch (Exception ex)
                {
                    BuglyUtil.PostException(ex);
                }
            });
        }

        /// <summary>
        /// Both views are compared by reference with the inflated empty and fail views.
        /// </summary>
        public void OnClick(View v)
        {
            if (v == emptyView)
            {
                RequestStart();
            }

            if (v == failView)
            {
                RequestStart();
            }
        }

        /// <summary>
        /// Reloads only when nothing has loaded yet or the last success is older than
        /// LocalSettting.RefreshExpireMinutes. With a setting of 10, a tap 5 minutes after the last
        /// success does nothing, but one 11 minutes after reloads from page 1. Taps on the empty
        /// and fail views go through this same check.
        /// </summary>
        public void RequestStart()
        {
            if (!refreshTime.HasValue || refreshTime.Value.AddMinutes(LocalSettting.RefreshExpireMinutes) < DateTime.Now)
            {
                srlBlog.Refreshing = true;
                pageIndex = 1;
                OnRefresh();
            }
        }

        protected override void InitFragmentChildView(View view)
        {
            srlBlog = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerview_blog = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            srlBlog.SetColorSchemeResources(Resource.Color.colorPrimary);
            recyclerview_blog.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new UserBlogAdapter(Context);

            // Search mode uses the adapter directly, with no load-more footer. Otherwise the
            // adapter is wrapped and this fragment becomes the wrapper's load-more listener.
            if (isSearch)
            {
                recyclerview_blog.SetAdapter(adapter);
            }
            else
            {
                loadMoreWrapper = new LoadMoreWrapper(adapter);
                loadMoreWrapper.SetOnLoadMoreListener(this);
                recyclerview_blog.SetAdapter(loadMoreWrapper);
            }
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, (ViewGroup)recyclerview_blog.Parent, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, (ViewGroup)recyclerview_blog.Parent, false);
            adapter.SetEmptyView(emptyView);
            srlBlog.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);

            // The first load is posted so it runs on the UI thread after setup, and it goes
            // through the RequestStart expiry check.
            recyclerview_blog.Post(() =>
            {
                SetLocalUserAllBlogList();
                RequestStart();
            });
        }

        /// <summary>
        /// Stops the spinner if it is running. Success and fail call it right after posting their
        /// UI updates.
        /// </summary>
        public void RequestEnd()
        {
            if (srlBlog.Refreshing)
            {
                srlBlog.Refreshing = false;
            }
        }

        #region 重写V类

        protected override UserAllBlogListPresenter CreatePresenter(IUserAllBlogListView v)
        {
            return new UserAllBlogListPresenter(v);
        }

        #endregion


        #region 获取本地博客分类列表

        public void SetLocalUserAllBlogList()
        {
        }

        #endregion

    }
}
