using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter
{
    /// <summary>
    /// Holder of one list row. Child views are looked up once by id and then kept.
    /// </summary>
    public class BaseViewHolder : RecyclerView.ViewHolder
    {
        private Dictionary<int, View> views;

        public BaseViewHolder(View view) : base(view)
        {
            views = new Dictionary<int, View>();
        }

        public View GetView(int viewId)
        {
            View view;
            if (!views.TryGetValue(viewId, out view))
            {
                view = ItemView.FindViewById(viewId);
                views.Add(viewId, view);
            }
            return view;
        }
    }
}
