/*
 * Lists a user's blog posts as cards showing the post date, read, comment and agree counts,
 * description and title. Each card carries its BlogModel in the Tag, and a tap passes that model
 * unchanged to the blog detail page.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using pelvodex.spiders.Model;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class UserBlogAdapter : BaseQuickAdapter<BlogModel>, View.IOnClickListener
    {
        Context context;

        public void OnClick(View v)
        {
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var blogModel = v.Tag.Cast<BlogModel>();
                    // The model read from the Tag is the one bound in Convert, so the detail page
                    // receives every field the list item had.
                    ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                }
            }
        }

        public UserBlogAdapter(Context context) : base(Resource.Layout.item_user_blog)
        {
            this.context = context;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, BlogModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_blog_post_date) as TextView).Text = item.PostDate.ToString("yyyy-MM-dd HH:mm");
            (viewHolder.GetView(Resource.Id.tv_blog_read_count) as TextView).Text = item.ReadCount.ToString();
            (viewHolder.GetView(Resource.Id.tv_comment_count) as TextView).Text = item.CommentCount.ToString();
            (viewHolder.GetView(Resource.Id.tv_praise_count) as TextView).Text = item.AgreeCount.ToString();
            (viewHolder.GetView(Resource.Id.tv_monment_content) as TextView).Text = item.Description;
            (viewHolder.GetView(Resource.Id.tv_blog_title) as TextView).Text = item.Title;
            var blogLayout = viewHolder.GetView(Resource.Id.cv_collect) as CardView;
            // Rewritten on every bind because holders are reused, so a tap always opens the post
            // currently shown.
            blogLayout.Tag = item.CastToJavaObject();
            blogLayout.SetOnClickListener(this);
        }
    }
}
