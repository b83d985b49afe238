/*
 * Binds news items to item_news rows and opens the news content screen when a card is tapped.
 * Convert stores each NewsModel as a Java object in the card's Tag and makes the adapter the
 * card's listener, and OnClick casts the Tag back to find the item. Summary and title are parsed
 * as HTML through HtmlUtil. The topic icon is loaded with Glide only when the item has an icon
 * URL.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Widget;
using Bumptech.Glide;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using Android.Graphics;
using Com.Bumptech.Glide.Request;
using Android.Text;
using Android.Views;
using Android.Support.V7.Widget;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class NewsAdapter : BaseQuickAdapter<NewsModel>, View.IOnClickListener
    {
        private Context context;

        public void OnClick(View v)
        {
            // Both a Tag and the card id are required, so no other view reaches the navigation.
            if (v.Tag != null && v.Id == Resource.Id.KnowledgeCardView)
            {
                var news = ObjectTypeConvert.Cast<NewsModel>(v.Tag);
                ActivityRoute.GotoNewsContentActivity(context, news);
            }
        }

        public NewsAdapter(Context context) : base(Resource.Layout.item_news)
        {
            this.context = context;
        }

        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, NewsModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            var ITEM_DateAdded = viewHolder.GetView(Resource.Id.ITEM_DateAdded) as TextView;
            // Only the time of day is shown, in the current culture's short time pattern; the date
            // part is dropped.
            ITEM_DateAdded.Text = item.DateAdded.ToShortTimeString();
            var ITEM_Summary = viewHolder.GetView(Resource.Id.ITEM_Summary) as TextView;
            ITEM_Summary.SetText(HtmlUtil.GetHtml(item.Summary, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var ITEM_Footer = viewHolder.GetView(Resource.Id.ITEM_Footer) as TextView;
            // Counts are joined with single spaces. With 120 views, 4 comments and 9
            // recommendations, the text is the view label with 120, the comment label with 4 and
            // the recommend label with 9.
            ITEM_Footer.Text = "浏览" + item.ViewCount + " 评论" + item.CommentCount + " 推荐" + item.AgreeCount;
            TextView ITEM_Title = viewHolder.GetView(Resource.Id.ITEM_Title) as TextView;
            ITEM_Title.SetText(HtmlUtil.GetHtml(item.Title, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var newsCardView = viewHolder.GetView(Resource.Id.KnowledgeCardView) as Android.Support.V7.Widget.CardView;
            // The card is re-tagged on every bind, so a reused card opens the news item it
            // currently shows.
            newsCardView.Tag = ObjectTypeConvert.CastToJavaObject(item);
            newsCardView.SetOnClickListener(this);
            var rcv_item_news_author_head = viewHolder.GetView(Resource.Id.rcv_item_news_author_head) as ImageView;
            // Items without a topic icon hide the image view. Otherwise it is shown again (a reused
            // row may have hidden it) and Glide loads the icon, using the same bundled drawable as
            // placeholder and error image.
            if (String.IsNullOrEmpty(item.TopicIconUrl))
            {
                rcv_item_news_author_head.Visibility = ViewStates.Gone;
            }
            else
            {
                rcv_item_news_author_head.Visibility = ViewStates.Visible;
                Glide.With(context).AsBitmap().Load(item.TopicIconUrl).Error(Resource.Drawable.udstu_icon).Placeholder(Resource.Drawable.udstu_icon).Into(rcv_item_news_author_head);
            }

        }
    }
}
