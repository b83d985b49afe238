/*
 * Shows a user's profile as key/value rows, some of which lead to that user's lists. A row is a
 * link when IsEnableClick is set and its value is empty; Convert then gives it an arrow, tags it
 * with the item and listens for clicks, and OnClick picks the target screen from the key text.
 * Each screen opened gets the user passed to the constructor.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class UserInfoDetailAdapter : BaseQuickAdapter<KeyValueModel>, View.IOnClickListener
    {
        private Context context;
        /// <summary>
        /// Right-hand arrow shown only on link rows; its bounds are set once so
        /// SetCompoundDrawables can draw it.
        /// </summary>
        private Drawable drawableRight;
        private BaseUserInfoModel userModel;

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.linearLayoutUserInfoparent && v.Tag != null)
            {
                var model = v.Tag.Cast<KeyValueModel>();
                // Keys are tested in order and the first match wins: a key containing 博客 opens the
                // blog and category screen, one containing 闪存 the moment screen, and any other
                // tagged row the question screen.
                if (model.Key.Contains("博客"))
                {
                    ActivityRoute.GotoUserBlogAndCategoryActivity(context, userModel);
                    return;
                }

                if (model.Key.Contains("闪存"))
                {
                    ActivityRoute.GotoUserMonmentActivity(context, userModel);
                    return;
                }

                ActivityRoute.GotoUserQuestionActivity(context, userModel);
            }
        }

        public UserInfoDetailAdapter(Context context, BaseUserInfoModel model)
            : base(Resource.Layout.Recycler_View_My_Profile_Item)
        {
            this.context = context;
            drawableRight = context.Resources.GetDrawable(Resource.Mipmap.ic_go_right);
            //获取图片资源
            drawableRight.SetBounds(0, 0, 48, 48);

            userModel = model;
        }
        protected override void Convert(RecyclerView.ViewHolder helper, KeyValueModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;

            // A row with IsEnableClick set but a non-empty value, e.g. Value "12", is shown as a
            // plain row with no arrow and no tag.
            if (item.IsEnableClick && string.IsNullOrEmpty(item.Value))
            {
                var tvValue = viewHolder.GetView(Resource.Id.textViewItemUserInfoValue) as TextView;
                tvValue.SetCompoundDrawables(null, null, drawableRight, null);
                // The value text is emptied so a recycled value row shows only the arrow.
                tvValue.Text = "";

                var tvKey = viewHolder.GetView(Resource.Id.textViewItemUserInfoKey) as TextView;
                tvKey.SetTextColor(Color.ParseColor("#222222"));
                tvKey.Text = item.Key;

                View linearLayoutUserInfoparent = viewHolder.GetView(Resource.Id.linearLayoutUserInfoparent);
                linearLayoutUserInfoparent.Tag = item.CastToJavaObject();
                linearLayoutUserInfoparent.SetOnClickListener(this);
                return;
            }

            var valueView = viewHolder.GetView(Resource.Id.textViewItemUserInfoValue) as TextView;
            valueView.Text = item.Value;
            // The arrow and the row's tag are cleared because a recycled navigation row may still
            // carry them, and OnClick follows any tag it finds.
            valueView.SetCompoundDrawables(null, null, null, null);
            viewHolder.GetView(Resource.Id.linearLayoutUserInfoparent).Tag = null;
            valueView.SetTextColor(Color.ParseColor("#222222"));

            var keyView = viewHolder.GetView(Resource.Id.textViewItemUserInfoKey) as TextView;
            keyView.Text = item.Key;
            // Plain rows use a grey key beside a dark value, while link rows show their key in the
            // dark color.
            keyView.SetTextColor(Color.ParseColor("#8a8a8a"));

        }
    }
}
