/*
 * Lists fans or followed users, each with a card that opens the user's home page and a button that
 * follows or unfollows them. Convert stores the same FansFocusUserModel on the card and on the
 * button, sets the button text from IsMyFocus and loads the avatar with Glide. OnClick serves both
 * views and tells them apart by view id. The button calls the add or delete callback with the
 * user's UserGuid, and IsMyFocus only changes when the owner rebinds the row with new data.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class FansFocusUserAdapter : BaseQuickAdapter<FansFocusUserModel>, View.IOnClickListener
    {
        Context context;
        /// <summary>
        /// Both focus callbacks receive UserGuid, not the UserId that is shown in the row and used
        /// for navigation.
        /// </summary>
        Action<string> AddFocusHandler;
        Action<string> DeleteFocusHandler;
        /// <summary>
        /// The card and the follow button share this listener, and the two id checks below route
        /// the click.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var model = v.Tag.Cast<FansFocusUserModel>();
                    var userModel = new BaseUserInfoModel()
                    {
                        UserAvatarUrl = model.UserAvatarUrl,
                        UserDisplayName = model.UserDisplayName,
                        UserId = model.UserId
                    };

                    ActivityRoute.GotoBloggerHomeActivity(context, userModel);
                }
            }

            //关注按钮
            if (v.Id == Resource.Id.bt_do_focus_flag)
            {
                var model = v.Tag.Cast<FansFocusUserModel>();
                // This choice uses the IsMyFocus value stored when the row was bound. Nothing here
                // updates the flag or the button text, so a second tap before a rebind repeats the
                // same action.
                if (model.IsMyFocus)
                {
                    DeleteFocusHandler(model.UserGuid);
                }
                else
                {
                    AddFocusHandler(model.UserGuid);
                }
            }
        }

        public FansFocusUserAdapter(Context context, Action<string> addFocusHandler, Action<string> deleteFocusHandler) : base(Resource.Layout.item_user_focus)
        {
            this.context = context;
            this.AddFocusHandler = addFocusHandler;
            this.DeleteFocusHandler = deleteFocusHandler;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, FansFocusUserModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_user_id)as TextView).Text = item.UserId;
            (viewHolder.GetView(Resource.Id.tv_user_name)as TextView).Text = item.UserDisplayName;
            var focusButton = viewHolder.GetView(Resource.Id.bt_do_focus_flag) as Button;
            focusButton.SetOnClickListener(this);
            // The Tag is set in both branches because a recycled holder may carry the previous
            // row's user, and the click handler reads the user from this Tag.
            if (item.IsMyFocus)
            {
                focusButton.Text = "取消关注";
                focusButton.Tag = item.CastToJavaObject();
            }
            else
            {
                focusButton.Text = "关注";
                focusButton.Tag = item.CastToJavaObject();
            }

            var layout = viewHolder.GetView(Resource.Id.cv_collect)as CardView;
            layout.Tag = item.CastToJavaObject();
            layout.SetOnClickListener(this);

            var img = viewHolder.GetView(Resource.Id.iv_avatar) as XCircleImageView;
            // img_error serves as both the placeholder and the failure image, so a slow or missing
            // avatar shows the same picture.
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Drawable.img_error).Placeholder(Resource.Drawable.img_error).Into(img);
        }
    }
}
