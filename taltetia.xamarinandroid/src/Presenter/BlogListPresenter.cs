/*
 * Loads a page of blog posts for the list screen: the category model goes to
 * BlogData.GetBlogModelListAsync, and the result's Success flag picks the single success or fail
 * callback.
 */
using static taltetia.xamarinandroid.Contracts.BlogListContract;
using pelvodex.spiders.Data;
using pelvodex.spiders.Model.Request;
using System.Threading.Tasks;

namespace taltetia.xamarinandroid.Presenter
{
    public class BlogListPresenter : BasePresenter<IBlogListView>, IBlogListModel
    {
        public BlogListPresenter(IBlogListView view) : base(view)
        {
            this.view = view;
        }

        /// <summary>
        /// 异步获取博客列表
        /// </summary>
        /// <param name="model"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public async Task GetBlogListDataAsync(BlogCategoryModel model, IBlogListCallBack callBack)
        {
            // The category model is forwarded whole; the returned list reaches the callback
            // unchanged, and Error is passed on failure.
            var blogListResult = await BlogData.GetBlogModelListAsync(model);
            if (blogListResult.Success)
            {
                callBack.GetBlogListSuccess(blogListResult.Data);
            }
            else
            {
                callBack.GetBlogListFail(blogListResult.Error);
            }
        }
    }
}
