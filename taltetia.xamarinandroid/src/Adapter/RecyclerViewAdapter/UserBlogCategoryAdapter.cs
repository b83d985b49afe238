/*
 * Lists a user's blog categories with their names and post counts. Tapping a card opens that
 * category's posts, passing both the category stored on the card's Tag and the user given to the
 * constructor.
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
    public class UserBlogCategoryAdapter : BaseQuickAdapter<UserBlogCategoryModel>, View.IOnClickListener
    {
        Context context;
        /// <summary>
        /// Every row belongs to this one user, so the same instance is forwarded with whichever
        /// category is tapped.
        /// </summary>
        BaseUserInfoModel userModel;

        public void OnClick(View v)
        {
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var userBlogCategoryModel = v.Tag.Cast<UserBlogCategoryModel>();
                    ActivityRoute.GotoUserBlogByCategoryActivity(context, userBlogCategoryModel, userModel);
                }
            }
        }

        public UserBlogCategoryAdapter(Context context, BaseUserInfoModel userModel) : base(Resource.Layout.item_user_blog_category)
        {
            this.context = context;
            this.userModel = userModel;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, UserBlogCategoryModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_other_user_message_left_date) as TextView).Text = item.Name;
            (viewHolder.GetView(Resource.Id.tv_blog_category_count) as TextView).Text = item.BlogCount.ToString();

            var cardView = viewHolder.GetView(Resource.Id.cv_collect) as CardView;
            cardView.Tag = item.CastToJavaObject();
            // The listener is this adapter, which only acts on cv_collect views that have a Tag.
            cardView.SetOnClickListener(this);
        }
    }
}
