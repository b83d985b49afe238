/*
 * Binds ranked blog posts to cards with rank, title, date, author and a popularity count, and
 * opens the post when a card is tapped. Convert tags each card with its BlogModel, and OnClick
 * passes that same model to the post detail screen. The icons and badge backgrounds are loaded
 * once in the constructor and shared by every row.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class TopBlogAdapter : BaseQuickAdapter<BlogModel>, View.IOnClickListener
    {
        private Context context;
        private CommonDialog commonDialog;

        /// <summary>
        /// Left icons for the count label: icView goes with the read count, icDigg with the agree
        /// count.
        /// </summary>
        Android.Graphics.Drawables.Drawable icDigg;
        Android.Graphics.Drawables.Drawable icView;

        Android.Graphics.Drawables.Drawable shapeHot;
        Android.Graphics.Drawables.Drawable shapeDefault;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.cardViewItemTopParentLayout)
            {
                BlogModel model = v.Tag.Cast<BlogModel>();

                // The tagged model goes straight to the detail screen without its fields being
                // copied.
                ActivityRoute.GotoBlogDetailActivity(context, model);
            }
        }

        public TopBlogAdapter(Context context)
            : base(Resource.Layout.Recycler_Read_Blog_Item)
        {
            this.context = context;

            icDigg = context.Resources.GetDrawable(Resource.Mipmap.item_agree);
            // SetCompoundDrawables draws a drawable with its existing bounds, so each icon gets
            // fixed 48 by 48 pixel bounds here before it is used.
            icDigg.SetBounds(0, 0, 48, 48);
            icView = context.Resources.GetDrawable(Resource.Mipmap.item_view);
            icView.SetBounds(0, 0, 48, 48);

            shapeHot = context.Resources.GetDrawable(Resource.Drawable.blog_ranking_left_hot);
            shapeDefault = context.Resources.GetDrawable(Resource.Drawable.blog_ranking_left_default);
        }
        protected override void Convert(RecyclerView.ViewHolder helper, BlogModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;

            TextView textViewHot = (viewHolder.GetView(Resource.Id.textViewItemBlogTag) as TextView);
            TextView textViewRanking = (viewHolder.GetView(Resource.Id.textViewReadRanking) as TextView);
            textViewRanking.Text = item.Ranking.ToString();
            // Ranks up to 5 get the hot background and white text; e.g. rank 5 is hot and rank 6
            // is default.
            if (item.Ranking <= 5)
            {
                textViewRanking.SetBackgroundDrawable(shapeHot);
                textViewRanking.SetTextColor(Color.White);
            }
            else
            {
                textViewRanking.SetBackgroundDrawable(shapeDefault);
                textViewRanking.SetTextColor(Color.Black);
            }

            // The two checks are independent: when both flags are set, the agree branch runs
            // second, and its icon and count are what show.
            if (item.Is48HourViewTop)
            {
                textViewHot.SetCompoundDrawables(icView, null, null, null);
                textViewHot.Text = item.ReadCount.ToString();
            }
            if (item.Is10DayDiggTop)
            {
                textViewHot.SetCompoundDrawables(icDigg, null, null, null);
                textViewHot.Text = item.AgreeCount.ToString();
            }



            (viewHolder.GetView(Resource.Id.textViewItemBlogTitle) as TextView).Text = item.Title;
            (viewHolder.GetView(Resource.Id.textViewBlogPostTime) as TextView).Text = item.PostDate.ToCommonString();
            (viewHolder.GetView(Resource.Id.textViewBlogAuthor) as TextView).Text = item.UserDisplayName;

            View cardViewItemTopParentLayout = viewHolder.GetView(Resource.Id.cardViewItemTopParentLayout);
            cardViewItemTopParentLayout.Tag = item.CastToJavaObject();
            cardViewItemTopParentLayout.SetOnClickListener(this);

        }
    }
}
