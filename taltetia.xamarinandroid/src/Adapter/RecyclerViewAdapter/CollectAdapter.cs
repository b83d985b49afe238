/*
 * Shows the user's collected entries as cards and opens the matching page when one is tapped.
 * Convert writes the collector count, the HTML-rendered title and the collect date into a row,
 * stores the CollectTable on the card's Tag and registers this adapter as the card's click and
 * long-click listener. A tap reads the item back from the Tag and classifies its Link with
 * UrlParseUtil. Blog, news and knowledge links open their detail pages with ids parsed from the
 * link, and any other link opens in a web view. A long press passes the item's CollectId to the
 * delete callback from the constructor, and the adapter removes nothing from its own list.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using taltetia.xamarinandroid.Widgets;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using System;
using System.Linq;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class CollectAdapter : BaseQuickAdapter<CollectTable>, View.IOnLongClickListener, View.IOnClickListener
    {
        Context context;
        CommonDialog commonDialog;
        /// <summary>
        /// Receives the CollectId of a long-pressed card. Whatever happens to the list afterwards
        /// is up to the caller that supplied it.
        /// </summary>
        Action<int> DeleteCollectHandler;
        public void OnClick(View v)
        {
            // Only cards bound in Convert carry a Tag, and the id check keeps the shared listener
            // from acting on any other view.
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var model = v.Tag.Cast<CollectTable>();
                    // The module decides which page opens. Each model built below gets only the
                    // title and the ids parsed from the link, and its other properties stay at
                    // their defaults.
                    var module = UrlParseUtil.GetModelModuleByUrl(model.Link);
                    switch (module)
                    {
                        case UrlModule.Blog:
                            var blogModel = new BlogModel()
                            {
                                UserId = UrlParseUtil.GetUserIdByUrl(model.Link),
                                Title = model.Title,
                                BlogId = UrlParseUtil.GetBlogIdByString(model.Link)
                            };

                            ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                            break;
                        case UrlModule.News:
                            var news = new NewsModel()
                            {
                                Title = model.Title,
                                NewsId = UrlParseUtil.GetNewsIdByUrl(model.Link)
                            };

                            ActivityRoute.GotoNewsContentActivity(context, news);
                            break;
                        case UrlModule.Knowledge:
                            var knowledge = new KnowledgeModel()
                            {
                                Title = model.Title,
                                Id = UrlParseUtil.GetKnowledgeIdByString(model.Link),
                            };
                            ActivityRoute.GotoKnowledgeDetailActivity(context, knowledge);
                            break;
                        // Any module not matched above, including links the parser cannot place,
                        // falls through to a plain web view of the raw link.
                        default:
                            ActivityRoute.GotoWebViewActivity(context, model.Link);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The layout id goes to the base adapter, which inflates item_collect for each row. The
        /// context is kept for starting activities from the click handlers.
        /// </summary>
        public CollectAdapter(Context context ,Action<int> deleteCollectHandler) : base(Resource.Layout.item_collect)
        {
            this.context = context;
            this.DeleteCollectHandler = deleteCollectHandler;
        }

        protected override void Convert(RecyclerView.ViewHolder helper, CollectTable item)
        {
            // The GetView calls below rely on helper being a BaseViewHolder. With any other holder
            // type the as-cast yields null.
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.tv_collect_total) as TextView).Text = "收藏总人数 " + item.CollectTotal.ToString();
            (viewHolder.GetView(Resource.Id.tv_blog_title) as TextView).SetText(HtmlUtil.GetHtml(item.Title), TextView.BufferType.Spannable);
            (viewHolder.GetView(Resource.Id.tv_collect_date) as TextView).Text = DatetimeUtil.ToCommonString(item.CollectDateTime);

            var cardView = viewHolder.GetView(Resource.Id.cv_collect) as CardView;
            // Holders are recycled by RecyclerView, so the Tag is rewritten on every bind to make
            // clicks read the item currently shown.
            cardView.Tag = item.CastToJavaObject();
            cardView.SetOnLongClickListener(this);
            cardView.SetOnClickListener(this);
        }

        public bool OnLongClick(View v)
        {
            //删除收藏
            if (v.Tag != null)
            {
                if (v.Id == Resource.Id.cv_collect)
                {
                    var model = v.Tag.Cast<CollectTable>();
                    DeleteCollectHandler(model.CollectId);
                }
            }
            // Returning true consumes the long press, so the normal click handler does not also
            // fire and open the entry after a delete request.
            return true;
        }
    }
}
