/*
 * Shows one of three message lists in a RecyclerView with pull-to-refresh and load-more paging:
 * the non-private inbox messages at position 0, a private conversation merged from inbox and
 * outbox at position 1, and the unread messages at position 2. OnRefresh and OnLoadMoreRequested
 * ask the presenter for page pageIndex, and the presenter reports back through the Success and
 * Fail callbacks. Those callbacks post their UI updates to the RecyclerView and advance pageIndex
 * when a page had data. For position 1, the inbox callback only caches its page in tempInMsgList,
 * and the outbox callback merges that cache with the outbox page through GetMyMsgList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;
using static taltetia.xamarinandroid.Contracts.MsgListContract;
using taltetia.xamarinandroid.Presenter;
using pelvodex.spiders;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Fragments
{
    public class MsgFragment : BaseV4Fragment<IMsgListView, MsgListPresenter>, IMsgListView,
        IGetMsgInListCallBack, IGetMsgOutListCallBack, IGetMsgUnreadListCallBack,
        IOnLoadMoreListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        /// <summary>
        /// Read from the "position" argument set by GetFragment. Values 0, 1 and 2 pick the list to
        /// load, and any other value makes refresh and load-more request nothing.
        /// </summary>
        private int position;
        private SwipeRefreshLayout swipe;
        private RecyclerView recyclerView;
        /// <summary>
        /// The next page to request. Refresh resets it to 1, and a success handler increments it
        /// when the page was not empty. For example, after page 1 returns items it becomes 2, so
        /// the next load-more asks for page 2.
        /// </summary>
        private int pageIndex = 1;
        private MsgAdapter adapter;
        private LoadMoreWrapper loadMoreWrapper;
        private View emptyView, failView;
        private DateTime? refreshTime;
        /// <summary>
        /// The last inbox page received. Position 1 keeps it so the outbox callback can merge it
        /// with the outbox page.
        /// </summary>
        private List<MsgModel> tempInMsgList;
        /// <summary>
        /// The last outbox page received. GetMyMsgList overwrites it with only its private
        /// messages.
        /// </summary>
        private List<MsgModel> tempOutMsgList;

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_left_srl_recyclerview;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The presenter is created here in OnCreate, which runs before the view is built, so
            // it exists when the posted first load in InitFragmentChildView calls it.
            presenter = CreatePresenter(this);
            position = Arguments.GetInt("position");
            tempInMsgList = new List<MsgModel>();
            tempOutMsgList = new List<MsgModel>();
        }

        protected override void InitFragmentChildView(View view)
        {
            swipe = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe);
            recyclerView = rootView.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            swipe.SetColorSchemeResources(Resource.Color.colorPrimary);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new MsgAdapter(Activity);
            // The RecyclerView gets the wrapper rather than the adapter itself. The wrapper drives
            // the load-more footer and calls OnLoadMoreRequested, which is registered below.
            loadMoreWrapper = new LoadMoreWrapper(adapter);
            recyclerView.SetAdapter(loadMoreWrapper);
            // Both views are inflated with the RecyclerView's parent for layout parameters but are
            // not attached to it. Only emptyView is handed to the adapter; failView just gets a
            // click listener.
            emptyView = Activity.LayoutInflater.Inflate(Resource.Layout.empty_view, (ViewGroup)recyclerView.Parent, false);
            failView = Activity.LayoutInflater.Inflate(Resource.Layout.fail_view, (ViewGroup)recyclerView.Parent, false);
            adapter.SetEmptyView(emptyView);
            swipe.SetOnRefreshListener(this);
            failView.SetOnClickListener(this);
            emptyView.SetOnClickListener(this);
            loadMoreWrapper.SetOnLoadMoreListener(this);
            // The first load is posted so it runs after this setup finishes on the UI thread.
            // RequestStart shows the spinner and then calls OnRefresh.
            recyclerView.Post(async () =>
            {
                SetLocalMsgList();
                RequestStart();
            });
        }

        public static MsgFragment GetFragment(int position)
        {
            MsgFragment fragment = new MsgFragment();
            Bundle data = new Bundle();
            data.PutInt("position", position);
            fragment.Arguments = data;
            return fragment;
        }

        /// <summary>
        /// A cached list replaces the adapter's data only when it is non-empty, so an empty cache
        /// never clears what is shown.
        /// </summary>
        public void GetLocalMsgSuccess(List<MsgModel> msgList)
        {
            recyclerView.Post(() =>
            {
                if (msgList.Count > 0)
                {
                    adapter.SetNewData(msgList);
                    loadMoreWrapper.NotifyAddData();
                }
            });
        }

        /// <summary>
        /// Resets paging to page 1 and starts the request that fits the current position. The
        /// matching Success or Fail callback then updates the list and the spinner.
        /// </summary>
        public async void OnRefresh()
        {
            try
            {
                // Once paging has gone past page 1, the cached inbox page may be a later one, so it
                // is dropped and position 1 fetches inbox page 1 again below.
                if (pageIndex > 1)
                {
                    tempInMsgList = new List<MsgModel>();
                }
                pageIndex = 1;
                switch (position)
                {
                    case 0:
                        await presenter.GetMsgInListDataAsync(pageIndex, this);
                        break;
                    case 1:
                        // Position 1 needs inbox page 1 to merge with. When none is cached, the
                        // inbox is fetched first and the outbox after it. Otherwise the cached
                        // inbox page 1 is reused and only the outbox is fetched.
                        if (tempInMsgList.Count == 0)
                        {
                            // The outbox request is started in a continuation that runs on the UI
                            // synchronization context once the inbox task has finished, whatever
                            // its outcome. This lets the inbox callback store page 1 for the merge
                            // before the outbox page arrives.
                            await presenter.GetMsgInListDataAsync(pageIndex, this).ContinueWith(async s =>
                            {
                                await presenter.GetMsgOutListDataAsync(pageIndex, this);
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                        else
                        {
                            await presenter.GetMsgOutListDataAsync(pageIndex, this);
                        }

                        break;
                    case 2:
                        await presenter.GetMsgUnReadListDataAsync(pageIndex, this);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Requests page pageIndex, which the last successful response has already advanced.
        /// Position 1 asks for the same page number from both the inbox and the outbox.
        /// </summary>
        public void OnLoadMoreRequested()
        {
            recyclerView.Post(async () =>
            {
                // Pull-to-refresh is disabled while a page is loading, so a refresh cannot reset
                // pageIndex mid-load. The success and fail handlers turn it back on.
                swipe.Enabled = false;
                switch (position)
                {
                    case 0:
                        await presenter.GetMsgInListDataAsync(pageIndex, this);
                        break;
                    case 1:
                        await presenter.GetMsgInListDataAsync(pageIndex, this).ContinueWith(async s =>
                        {
                            await presenter.GetMsgOutListDataAsync(pageIndex, this);
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                        break;
                    case 2:
                        await presenter.GetMsgUnReadListDataAsync(pageIndex, this);
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// A tap on either the empty view or the fail view retries from page 1 through OnRefresh.
        /// </summary>
        public void OnClick(View v)
        {
            if (v == emptyView)
            {
                OnRefresh();
            }

            if (v == failView)
            {
                OnRefresh();
            }
        }


        /// <summary>
        /// The spinner is turned on before the request is started, and RequestEnd or the success
        /// and fail handlers turn it off.
        /// </summary>
        public void RequestStart()
        {
            swipe.Refreshing = true;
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
        /// 获取发件箱成功
        /// </summary>
        /// <param name="msgList"></param>
        public void GetMsgOutListSuccess(List<MsgModel> msgList)
        {
            // The merged list is built at once, before posting, from the inbox page cached at this
            // moment. An inbox page that arrives later is therefore not part of this merge.
            refreshTime = DateTime.Now;
            tempOutMsgList = msgList;
            var privateMsgList = GetMyMsgList();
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

                // Page 1 replaces the whole list, and later pages are appended. When both raw
                // pages are empty, the footer is switched to its end state instead.
                if (pageIndex == 1)
                {
                    adapter.SetNewData(privateMsgList);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (msgList.Count > 0 || tempInMsgList.Count > 0)
                {
                    adapter.AddData(privateMsgList);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    loadMoreWrapper.LoadMoreEndEmpty();
                }

                // The counts are checked on the raw inbox and outbox pages, not on the merged list,
                // so paging continues even if the merge yields nothing new.
                if (msgList.Count > 0 || tempInMsgList.Count > 0)
                {
                    pageIndex++;
                }
            });
            RequestEnd();
        }

        /// <summary>
        /// 获取收件箱成功
        /// </summary>
        /// <param name="msgList"></param>
        public void GetMsgInListSuccess(List<MsgModel> msgList)
        {
            refreshTime = DateTime.Now;
            // The page is cached before the position check. At position 1 nothing is shown yet,
            // because the outbox callback shows the merged list later.
            tempInMsgList = msgList;
            if (position != 0)
            {
                return;
            }

            // Position 0 shows only non-private messages, since private ones belong to the merged
            // conversation at position 1.
            var siteMsgList = msgList.Where(s => s.MsgType != MsgType.PrivateMessage).ToList();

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

                if (pageIndex == 1)
                {
                    adapter.SetNewData(siteMsgList);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (msgList.Count > 0)
                {
                    adapter.AddData(siteMsgList);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    loadMoreWrapper.LoadMoreEndEmpty();
                }

                // The check uses the raw page, not the filtered list. A page made up entirely of
                // private messages therefore appends nothing here but still moves pageIndex on,
                // for example from 2 to 3.
                if (msgList.Count > 0)
                {
                    pageIndex++;
                }
            });
            RequestEnd();
        }

        /// <summary>
        /// Re-enables pull-to-refresh, which load-more turns off, and stops the spinner. The inbox
        /// and unread failure handlers both come through here.
        /// </summary>
        public void GetMsgOutListFail(string error)
        {
            recyclerView.Post(() =>
            {
                swipe.Enabled = true;
                if (swipe.Refreshing)
                {
                    swipe.Refreshing = false;
                }
                // Only a load-more failure marks the footer, whose retry asks for the same page.
                if (pageIndex > 1)
                {
                    loadMoreWrapper.LoadMoreFail();
                }
            });
            RequestEnd();
        }

        public void GetMsgInListFail(string error)
        {
            GetMsgOutListFail(error);
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        private List<MsgModel> GetMyMsgList()
        {
            // Collects the private messages from both pages. For each inbox item, it then drops
            // any outbox item whose title contains that inbox item's title and whose
            // ReceiveUserName is the same. For example, an outbox "Re: Hello" to user A is dropped
            // when the inbox holds "Hello" to user A. If an outbox item matches several inbox
            // items, the later Remove calls find nothing and change nothing. Empty pages give an
            // empty result.
            List<MsgModel> resultList = new List<MsgModel>();
            List<MsgModel> inList = tempInMsgList.Where(s => s.MsgType == MsgType.PrivateMessage).ToList();
            // Reassigns the field, so after this call tempOutMsgList holds only private messages.
            tempOutMsgList = tempOutMsgList.Where(s => s.MsgType == MsgType.PrivateMessage).ToList();
            resultList.AddRange(inList);
            resultList.AddRange(tempOutMsgList);
            inList.ForEach(inItem =>
            {
                //只需比对收信人,写信人是我,收信人可能是一个用户，也可能是多个用户
                tempOutMsgList.ForEach(outItem =>
                {
                    if (outItem.Title.Contains(inItem.Title) && outItem.ReceiveUserName == inItem.ReceiveUserName)
                    {
                        resultList.Remove(outItem);
                    }
                });
            });

            // Sorts newest PostDate first. OrderByDescending is stable, so among equal dates the
            // inbox items stay ahead of the outbox items.
            return resultList.OrderByDescending(s => s.PostDate).ToList();
        }

        #region IView

        protected override MsgListPresenter CreatePresenter(IMsgListView v)
        {
            return new MsgListPresenter(v);
        }


        #endregion

        public void SetLocalMsgList()
        {
        }

        #region 未读数据加载

        /// <summary>
        /// Works the same way as the inbox handler but shows the page unfiltered. Page 1 replaces
        /// the list, later pages append, and an empty page ends paging.
        /// </summary>
        public void GetMsgUnreadListSuccess(List<MsgModel> msgList)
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

                if (pageIndex == 1)
                {
                    adapter.SetNewData(msgList);
                    loadMoreWrapper.NotifyAddData();
                }
                else if (msgList.Count > 0)
                {
                    adapter.AddData(msgList);
                    loadMoreWrapper.LoadMoreComplete();
                }
                else
                {
                    loadMoreWrapper.LoadMoreEndEmpty();
                }

                if (msgList.Count > 0)
                {
                    pageIndex++;
                }
            });
            RequestEnd();
        }

        /// <summary>
        /// Fails as the inbox and outbox do: the spinner stops and pull-to-refresh comes back on.
        /// </summary>
        public void GetMsgUnreadListFail(string error)
        {
            GetMsgOutListFail(error);
        }

        #endregion
    }
}
