/*
 * Reads and changes question-and-answer data on the site. Reads fetch a page with RequestGet and
 * hand the text to HtmlParseUtil or XmlParseUtil, while writes post URL-encoded form bodies with
 * RequestPost and judge success from the response text. Each method keeps one local result that
 * the success or error callback assigns before the method returns it. All methods except
 * GetNewsContentAsync send the shared cookie list from RequestClient. The add, modify and delete
 * calls differ only in endpoint, body fields and success test, so a change to the server's reply
 * format must be matched in each callback.
 */
using pelvodex.spiders.ClientRequest;
using pelvodex.spiders.Model;
using pelvodex.spiders.Utils;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace pelvodex.spiders.HttpData
{
    /// <summary>
    /// 问题
    /// </summary>
    public class QuestionData
    {
        /// <summary>
        /// 获得问题列表
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static async Task<ApiResult<List<QuestionModel>>> GetQuestionListAsync(string url)
        {
            // Set by one of the callbacks, which the request helper runs before it returns, so
            // callers get OK or Fail, never null.
            ApiResult<List<QuestionModel>> result = null;

            // The URL is used as given. A null list from the parser becomes Fail with a fixed
            // message, while an empty list is still OK.
            await RequestGet.GetContentStringAsync(url,
                (content) =>
                {
                    var questionList = HtmlParseUtil.QuestionList(content);
                    if (questionList == null)
                    {
                        result = ApiResult<List<QuestionModel>>.Fail("解析错误");
                    }
                    else
                    {
                        result = ApiResult<List<QuestionModel>>.OK(questionList);
                    }
                },
                (error) =>
                {
                    result = ApiResult<List<QuestionModel>>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获得问题Detail
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<QuestionModel>> GetQuestionDetailAsync(int questionId)
        {
            ApiResult<QuestionModel> result = null;

            // The question id is the only variable part of the path; for example, id 42 gives
            // .../q/42/.
            await RequestGet.GetContentStringAsync($"https://q.pelvodex.com/q/{ questionId }/",
                (content) =>
                {
                    var model = HtmlParseUtil.QuestionDetailParse(content);
                    if (model == null)
                    {
                        result = ApiResult<QuestionModel>.Fail("解析错误");
                    }
                    else
                    {
                        result = ApiResult<QuestionModel>.OK(model);
                    }
                },
                (error) =>
                {
                    result = ApiResult<QuestionModel>.Fail(error);
                },
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 添加回答
        /// </summary>
        /// <param name="answerContent"></param>
        /// <param name="questionId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> AddAnswerAsync(string answerContent, int questionId)
        {
            ApiResult<bool> result = null;
            // The answer text is URL-encoded into a form body. The fixed fields
            // (FormatType=2, UserID=0, IsBest=false and so on) are sent on every call.
            var requestContent = $"Answer={System.Net.WebUtility.UrlEncode(answerContent)}&FormatType=2&QID={questionId}&Comment=&UserID=0&UserName=&IsBest=false&IsActive=true&Score=0&DiggCount=0&BuryCount=0";
            await RequestPost.PostAsync($"https://q.pelvodex.com/q/AddAnswer/",
                requestContent,
                (content) =>
                {
                    // The number parsed from the response is discarded, so success only means
                    // GetNumberByString did not throw. Any exception it throws becomes Fail with a
                    // fixed message rather than the server text.
                    try
                    {
                        UrlParseUtil.GetNumberByString(content);
                        result = ApiResult<bool>.OK(true);
                    }
                    catch (Exception)
                    {
                        result = ApiResult<bool>.Fail($"解析错误");
                    }
                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 修改回答
        /// </summary>
        /// <param name="answerContent"></param>
        /// <param name="answerId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> ModifyAnswerAsync(string answerContent, int answerId)
        {
            ApiResult<bool> result = null;
            // The answer text is URL-encoded.
            var requestContent = $"aid={answerId}&answer={System.Net.WebUtility.UrlEncode(answerContent)}&formatType=2";
            // formatType=2 matches the FormatType sent by AddAnswerAsync. Any response containing
            // "success" counts as modified; otherwise the full response text is the Fail message.
            await RequestPost.PostAsync($"https://q.pelvodex.com/q/ModifyAnswer/",
                requestContent,
                (content) =>
                {
                    if (content.Contains("success"))
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail(content);
                    }

                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);
            return result;
        }


        /// <summary>
        /// 删除回答
        /// </summary>
        /// <param name="answerId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> DeleteAnswerAsync(int answerId)
        {
            ApiResult<bool> result = null;
            var requestContent = $"aid={answerId}";
            // The body names the answer only by its id. Success uses the same "success" substring
            // test as ModifyAnswerAsync and DeleteQuestionAsync.
            await RequestPost.PostAsync($"https://q.pelvodex.com/q/DelAnswer/",
                requestContent,
                (content) =>
                {
                    if (content.Contains("success"))
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail(content);
                    }
                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 删除问题
        /// </summary>
        /// <param name="questionId"></param>
        /// <returns></returns>
        public static async Task<ApiResult<bool>> DeleteQuestionAsync(int questionId)
        {
            ApiResult<bool> result = null;
            var requestContent = $"qid={questionId}";
            // Uses the same success test as the answer calls: any response containing "success" is
            // OK, and any other response is returned raw as the error.
            await RequestPost.PostAsync($"https://q.pelvodex.com/q/DelQuestion/",
                requestContent,
                (content) =>
                {
                    if (content.Contains("success"))
                    {
                        result = ApiResult<bool>.OK(true);
                    }
                    else
                    {
                        result = ApiResult<bool>.Fail(content);
                    }
                },
                (error) =>
                {
                    result = ApiResult<bool>.Fail(error);
                },
                null,
                RequestClient.CnblogCookies);
            return result;
        }

        /// <summary>
        /// 获得新闻内容
        /// </summary>
        /// <param name="newsId">新闻Id</param>
        /// <returns></returns>
        public static async Task<ApiResult<string>> GetNewsContentAsync(int newsId)
        {
            // Unlike the other reads in this class, this request passes no cookie list.
            ApiResult<string> result = null;

            await RequestGet.GetContentStringAsync(string.Format("https://www.pelvodex.com/{0}/p/{1}.html", newsId),
                (content) =>
                {
                    // The page text is replaced by what XmlParseUtil.BlogContentParse extracts,
                    // and that value is returned as OK with no null test, unlike the parsers used
                    // by the other readers here.
                    content = XmlParseUtil.BlogContentParse(content);
                    result = ApiResult<string>.OK(content);
                },
                (error) =>
                {
                    result = ApiResult<string>.Fail(error);
                });

            return result;
        }
    }
}
