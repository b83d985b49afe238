/*
 * Shows a user's activity feed, one card per entry with its date and type, an optional HTML
 * description, a link text and the user's avatar. Each card stores its UserMonmentModel on the
 * Tag. OnClick picks the destination from MonmentType and builds a fresh model for it, with
 * ContentId as the target's id and UrlText as its title or content. Blog and blog-comment entries
 * open the blog detail page. Knowledge and question comments open the question page, news comments
 * the news page and moments the moment detail page. Any other type does nothing on tap.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class UserMonmentAdapter : BaseQuickAdapter<UserMonmentModel>, View.IOnClickListener
    {
        Context context;

        public void OnClick(View v)
        {
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var userMonmentModel = v.Tag.Cast<UserMonmentModel>();
                    // The branches are tested in order and only the listed types navigate. An
                    // entry of any other type produces no action.
                    if (userMonmentModel.MonmentType == UserMonmentType.BlogComment)
                    {
                        var blogModel = new BlogModel();
                        // The blog's author comes from OriginAuthorUserId, while the avatar and
                        // display name come from the feed's current user. A comment on someone
                        // else's post therefore pairs that author's id with the commenter's name
                        // and picture.
                        blogModel.UserId = userMonmentModel.OriginAuthorUserId;
                        blogModel.UserAvatarUrl = userMonmentModel.CurrentUserAvatarUrl;
                        blogModel.UserDisplayName = userMonmentModel.CurrentUserDisplayName;
                        blogModel.BlogId = userMonmentModel.ContentId;
                        blogModel.Title = userMonmentModel.UrlText;

                        ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                    }
                    else if (userMonmentModel.MonmentType == UserMonmentType.Blog)
                    {
                        // A plain blog entry sets only the author id, blog id and title.
                        var blogModel = new BlogModel();
                        blogModel.UserId = userMonmentModel.OriginAuthorUserId;
                        blogModel.BlogId = userMonmentModel.ContentId;
                        blogModel.Title = userMonmentModel.UrlText;

                        ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                    }
                    else if (userMonmentModel.MonmentType == UserMonmentType.KnowledgeComment || userMonmentModel.MonmentType == UserMonmentType.QuestionComment)
                    {
                        // Knowledge comments and question comments both open the question page,
                        // with ContentId used as the QuestionId.
                        var model = new QuestionModel();
                        model.Title = userMonmentModel.UrlText;
                        model.QuestionId = userMonmentModel.ContentId;

                        ActivityRoute.GotoQuestionDetailActivity(context, model);
                    }
                    else if (userMonmentModel.MonmentType == UserMonmentType.NewsComment)
                    {
                        var model = new NewsModel();
                        model.Title = userMonmentModel.UrlText;
                        model.NewsId = userMonmentModel.ContentId;
                        ActivityRoute.GotoNewsContentActivity(context, model);
                    }
                    else if (userMonmentModel.MonmentType == UserMonmentType.Monment)
                    {
                        // UrlText fills the moment's Content here, where the other branches use it
                        // as a title.
                        var model = new MonmentModel();
                        model.MonmentId = userMonmentModel.ContentId;
                        model.UserId = userMonmentModel.OriginAuthorUserId;
                        model.UserDisplayName = userMonmentModel.CurrentUserDisplayName;
                        model.UserAvatarUrl = userMonmentModel.CurrentUserAvatarUrl;
                        model.Content = userMonmentModel.UrlText;

                        ActivityRoute.GotoMonmentDetailActivity(context, model);
                    }
                }
            }
        }

        public UserMonmentAdapter(Context context) : base(Resource.Layout.item_user_monment)
        {
            this.context = context;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, UserMonmentModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_monment_date) as TextView).Text = DatetimeUtil.ToCommonString(item.CreateDate) + "  " + item.MonmentType.GetDescription();
            if (!string.IsNullOrEmpty(item.Descript))
            {
                var contentTv = viewHolder.GetView(Resource.Id.tv_monment_content) as TextView;
                contentTv.SetText(HtmlUtil.GetHtml(item.Descript), TextView.BufferType.Spannable);

                // Visible is set again because a recycled holder may have hidden this view for an
                // entry with an empty description.
                contentTv.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.GetView(Resource.Id.tv_monment_content).Visibility = ViewStates.Gone;
            }

            (viewHolder.GetView(Resource.Id.tv_blog_title) as TextView).Text = item.UrlText;
            var cardview = viewHolder.GetView(Resource.Id.cv_collect) as CardView;
            cardview.Tag = item.CastToJavaObject();
            cardview.SetOnClickListener(this);

            var avatarView = viewHolder.GetView(Resource.Id.iv_avatar) as XCircleImageView;
            // The avatar is always the feed user's CurrentUserAvatarUrl, never the original
            // author's.
            Glide.With(context).AsBitmap().Load(item.CurrentUserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(avatarView);
        }
    }
}
