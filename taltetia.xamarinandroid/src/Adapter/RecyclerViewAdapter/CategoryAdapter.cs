/*
 * Shows blog categories as tappable chips and reports taps through one delegate. Convert tags the
 * row and, in edit state, the delete button with the item; OnClick reads the tag back and calls
 * the same handler for a row tap or a delete tap, so the handler is not told which of the two
 * happened. The category named 首页 gets its own border and never shows a delete button.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model.Request;
using System;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class CategoryAdapter : BaseQuickAdapter<BlogCategoryModel>, View.IOnClickListener
    {
        private Context context;
        private CommonDialog commonDialog;
        /// <summary>
        /// Receives the tapped category for both a row tap and a delete tap.
        /// </summary>
        private Action<BlogCategoryModel> OptHandler;

        /// <summary>
        /// Loaded once in the constructor and assigned to every row's name view; the black stroke
        /// marks the 首页 entry, the blue stroke all others.
        /// </summary>
        Android.Graphics.Drawables.Drawable bgIndexDrawable;
        Android.Graphics.Drawables.Drawable bgDefaultDrawable;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.relativeLayoutBlogCategoryParent)
            {
                BlogCategoryModel model = v.Tag.Cast<BlogCategoryModel>();
                // A row tap is ignored for a category whose IsShowIndex is set; the delete button
                // has no such check.
                if (!model.IsShowIndex)
                {
                    OptHandler(model);
                }
            }

            if (v.Tag != null && v.Id == Resource.Id.imageButtonCategoryDelete)
            {
                var model = v.Tag.Cast<BlogCategoryModel>();
                OptHandler(model);
            }
        }

        public CategoryAdapter(Context context, Action<BlogCategoryModel> optHandler)
            : base(Resource.Layout.Recycler_View_Blog_Category_Item)
        {
            this.context = context;
            OptHandler = optHandler;

            bgIndexDrawable = context.Resources.GetDrawable(Resource.Drawable.transparent_stroke_black_round);
            bgDefaultDrawable = context.Resources.GetDrawable(Resource.Drawable.transparent_stroke_blue_round);

        }
        protected override void Convert(RecyclerView.ViewHolder helper, BlogCategoryModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.textViewCategoryName) as TextView).Text = item.CategoryName;
            if (item.IsEditState)
            {
                View imageButtonCategoryDelete = viewHolder.GetView(Resource.Id.imageButtonCategoryDelete);
                imageButtonCategoryDelete.Tag = item.CastToJavaObject();
                imageButtonCategoryDelete.Visibility = ViewStates.Visible;
                imageButtonCategoryDelete.SetOnClickListener(this);
            }
            else
            {
                viewHolder.GetView(Resource.Id.imageButtonCategoryDelete).Visibility = ViewStates.Gone;
            }

            // This runs after the edit-state branch so it can hide the delete button again even
            // when the item is in edit state.
            if (item.CategoryName == "首页")
            {
                viewHolder.GetView(Resource.Id.imageButtonCategoryDelete).Visibility = ViewStates.Gone;
                viewHolder.GetView(Resource.Id.textViewCategoryName).Background = bgIndexDrawable;
            }
            else
            {
                viewHolder.GetView(Resource.Id.textViewCategoryName).Background = bgDefaultDrawable;
            }


            // The whole row is tagged and listened for on every bind, so row taps reach OnClick
            // whatever the edit state.
            View relativeLayoutBlogCategoryParent = viewHolder.GetView(Resource.Id.relativeLayoutBlogCategoryParent);
            relativeLayoutBlogCategoryParent.Tag = item.CastToJavaObject();
            relativeLayoutBlogCategoryParent.SetOnClickListener(this);

        }
    }
}
