/*
 * Binds questions to item_question rows and opens a question's detail screen when its card is
 * tapped, but only for a signed-in user. The caller supplies both the login user and the dialog.
 * OnClick checks the user captured at construction and shows that dialog instead of navigating
 * when no user is signed in. Convert tags each card with its QuestionModel as a Java object, so
 * OnClick can recover which question was tapped.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using Com.Bumptech.Glide.Request;
using Android.Text;
using Android.Views;
using Android.Support.V7.Widget;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class QuestionAdapter : BaseQuickAdapter<QuestionModel>,View.IOnClickListener
    {
        private Context context;

        /// <summary>
        /// Provided by the caller; the adapter only calls Show on it.
        /// </summary>
        private LoginDialog loginDialog;

        /// <summary>
        /// Set only in the constructor, so this adapter keeps judging login by the user object it
        /// was given.
        /// </summary>
        private UserProfileModel currLoginUser;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.KnowledgeCardView)
            {
                // The login check runs only after the tap is confirmed to come from a tagged card,
                // so other views never raise the dialog.
                if (!IsLogin())
                {
                    loginDialog.Show();
                    return;
                }
                var question = ObjectTypeConvert.Cast<QuestionModel>(v.Tag);
                ActivityRoute.GotoQuestionDetailActivity(context, question);
            }
        }

        public QuestionAdapter(Context context, UserProfileModel currLoginUser,LoginDialog loginDialog)
            : base(Resource.Layout.item_question)
        {
            this.context = context;
            this.loginDialog = loginDialog;
            this.currLoginUser = currLoginUser;
        }


        private bool IsLogin()
        {
            // A user with a null or empty UserId is treated as signed out.
            if (currLoginUser!= null && !String.IsNullOrEmpty(currLoginUser.UserId))
            {
                return true;
            }
            return false;
        }


        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, QuestionModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            var ITEM_DateAdded = viewHolder.GetView(Resource.Id.ITEM_DateAdded) as TextView;
            // DateAddedStr is shown as it comes, with no formatting applied here.
            ITEM_DateAdded.Text = item.DateAddedStr;
            var ITEM_Title = viewHolder.GetView(Resource.Id.ITEM_Title) as TextView;
            ITEM_Title.SetText(HtmlUtil.GetHtml(item.Title, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var ITEM_TvViewCount = viewHolder.GetView(Resource.Id.ITEM_TvViewCount) as TextView;
            // The view count carries a label prefix, while the answer count and reward score below
            // are bare numbers.
            ITEM_TvViewCount.Text = "浏览" + item.ViewCount;
            var ITEM_TvAnswerCount = viewHolder.GetView(Resource.Id.ITEM_TvAnswerCount) as TextView;
            ITEM_TvAnswerCount.Text = item.AnswerCount.ToString();
            var ITEM_TvRewardScore = viewHolder.GetView(Resource.Id.ITEM_TvRewardScore) as TextView;
            ITEM_TvRewardScore.Text = item.RewardScore.ToString();
            var questionCardView = viewHolder.GetView(Resource.Id.KnowledgeCardView) as Android.Support.V7.Widget.CardView;
            // The card is re-tagged on each bind, so a reused card opens the question it currently
            // shows.
            questionCardView.Tag = ObjectTypeConvert.CastToJavaObject(item);
            questionCardView.SetOnClickListener(this);
            var authorAvatarView = viewHolder.GetView(Resource.Id.ITEM_ItemBlogOrNewsRecyclerViews_authorImg) as XCircleImageView;
            // The bundled avatar image is used both as the placeholder and as the error image.
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Mipmap.avatar).Placeholder(Resource.Mipmap.avatar).Into(authorAvatarView);
            var rcv_item_question_author_author = viewHolder.GetView(Resource.Id.rcv_item_question_author_author) as TextView;
            rcv_item_question_author_author.Text = item.UserDisplayName;
        }
    }
}
