/*
 * Builds URLs for blog listing pages, post pages and their ajax endpoints, and sends them through
 * RequestPost or RequestGet. Each response body is converted with HtmlParseUtil, int.TryParse or
 * JSON deserialization. Each method keeps a local result that the callbacks assign while the
 * awaited request runs, then returns it, so the value reflects whichever callback ran last; if
 * none ran, null is returned. Some calls attach the shared RequestClient.CnblogCookies and others
 * send none.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Model.Request;
using pelvodex.spiders.Model.Response;
using pelvodex.spiders.Utils;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace pelvodex.spiders.Data
{
    /// <summary>
    /// Each method here turns the request helpers' callbacks into one ApiResult. The helpers report
    /// an exception through the error callback, so it becomes Fail.
    /// </summary>
    public class BlogData
    {
        /// <summary>
        /// 获取分类下文章 （推荐）
        /// </summary>
        /// <param name="model">分类及分页参数</param>
        public static async Task<ApiResult<List<BlogModel>>> GetBlogModelListAsync(BlogCategoryModel model)
        {
            ApiResult<List<BlogModel>> result = null;
            // The category and paging model is posted as JSON with no headers and no cookies.
            await RequestPost.PostAsync("https://www.pelvodex.com/legacy/AggSite/AggSitePostList", model,
                content =>
                {
                    var blogModelList = HtmlParseUtil.ListBlog(content);
                    // A null list from the parser becomes Fail with a generic message, while an
                    // empty list is still OK.
                    result = blogModelList != null ? ApiResult<List<BlogModel>>.OK(blogModelList) : ApiResult<List<BlogModel>>.Fail("请求出错了");
                },
                error => { result = ApiResult<List<BlogModel>>.Fail(error); });
            return result;
        }

        /// <summary>
        /// 获取分类下文章 (48小时排行)
        /// </summary>
        /// <param name="model">分类及分页参数</param>
        public static async Task<ApiResult<List<BlogModel>>> GetBlogModelListTop48ViewAsync(BlogCategoryModel model)
        {
            ApiResult<List<BlogModel>> result = null;
            // Same endpoint, body and parsing as GetBlogModelListAsync; any difference in what
            // comes back depends only on the model the caller passes.
            await RequestPost.PostAsync("https://www.pelvodex.com/legacy/AggSite/AggSitePostList", model,
                content =>
                {
                    var blogModelList = HtmlParseUtil.ListBlog(content);
                    result = blogModelList != null ? ApiResult<List<BlogModel>>.OK(blogModelList) : ApiResult<List<BlogModel>>.Fail("请求出错了");
                },
                error => { result = ApiResult<List<BlogModel>>.Fail(error); });
            return result;
        }

        /// <summary>
        /// 获取分类下文章 （十日热门）
        /// </summary>
        /// <param name="model">分类及分页参数</param>
        public static async Task<ApiResult<List<BlogModel>>> GetBlogModelListTop10DiggAsync(BlogCategoryModel model)
        {
            ApiResult<List<BlogModel>> result = null;
            // Again identical to GetBlogModelListAsync apart from the method name.
            await RequestPost.PostAsync("https://www.pelvodex.com/legacy/AggSite/AggSitePostList", model,
                content =>
                {
                    var blogModelList = HtmlParseUtil.ListBlog(content);
                    result = blogModelList != null ? ApiResult<List<BlogModel>>.OK(blogModelList) : ApiResult<List<BlogModel>>.Fail("请求出错了");
                },
                error => { result = ApiResult<List<BlogModel>>.Fail(error); });
            return result;
        }

        /// <summary>
        /// 查看文章详情
        /// </summary>
        public static async Task<ApiResult<BlogModel>> GetBlogContentAsync(string userId, int blogId)
        {
            ApiResult<BlogModel> result = null;
            // The page path is built from the user segment and numeric post id, so user "abc" and
            // 12 give /abc/p/12.html, fetched with the shared cookies.
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/p/{blogId}.html", content =>
                    {
                        var blogModel = HtmlParseUtil.BlogContentParse(content);
                        // Unlike the listing methods, whatever BlogContentParse returns, null
                        // included, is wrapped as OK.
                        result = ApiResult<BlogModel>.OK(blogModel);
                    }, error =>
                    {
                        result = ApiResult<BlogModel>.Fail(error);
                    }, RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        ///  获取文章的推荐数量和作者头像url
        /// </summary>
        public static async Task<ApiResult<BlogModel>> GetBlogDiggCountAndUserAvatarUrlAsync(string userId, int userIdInt, int blogId, string userGuid)
        {
            ApiResult<BlogModel> result = null;
            // userIdInt fills the blogId query field, blogId fills postId, and userGuid goes in as
            // blogUserGuid.
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/ajax/BlogPostInfo.aspx?blogId={userIdInt}&postId={blogId}&blogUserGuid={userGuid}",
                content =>
                {
                    var blogModel = HtmlParseUtil.BlogDiggCountParse(content);
                    result = ApiResult<BlogModel>.OK(blogModel);
                },
                error => { result = ApiResult<BlogModel>.Fail(error); },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取文章阅读量
        /// </summary>
        public static async Task<ApiResult<int>> GetBlogViewCountAsync(string userId, int blogId)
        {
            ApiResult<int> result = null;
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/ajax/GetViewCount.aspx?postId={blogId}",
                content =>
                {
                    // The body must be a bare integer. int.TryParse allows surrounding whitespace,
                    // so "42\n" gives OK(42), while any other text, empty included, becomes Fail
                    // carrying the raw body as its message.
                    if (int.TryParse(content, out int viewCount))
                    {
                        result = ApiResult<int>.OK(viewCount);
                    }
                    else
                    {
                        result = ApiResult<int>.Fail(content);
                    }
                },
                error => { result = ApiResult<int>.Fail(error); },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取文章的评论数量
        /// </summary>
        public static async Task<ApiResult<int>> GetBlogCommentCountAsync(string userId, int blogId)
        {
            ApiResult<int> result = null;
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/ajax/GetCommentCount.aspx?postId={blogId}",
                content =>
                {
                    // Same parsing rule as the view count: integer text is OK, and anything else
                    // returns the body as the failure message.
                    if (int.TryParse(content, out int commentCount))
                    {
                        result = ApiResult<int>.OK(commentCount);
                    }
                    else
                    {
                        result = ApiResult<int>.Fail(content);
                    }
                },
                error => { result = ApiResult<int>.Fail(error); },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 推荐文章（可取消）
        /// </summary>
        public static async Task<ApiResult<ResponseJsonModel>> DiggBlogAsync(string userId, int blogId, string antiforgeryToken)
        {
            ApiResult<ResponseJsonModel> result = null;
            // The JSON body is a DiggBlogModel built from the post id alone.
            var model = new DiggBlogModel(blogId);
            await RequestPost.PostAsync($"https://www.pelvodex.com/{userId}/ajax/vote/blogpost", model,
                content =>
                {
                    // If the body is not valid JSON or deserializes to null, the exception is
                    // caught by PostAsync and passed to error, so result becomes Fail with the
                    // exception message.
                    var obj = JsonConvert.DeserializeObject<ResponseJsonModel>(content);
                    if (obj.IsSuccess)
                    {
                        result = ApiResult<ResponseJsonModel>.OK(obj);
                    }
                    else
                    {
                        // A well-formed reply with IsSuccess false becomes Fail carrying the
                        // server's Message.
                        result = ApiResult<ResponseJsonModel>.Fail(obj.Message);
                    }
                },
                error =>
                {
                    result = ApiResult<ResponseJsonModel>.Fail(error);
                },
                new List<HttpHeader>() { new HttpHeader() { Name = "RequestVerificationToken", Value = antiforgeryToken } }, RequestClient.CnblogCookies);
            return result;
        }

        #region 获取用户的文章
        /// <summary>
        /// 获取用户所有文章分类
        /// </summary>
        public static async Task<ApiResult<List<UserBlogCategoryModel>>> GetUserBlogCategoryAsync(string userId)
        {
            ApiResult<List<UserBlogCategoryModel>> result = null;
            // This one uses the ajax variant of the GET helper, with the shared cookies.
            await RequestGet.GetContentStringAjaxAsync($"https://www.pelvodex.com/{userId}/ajax/sidecolumn.aspx",
                content =>
                {
                    var userBlogCategoryList = HtmlParseUtil.UserBlogCategoryListParse(content);
                    result = ApiResult<List<UserBlogCategoryModel>>.OK(userBlogCategoryList);
                },
                error => { result = ApiResult<List<UserBlogCategoryModel>>.Fail(error); },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取用户所有文章
        /// </summary>
        public static async Task<ApiResult<List<BlogModel>>> GetUserAllBlogAsync(string userId, int pageIndex)
        {
            ApiResult<List<BlogModel>> result = null;
            // pageIndex goes straight into the page query value, and no cookies are passed, unlike
            // the category listing below.
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/default.html?page={pageIndex}",
                content =>
                {
                    var userBlogList = HtmlParseUtil.ListUserAllBlogParse(content);
                    result = ApiResult<List<BlogModel>>.OK(userBlogList);
                },
                error => { result = ApiResult<List<BlogModel>>.Fail(error); });
            return result;
        }

        /// <summary>
        /// 获取用户分类里的文章
        /// </summary>
        public static async Task<ApiResult<List<BlogModel>>> GetUserBlogByCategoryAsync(string userId, int categoryId)
        {
            ApiResult<List<BlogModel>> result = null;
            // Category listings are fetched with the shared cookies and parsed by a separate
            // routine from the full listing.
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}/category/{categoryId}.html",
                content =>
                {
                    var userBlogList = HtmlParseUtil.ListUserBlogByCategoryParse(content);
                    result = ApiResult<List<BlogModel>>.OK(userBlogList);
                },
                error => { result = ApiResult<List<BlogModel>>.Fail(error); },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获取用户所有文章数量
        /// </summary>
        public static async Task<ApiResult<int>> GetUserBlogCountAsync(string userId)
        {
            ApiResult<int> result = null;
            await RequestGet.GetContentStringAsync($"https://www.pelvodex.com/{userId}",
                content =>
                {
                    // The post count is read from the user's home page HTML and wrapped as OK
                    // whatever value the parser returns.
                    int userBlogCount = HtmlParseUtil.BlogCountParse(content);
                    result = ApiResult<int>.OK(userBlogCount);
                },
                error => { result = ApiResult<int>.Fail(error); });
            return result;
        }
        #endregion
    }
}
