/*
 * Static async wrappers around the comment endpoints for blog posts, news, short posts and
 * question answers. Each method builds a URL and, for writes, a model or hand-built form string,
 * then awaits RequestGet, RequestPost or RequestDelete with a success callback and an error
 * callback. Both callbacks assign a local ApiResult, which is returned once the await finishes.
 * Success is decided per endpoint: some calls read a JSON flag (IsSuccess or IsSucceed), and
 * others test the raw body for a substring. Blog writes that take antiforgeryToken send it as a
 * RequestVerificationToken header. Every call except the news delete passes the shared
 * RequestClient.CnblogCookies, and those cookies are the only state the calls share.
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
using System.Linq;
using System.Threading.Tasks;

namespace pelvodex.spiders.HttpData
{
    /// <summary>
    /// 评论的api
    /// </summary>
    public class CommentData
    {
        /// <summary>
        /// 异步获取指定博客的评论信息
        /// </summary>
        /// <param name="userId">用户的唯一地址</param>
        /// <param name="blogId">博客的唯一Id</param>
        /// <param name="pageIndex">评论的分页</param>
        /// <returns></returns>
        public async static Task<ApiResult<string>> GetCommentBlogAsync(string userId, int blogId, int pageIndex)
        {
            // apiResult starts null and is set only inside the callbacks below, so the value
            // returned after the await depends on one of them having run by then.
            ApiResult<string> apiResult = null;
            // The anchor comment id is fixed at 0, postId takes blogId, and pageIndex selects the
            // page. For example, userId "abc", blogId 10 and pageIndex 2 put "abc" in the path and
            // end the query with postId=10&pageIndex=2&anchorCommentId=0.
            var url = string.Format("https://www.pelvodex.com/{0}/ajax/GetComments.aspx?postId={1}&pageIndex={2}&anchorCommentId=0",userId, blogId, pageIndex);
            await RequestGet.GetContentStringAjaxAsync(url, (content) =>
             {
                 // The response text is returned unparsed, so callers receive the raw body.
                 apiResult = ApiResult<string>.OK(content);
             }, (error) =>
             {
                 apiResult = ApiResult<string>.Fail(error);
             }, RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 顶或者反对博客的评论
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="antiforgeryToken"></param>
        /// <param name="commentId"></param>
        /// <param name="blogId"></param>
        /// <param name="voteType"></param>
        /// <returns></returns>
        public async static Task<ApiResult<ResponseJsonModel>> DiggOrBuryBlogCommentAsync(string userId,string antiforgeryToken, int commentId, int blogId, string voteType)
        {
            ApiResult<ResponseJsonModel> apiResult = null;
            var url = string.Format("https://www.pelvodex.com/{0}/ajax/vote/comment", userId);
            // blogId becomes the model's PostId, and IsAbandoned keeps its default of false.
            var model = new DiggOrBuryCommentModel(commentId, blogId, voteType);
            List<HttpHeader> headers = new List<HttpHeader>
            {
                new HttpHeader()
                {
                    // The antiforgery token travels as a RequestVerificationToken header. The add
                    // and delete calls for blog comments build the same one-header list.
                    Name="RequestVerificationToken",
                    Value=antiforgeryToken
                }
            };
            await RequestPost.PostAsync<DiggOrBuryCommentModel>(url,model, (content) =>
              {
                  // The body is read as JSON. Its IsSuccess flag, not the transport outcome,
                  // chooses between OK with the whole model and a failure carrying the server's
                  // Message.
                  ResponseJsonModel responseJsonModel = JsonConvert.DeserializeObject<ResponseJsonModel>(content);
                  if (responseJsonModel.IsSuccess)
                  {
                      apiResult = ApiResult<ResponseJsonModel>.OK(responseJsonModel);
                  }
                  else
                  {
                      apiResult = ApiResult<ResponseJsonModel>.Fail(responseJsonModel.Message);
                  }
              }, (error) =>
              {
                  // Errors reported by RequestPost itself become a failure with that error text.
                  // Every method here handles its error callback the same way.
                  apiResult = ApiResult<ResponseJsonModel>.Fail(error);
              }, headers,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 删除指定评论的博客
        /// </summary>
        /// <param name="userId">用户唯一标识</param>
        /// <param name="antiforgeryToken">token的验证</param>
        /// <param name="model">删除评论的实体</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> DeleteCommentBlogAsync(string userId,string antiforgeryToken,DeleteCommentBlogModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = string.Format("https://www.pelvodex.com/{0}/ajax/comment/DeleteComment.aspx", userId);
            List<HttpHeader> headers = new List<HttpHeader>
            {
                new HttpHeader()
                {
                    Name="RequestVerificationToken",
                    Value=antiforgeryToken
                }
            };
            await RequestPost.PostAsync<DeleteCommentBlogModel>(url, model, (content) =>
           {
               // Success is a substring test: any body containing "true" counts. Any other body is
               // passed back whole as the failure message.
               if (content.Contains("true"))
               {
                   apiResult = ApiResult<bool>.OK(true);
               }
               else
               {
                   apiResult = ApiResult<bool>.Fail(content);
               }

           }, (error) =>
            {
                apiResult = ApiResult<bool>.Fail(error);
            }, headers, RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 修改博客的评论
        /// </summary>
        /// <param name="model">修改博客评论的实体</param>
        /// <returns></returns>
        public async static Task<ApiResult<ResponseJsonModel>> UpdateCommentBlogAsync(string userId, UpdateCommentBlogModel model)
        {
            ApiResult<ResponseJsonModel> apiResult = null;
            var url = string.Format("https://www.pelvodex.com/{0}/ajax/PostComment/Update.aspx", userId);
            // Unlike the add, delete and vote calls for blog comments, this call passes null for
            // the header list, so no RequestVerificationToken is sent.
            await RequestPost.PostAsync<UpdateCommentBlogModel>(url,model, (content) =>
             {
                 // This uses the same JSON handling as the vote call: IsSuccess picks OK or a
                 // failure carrying Message.
                 ResponseJsonModel responseJsonModel = JsonConvert.DeserializeObject<ResponseJsonModel>(content);
                 if (responseJsonModel.IsSuccess)
                 {
                     apiResult = ApiResult<ResponseJsonModel>.OK(responseJsonModel);
                 }
                 else
                 {
                     apiResult = ApiResult<ResponseJsonModel>.Fail(responseJsonModel.Message);
                 }
             }, (error) =>
             {
                 apiResult = ApiResult<ResponseJsonModel>.Fail(error);
             },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 添加评论博客的评论
        /// </summary>
        /// <param name="userId">用户的个性化地址</param>
        /// <param name="antiforgeryToken">token验证</param>
        /// <param name="model">添加博客评论的实体</param>
        /// <returns></returns>
        public async static Task<ApiResult<ResponseAddCommentBlogModel>> AddCommentBlogAsync(string userId,string antiforgeryToken,AddCommentBlogModel model)
        {
            ApiResult<ResponseAddCommentBlogModel> apiResult = null;
            var url = string.Format("https://www.pelvodex.com/{0}/ajax/PostComment/Add.aspx", userId);
            List<HttpHeader> headers = new List<HttpHeader>
            {
                new HttpHeader()
                {
                      Name="RequestVerificationToken",
                      Value=antiforgeryToken
                }
            };
            await RequestPost.PostAsync<AddCommentBlogModel>(url, model, (content) =>
               {
                   // The add call deserializes into its own model, ResponseAddCommentBlogModel, so
                   // callers get its fields on success. Its Message is used on failure.
                   ResponseAddCommentBlogModel responseModel=JsonConvert.DeserializeObject<ResponseAddCommentBlogModel>(content);
                   if (responseModel.IsSuccess)
                   {
                       apiResult = ApiResult<ResponseAddCommentBlogModel>.OK(responseModel);
                   }
                   else
                   {
                       apiResult = ApiResult<ResponseAddCommentBlogModel>.Fail(responseModel.Message);
                   }

               }, (error) =>
               {
                   apiResult = ApiResult<ResponseAddCommentBlogModel>.Fail(error);
               }, headers,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 异步获取指定新闻的评论
        /// </summary>
        /// <param name="newsId">新闻的唯一Id</param>
        /// <returns></returns>
        public async static Task<ApiResult<string>> GetCommentNewsAsync(int newsId)
        {
            ApiResult<string> apiResult = null;
            // News comments are keyed only by the news id, which goes in the contentId query
            // parameter. The response text is returned unparsed.
            var url = string.Format("https://news.pelvodex.com/CommentAjax/GetComments?contentId={0}", newsId);
            await RequestGet.GetContentStringAjaxAsync(url, (content) =>
             {
                 apiResult = ApiResult<string>.OK(content);
             }, (error) =>
             {
                 apiResult = ApiResult<string>.Fail(error);
             },RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 修改指定的新闻评论
        /// </summary>
        /// <param name="model">封装的请求Model</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> UpdateCommentNewsAsync(UpdateNewsCommentModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://news.pelvodex.com/Comment/UpdateComment";
            await RequestPost.PostAsync<UpdateNewsCommentModel>(url,model, (content) =>
             {
                 // The reply is checked as text: the fixed phrase "修改成功" marks success. Any other
                 // reply yields the fixed message "修改失败" rather than the body.
                 if (content.Contains("修改成功"))
                 {
                     apiResult = ApiResult<bool>.OK(true);
                 }
                 else
                 {
                     apiResult = ApiResult<bool>.Fail("修改失败");
                 }

             }, (error) =>
             {
                 apiResult = ApiResult<bool>.Fail(error);
             },null,RequestClient.CnblogCookies);
            return apiResult;

        }
        /// <summary>
        /// 顶或者反对新闻的评论
        /// </summary>
        /// <param name="model">封装的请求Model</param>
        /// <returns></returns>
        public async static Task<ApiResult<ResponseDiggOrBuryNewsCommentModel>> DiggOrBuryNewsCommentAsync(DiggOrBuryNewsCommentModel model)
        {
            ApiResult<ResponseDiggOrBuryNewsCommentModel> apiResult = null;
            var url = "https://news.pelvodex.com/Comment/VoteNewsComment";
            await RequestPost.PostAsync<DiggOrBuryNewsCommentModel>(url,model, (content) =>
               {
                   ResponseDiggOrBuryNewsCommentModel responseModel = JsonConvert.DeserializeObject<ResponseDiggOrBuryNewsCommentModel>(content);
                   // This response model reports success through IsSucceed rather than IsSuccess.
                   if (responseModel.IsSucceed)
                   {
                       apiResult = ApiResult<ResponseDiggOrBuryNewsCommentModel>.OK(responseModel);
                   }
                   else
                   {
                       apiResult = ApiResult<ResponseDiggOrBuryNewsCommentModel>.Fail(responseModel.Message);
                   }

               }, (error) =>
               {
                   apiResult = ApiResult<ResponseDiggOrBuryNewsCommentModel>.Fail(error);
               },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 删除新闻的评论
        /// </summary>
        /// <param name="model">新闻删除评论的实体</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> DeleteNewsCommentAsync(DeleteNewsCommentModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://news.pelvodex.com/Comment/DelComment";
            // This is the only call that goes through RequestDelete. It passes just the URL, the
            // model and the two callbacks, with no header list or cookie argument.
            await RequestDelete.DeleteAsync<DeleteNewsCommentModel>(url,model, (content) =>
             {
                 // Success means the body mentions the comment id as text. For example, commentId
                 // 123 succeeds on any body containing "123".
                 if (content.Contains(model.commentId.ToString()))
                 {
                     apiResult = ApiResult<bool>.OK(true);
                 }
                 else
                 {
                     apiResult = ApiResult<bool>.Fail("删除新闻评论失败");
                 }

             }, (error) =>
             {
                 apiResult = ApiResult<bool>.Fail(error);
             });
            return apiResult;
        }
        /// <summary>
        /// 添加新闻的评论
        /// </summary>
        /// <param name="model">请求的实体</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> AddCommentNewsAsync(NewsAddCommentModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://news.pelvodex.com/Comment/InsertComment";
            await RequestPost.PostAsync<NewsAddCommentModel>(url, model, (content) =>
              {
                  // Success is recognised by the phrase "刚刚发表了评论" appearing in the returned text.
                  // Otherwise the body itself becomes the failure message.
                  if (content.Contains("刚刚发表了评论"))
                  {
                      apiResult = ApiResult<bool>.OK(true);
                  }
                  else
                  {
                      apiResult = ApiResult<bool>.Fail(content);
                  }
              }, (error) =>
              {
                  apiResult = ApiResult<bool>.Fail(error);
              },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 添加闪存的评论
        /// </summary>
        /// <param name="model">Model</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> AddCommentMonmentAsync(MonmentAddCommentModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://ing.pelvodex.com/ajax/ing/PostComment";
            await RequestPost.PostAsync<MonmentAddCommentModel>(url, model, (content) =>
              {
                  // The short-post comment counts as added when the body contains "true".
                  // Otherwise the body is returned as the failure message.
                  if (content.Contains("true"))
                  {
                      apiResult = ApiResult<bool>.OK(true);
                  }
                  else
                  {
                      apiResult = ApiResult<bool>.Fail(content);
                  }
              }, (error) =>
              {
                  apiResult = ApiResult<bool>.Fail(error);
              },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 删除闪存指定的评论
        /// </summary>
        /// <param name="commentId">删除评论的Id</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> DeleteMonmentCommentAsync(int commentId)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://ing.pelvodex.com/ajax/ing/DeleteComment";
            // The body is a hand-built form string, so the form-urlencoded Content-Type is set
            // explicitly here.
            List<HttpHeader> httpHeaders = new List<HttpHeader>();
            httpHeaders.Add(new HttpHeader()
            {
                Name = "Content-Type",
                Value = "application/x-www-form-urlencoded;charset=UTF-8"
            });
            // For example, commentId 42 sends commentId=42.
            string postData = "commentId=" + commentId;
            await RequestPost.PostAsync(url, postData, (content) =>
              {
                  if (content.Contains("true"))
                  {
                      apiResult = ApiResult<bool>.OK(true);
                  }
                  else
                  {
                      apiResult = ApiResult<bool>.Fail("删除评论失败");
                  }
              }, (error) =>
              {
                  apiResult = ApiResult<bool>.Fail(error);
              },httpHeaders,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 顶或者反对回答评论
        /// </summary>
        /// <param name="commentId">评论的Id</param>
        /// <param name="actionType">操作的ActionType digg或者bury</param>
        /// <returns></returns>
        public async static Task<ApiResult<ResponseJsonModel>> DiggOrBuryAnswerCommentAsync(int commentId, string actionType)
        {
            ApiResult<ResponseJsonModel> apiResult = null;
            var url = "https://q.pelvodex.com/q/DiggComment/";
            // The form string carries cid and actionType; for example, commentId 7 with "digg"
            // gives cid=7&actionType=digg. No Content-Type header is added, so the list argument
            // is null.
            string postData = "cid=" + commentId + "&actionType=" + actionType;
            await RequestPost.PostAsync(url, postData, (content) =>
              {
                  // The JSON IsSuccess flag decides the outcome, and Message is reported on
                  // failure.
                  ResponseJsonModel responseModel = JsonConvert.DeserializeObject<ResponseJsonModel>(content);
                  if (responseModel.IsSuccess)
                  {
                      apiResult = ApiResult<ResponseJsonModel>.OK(responseModel);
                  }
                  else
                  {
                      apiResult = ApiResult<ResponseJsonModel>.Fail(responseModel.Message);
                  }

              }, (error) =>
              {
                  apiResult = ApiResult<ResponseJsonModel>.Fail(error);
              },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 删除回答评论
        /// </summary>
        /// <param name="questionId">问题的Id</param>
        /// <param name="commentId">删除</param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> DeleteAnswerCommentAsync(int questionId, int commentId)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://q.pelvodex.com/q/DelComment/";
            // cid carries the comment and qid the question. For example, questionId 9 and
            // commentId 7 give cid=7&qid=9.
            string postData = "cid=" + commentId + "&qid=" + questionId;
            await RequestPost.PostAsync(url, postData, (content) =>
             {
                 // Any body containing "success" counts as deleted. Every other reply gets the
                 // fixed failure message.
                 if (content.Contains("success"))
                 {
                     apiResult = ApiResult<bool>.OK(true);
                 }
                 else
                 {
                     apiResult = ApiResult<bool>.Fail("删除回答评论失败");
                 }
             }, (error) =>
             {
                 apiResult = ApiResult<bool>.Fail(error);
             },null,RequestClient.CnblogCookies);
            return apiResult;
        }
        /// <summary>
        /// 添加回答评论
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async static Task<ApiResult<bool>> AddCommentAnswerAsync(QuestionAnswerAddCommentModel model)
        {
            ApiResult<bool> apiResult = null;
            var url = "https://q.pelvodex.com/q/AddComment/";
            // Only Content is URL-encoded, and qtitle is always sent empty. For example, AnswerId
            // 5, ParentCommentId 0, QuestionId 9, Content "a b" and FormatType 1 give
            // answerId=5&parentCommentId=0&qid=9&qtitle=&content=a+b&formatType=1.
            string postData = "answerId=" + model.AnswerId + "&parentCommentId=" + model.ParentCommentId + "&qid=" + model.QuestionId + "&qtitle=&content=" + System.Net.WebUtility.UrlEncode(model.Content) + "&formatType=" + model.FormatType;
            await RequestPost.PostAsync(url, postData, (content) =>
               {
                   try
                   {
                       // The parsed number is discarded. Success depends only on whether
                       // GetNumberByString throws on the body, and if it does, the body becomes
                       // the failure message.
                       UrlParseUtil.GetNumberByString(content);
                       apiResult = ApiResult<bool>.OK(true);
                   }
                   catch (Exception)
                   {
                       apiResult = ApiResult<bool>.Fail(content);
                   }
               }, (error) =>
               {
                   apiResult = ApiResult<bool>.Fail(error);
               },null,RequestClient.CnblogCookies);
            return apiResult;
        }
    }
}
