/*
 * Centralizes screen navigation: each static Goto method builds an explicit Intent for one
 * activity type, packs any arguments, and starts it from the caller's Context. Most arguments
 * travel as JSON strings made by PutJsonModel inside a Bundle, and that Bundle is attached to the
 * intent under a named extra. The receiving activity must therefore read the same extra name and
 * inner key and deserialize to the same model type. The public key constants are the shared
 * contract between sender and receiver. A few routes start the target for a result with fixed
 * request codes, which ties them to callers of a specific activity type, mostly MainActivity,
 * whose OnActivityResult receives the outcome.
 */
using System;
using Android.Content;
using taltetia.xamarinandroid.Activities;
using pelvodex.spiders.Model;
using taltetia.xamarinandroid;
using Android.OS;
using System.Collections.Generic;

namespace taltetia.xamarinandroid
{
    /// <summary>
    /// Holds no instance state; every member is a constant or a static method and is used through
    /// the type name.
    /// </summary>
    public class ActivityRoute
    {
        /// <summary>
        /// Most routes use one of these values twice: as the name of the intent extra that holds a
        /// Bundle, and as the key of the JSON string inside it. A receiver therefore reads both
        /// levels with the same constant.
        /// </summary>
        public const string BundleKeyBlogModel = "blogModel";
        public const string BundleKeyNewsModel = "newsModel";
        public const string BundleKeyBlogCategoryModel = "blogCategoryModel";
        public const string BundleKeyKnowledgeModel = "knowledgeModel";
        public const string BundleKeyMonmentDetailModel = "monmentDetailModel";
        public const string BundleKeyQuestionDetailModel = "questionDetailModel";
        /// <summary>
        /// Extra name and inner key for the answer comment list; read it through this constant so
        /// sender and receiver match exactly.
        /// </summary>
        public const string BundleKeyAnswerCommentList = "answerCommnetList";
        public const string BundleKeyQuestionId = "questionId";
        public const string BundleKeyAnswerId = "answerId";

        /// <summary>
        /// This key and the next are inner keys of the Bundle sent under the extra name photoView,
        /// unlike most routes where the extra name equals the inner key.
        /// </summary>
        public const string BundleKeyImgUrls = "imgUrls";
        public const string BundleKeyCurrentImgIndex = "currentImgIndex";
        public const string IntentNamePhotoView = "photoView";

        /// <summary>
        /// Used as an extra name for two payloads: the plain flag and user id from
        /// GotoUserFocusFansActivity, and the JSON user model from GotoBloggerHomeActivity, where
        /// it is also the inner key.
        /// </summary>
        public const string BundleKeyUserHome = "userHome";

        /// <summary>
        /// Extra name only; its bundle holds the user id under BundleKeyUserId plus the literal
        /// keys blogId and antiforgeryToken.
        /// </summary>
        public const string BundleKeyUserIdBlogId = "userIdBlogId";
        public const string BundleKeyUserId = "userId";
        public const string BundleKeyIsFocus = "isFocus";
        /// <summary>
        /// Inner key for a JSON BaseUserInfoModel; several routes also use it as the extra name,
        /// but search carries it under BundleKeySearch and the category blog list under
        /// BundleKeyBlogCategoryModel.
        /// </summary>
        public const string BundleKeyBaseUserModel = "baseUserModel";
        public const string BundleKeyBlogCount = "blogCount";
        public const string BundleKeyMsgModel = "msgModel";
        public const string BundleKeySearch = "search";
        /// <summary>
        /// The url is a plain string extra on the intent, not wrapped in a Bundle.
        /// </summary>
        public const string IntentDataNameUrl = "url";

        //登录
        public const string LoginResult = "loginResult";

        //签名
        public const string SignResult = "signResult";

        /// <summary>
        /// Request code for GotoCategoriesActivity; MainActivity gets it back in OnActivityResult,
        /// where 30 distinguishes it from 10, used by login and moment detail, and 20, used by
        /// settings.
        /// </summary>
        public const int RequestCodeCategory = 30;


