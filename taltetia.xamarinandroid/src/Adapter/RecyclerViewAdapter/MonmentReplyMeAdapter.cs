/*
 * Lists replies to the current user's short posts and comments, with the replier's name, time,
 * avatar and the text replied to. Convert rewrites the item's ReferenceContent and ReplyContent
 * before showing them and tags the row with the item. Tapping the row opens the detail screen of
 * the post the reply belongs to.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using System;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class MonmentReplyMeAdapter : BaseQuickAdapter<MonmentReplyMeModel>, View.IOnClickListener
    {
        private Context context;
        /// <summary>
        /// Used by Convert to strip the user's own mention from comment replies; it must be
        /// non-null whenever a reply to a comment is bound.
        /// </summary>
        private BaseUserInfoModel currLoginUser;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.linearLayoutMonmentReplayMeParent)
            {
                var model = v.Tag.Cast<MonmentReplyMeModel>();
                // Only the post id and its author's id are copied; the detail screen gets nothing
                // else from this row.
                var monmentModel = new MonmentModel();
                monmentModel.MonmentId = model.MonmentId;
                monmentModel.UserId = model.MonmentUserId;
                ActivityRoute.GotoMonmentDetailActivity(context, monmentModel);
            }
        }

        public MonmentReplyMeAdapter(Context context, BaseUserInfoModel model)
            : base(Resource.Layout.Recycler_View_Monment_Reply_Me_Item)
        {
            this.context = context;
            currLoginUser = model;
        }
        protected override void Convert(RecyclerView.ViewHolder helper, MonmentReplyMeModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.textViewMonmentTime) as TextView).Text = item.DateAdded.ToCommonString(true);
            (viewHolder.GetView(Resource.Id.textViewUserDisplayName) as TextView).Text = item.UserDisplayName;
            
            if(item.IsReplyComment)
            {
                // The item itself is changed, so the Contains check keeps the prefix from being
                // added again each time the row is rebound.
                if(!item.ReferenceContent.Contains("回复评论："))
                {
                    item.ReferenceContent = "回复评论：" + item.ReferenceContent;
                }

                // Removes the current user's mention written as @name plus a full-width colon,
                // e.g. for name Bob, "@Bob：thanks" becomes "thanks"; a second pass finds nothing,
                // so rebinding leaves the text as it is.
                item.ReplyContent = item.ReplyContent.Replace("@" + currLoginUser.UserDisplayName + "：", "");
            }
            else
            {
                if(!item.ReferenceContent.Contains("回复闪存："))
                {
                    item.ReferenceContent = "回复闪存：" + item.ReferenceContent;
                }

            }

            (viewHolder.GetView(Resource.Id.textViewReplyContent) as TextView).Text = item.ReplyContent;
            (viewHolder.GetView(Resource.Id.textViewReferenceContent) as TextView).Text = item.ReferenceContent;


            View linearLayoutMonmentReplayMeParent = viewHolder.GetView(Resource.Id.linearLayoutMonmentReplayMeParent);
            linearLayoutMonmentReplayMeParent.Tag = item.CastToJavaObject();
            linearLayoutMonmentReplayMeParent.SetOnClickListener(this);

            XCircleImageView xCircleImageViewAvatar = (viewHolder.GetView(Resource.Id.xCircleImageViewAvatar) as XCircleImageView);  
            // Glide shows the app icon while the avatar loads and keeps it if loading fails.
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Mipmap.pelvodex_120).Placeholder(Resource.Mipmap.pelvodex_120).Into(xCircleImageViewAvatar);
        }
    }
}
