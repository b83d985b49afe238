/*
 * Supplies the load-more footer with its layout and the ids of its loading, failed, ended and
 * retry views, which the LoadMoreView base class shows or hides to match the load state.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter.LoadMore
{
    public class SimpleLoadMoreView: LoadMoreView
        {
            /// <summary>
            /// Each view id returned below must exist inside this layout.
            /// </summary>
            public override int getLayoutId()
            {
                return Resource.Layout.layout_simple_load_more;
            }

            protected override int getLoadEndViewId()
            {
                return Resource.Id.load_more_load_end_view;
            }

            protected override int getLoadFailViewId()
            {
                return Resource.Id.load_more_load_fail_view;
            }

            protected override int getLoadingViewId()
            {
                return Resource.Id.load_more_loading_view;
            }

            protected override int getLoadClickViewId()
            {
                return Resource.Id.load_more_retry_view;
            }
        }

    
}
