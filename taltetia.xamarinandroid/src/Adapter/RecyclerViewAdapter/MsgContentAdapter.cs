/*
 * Shows a private-message conversation as chat rows. Convert compares each message's
 * UserDisplayName with the logged-in user's name. Own messages use the right-hand layout, and
 * other people's use the left-hand layout with their name and a clickable avatar. Every row stores
 * its MsgContentModel on layout_send_private_message. Tapping a left-hand avatar reads the message
 * from that layout three parents up and opens the sender's home page.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid.Widgets;

using System.Linq;
using Android.Text;
using Android.Views.Animations;
using taltetia.xamarinandroid.Utils;
using Java.Lang;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class MsgContentAdapter : BaseQuickAdapter<MsgContentModel>, View.IOnClickListener
    {
        Context context;
        /// <summary>
        /// Rows are assigned to a side by comparing display names rather than user ids, so another
        /// user with the same display name shows on the right.
        /// </summary>
        string currLoginUserName;

        public void OnClick(View v)
        {
            var msgContentModel = new MsgContentModel();

            if (v.Id == Resource.Id.cv_collect)
            {
                v.Tag.Cast<MsgContentModel>();
            }

            //头像
            if (v.Id == Resource.Id.iv_avatar)
            {
                // The avatar has no Tag, so the message is read from the layout three levels above
                // it. This relies on the item layout nesting the avatar inside the tagged
                // layout_send_private_message.
                msgContentModel = (v.Parent.Parent.Parent as LinearLayout).Tag.Cast<MsgContentModel>();
                var model = new BaseUserInfoModel()
                {
                    UserId = msgContentModel.UserIdInt.ToString(),
                    UserDisplayName = msgContentModel.UserDisplayName,
                    UserAvatarUrl = msgContentModel.UserAvatarUrl,
                };

                ActivityRoute.GotoBloggerHomeActivity(context, model);
            }
        }

        public MsgContentAdapter(Context context, string currLoginUserName) : base(Resource.Layout.item_msg_content)
        {
            this.context = context;
            this.currLoginUserName = currLoginUserName;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, MsgContentModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;

            // Each branch sets the visibility of both side layouts, so a recycled holder never
            // shows the previous message's side.
            if (currLoginUserName == item.UserDisplayName)
            {
                viewHolder.GetView(Resource.Id.right_layout_img_user_message).Visibility = ViewStates.Gone;
                viewHolder.GetView(Resource.Id.right_layout_text_user_message).Visibility = ViewStates.Visible;
                // The right-hand date view is hidden on own messages. The shared message_time view
                // below carries the time for both sides.
                viewHolder.GetView(Resource.Id.tv_user_message_right_date).Visibility = ViewStates.Gone;

                (viewHolder.GetView(Resource.Id.user_message_right_info) as TextView).Text = item.MsgBody;
                var avatarView = viewHolder.GetView(Resource.Id.iv_avatar_right) as XCircleImageView;
                Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(avatarView);
            }
            else
            {
                // Only this branch registers the avatar listener, so the user's own right-hand
                // avatar is not clickable. A left avatar that was bound once keeps its listener
                // after reuse.
                viewHolder.GetView(Resource.Id.right_layout_img_user_message).Visibility = ViewStates.Visible;
                viewHolder.GetView(Resource.Id.right_layout_text_user_message).Visibility = ViewStates.Gone;
                (viewHolder.GetView(Resource.Id.tv_other_user_message_left_date) as TextView).Text = item.UserDisplayName;
                (viewHolder.GetView(Resource.Id.other_user_message_left_info) as TextView).Text = item.MsgBody;

                var avatarView = viewHolder.GetView(Resource.Id.iv_avatar) as XCircleImageView;
                avatarView.SetOnClickListener(this);

                Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(avatarView);
            }

            (viewHolder.GetView(Resource.Id.message_time) as TextView).Text = DatetimeUtil.ToCommonString(item.PostDate, true);

            //私信
            var layout = viewHolder.GetView(Resource.Id.layout_send_private_message) as LinearLayout;
            // This Tag is where the avatar click finds the message, so it is rewritten on every
            // bind.
            layout.Tag = item.CastToJavaObject();
            layout.SetOnClickListener(this);
        }
    }
}
