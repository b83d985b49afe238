/*
 * Binds ranking entries to cards showing rank and title, and opens a screen when a card is tapped.
 * Convert stores the item as the card's tag; OnClick reads it back and picks the target by TopType
 * and, for CollectionNumberIn30Days entries, by the module the link parses to. The constructor
 * loads the drawables once, so every bind reuses the same instances.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    /// <summary>
    /// Ranking list. A user entry opens the blogger's home page, a collected news item, knowledge
    /// article or other link its own screen, and every other entry the blog post.
    /// </summary>
    public class TopAdapter : BaseQuickAdapter<TopModel>, View.IOnClickListener
    {
        private Context context;
        private CommonDialog commonDialog;

        Android.Graphics.Drawables.Drawable icDigg;
        Android.Graphics.Drawables.Drawable icView;

        /// <summary>
        /// Rank badge backgrounds: shapeHot for ranks up to 5, shapeDefault for the rest.
        /// </summary>
        Android.Graphics.Drawables.Drawable shapeHot;
        Android.Graphics.Drawables.Drawable shapeDefault;

        public void OnClick(View v)
        {
            if (v.Tag != null && v.Id == Resource.Id.cardViewItemTopParentLayout)
            {
                TopModel model = v.Tag.Cast<TopModel>();

                // Filled only in the post branches; the user and link branches build their own
                // models.
                BlogModel blogModel = new BlogModel();

                // Any other TopType, including new ones and collected posts, is treated as a blog
                // post through the default case.
                switch (model.TopType)
                {
                    case TopType.UserBlog:
                        // The post is identified by ContentId together with the author's UserId.
                        blogModel.UserId = model.UserId;
                        blogModel.Title = model.Title;
                        blogModel.BlogId = model.ContentId;

                        ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                        break;

                    case TopType.UserDetail:
                        BaseUserInfoModel userModel = new BaseUserInfoModel();
                        userModel.UserId = model.UserId;                   
                        // For a user entry the Title holds the display name handed to the blogger
                        // page.
                        userModel.UserDisplayName = model.Title;

                        ActivityRoute.GotoBloggerHomeActivity(context, userModel);

                        break;

                    // The when guard sends a collected entry whose link parses to a blog post past
                    // this case to default, which opens it as a post; the link is parsed again for
                    // the inner switch.
                    case TopType.CollectionNumberIn30Days when UrlParseUtil.GetModelModuleByUrl(model.Link) != UrlModule.Blog:
                        // A collected item that is not a post opens the screen for its link, as a
                        // bookmark does.
                        switch (UrlParseUtil.GetModelModuleByUrl(model.Link))
                        {
                            case UrlModule.News:
                                // Only the title and the id parsed from the link are passed; the
                                // news screen gets nothing else from the entry.
                                ActivityRoute.GotoNewsContentActivity(context, new NewsModel() { Title = model.Title, NewsId = UrlParseUtil.GetNewsIdByUrl(model.Link) });
                                break;
                            case UrlModule.Knowledge:
                                ActivityRoute.GotoKnowledgeDetailActivity(context, new KnowledgeModel() { Title = model.Title, Id = UrlParseUtil.GetKnowledgeIdByString(model.Link) });
                                break;
                            default:
                                // Links of any module other than news or knowledge open in the web
                                // view with the raw link.
                                ActivityRoute.GotoWebViewActivity(context, model.Link);
                                break;
                        }
                        break;

                    default:
                        blogModel.UserId = model.UserId;
                        blogModel.Title = model.Title;
                        blogModel.BlogId = model.ContentId;

                        ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                        break;
                }

            }
        }

        public TopAdapter(Context context)
            : base(Resource.Layout.Recycler_Read_Blog_Item)
        {
            this.context = context;

            icDigg = context.Resources.GetDrawable(Resource.Mipmap.item_agree);
            icDigg.SetBounds(0, 0, 48, 48);
            icView = context.Resources.GetDrawable(Resource.Mipmap.item_view);
            icView.SetBounds(0, 0, 48, 48);

            shapeHot = context.Resources.GetDrawable(Resource.Drawable.blog_ranking_left_hot);
            shapeDefault = context.Resources.GetDrawable(Resource.Drawable.blog_ranking_left_default);
        }
        protected override void Convert(RecyclerView.ViewHolder helper, TopModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;

            View imageViewPin = (viewHolder.GetView(Resource.Id.imageViewPin));

            TextView textViewRanking = (viewHolder.GetView(Resource.Id.textViewReadRanking) as TextView);
            textViewRanking.Text = item.Ranking.ToString();
            // Ranks 1 to 5 get the hot badge with white text, e.g. rank 3; rank 6 and beyond get
            // the default badge with black text. Both branches set both values, so a recycled card
            // never keeps the other style.
            if (item.Ranking <= 5)
            {
                textViewRanking.SetBackgroundDrawable(shapeHot);
                textViewRanking.SetTextColor(Color.White);
            }
            else
            {
                textViewRanking.SetBackgroundDrawable(shapeDefault);
                textViewRanking.SetTextColor(Color.Black);
            }


            (viewHolder.GetView(Resource.Id.textViewItemBlogTitle) as TextView).Text = item.Title;
           
            // The card tag is replaced on every bind, so a recycled card reports the entry it now
            // shows.
            View cardViewItemTopParentLayout = viewHolder.GetView(Resource.Id.cardViewItemTopParentLayout);
            cardViewItemTopParentLayout.Tag = item.CastToJavaObject();
            cardViewItemTopParentLayout.SetOnClickListener(this);

        }
    }
}
