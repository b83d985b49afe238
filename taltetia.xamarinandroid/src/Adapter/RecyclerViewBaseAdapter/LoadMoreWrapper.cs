using Android.Support.V7.Widget;
using Android.Views;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter
{
    /// <summary>
    /// Wraps a list adapter and adds the load-more footer after its rows. The next page is asked
    /// for when the list is scrolled to its end while the footer is idle; a tap on the footer's
    /// retry view asks again after a failure. No footer is shown while the inner list is empty.
    /// </summary>
    public class LoadMoreWrapper : RecyclerView.Adapter
    {
        public const int LOADING_VIEW = 0x00000222;

        private RecyclerView.Adapter innerAdapter;
        private LoadMoreView loadMoreView;
        private IOnLoadMoreListener onLoadMoreListener;

        public LoadMoreWrapper(RecyclerView.Adapter adapter)
        {
            innerAdapter = adapter;
            loadMoreView = new SimpleLoadMoreView();
            innerAdapter.RegisterAdapterDataObserver(new InnerDataObserver(this));
        }

        public void SetOnLoadMoreListener(IOnLoadMoreListener listener)
        {
            onLoadMoreListener = listener;
        }

        /// <summary>
        /// After new data was set on the inner adapter: the footer is idle again.
        /// </summary>
        public void NotifyAddData()
        {
            loadMoreView.LoadMoreStatus = LoadMoreView.STATUS_DEFAULT;
            NotifyDataSetChanged();
        }

        public void LoadMoreComplete()
        {
            loadMoreView.LoadMoreStatus = LoadMoreView.STATUS_DEFAULT;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// No more pages: the footer shows its end view and stops asking.
        /// </summary>
        public void LoadMoreEndEmpty()
        {
            loadMoreView.LoadMoreStatus = LoadMoreView.STATUS_END;
            NotifyDataSetChanged();
        }

        public void LoadMoreFail()
        {
            loadMoreView.LoadMoreStatus = LoadMoreView.STATUS_FAIL;
            NotifyDataSetChanged();
        }

        private bool HasData => innerAdapter.ItemCount > 0 && innerAdapter.GetItemViewType(0) != BaseQuickAdapter<object>.EMPTY_VIEW;

        private bool IsShowLoadMore => onLoadMoreListener != null && HasData;

        public override int ItemCount => innerAdapter.ItemCount + (IsShowLoadMore ? 1 : 0);

        public override int GetItemViewType(int position)
        {
            if (IsShowLoadMore && position == innerAdapter.ItemCount)
            {
                return LOADING_VIEW;
            }
            return innerAdapter.GetItemViewType(position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == LOADING_VIEW)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(loadMoreView.getLayoutId(), parent, false);
                var holder = new BaseViewHolder(view);
                holder.GetView(loadMoreView.LoadClickViewId).Click += (s, e) =>
                {
                    if (loadMoreView.LoadMoreStatus == LoadMoreView.STATUS_FAIL)
                    {
                        RequestLoadMore();
                    }
                };
                return holder;
            }
            return innerAdapter.OnCreateViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder.ItemViewType == LOADING_VIEW)
            {
                loadMoreView.Convert(holder as BaseViewHolder);
                return;
            }
            innerAdapter.OnBindViewHolder(holder, position);
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            recyclerView.AddOnScrollListener(new LoadMoreScrollListener(this));
        }

        private void RequestLoadMore()
        {
            loadMoreView.LoadMoreStatus = LoadMoreView.STATUS_LOADING;
            NotifyItemChanged(innerAdapter.ItemCount);
            onLoadMoreListener.OnLoadMoreRequested();
        }

        /// <summary>
        /// Asks for the next page once the list is scrolled to its last row, the footer.
        /// </summary>
        private class LoadMoreScrollListener : RecyclerView.OnScrollListener
        {
            private LoadMoreWrapper wrapper;

            public LoadMoreScrollListener(LoadMoreWrapper wrapper)
            {
                this.wrapper = wrapper;
            }

            public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
                var layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();
                if (newState == RecyclerView.ScrollStateIdle && layoutManager.FindLastVisibleItemPosition() == wrapper.ItemCount - 1
                    && wrapper.IsShowLoadMore && wrapper.loadMoreView.LoadMoreStatus == LoadMoreView.STATUS_DEFAULT)
                {
                    wrapper.RequestLoadMore();
                }
            }
        }

        /// <summary>
        /// Changes notified on the inner adapter are passed on to the list through this wrapper.
        /// </summary>
        private class InnerDataObserver : RecyclerView.AdapterDataObserver
        {
            private LoadMoreWrapper wrapper;

            public InnerDataObserver(LoadMoreWrapper wrapper)
            {
                this.wrapper = wrapper;
            }

            public override void OnChanged()
            {
                wrapper.NotifyDataSetChanged();
            }

            public override void OnItemRangeChanged(int positionStart, int itemCount)
            {
                wrapper.NotifyDataSetChanged();
            }

            public override void OnItemRangeInserted(int positionStart, int itemCount)
            {
                wrapper.NotifyDataSetChanged();
            }

            public override void OnItemRangeRemoved(int positionStart, int itemCount)
            {
                wrapper.NotifyDataSetChanged();
            }
        }
    }
}
