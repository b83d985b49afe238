/*
 * Binds blog list items to rows of the item_blog layout and opens a blog's detail screen when its
 * card is tapped. Convert fills each row's text, avatar and card from one BlogModel and stores
 * that model, wrapped as a Java object, in the card's Tag. OnClick reads the Tag back to learn
 * which blog was tapped. The adapter itself is the one click listener shared by every card, and
 * the context passed to the constructor serves both navigation and Glide.
 */
using System.Linq;
using Android.Content;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Fragments;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class BlogAdapter : BaseQuickAdapter<BlogModel>, View.IOnClickListener
    {
        /// <summary>
        /// Used for ActivityRoute navigation and as the owner of each Glide request.
        /// </summary>
        private Context context;

        public void OnClick(View v)
        {
            // Only the card is registered with this listener, and Convert sets its Tag before
            // attaching the listener, so a tapped card carries the blog it was last bound to.
            if (v.Tag != null && v.Id == Resource.Id.KnowledgeCardView)
            {
                var blog = ObjectTypeConvert.Cast<BlogModel>(v.Tag);
                ActivityRoute.GotoBlogDetailActivity(context, blog);
            }
        }

        public BlogAdapter(Context context)
            : base(Resource.Layout.item_blog)
        {
            this.context = context;
        }

        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, BlogModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            var ITEM_Time = viewHolder.GetView(Resource.Id.ITEM_Time) as TextView;
            ITEM_Time.Text = DatetimeUtil.ToCommonString(item.PostDate);
            var ITEM_UserDisplayName = viewHolder.GetView(Resource.Id.ItemBlogOrNewsRecyclerViews_userName) as TextView;
            ITEM_UserDisplayName.Text = item.UserDisplayName;
            var tv_item_blog_view = viewHolder.GetView(Resource.Id.ITEM_TvViewCount) as TextView;
            // Counts are shown as bare numbers, e.g. a ReadCount of 120 becomes "120".
            tv_item_blog_view.Text = item.ReadCount.ToString();
            var ITEM_TvCommentCount = viewHolder.GetView(Resource.Id.ITEM_TvCommentCount) as TextView;
            ITEM_TvCommentCount.Text = item.CommentCount.ToString();
            var tv_recommend_ITEM_TvAgreeCount = viewHolder.GetView(Resource.Id.tv_recommend_ITEM_TvAgreeCount) as TextView;
            tv_recommend_ITEM_TvAgreeCount.Text = item.AgreeCount.ToString();
            var ITEM_Summary = viewHolder.GetView(Resource.Id.ITEM_Summary) as TextView;
            ITEM_Summary.Text = item.Description;
            var blogCardView = viewHolder.GetView(Resource.Id.KnowledgeCardView) as Android.Support.V7.Widget.CardView;
            var ITEM_Title = viewHolder.GetView(Resource.Id.ITEM_Title) as TextView;
            ITEM_Title.Text = item.Title;
            // The Tag is reset on every bind, so a reused row points to its current blog rather
            // than the one it showed before.
            blogCardView.Tag = ObjectTypeConvert.CastToJavaObject(item);
            blogCardView.SetOnClickListener(this);
            var ITEM_ItemBlogOrNewsRecyclerViews_authorImg = viewHolder.GetView(Resource.Id.ITEM_ItemBlogOrNewsRecyclerViews_authorImg) as XCircleImageView;
            // The bundled avatar image fills the view while the request runs and is shown if the
            // load fails.
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Mipmap.avatar).Placeholder(Resource.Mipmap.avatar).Into(ITEM_ItemBlogOrNewsRecyclerViews_authorImg);
        }
    }
}
