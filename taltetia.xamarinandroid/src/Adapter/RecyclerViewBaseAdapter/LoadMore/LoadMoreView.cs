using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore
{
    /// <summary>
    /// Footer of a paged list. It keeps the load state and shows the matching child view of its
    /// layout: loading, failed (with a retry target) or no more data. Idle shows none of them.
    /// </summary>
    public abstract class LoadMoreView
    {
        public const int STATUS_DEFAULT = 1;
        public const int STATUS_LOADING = 2;
        public const int STATUS_FAIL = 3;
        public const int STATUS_END = 4;

        private int loadMoreStatus = STATUS_DEFAULT;

        public int LoadMoreStatus
        {
            get { return loadMoreStatus; }
            set { loadMoreStatus = value; }
        }

        public void Convert(BaseViewHolder holder)
        {
            SetVisible(holder, getLoadingViewId(), loadMoreStatus == STATUS_LOADING);
            SetVisible(holder, getLoadFailViewId(), loadMoreStatus == STATUS_FAIL);
            SetVisible(holder, getLoadEndViewId(), loadMoreStatus == STATUS_END);
        }

        private void SetVisible(BaseViewHolder holder, int viewId, bool visible)
        {
            holder.GetView(viewId).Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public int LoadClickViewId => getLoadClickViewId();

        public abstract int getLayoutId();

        protected abstract int getLoadingViewId();

        protected abstract int getLoadFailViewId();

        protected abstract int getLoadEndViewId();

        protected abstract int getLoadClickViewId();
    }
}
