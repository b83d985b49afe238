/*
 * Binds comment rows under a blog or news item, showing the counts, a reply marker, a post-author
 * marker, an optional quote and a delete action for the signed-in user's own comments. Convert
 * tags the support, bury, delete and quote views with one Java wrapper of the comment. OnClick
 * reads that wrapper back and passes the comment to the matching callback supplied by the caller.
 * Every click first checks the login user given at construction; if there is none, or it has no
 * UserId, the tap only shows the login dialog. A tap on the avatar opens the commenter's home
 * screen instead of calling a callback.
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
using Android.Text;
using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class BlogOrNewsCommentAdapter : BaseQuickAdapter<BlogCommentModel>, View.IOnClickListener
    {
        private Context context;

        /// <summary>
        /// Called with the tapped comment when the support view is clicked.
        /// </summary>
        private Action<BlogCommentModel> DiggHandler;

        /// <summary>
        /// Called with the tapped comment when the bury view is clicked.
        /// </summary>
        private Action<BlogCommentModel> BuryHandler;

        /// <summary>
        /// Called with the tapped comment when the delete view is clicked; that view is only
        /// clickable on the user's own comments.
        /// </summary>
        private Action<BlogCommentModel> DeleteMySelfCommentHandler;

        /// <summary>
        /// Called with the tapped comment when the quote area is clicked.
        /// </summary>
        private Action<BlogCommentModel> ShowCommentDialogHandler;

        /// <summary>
        /// Snapshot of the signed-in user taken at construction. Both the login check in OnClick
        /// and the delete visibility in Convert use it, so this instance does not see a later
        /// sign-in.
        /// </summary>
        private UserProfileModel currLoginUser;

        /// <summary>
        /// Id of the post's author, compared with each comment's UserId by string equality in
        /// Convert.
        /// </summary>
        private string authorUserId;

        LoginDialog loginDialog;

        public void OnClick(View v)
        {
            // This check runs before any per-view handling, so while the user is signed out no tap
            // reaches a callback or the avatar navigation.
            if (currLoginUser == null || String.IsNullOrEmpty(currLoginUser.UserId))
            {
                loginDialog.Show();
                return;
            }
            // The support, bury, delete and quote views carry the comment in their Tag.
            BlogCommentModel item = null;
            if (v.Tag != null)
            {
                item = ObjectTypeConvert.Cast<BlogCommentModel>(v.Tag);
            }
            // The avatar gets no Tag in Convert, so the comment is read from its grandparent
            // instead. That grandparent must be a LinearLayout whose Tag holds the comment.
            if (v.Id == Resource.Id.ITEM_ItemBlogOrNewsRecyclerViews_authorImg)
            {
                if (item == null)
                {
                    item = ObjectTypeConvert.Cast<BlogCommentModel>(((v.Parent.Parent as LinearLayout)).Tag);
                }
                BaseUserInfoModel userInfo = new BaseUserInfoModel();
                // Some comments carry only the numeric id. With an empty UserId and a UserIdInt of
                // 42, the profile opens with UserId "42".
                if (String.IsNullOrEmpty(item.UserId))
                {
                    userInfo.UserId = item.UserIdInt.ToString();
                }
                else
                {
                    userInfo.UserId = item.UserId;
                }
                userInfo.UserDisplayName = item.UserDisplayName;
                userInfo.UserAvatarUrl = item.UserAvatarUrl;
                ActivityRoute.GotoBloggerHomeActivity(context, userInfo);
            }

            // These checks are separate ifs, but a view has one id, so at most one branch runs.
            // After its navigation, the avatar branch falls through to these checks without
            // matching any of them.
            if (v.Id == Resource.Id.LinearLayout_item_blog_or_news_comment_quote)
            {
                ShowCommentDialogHandler(item);
            }
            if (v.Id == Resource.Id.TextView_item_blog_or_news_comment_support)
            {
                DiggHandler(item);
            }
            if (v.Id == Resource.Id.TextView_blog_or_news_comment_bury)
            {
                BuryHandler(item);
            }
            if (v.Id == Resource.Id.TextView_blog_or_news_comment_delete)
            {
                DeleteMySelfCommentHandler(item);
            }
        }

        public BlogOrNewsCommentAdapter(Context context, string authorUserId, UserProfileModel currLoginUser,
            Action<BlogCommentModel> diggHandler,
            Action<BlogCommentModel> buryHandler, Action<BlogCommentModel> deleteMySelfCommentHandler, Action<BlogCommentModel> showCommentDialogHandler)
            : base(Resource.Layout.item_blog_or_news_comment)
        {
            this.context = context;
            this.DiggHandler = diggHandler;
            this.BuryHandler= buryHandler;
            this.authorUserId = authorUserId;
            this.ShowCommentDialogHandler = showCommentDialogHandler;
            DeleteMySelfCommentHandler = deleteMySelfCommentHandler;
            this.currLoginUser = currLoginUser;
            // No dialog is passed in, so the adapter builds its own, whose action opens the web
            // login page.
            loginDialog = new LoginDialog(context, () =>
            {
                ActivityRoute.GotoWebLoginActivity(context);
            });
        }

        /// <summary>
        /// Same as the overload above, but OnClick shows the given dialog to signed-out users.
        /// </summary>
        public BlogOrNewsCommentAdapter(Context context, string authorUserId, UserProfileModel currLoginUser,LoginDialog loginDialog,
            Action<BlogCommentModel> diggHandler,
            Action<BlogCommentModel> buryHandler, Action<BlogCommentModel> deleteMySelfCommentHandler, Action<BlogCommentModel> showCommentDialogHandler)
           : base(Resource.Layout.item_blog_or_news_comment)
        {
            this.context = context;
            this.DiggHandler = diggHandler;
            this.BuryHandler = buryHandler;
            this.authorUserId = authorUserId;
            this.ShowCommentDialogHandler = showCommentDialogHandler;
            DeleteMySelfCommentHandler = deleteMySelfCommentHandler;
            this.currLoginUser = currLoginUser;
            this.loginDialog = loginDialog;

        }

        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, BlogCommentModel item)
        {
            // The comment is converted once per bind and shared by every tagged view in the row,
            // so all of them resolve to the same comment.
            var commentTag = ObjectTypeConvert.CastToJavaObject(item);
            var viewHolder = helper as BaseViewHolder;
            TextView tv_item_blog_or_news_recyclerView_support = viewHolder.GetView(Resource.Id.TextView_item_blog_or_news_comment_support) as TextView;
            // A label followed by the count; a DiggCount of 3 is appended as "3". The bury view
            // below follows the same pattern.
            tv_item_blog_or_news_recyclerView_support.Text = "支持" + item.DiggCount;
            tv_item_blog_or_news_recyclerView_support.SetOnClickListener(this);
            tv_item_blog_or_news_recyclerView_support.Tag = commentTag;
            TextView tv_item_blog_or_news_recyclerView_bury = viewHolder.GetView(Resource.Id.TextView_blog_or_news_comment_bury) as TextView;
            tv_item_blog_or_news_recyclerView_bury.Text = "反对" + item.BuryCount;
            tv_item_blog_or_news_recyclerView_bury.SetOnClickListener(this);
            tv_item_blog_or_news_recyclerView_bury.Tag = commentTag;
            TextView tv_item_blog_or_news_recyclerView_content = viewHolder.GetView(Resource.Id.TextView_item_blog_or_news_comment_text) as TextView;
            string text = String.Empty;
            // A reply is prefixed with "@" and the replied user's name inside a colored font tag,
            // followed by a non-breaking space. The whole string is then parsed as HTML, so markup
            // inside CommentText is rendered too.
            if (!String.IsNullOrEmpty(item.ReplyUserDisplayName))
            {
                text = "<font color =\"#4169E1\">@" + item.ReplyUserDisplayName + "</font>&nbsp;" + item.CommentText;
            }
            else
            {
                text = item.CommentText;
            }
            tv_item_blog_or_news_recyclerView_content.SetText(HtmlUtil.GetHtml(text, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var tv_item_blog_or_news_recyclerView_date = viewHolder.GetView(Resource.Id.TextView_item_blog_or_news_comment_date) as TextView;
            tv_item_blog_or_news_recyclerView_date.Text = DatetimeUtil.ToCommonString(item.CommentDateTime);
            TextView tv_item_blog_or_news_recyclerView_delete = viewHolder.GetView(Resource.Id.TextView_blog_or_news_comment_delete) as TextView;
            // When the commenter's id equals the post author's id, a fixed suffix is added to the
            // name to mark the author.
            if (item.UserId == authorUserId)
            {
                var tv_item_blog_or_news_recyclerView_authorName = viewHolder.GetView(Resource.Id.ItemBlogOrNewsRecyclerViews_userName) as TextView;
                tv_item_blog_or_news_recyclerView_authorName.Text = item.UserDisplayName + " [楼主]";
            }
            else
            {
                var tv_item_blog_or_news_recyclerView_authorName = viewHolder.GetView(Resource.Id.ItemBlogOrNewsRecyclerViews_userName) as TextView;
                tv_item_blog_or_news_recyclerView_authorName.Text = item.UserDisplayName;
            }
            // Delete is offered only when the snapshot user matches the comment by UserId or by
            // display name; either match is enough. The listener and Tag are set only in that
            // case.
            if (currLoginUser != null)
            {
                if (item.UserId == currLoginUser.UserId || item.UserDisplayName == currLoginUser.UserDisplayName)
                {
                    tv_item_blog_or_news_recyclerView_delete.Visibility = ViewStates.Visible;
                    tv_item_blog_or_news_recyclerView_delete.SetOnClickListener(this);
                    tv_item_blog_or_news_recyclerView_delete.Tag = commentTag;
                }
                else
                {
                    // Both Gone branches are needed because a reused row may still show the delete
                    // view left by an earlier own comment.
                    tv_item_blog_or_news_recyclerView_delete.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                tv_item_blog_or_news_recyclerView_delete.Visibility = ViewStates.Gone;
            }

            var iv_item_blog_or_news_recyclerView_userAvatar = viewHolder.GetView(Resource.Id.ITEM_ItemBlogOrNewsRecyclerViews_authorImg) as XCircleImageView;
            // The avatar gets a listener but no Tag, which is why OnClick reads the comment from
            // the parent layout.
            iv_item_blog_or_news_recyclerView_userAvatar.SetOnClickListener(this);
            Glide.With(context).AsBitmap().Load(item.UserAvatarUrl).Error(Resource.Mipmap.avatar).Placeholder(Resource.Mipmap.avatar).Into(iv_item_blog_or_news_recyclerView_userAvatar);
            LinearLayout ll_item_blog_or_news_recyclerView_quote = viewHolder.GetView(Resource.Id.LinearLayout_item_blog_or_news_comment_quote) as LinearLayout;
            LinearLayout ll_item_blog_or_news_recyclerView_quote_content= viewHolder.GetView(Resource.Id.LinearLayout_item_blog_or_news_comment_quote_content) as LinearLayout;
            // Without a quote only the inner content is hidden. The outer quote layout below stays
            // tagged and clickable, so tapping it still calls ShowCommentDialogHandler.
            if (item.IsHasQuote)
            {
                ll_item_blog_or_news_recyclerView_quote_content.Visibility = ViewStates.Visible;
                var tv_item_blog_or_news_recyclerView_quote_content = viewHolder.GetView(Resource.Id.TextView_item_blog_or_news_recyclerView_quote_content) as TextView;
                tv_item_blog_or_news_recyclerView_quote_content.Text = item.QuoteText;
            }
            else
            {
                ll_item_blog_or_news_recyclerView_quote_content.Visibility = ViewStates.Gone;
            }
            ll_item_blog_or_news_recyclerView_quote.Tag = commentTag;
            ll_item_blog_or_news_recyclerView_quote.SetOnClickListener(this);
        }
    }
}
