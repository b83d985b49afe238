/*
 * Shows search results of several kinds in one card layout and turns a tapped card into the model
 * its detail screen expects. Convert fills the shared card from the search fields, hides the
 * author or comment count by category, and stores the item on the card as its tag. OnClick reads
 * that tag back and switches on SearchCategory. It copies the overlapping fields into a new
 * BlogModel, NewsModel, QuestionModel or KnowledgeModel and hands it to ActivityRoute. The
 * category strings that Convert tests for visibility and the ones OnClick routes on must match.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using taltetia.xamarinandroid.Adapter.RecyclerViewBaseAdapter;
using taltetia.xamarinandroid.Utils;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using System;

namespace taltetia.xamarinandroid.Adapter.RecyclerViewAdapter
{
    /// <summary>
    /// Search results of mixed kinds. On a tap, the matching detail model is built from the search
    /// fields, and the category string picks the screen.
    /// </summary>
    public class SearchContentAdapter : BaseQuickAdapter<SearchContentModel>, View.IOnClickListener
    {
        /// <summary>
        /// Kept from the constructor and used only as the starting context for ActivityRoute.
        /// </summary>
        private Context context;

        public void OnClick(View v)
        {
            // The card's tag is read back as the model built when the row was bound.
            if (v.Tag != null && v.Id == Resource.Id.cardViewItemRecyclerViewSearchContentParent)
            {
                // The tag was set in Convert, so this is the same item that was last bound to this
                // card.
                var model = v.Tag.Cast<SearchContentModel>();
                // Only these four category strings lead anywhere. Any other value does nothing on
                // a tap.
                switch (model.SearchCategory)
                {
                    // Vote, comment and view counts map to agree, comment and read counts, so the
                    // detail screen can show them before it loads anything itself.
                    case "Blog":
                        BlogModel blogModel = new BlogModel();
                        // Id.Value throws when Id is null, so every result that can be opened
                        // needs an Id.
                        blogModel.BlogId = model.Id.Value;
                        // The search result has no user id of its own, so it is parsed from the
                        // result's URI.
                        blogModel.UserId = UrlParseUtil.GetUserIdByUrl(model.Uri);
                        // Description gets Content as it is. Convert renders that same field as
                        // HTML, and no conversion is done here.
                        blogModel.Title = model.Title;
                        blogModel.Description = model.Content;
                        blogModel.PostDate = model.PublishTime;
                        blogModel.AgreeCount = model.VoteTimes;
                        blogModel.CommentCount = model.CommentTimes;
                        blogModel.ReadCount = model.ViewTimes;

                        ActivityRoute.GotoBlogDetailActivity(context, blogModel);
                        break;
                    // Unlike the blog case, no user id is set. Only the id, title, date and counts
                    // are carried over.
                    case "News":
                        NewsModel newsModel = new NewsModel();
                        newsModel.NewsId = model.Id.Value;
                        newsModel.Title = model.Title;
                        newsModel.DateAdded = model.PublishTime;
                        newsModel.AgreeCount = model.VoteTimes;
                        newsModel.CommentCount = model.CommentTimes;
                        newsModel.ViewCount = model.ViewTimes;


                        ActivityRoute.GotoNewsContentActivity(context, newsModel);
                        break;

                    // The question's UserId is taken from UserAlias, not parsed from the URI, and
                    // no comment count is copied.
                    case "Question":
                        QuestionModel questionModel = new QuestionModel();
                        questionModel.QuestionId = model.Id.Value;
                        questionModel.UserId = model.UserAlias;
                        questionModel.Title = model.Title;
                        questionModel.DateAdded = model.PublishTime;
                        questionModel.DiggCount = model.VoteTimes;
                        questionModel.ViewCount = model.ViewTimes;

                        ActivityRoute.GotoQuestionDetailActivity(context, questionModel);
                        break;
                    // The knowledge model gets no comment count, which matches Convert hiding that
                    // count for "Kb" results.
                    case "Kb":
                        KnowledgeModel kbModel = new KnowledgeModel();
                        kbModel.Id = model.Id.Value;
                        kbModel.Title = model.Title;
                        kbModel.DateAdded = model.PublishTime;
                        kbModel.ViewCount = model.ViewTimes;
                        kbModel.Diggcount = model.VoteTimes;

                        ActivityRoute.GotoKnowledgeDetailActivity(context, kbModel);
                        break;
                }

            }
            
        }

        /// <summary>
        /// Every row inflates the same search content layout, whatever its category.
        /// </summary>
        public SearchContentAdapter(Context context) : base(Resource.Layout.Recycler_View_SearchContent_Item)
        {
            this.context = context;
        }
        protected override void Convert(RecyclerView.ViewHolder helper, SearchContentModel item)
        {
            BaseViewHolder viewHolder = helper as BaseViewHolder;
            (viewHolder.GetView(Resource.Id.textViewBlogPostTime) as TextView).Text = item.PublishTime.ToCommonString();

            // Both views are made visible again first, because a recycled card may still be hidden
            // from an earlier "News" or "Kb" row. For example, a "Blog" row bound after a "Kb" row
            // shows its author and comment count again.
            viewHolder.GetView(Resource.Id.textViewBlogAuthor).Visibility = ViewStates.Visible;
            viewHolder.GetView(Resource.Id.textViewCommentCount).Visibility = ViewStates.Visible;
            // News and knowledge-base results hide the author. Knowledge-base results also hide
            // the comment count.
            if (item.SearchCategory == "News" || item.SearchCategory=="Kb")
            {
                viewHolder.GetView(Resource.Id.textViewBlogAuthor).Visibility = ViewStates.Gone;
                if (item.SearchCategory == "Kb")
                {
                    viewHolder.GetView(Resource.Id.textViewCommentCount).Visibility = ViewStates.Gone;
                }
            }
            else
            {
                (viewHolder.GetView(Resource.Id.textViewBlogAuthor) as TextView).Text = item.UserName;
            }
           
            (viewHolder.GetView(Resource.Id.textViewBlogViewCount) as TextView).Text = item.ViewTimes.ToString();
            (viewHolder.GetView(Resource.Id.textViewBlogAgreeCount) as TextView).Text = item.VoteTimes.ToString();
            (viewHolder.GetView(Resource.Id.textViewCommentCount) as TextView).Text = item.CommentTimes.ToString();
            (viewHolder.GetView(Resource.Id.textViewItemBlogTitle) as TextView).SetText(HtmlUtil.GetHtml(item.Title,FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);
            (viewHolder.GetView(Resource.Id.textViewItemBlogDescription) as TextView).SetText(HtmlUtil.GetHtml(item.Content,FromHtmlOptions.ModeLegacy), TextView.BufferType.Spannable);

            // The card is the only view given this listener, and its tag is replaced on every
            // bind, so OnClick always sees the current item.
            View cardViewItemRecyclerViewSearchContentParent = viewHolder.GetView(Resource.Id.cardViewItemRecyclerViewSearchContentParent);
            cardViewItemRecyclerViewSearchContentParent.Tag = item.CastToJavaObject();
            cardViewItemRecyclerViewSearchContentParent.SetOnClickListener(this);

        }
    }
}
