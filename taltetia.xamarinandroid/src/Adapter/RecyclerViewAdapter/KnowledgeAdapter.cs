/*
 * Binds knowledge articles to item_knowledge rows and opens an article's detail screen when its
 * card is tapped. Convert stores each KnowledgeModel, wrapped as a Java object, in the card's Tag
 * and registers the adapter as the card's listener, and OnClick unwraps it. Title and summary pass
 * through HtmlUtil, so their markup is rendered rather than shown as text.
 */
using System.Linq;
using Android.Content;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using Android.Text;
using Android.Views;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    public class KnowledgeAdapter : BaseQuickAdapter<KnowledgeModel>, View.IOnClickListener
    {
        private Context context;

        public void OnClick(View v)
        {
            // Both a Tag and the card id are required, so no other view reaches the navigation.
            if (v.Tag != null && v.Id == Resource.Id.KnowledgeCardView)
            {
                var knowledge = ObjectTypeConvert.Cast<KnowledgeModel>(v.Tag);
                ActivityRoute.GotoKnowledgeDetailActivity(context, knowledge);
            }
        }

        public KnowledgeAdapter(Context context)
            : base(Resource.Layout.item_knowledge)
        {
            this.context = context;
        }

        protected override void Convert(Android.Support.V7.Widget.RecyclerView.ViewHolder helper, KnowledgeModel item)
        {
            var viewHolder = helper as BaseViewHolder;
            var footerView = viewHolder.GetView(Resource.Id.ITEM_Footer) as TextView;
            // Fields are separated by two spaces: the category name, the view label with
            // ViewCount, the recommend label with Diggcount, then DateAdded formatted as
            // year-month-day and 24-hour time.
            footerView.Text = item.KnowledgeCategoryName + "  浏览" + item.ViewCount + "  推荐" + item.Diggcount + "  " + item.DateAdded.ToString("yyyy-MM-dd HH:mm");
            var summaryview = viewHolder.GetView(Resource.Id.tv_item_knowledge_summary) as TextView;
            summaryview.SetText(HtmlUtil.GetHtml(item.Summary, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var titleView = viewHolder.GetView(Resource.Id.ITEM_Title) as TextView;
            titleView.SetText(HtmlUtil.GetHtml(item.Title, FromHtmlOptions.ModeCompact), TextView.BufferType.Spannable);
            var authorView = viewHolder.GetView(Resource.Id.ItemBlogOrNewsRecyclerViews_userName) as TextView;
            authorView.Text = item.Author;
            var knowledgeCardView = viewHolder.GetView(Resource.Id.KnowledgeCardView) as Android.Support.V7.Widget.CardView;
            // The card is re-tagged on each bind, so a reused card opens its current article.
            knowledgeCardView.Tag = ObjectTypeConvert.CastToJavaObject(item);
            knowledgeCardView.SetOnClickListener(this);
        }
    }
}
