/*
 * Binds MonmentModel items to item_montment rows and opens the detail screen for the tapped row.
 * Convert tags each row's MORE_CardView layout with its item and hands that layout's clicks to
 * this adapter, and OnClick reads the Tag back. If the adapter was created with isMainActivity set
 * to true, a tap first asks UserInfoManager for the current login user. When nobody is signed in,
 * the tap shows the adapter's own login dialog instead of navigating. The comment count is hidden
 * when it is zero.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Webkit;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid.Shared;
using Android.Text;
using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class MonmentAdapter : BaseQuickAdapter<MonmentModel>,View.IOnClickListener
    {
        private Context context;

        /// <summary>
        /// When false, taps navigate without any login check.
        /// </summary>
        private bool isMainActivity;

        LoginDialog loginDialog;

        public void OnClick(View v)
        {
            if (isMainActivity)
            {
                // IsLogin reads the login state on every tap, so a sign-in made after the list was
                // built takes effect without rebuilding the adapter.
                if (!IsLogin())
                {
                    loginDialog.Show();
                    return;
                }
            }
            if (v.Tag != null && v.Id == Resource.Id.MORE_CardView)
            {
                var item = ObjectTypeConvert.Cast<MonmentModel>(v.Tag);
                ActivityRoute.GotoMonmentDetailActivity(context, item);
            }
        }

        private bool IsLogin()
        {
            var result = false;
            var currLoginUser = UserInfoManager.Instance().GetLoginUserInfo();
            // A user object with a null or empty UserId counts as signed out.
            if (currLoginUser != null && !String.IsNullOrEmpty(currLoginUser.UserId))
            {
                result = true;
            }
            return result;
        }

        public MonmentAdapter(Context context, bool isMainActivity)
           : base(Resource.Layout.item_montment)
        {
            this.context = context;
            this.isMainActivity = isMainActivity;
            // The dialog's action opens the web login page.
            loginDialog = new LoginDialog(context, delegate () {
                ActivityRoute.GotoWebLoginActivity(context);
            });
        }

        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, MonmentModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            var ITEM_DateAdded = viewHolder.GetView(Resource.Id.ITEM_DateAdded) as TextView;
            ITEM_DateAdded.Text = DatetimeUtil.ToCommonString(item.DateAdded);
            var ITEM_UserDisplayName = viewHolder.GetView(Resource.Id.ITEM_UserDisplayName) as TextView;
            ITEM_UserDisplayName.Text = item.UserDisplayName;
            TextView ITEM_Content = viewHolder.GetView(Resource.Id.ITEM_Content) as TextView;
            ITEM_Content.SetText(HtmlUtil.GetHtml(item.Content, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            // Here the clickable container is a LinearLayout, not a CardView as in the other
            // adapters, so this cast must match the layout.
            var montmentCardView = viewHolder.GetView(Resource.Id.MORE_CardView) as Android.Widget.LinearLayout;
            montmentCardView.Tag = ObjectTypeConvert.CastToJavaObject(item);
            montmentCardView.SetOnClickListener(this);
            var ITEM_TvCommentCount = viewHolder.GetView(Resource.Id.ITEM_TvCommentCount) as TextView;
            // A count of zero hides the view. A count of 3 shows "3" followed by the replies
            // label. Visible is set again because a reused row may have been hidden.
            if(item.CommentCount==0)
            {
                ITEM_TvCommentCount.Visibility = ViewStates.Gone;
            }
            else
            {
                ITEM_TvCommentCount.Visibility = ViewStates.Visible;
                ITEM_TvCommentCount.Text = item.CommentCount.ToString() + "个回复";
            }
            var ITEM_ItemBlogOrNewsRecyclerViews_authorImg = viewHolder.GetView(Resource.Id.ITEM_ItemBlogOrNewsRecyclerViews_authorImg) as XCircleImageView;
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Mipmap.avatar).Placeholder(Resource.Mipmap.avatar).Into(ITEM_ItemBlogOrNewsRecyclerViews_authorImg);
        }
    }
}