        /// <summary>
        /// Forwards to Context.StartActivity; routes that call context.StartActivity directly
        /// behave the same.
        /// </summary>
        private static void startActivity(Context context, Intent intent)
        {
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到随笔阅读历史界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoHistoryBlogActivity(Context context)
        {
            startActivity(context, new Intent(context, typeof(ReadBlogHistoryActivity)));
        }

        /// <summary>
        /// 跳转到登录界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoWebLoginActivity(Context context)
        {
            // Any exception while starting the login screen is caught and dropped, so the call
            // returns quietly and the current screen stays.
            try
            {
                // A MainActivity caller, including a subclass, starts login for a result with
                // request code 10 and receives it in OnActivityResult; any other context gets a
                // plain start with no result.
                if (context as MainActivity == null)
                {
                    startActivity(context, new Intent(context, typeof(LoginActivity)));
                }
                else
                {
                    (context as MainActivity).StartActivityForResult(new Intent(context, typeof(LoginActivity)), 10);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 跳转到知识库界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoKnowledgeActivity(Context context)
        {
            startActivity(context, new Intent(context, typeof(KnowledgeActivity)));
        }

        /// <summary>
        /// 跳转到知识库详情界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoKnowledgeDetailActivity(Context context, KnowledgeModel model)
        {
            // PutJsonModel turns the model into a JSON string inside a new Bundle, which is
            // attached under the same key. The detail screen thus gets a freshly deserialized
            // copy, and changes it makes do not reach this model.
            var intent = new Intent(context, typeof(KnowledgeDetailActivity));
            var bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyKnowledgeModel, model);
            intent.PutExtra(BundleKeyKnowledgeModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到收藏界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoCollectActivity(Context context)
        {
            var intent = new Intent(context, typeof(CollectActivity));
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到随笔详情界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="blog"></param>
        public static void GotoBlogDetailActivity(Context context, BlogModel blog)
        {
            var intent = new Intent(context, typeof(BlogDetailActivity));
            Bundle bundle = new Bundle();
            // A null blog is stored as the JSON text null, which deserializes back to null on the
            // reading side.
            bundle.PutJsonModel(BundleKeyBlogModel, blog);
            intent.PutExtra(BundleKeyBlogModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到新闻详情界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoNewsContentActivity(Context context, NewsModel model)
        {
            var intent = new Intent(context, typeof(NewsDetailActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyNewsModel, model);
            intent.PutExtra(BundleKeyNewsModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到图片浏览界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="imgUrls"></param>
        /// <param name="currentImgIndex"></param>
        public static void GotoPhotoViewActivity(Context context, string[] imgUrls, int currentImgIndex)
        {
            // Only the string array and the int are sent, with no JSON; the photo screen reads
            // both from the bundle named photoView.
            var intent = new Intent(context, typeof(PhotoViewActivity));
            Bundle bundle = new Bundle();
            bundle.PutStringArray(BundleKeyImgUrls, imgUrls);
            bundle.PutInt(BundleKeyCurrentImgIndex, currentImgIndex);
            intent.PutExtra(IntentNamePhotoView, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到用户的关注或粉丝界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="isFocus"></param>
        /// <param name="userId"></param>
        public static void GotoUserFocusFansActivity(Context context, bool isFocus, string userId)
        {
            var intent = new Intent(context, typeof(UserFocusFansActivity));
            Bundle bundle = new Bundle();
            // The flag and user id go in as plain values, not JSON, so the receiver reads them
            // with GetBoolean and GetString.
            bundle.PutBoolean(BundleKeyIsFocus, isFocus);
            bundle.PutString(BundleKeyUserId, userId);
            intent.PutExtra(BundleKeyUserHome, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到随笔评论界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="userId"></param>
        /// <param name="blogId"></param>
        public static void GotoBlogCommentActivity(Context context, string userId, int blogId, string antiforgeryToken)
        {
            var intent = new Intent(context, typeof(BlogCommentActivity));
            Bundle bundle = new Bundle();
            // blogId and antiforgeryToken use string literals rather than constants, so the
            // comment screen must use the same literals to read them.
            bundle.PutInt("blogId", blogId);
            bundle.PutString(BundleKeyUserId, userId);
            bundle.PutString("antiforgeryToken", antiforgeryToken);
            intent.PutExtra(BundleKeyUserIdBlogId, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到新闻评论界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoNewsCommentActivity(Context context, NewsModel model)
        {
            // Uses the same extra name and key as GotoNewsContentActivity, so both screens read
            // the NewsModel the same way.
            var intent = new Intent(context, typeof(NewsCommentActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyNewsModel, model);
            intent.PutExtra(BundleKeyNewsModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到用户分类随笔界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoUserBlogByCategoryActivity(Context context, UserBlogCategoryModel model, BaseUserInfoModel userModel)
        {
            var intent = new Intent(context, typeof(UserBlogByCategoryActivity));
            Bundle bundle = new Bundle();
            // Two JSON models share one bundle sent under the category key: the category under
            // BundleKeyBlogCategoryModel and the user under BundleKeyBaseUserModel.
            bundle.PutJsonModel(BundleKeyBlogCategoryModel, model);
            bundle.PutJsonModel(ActivityRoute.BundleKeyBaseUserModel, userModel);
            intent.PutExtra(BundleKeyBlogCategoryModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到用户随笔和分类
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoUserBlogAndCategoryActivity(Context context, BaseUserInfoModel model)
        {
            var intent = new Intent(context, typeof(UserBlogAndCategoryActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(ActivityRoute.BundleKeyBaseUserModel, model);
            intent.PutExtra(BundleKeyBaseUserModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到闪存详情界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoMonmentDetailActivity(Context context, MonmentModel model)
        {
            var intent = new Intent(context, typeof(Activities.MonmentDetailActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyMonmentDetailModel, model);
            intent.PutExtra(BundleKeyMonmentDetailModel, bundle);
            // The checks run in order and the first matching type wins. These three activity types
            // start the detail screen for a result with request code 10 and so get
            // OnActivityResult when it closes. Any other context falls through to a plain start.
            if (context as MainActivity != null)
            {
                (context as MainActivity).StartActivityForResult(intent, 10);
            }
            else if (context as Activities.UserMonmentActivity != null)
            {
                (context as Activities.UserMonmentActivity).StartActivityForResult(intent, 10);
            }
            else if (context as Activities.MonmentAboutMeActivity != null)
            {
                (context as Activities.MonmentAboutMeActivity).StartActivityForResult(intent, 10);
            }
            else
            {
                context.StartActivity(intent);
            }
        }

        /// <summary>
        /// 跳转到问题详情界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoQuestionDetailActivity(Context context, QuestionModel model)
        {
            var intent = new Intent(context, typeof(Activities.QuestionDetailActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyQuestionDetailModel, model);
            intent.PutExtra(BundleKeyQuestionDetailModel, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到答案评论界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="commentList"></param>
        public static void GotoAnswerCommentActivity(Context context, List<BlogCommentModel> commentList, int questionId, int answerId)
        {
            var intent = new Intent(context, typeof(Activities.AnswerCommentActivity));
            Bundle bundle = new Bundle();
            // The whole comment list is serialized as one JSON array string; the question and
            // answer ids ride alongside as ints in the same bundle.
            bundle.PutJsonModel(BundleKeyAnswerCommentList, commentList);
            bundle.PutInt(BundleKeyQuestionId, questionId);
            bundle.PutInt(BundleKeyAnswerId, answerId);
            intent.PutExtra(BundleKeyAnswerCommentList, bundle);
            startActivity(context, intent);
        }

        /// <summary>
        /// 跳转到添加闪存界面,OnActivityResult返回值
        /// </summary>
        /// <param name="context"></param>
        public static void GotoMonmentAddActivityForResult(Context context, int requestCode)
        {
            // The caller must be a MainActivity; it chooses the request code and receives the same
            // code back in its OnActivityResult.
            var intent = new Intent(context, typeof(Activities.MonmentAddActivity));
            (context as MainActivity).StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// 跳转到博客主页界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoBloggerHomeActivity(Context context, BaseUserInfoModel model)
        {
            // From here on, routes call context.StartActivity directly instead of the private
            // helper, with the same effect.
            var intent = new Intent(context, typeof(Activities.BloggerHomeActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyUserHome, model);
            intent.PutExtra(BundleKeyUserHome, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到用户闪存列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoUserMonmentActivity(Context context, BaseUserInfoModel model)
        {
            var intent = new Intent(context, typeof(Activities.UserMonmentActivity));
            Bundle bundle = new Bundle();
            // User moments, user questions and the message center all send the user model under
            // BundleKeyBaseUserModel as both extra name and inner key.
            bundle.PutJsonModel(BundleKeyBaseUserModel, model);
            intent.PutExtra(BundleKeyBaseUserModel, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到用户问题列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoUserQuestionActivity(Context context, BaseUserInfoModel model)
        {
            var intent = new Intent(context, typeof(Activities.QuestionUserActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyBaseUserModel, model);
            intent.PutExtra(BundleKeyBaseUserModel, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到消息中心
        /// </summary>
        /// <param name="context"></param>
        public static void GotoMsgActivity(Context context, BaseUserInfoModel model)
        {
            var intent = new Intent(context, typeof(Activities.MsgActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyBaseUserModel, model);
            intent.PutExtra(BundleKeyBaseUserModel, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到消息内容界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="model"></param>
        public static void GotoMsgContentActivity(Context context, MsgModel model)
        {
            var intent = new Intent(context, typeof(Activities.MsgContentActivity));
            Bundle bundle = new Bundle();
            // The message model travels as JSON under BundleKeyMsgModel at both levels.
            bundle.PutJsonModel(BundleKeyMsgModel, model);
            intent.PutExtra(BundleKeyMsgModel, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到新闻界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoNewsActivity(Context context)
        {
            // Carries no extras, so the news screen starts without caller data.
            var intent = new Intent(context, typeof(Activities.NewsActivity));
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到问题界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoQuestionActivity(Context context)
        {
            var intent = new Intent(context, typeof(Activities.QuestionActivity));
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到闪存与我相关界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoMonmentAboutMeActivity(Context context)
        {
            var intent = new Intent(context, typeof(Activities.MonmentAboutMeActivity));
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到设置界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoSettingActivity(Context context)
        {
            (context as MainActivity).StartActivityForResult(new Intent(context, typeof(SettingActivity)), 20);
        }

        /// <summary>
        /// 跳转到搜索界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoSearchActivity(Context context, BaseUserInfoModel model)
        {
            // The model is stored under BundleKeyBaseUserModel but the bundle travels under
            // BundleKeySearch, so the search screen looks up the search extra first.
            var intent = new Intent(context, typeof(Activities.SearchActivity));
            Bundle bundle = new Bundle();
            bundle.PutJsonModel(BundleKeyBaseUserModel, model);
            intent.PutExtra(ActivityRoute.BundleKeySearch, bundle);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到搜索内容界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoSearchAllContentActivity(Context context)
        {
            var intent = new Intent(context, typeof(Activities.SearchAllContentActivity));
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到分类界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoCategoriesActivity(Context context)
        {
            (context as MainActivity).StartActivityForResult(new Intent(context, typeof(Activities.CategoriesActivity)), RequestCodeCategory);
        }

        /// <summary>
        /// 跳转到WebView界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="url"></param>
        public static void GotoWebViewActivity(Context context, string url)
        {
            var intent = new Intent(context, typeof(Activities.WebViewActivity));
            // Read back on the other side with the intent's string-extra getter under
            // IntentDataNameUrl.
            intent.PutExtra(IntentDataNameUrl, url);
            context.StartActivity(intent);
        }

        /// <summary>
        /// 跳转到关于界面
        /// </summary>
        /// <param name="context"></param>
        public static void GotoAboutActivity(Context context)
        {
            var intent = new Intent(context, typeof(AboutActivity));
            context.StartActivity(intent);
        }
    }
}
