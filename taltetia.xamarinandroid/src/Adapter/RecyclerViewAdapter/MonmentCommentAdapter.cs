/*
 * Renders the comments under a moment and routes taps on them. Convert builds each row's text as
 * HTML, prefixing replies with the addressed user's name. It marks the moment author's comments
 * and shows a delete link only on the logged-in user's own comments. The comment is stored as a
 * Java object on the comment layout and on the delete link. OnClick reads it back and, by view id,
 * opens the commenter's home page or passes the comment to the reply-dialog or delete callback
 * from the constructor.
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
using System;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class MonmentCommentAdapter : BaseQuickAdapter<MonmentCommentModel>, View.IOnClickListener
    {
        Context context;
        Action<MonmentCommentModel> showCommentDialogHandler;
        Action<MonmentCommentModel> deleteMySelfCommentHandler;
        /// <summary>
        /// Its UserId decides which rows show the delete link, so it must be non-null before any
        /// row is bound.
        /// </summary>
        UserProfileModel currLoginUser;
        /// <summary>
        /// Comments whose UserId equals this value get the author marker after the name.
        /// </summary>
        string authorUserId;
        public void OnClick(View v)
        {
            // The model stays null when the clicked view has no Tag, which is the case for the
            // avatar.
            MonmentCommentModel monmentCommentModel = null;

            if (v.Tag != null)
            {
                monmentCommentModel = v.Tag.Cast<MonmentCommentModel>();
            }

            //头像
            if (v.Id == Resource.Id.iv_avatar)
            {
                //评论内容而不是用户头像 获取data
                if (monmentCommentModel == null)
                {
                    // The avatar carries no Tag of its own, so the comment is taken from the Tag
                    // of its grandparent. This depends on the item layout nesting the avatar two
                    // levels under a LinearLayout that Convert tagged.
                    monmentCommentModel = (v.Parent.Parent as LinearLayout).Tag.Cast<MonmentCommentModel>();
                }

                var model = new BaseUserInfoModel()
                {
                    UserId = monmentCommentModel.UserId,
                    UserDisplayName = monmentCommentModel.UserDisplayName,
                    UserAvatarUrl = monmentCommentModel.UserAvatarUrl,
                };

                ActivityRoute.GotoBloggerHomeActivity(context, model);
            }

            //点击评论
            if (v.Id == Resource.Id.ll_comment_layout)
            {
                // ll_comment_layout is tagged in Convert on every bind, so the callback receives
                // the row's comment.
                showCommentDialogHandler(monmentCommentModel);
            }

            //删除自己评论
            if (v.Id == Resource.Id.tv_delete_comment)
            {
                // The delete link only gets a Tag and a listener on the user's own comments, so
                // only those can reach this callback.
                deleteMySelfCommentHandler(monmentCommentModel);
            }
        }

        public MonmentCommentAdapter(Context context, string authorUserId, UserProfileModel currLoginUser, Action<MonmentCommentModel> deleteMySelfCommentHandler, Action<MonmentCommentModel> showCommentDialogHandler) : base(Resource.Layout.item_monment_comment)
        {
            this.context = context;
            this.authorUserId = authorUserId;
            this.showCommentDialogHandler = showCommentDialogHandler;
            this.deleteMySelfCommentHandler = deleteMySelfCommentHandler;
            this.currLoginUser = currLoginUser;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, MonmentCommentModel item)
        {
            // The comment is converted once and the same Java object is set on both the delete
            // link and the comment layout.
            var data = item.CastToJavaObject();

            BaseViewHolder viewHolder = helper as BaseViewHolder;

            //回复或评论
            if (!string.IsNullOrEmpty(item.AtUserDisplayName))
            {
                // A reply is prefixed with a colored "@name" and a non-breaking space, e.g.
                // "@Bob&nbsp;hello" before HTML parsing. The name is concatenated into the markup
                // as it is.
                var content = "<font color=\"#4169E1\">@" + item.AtUserDisplayName + "</font>&nbsp;" + item.Content;
                var contentTv = viewHolder.GetView(Resource.Id.tv_ref_content_of_comment) as TextView;
                contentTv.SetText(HtmlUtil.GetHtml(content), TextView.BufferType.Spannable);
            }
            else
            {
                var contentTv = viewHolder.GetView(Resource.Id.tv_ref_content_of_comment) as TextView;
                contentTv.SetText(HtmlUtil.GetHtml(item.Content), TextView.BufferType.Spannable);
            }

            //时间相关信息
            (viewHolder.GetView(Resource.Id.tv_date_of_comment) as TextView).Text = DatetimeUtil.ToCommonString(item.DateAdded);

            var deleteTv = viewHolder.GetView(Resource.Id.tv_delete_comment) as TextView;

            // Both branches set the name text, so a recycled row never keeps the author marker of
            // a previous comment.
            if (item.UserId == authorUserId)
            {
                (viewHolder.GetView(Resource.Id.tv_comment_user_name) as TextView).Text = item.UserDisplayName + " [楼主]";
            }
            else
            {
                (viewHolder.GetView(Resource.Id.tv_comment_user_name) as TextView).Text = item.UserDisplayName;
            }

            //若果评论内容为本人则显示删除按钮
            if (item.UserId == currLoginUser.UserId)
            {
                // Visibility is set in both branches because holders are reused. A hidden delete
                // link keeps any old listener and Tag, but it cannot be tapped while gone.
                deleteTv.Visibility = ViewStates.Visible;
                deleteTv.SetOnClickListener(this);
                deleteTv.Tag = data;
            }
            else
            {
                deleteTv.Visibility = ViewStates.Gone;
            }

            var avatarView = viewHolder.GetView(Resource.Id.iv_avatar) as XCircleImageView;
            // The avatar gets a listener but no Tag, which is why OnClick falls back to the parent
            // layout's Tag for avatar taps.
            avatarView.SetOnClickListener(this);
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(avatarView);

            var commentLayout = viewHolder.GetView(Resource.Id.ll_comment_layout) as LinearLayout;
            commentLayout.Tag = data;
            commentLayout.SetOnClickListener(this);
        }
    }
}
