using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter
{
    /// <summary>
    /// Base of the list adapters: one item layout per adapter, rows bound by Convert. While
    /// the data is empty and an empty view is set, the list shows that view as its only row.
    /// </summary>
    public abstract class BaseQuickAdapter<T> : RecyclerView.Adapter
    {
        public const int EMPTY_VIEW = 0x00000555;

        private int layoutResId;
        private List<T> data;
        private FrameLayout emptyLayout;

        protected BaseQuickAdapter(int layoutResId)
        {
            this.layoutResId = layoutResId;
            this.data = new List<T>();
        }

        protected abstract void Convert(RecyclerView.ViewHolder helper, T item);

        /// <summary>
        /// The list is kept, not copied, so callers that change it later only need to notify.
        /// </summary>
        public void SetNewData(List<T> data)
        {
            this.data = data == null ? new List<T>() : data;
            NotifyDataSetChanged();
        }

        public void AddData(List<T> newData)
        {
            data.AddRange(newData);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// A later call replaces the view shown, e.g. the fail view instead of the empty view.
        /// </summary>
        public void SetEmptyView(View emptyView)
        {
            if (emptyLayout == null)
            {
                emptyLayout = new FrameLayout(emptyView.Context);
                emptyLayout.LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            }
            emptyLayout.RemoveAllViews();
            emptyLayout.AddView(emptyView);
            NotifyDataSetChanged();
        }

        private bool IsShowEmptyView => data.Count == 0 && emptyLayout != null;

        public override int ItemCount => IsShowEmptyView ? 1 : data.Count;

        public override int GetItemViewType(int position)
        {
            return IsShowEmptyView ? EMPTY_VIEW : 0;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == EMPTY_VIEW)
            {
                return new BaseViewHolder(emptyLayout);
            }
            var view = LayoutInflater.From(parent.Context).Inflate(layoutResId, parent, false);
            return new BaseViewHolder(view);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder.ItemViewType == EMPTY_VIEW)
            {
                return;
            }
            Convert(holder, data[position]);
        }
    }
}
