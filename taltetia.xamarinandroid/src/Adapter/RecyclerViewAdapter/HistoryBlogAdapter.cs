/*
 * Binds reading-history records to rows and turns a tap into a navigation to the blog detail
 * screen. Convert writes each record's dates, author, counts and title into the row, stores the
 * record on the cv_blog layout's Tag and registers the adapter as that layout's click listener.
 * OnClick reads the Tag back, so a tap reaches a post only after its row has been bound. The
 * Context given at construction serves both navigation and image loading.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Models;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    /// <summary>
    /// Lists reading history. A tap rebuilds a BlogModel from the stored record and opens the post.
    /// </summary>
    public class HistoryBlogAdapter : BaseQuickAdapter<ReadHistoryModel>, View.IOnClickListener
    {
        /// <summary>
        /// Set once by the constructor and used by both OnClick and Glide, so it must stay valid
        /// while rows bind and taps arrive.
        /// </summary>
        Context context;

        public void OnClick(View v)
        {
            // An untagged view is ignored, which covers any tap before the row is bound.
            if (v.Tag != null)
            {
                // Only the cv_blog id is handled, so other views that might share this listener do
                // nothing.
                if (v.Id == Resource.Id.cv_blog)
                {
                    var model = v.Tag.Cast<ReadHistoryModel>();

                    // ReadHistoryModel.Id is used as the BlogId. Fields the record does not hold
                    // are left at their defaults.
                    var blogModel = new BlogModel()
                    {
                        BlogId = model.Id,
                        PostDate = model.PostDate,
                        UserAvatarUrl = model.UserAvatarUrl,
                        UserDisplayName = model.UserDisplayName,
                        UserId = model.UserId,
                        Title = model.Title,
                        ReadCount = model.ReadCount,
                        CommentCount = model.CommentCount,
                        AgreeCount = model.AgreeCount
                    };

                    ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                }
            }
        }

        public HistoryBlogAdapter(Context context) : base(Resource.Layout.item_read_history)
        {
            this.context = context;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, ReadHistoryModel item)
        {
            // The cast uses as, so a holder that is not a BaseViewHolder gives null and the
            // GetView calls below throw.
            var viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_blog_post_date)as TextView).Text = item.PostDate.ToString("yyyy-MM-dd HH:mm");
            (viewHolder.GetView(Resource.Id.tv_read_date)as TextView).Text = DatetimeUtil.ToCommonString(item.ReadDate);
            (viewHolder.GetView(Resource.Id.tv_comment_user_name) as TextView).Text = item.UserDisplayName;
            (viewHolder.GetView(Resource.Id.tv_read_count)as TextView).Text ="浏览" + item.ReadCount.ToString() +"  评论" + item.CommentCount.ToString()+"  推荐" + item.AgreeCount.ToString();
            (viewHolder.GetView(Resource.Id.tv_blog_title)as TextView).Text = item.Title;

            // The cv_blog view is cast to LinearLayout, not CardView, so the layout must declare
            // it as a LinearLayout or the cast yields null.
            var layout = viewHolder.GetView(Resource.Id.cv_blog) as LinearLayout;
            // The layout is re-tagged on every bind, so a recycled row opens the record it
            // currently shows.
            layout.Tag = item.CastToJavaObject();
            layout.SetOnClickListener(this);

            var img = viewHolder.GetView(Resource.Id.iv_avatar) as XCircleImageView;
            // img_error is both the placeholder and the error image, so the avatar shows it while
            // loading and when the URL fails.
            Bumptech.Glide.Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(img);
        }
    }
}
