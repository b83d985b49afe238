/*
 * Binds each answer in a question's answer list to a row and routes taps on that row. Convert
 * fills the content, time, author name, best-answer badge, comment count and delete button, and
 * stores the item, converted to a Java object, as the tag of the clickable views; OnClick reads
 * that tag back to know which answer was tapped. Opening the author's page, editing and deleting
 * need a logged-in user, checked against the user passed to the constructor, and otherwise show
 * the shared login dialog. Edit and delete go to the caller's delegates, while comments open their
 * own screen.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Request;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using Java.Lang;
using System;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class AnswerAdapter : BaseQuickAdapter<AnswerModel>, View.IOnClickListener
    {
        private Context context;
        /// <summary>
        /// Called with the tapped answer when a logged-in user presses the delete button; the
        /// adapter does no deletion itself.
        /// </summary>
        private Action<AnswerModel> DeleteMySelfAnswerHandler;
        private Action<AnswerModel> ShowModifyDialogHandler;
        /// <summary>
        /// Captured once at construction and read by IsLogin and by the delete-button check in
        /// Convert, so both see whatever state this one object holds.
        /// </summary>
        private UserProfileModel currLoginUser;
        /// <summary>
        /// Id of the question's author; answers whose UserId equals it get the author suffix on the
        /// name.
        /// </summary>
        private string authorUserId;

        private LoginDialog loginDialog;

        public void OnClick(View v)
        {
            // Stays null when the clicked view carries no tag.
            AnswerModel model = null;
            if (v.Tag != null)
            {
                model = v.Tag.Cast<AnswerModel>();
            }
            
            // The branches are separate ifs rather than else-ifs, but a view id can match at most
            // one of them.
            if (v.Id == Resource.Id.textViewItemAnswerNickName)//跳转到个人博客主页
            {
                if (!IsLogin())
                {
                    loginDialog.Show();
                    return;
                }
                // The row is found by climbing three parents from the name view, so this depends
                // on the nesting in the item layout; the row's tag supplies the author data.
                var rowLayout = v.Parent.Parent.Parent as LinearLayout;
                var tagModel = rowLayout.Tag.Cast<AnswerModel>();
                BaseUserInfoModel userModel = new BaseUserInfoModel();
                userModel.UserId = tagModel.UserId;
                userModel.UserDisplayName = tagModel.UserDisplayName;
                userModel.UserAvatarUrl = tagModel.UserAvatarUrl;
                ActivityRoute.GotoBloggerHomeActivity(context, userModel);
            }

            if (v.Id == Resource.Id.linearLayoutAnswerModifyParent)
            {
                if (!IsLogin())
                {
                    loginDialog.Show();
                    return;
                }

                ShowModifyDialogHandler(model);
            }

            if (v.Id == Resource.Id.textViewItemAnswerDelete)
            {
                if (!IsLogin())
                {
                    loginDialog.Show();
                    return;
                }

                DeleteMySelfAnswerHandler(model);
            }

            if (v.Id == Resource.Id.textViewItemBtnComment)
            {
                // Viewing comments needs no login; the screen receives the answer's comment list
                // with its question and answer ids.
                ActivityRoute.GotoAnswerCommentActivity(context,model.CommentList,model.QuestionId,model.AnswerId);
            }
        }

        private bool IsLogin()
        {
            // Logged in means a user object exists and has a non-empty UserId; a profile with an
            // empty id counts as logged out.
            if (currLoginUser!=null && !string.IsNullOrEmpty(currLoginUser.UserId))
            {
                return true;
            }
            return false;
        }

        public AnswerAdapter(Context context, string authorUserId,UserProfileModel currLoginUser, LoginDialog loginDialog,
            Action<AnswerModel> deleteMySelfAnswerHandler, Action<AnswerModel> showModifyAnswerDialogHandler)
            : base(Resource.Layout.Recycler_Answer_item)
        {
            this.context = context;
            this.authorUserId = authorUserId;
            this.ShowModifyDialogHandler = showModifyAnswerDialogHandler;
            this.DeleteMySelfAnswerHandler = deleteMySelfAnswerHandler;
            this.currLoginUser=currLoginUser;

            this.loginDialog = loginDialog;
        }
        protected override void Convert(RecyclerView.ViewHolder helper, AnswerModel item)
        {
           
            // One Java wrapper of the item is made per bind and shared as the tag of every
            // clickable view in the row.
            var tag = item.CastToJavaObject();
            BaseViewHolder viewHolder = helper as BaseViewHolder;

            (viewHolder.GetView(Resource.Id.textViewItemAnswerContent) as TextView).SetText(HtmlUtil.GetHtml(item.ContentHtml, FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            (viewHolder.GetView(Resource.Id.textViewItemAnswerTime) as TextView).Text = item.PostDate.ToCommonString();


            TextView textViewItemAnswerDelete = (viewHolder.GetView(Resource.Id.textViewItemAnswerDelete) as TextView);
            // Both branches attach the click listener to the name; only the text differs, with the
            // author suffix added when the answer's author is the question's author.
            if (item.UserId == authorUserId)
            {
                TextView textViewItemAnswerNickName = (viewHolder.GetView(Resource.Id.textViewItemAnswerNickName) as TextView);
                textViewItemAnswerNickName.Text = item.UserDisplayName + " [楼主]";
                textViewItemAnswerNickName.SetOnClickListener(this);
            }
            else
            {
                TextView textViewItemAnswerNickName = (viewHolder.GetView(Resource.Id.textViewItemAnswerNickName) as TextView);
                textViewItemAnswerNickName.Text = item.UserDisplayName;
                textViewItemAnswerNickName.SetOnClickListener(this);
            }

            TextView textViewBestFlag = (viewHolder.GetView(Resource.Id.textViewItemAnswerBestFlag) as TextView);
            if (item.IsBest)
            {
                textViewBestFlag.Visibility = ViewStates.Visible;
                // A best answer with a zero reward shows the badge text alone; otherwise the
                // reward count is appended, e.g. a reward of 5 puts 5 after the badge text.
                if (item.BestAnswerYuanDouCount == 0)
                {
                    textViewBestFlag.Text = "最佳答案 ";
                }
                else
                {
                    textViewBestFlag.Text = "最佳答案，获取了园豆" + item.BestAnswerYuanDouCount.ToString();
                }
            }
            else
            {
                textViewBestFlag.Visibility = ViewStates.Gone;
            }

            TextView textViewItemBtnComment = (viewHolder.GetView(Resource.Id.textViewItemBtnComment) as TextView);
            // With no comments the button is hidden; with 3 comments it reads 3 followed by the
            // comments label.
            if (item.CommentList.Count > 0)
            {
                textViewItemBtnComment.Visibility = ViewStates.Visible;
                textViewItemBtnComment.Text = item.CommentList.Count.ToString() + "条评论>";
                textViewItemBtnComment.Tag = tag;
                textViewItemBtnComment.SetOnClickListener(this);
            }
            else
            {
                textViewItemBtnComment.Visibility = ViewStates.Gone;
            }

            //是否删除回答
            if (currLoginUser!=null && item.UserId == currLoginUser.UserId)
            {
                // The delete button is shown only when the logged-in user wrote this answer; a
                // null current user hides it.
                textViewItemAnswerDelete.Visibility = ViewStates.Visible;
                textViewItemAnswerDelete.SetOnClickListener(this);
                textViewItemAnswerDelete.Tag = tag;
            }
            else
            {
                textViewItemAnswerDelete.Visibility = ViewStates.Gone;
            }

            // The edit area is tagged and listened for on every row, so the login check at click
            // time is what gates editing.
            View linearLayoutAnswerModifyParent = viewHolder.GetView(Resource.Id.linearLayoutAnswerModifyParent);
            linearLayoutAnswerModifyParent.Tag = tag;
            linearLayoutAnswerModifyParent.SetOnClickListener(this);
        }
    }
}
