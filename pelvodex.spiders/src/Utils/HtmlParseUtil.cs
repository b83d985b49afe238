/*
 * Converts raw HTML pages from the site into model objects using HtmlAgilityPack. Each public
 * static method loads one HTML string into a fresh HtmlDocument, finds nodes by XPath on fixed ids
 * and class names, and copies text, attributes and counts into BlogModel, NewsModel, QuestionModel
 * and similar types. The only state shared between calls is HtmlAgilityPack's static
 * HtmlNode.ElementsFlags table, which UserInfoParse changes. IsLoginPage and IsNeedPassword are
 * guards that throw instead of returning true, and GetGuidByStr and GetAnswerCommentList are
 * helpers for the detail parsers. Failures are handled in two ways: some methods rethrow any error
 * wrapped in a new Exception, others return null, and a page without item containers usually gives
 * an empty list.
 */
using pelvodex.spiders.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace pelvodex.spiders.Utils
{
    /// <summary>
    /// Holds only static members, so nothing needs to be created first and calls need no order.
    /// HtmlDocument instances are local to each call and are never kept.
    /// </summary>
    public class HtmlParseUtil
    {
        #region 通用内容

        /// <summary>
        /// 判断是否为登录页面
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool IsLoginPage(HtmlDocument doc)
        {
            // A page counts as the login page only when both the login title span and the
            // loginForm form are present. Either one on its own is ignored.
            var outerTitle = doc.DocumentNode.SelectSingleNode("//span[@class='login-title']");
            var outerForm = doc.DocumentNode.SelectSingleNode("//form[@id='loginForm']");
            if (outerTitle != null && outerForm != null)
            {
                // The method never returns true. A login page raises an Exception whose message
                // tells the user that only logged-in users may view the page, so callers use it as
                // a check that either passes with false or throws.
                throw new Exception("仅限登录用户查看");
            }
            return false;
        }

        /// <summary>
        /// 判断是否需要输入密码
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool IsNeedPassword(HtmlDocument doc)
        {
            // The password gate is recognised only by the title element containing the
            // password-verification phrase. A page with no title element counts as having no gate.
            var title = doc.DocumentNode.SelectSingleNode("//title");
            if (title != null && title.InnerText.Contains("博文阅读密码验证"))
            {
                // Like IsLoginPage, this throws instead of returning true. The message asks the
                // user to read the post in the web page.
                throw new Exception("该文章需要密码查看，请在网页端查看");
            }
            return false;
        }

        #endregion

        #region 博客

        /// <summary>
        /// 博客详情
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static BlogModel BlogContentParse(string htmlContent)
        {
            // A fresh model is created before any parsing, so a page that passes both guards
            // always yields a non-null model. Fields not found on the page keep their defaults.
            BlogModel blogModel = new BlogModel();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // Both guards run before any field is read. If either throws, the catch at the end
                // rewraps the error, so the caller sees an Exception whose Message is the guard's
                // text. Because IsLoginPage only returns false or throws, the password check runs
                // whenever the login check passes.
                if (!IsLoginPage(doc) && !IsNeedPassword(doc))
                {
                    // The post body div is required. If it is missing, bodyNode is null, the
                    // InnerHtml access throws, and the call fails with the wrapped Exception.
                    // Content keeps the raw markup of the body, not plain text.
                    var bodyNode = doc.DocumentNode.SelectSingleNode("//div[@id='pelvodex_post_body']");
                    blogModel.Content = bodyNode.InnerHtml;

                    // The display name is optional. With no title element, or no post-title link,
                    // UserDisplayName keeps its default and parsing goes on.
                    var titleNode = doc.DocumentNode.SelectSingleNode("//title");
                    if (titleNode != null)
                    {
                        var pageTitle = titleNode.InnerText;
                        var postTitleNode = doc.DocumentNode.SelectSingleNode("//a[@id='cb_post_title_url']");
                        if (postTitleNode != null)
                        {
                            // Newlines are removed from the link text before trimming, and this
                            // cleaned post title is the text cut out of the page title below.
                            var title = postTitleNode.InnerText.Replace("\n", "").Trim();
                            // The display name is whatever is left of the page title after
                            // removing the post title, hyphens and the site name. For example, a
                            // title of "My Post - alice - 博客园" with post title "My Post" leaves "
                            // alice " here. Surrounding spaces are trimmed, and any hyphen inside the
                            // name itself is removed as well.
                            blogModel.UserDisplayName = pageTitle.Replace(title, "").Replace("-", "").Replace("博客园", "").Trim();
                        }
                    }
                    // PostDate uses DateTime.Parse, with current-culture rules, on the post-date
                    // span. A missing span or text that cannot be parsed aborts the whole parse.
                    // ListBlog uses TryParse and does not.
                    blogModel.PostDate = DateTime.Parse(doc.DocumentNode.SelectSingleNode("//span[@id='post-date']").InnerText);

                    // Images are collected only from inside the post body, which is selected again
                    // here. When the body has no img, SelectNodes gives null and ImgUrlList is not
                    // created, so it stays at the model's default.
                    var imgNodeArray = doc.DocumentNode.SelectSingleNode("//div[@id='pelvodex_post_body']").SelectNodes(".//img");
                    var tokenNode = doc.DocumentNode.SelectSingleNode("//input[@id='antiforgery_token']");

                    // The antiforgery token is optional. If the input is missing, AntiforgeryToken
                    // is left unset. An input without a value attribute gives an empty string.
                    if (tokenNode != null)
                    {
                        blogModel.AntiforgeryToken = tokenNode.GetAttributeValue("value", "");
                    }

                    // Images whose src is missing or empty are skipped. Duplicate URLs are kept,
                    // in document order.
                    if (imgNodeArray != null)
                    {
                        blogModel.ImgUrlList = new List<string>();
                        foreach (var imgNode in imgNodeArray)
                        {
                            var imgUrl = imgNode.GetAttributeValue("src", "");
                            if (!string.IsNullOrEmpty(imgUrl))
                            {
                                blogModel.ImgUrlList.Add(imgUrl);
                            }
                        }
                    }

                    // Scans every script element in document order and stops at the first one
                    // whose text mentions cb_blogUserGuid. If no script does, UserGuid and
                    // UserIdInt keep their defaults.
                    foreach (var node in doc.DocumentNode.Descendants("script"))
                    {
                        if (node.InnerText.Contains("cb_blogUserGuid"))
                        {

                            // Spaces, equals signs and commas are removed so that the variable
                            // assignments become one unbroken run of text. Hyphens are kept, so a
                            // GUID in the script still matches the pattern in GetGuidByStr, and
                            // the same flattened text goes to UrlParseUtil.GetUserIdIntByString.
                            string scriptText = node.InnerText.Trim().Replace(" ", "").Replace("=", "").Replace(",", "");
                            blogModel.UserGuid = GetGuidByStr(scriptText);
                            blogModel.UserIdInt = UrlParseUtil.GetUserIdIntByString(scriptText);
                            break;
                        }
                    }
                }
                // A page that reaches this point always yields a model. The only way to get no
                // result is an exception.
                return blogModel;
            }
            catch (Exception ex)
            {
                // Every failure, including the two guard messages, is rethrown as a plain
                // Exception with the same Message and the original error as InnerException.
                // Callers therefore cannot catch by the original exception type.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the first substring shaped like a hyphenated GUID: 8 hex digits, three groups of
        /// 4, then 12, for 36 characters in all. It returns string.Empty when nothing matches. The
        /// pattern is not anchored, so the match can sit anywhere inside longer text, and it is
        /// returned exactly as found, without changing case.
        /// </summary>
        private static string GetGuidByStr(string str)
        {
            string userGuid = string.Empty;
            var match = Regex.Match(str, "[0-9a-fA-F]{8}(-[0-9a-fA-F]{4}){3}-[0-9a-fA-F]{12}", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                userGuid = match.Value;
            }
            return userGuid;
        }
        /// <summary>
        /// 博客点赞页面
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static BlogModel BlogDiggCountParse(string htmlContent)
        {
            // Reads only the author avatar and the agree count from the digg page. Every other
            // BlogModel field stays at its default.
            BlogModel blogModel = new BlogModel();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // The author avatar img is required: without it the null access throws and the
                // call fails with the wrapped Exception. An img with no src attribute gives an
                // empty string.
                blogModel.UserAvatarUrl = doc.DocumentNode.SelectSingleNode("//img[@class='author_avatar']").GetAttributeValue("src", "");
                int count = 0;
                // The digg count span is required, but its text is parsed with TryParse. Empty or
                // non-numeric text leaves AgreeCount at its default instead of failing.
                if (int.TryParse(doc.DocumentNode.SelectSingleNode("//span[@id='digg_count']").InnerText, out count))
                {
                    blogModel.AgreeCount = count;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return blogModel;
        }

        /// <summary>
        /// 获取博客总页数
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static int BlogCountParse(string htmlContent)
        {
            // Returns three kinds of result: the parsed post count, -1 when the statistics span is
            // absent, and 0 when the span exists but its text is not a plain integer.
            int count = 0;
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var blogCountNode = doc.DocumentNode.SelectSingleNode("//span[@id='stats_post_count']");
                // The -1 lets callers tell a page without the counter apart from a counter that
                // could not be read, which gives 0.
                if (blogCountNode == null)
                {
                    count = -1;
                    return count;
                }
                var blogCountText = blogCountNode.InnerText.Trim();
                int parsedCount;
                // The trimmed text is parsed with default integer rules. "12" gives 12, while
                // "1,234" fails because thousands separators are not accepted, and count stays 0.
                if (int.TryParse(blogCountText, out parsedCount))
                {
                    count = parsedCount;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return count;
        }
        /// <summary>
        /// 首页列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<BlogModel> ListBlog(string htmlContent)
        {
            // One BlogModel is built per post_item div, in page order. A page with none returns an
            // empty list, but any exception in the loop discards every item and returns null from
            // the catch.
            List<BlogModel> result = new List<BlogModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var blogNodes = doc.DocumentNode.SelectNodes("//div[@class='post_item']");
                if (blogNodes == null)
                {
                    return result;
                }
                foreach (var blogNode in blogNodes)
                {
                    var blogItemModel = new BlogModel();
                    var agreeCountNode = blogNode.SelectSingleNode(".//span[@class='diggnum']");
                    // The agree count uses int.Parse. A missing diggnum span or non-numeric text
                    // therefore throws, and the whole result becomes null.
                    blogItemModel.AgreeCount = int.Parse(agreeCountNode.InnerText);
                    var idString = agreeCountNode.GetAttributeValue("id", "");
                    // BlogId is the text after the last underscore in the span id. For an id
                    // digg_count_123, LastIndexOf('_') is 10, so Substring(11, 14 - 10 - 1 = 3)
                    // gives "123". With no underscore, LastIndexOf returns -1 and the whole id is
                    // parsed.
                    blogItemModel.BlogId = int.Parse(idString.Substring(idString.LastIndexOf('_') + 1, idString.Length - idString.LastIndexOf('_') - 1));
                    var commentCountNode = blogNode.SelectSingleNode(".//span[@class='article_comment']");
                    // The comment label and both parentheses are removed before int.Parse, so the
                    // label followed by "(5)" gives 5. Any other leftover text throws.
                    blogItemModel.CommentCount = int.Parse(commentCountNode.InnerText.Trim().Replace("评论", "").Replace("(", "").Replace(")", ""));
                    var viewCountNode = blogNode.SelectSingleNode(".//span[@class='article_view']");
                    // The read count follows the same pattern: the label and parentheses are
                    // removed, and the remaining digits must parse or the list becomes null.
                    blogItemModel.ReadCount = int.Parse(viewCountNode.InnerText.Trim().Replace("阅读", "").Replace("(", "").Replace(")", ""));
                    var linkNode = blogNode.SelectSingleNode(".//a[@class='lightblue']");
                    // The author link gives the display name, untrimmed, and the href that the
                    // fixed-offset cut below turns into UserId.
                    blogItemModel.UserDisplayName = linkNode.InnerText;
                    var userIdString = linkNode.GetAttributeValue("href", "");
                    // The user id is cut from a fixed position in the href. It assumes a
                    // 25-character prefix and a single trailing character. For example, an href
                    // made of 25 prefix characters plus "bob/" gives "bob". A shorter href throws.
                    blogItemModel.UserId = userIdString.Substring(25, userIdString.Length - 26);
                    // The title link and the summary paragraph are both required. The summary is
                    // trimmed; the title is taken as is.
                    blogItemModel.Title = blogNode.SelectSingleNode(".//a[@class='titlelnk']").InnerText;
                    blogItemModel.Description = blogNode.SelectSingleNode(".//p[@class='post_item_summary']").InnerText.Trim();
                    // The first img anywhere in the item is taken as the avatar. The
                    // null-conditional leaves UserAvatarUrl null when there is no image, while an
                    // img without src gives an empty string.
                    blogItemModel.UserAvatarUrl = blogNode.SelectSingleNode(".//img")?.GetAttributeValue("src", "");
                    // The footer text has CR and LF removed and is trimmed, then passed to
                    // UrlParseUtil.GetValue with the publish label and the comment label as
                    // markers. The result is kept only if DateTime.TryParse accepts it, so an
                    // unreadable date leaves PostDate at its default instead of failing the item.
                    var postString = UrlParseUtil.GetValue(blogNode.SelectSingleNode(".//div[@class='post_item_foot']").InnerText.Replace("\r", "").Replace("\n", "").Trim(), "发布于", "评论");
                    DateTime postTime;
                    if (DateTime.TryParse(postString, out postTime))
                    {
                        blogItemModel.PostDate = postTime;
                    }
                    result.Add(blogItemModel);
                }
                return result;
            }
            catch (Exception)
            {

                // Errors are swallowed here and null is returned, so callers must tell null (a
                // failed parse) apart from an empty list (a page with no items).
                return null;
            }
        }

        /// <summary>
        /// 分类目录博客数据解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<BlogModel> ListUserBlogByCategoryParse(string htmlContent)
        {
            // One BlogModel is built per entrylistItem div. If there are none, the result is an
            // empty list. A missing required node rethrows through the catch, so the caller gets
            // either every item or an exception.
            List<BlogModel> result = new List<BlogModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var blogNodes = doc.DocumentNode.SelectNodes("//div[@class='entrylistItem']");
                if (blogNodes == null)
                {
                    return result;
                }
                foreach (var blogNode in blogNodes)
                {
                    var blogItemModel = new BlogModel();
                    //标题帖子地址
                    var linkNode = blogNode.SelectSingleNode(".//a[@class='entrylistItemTitle']");
                    var linkHref = linkNode.GetAttributeValue("href", "");
                    blogItemModel.Title = linkNode.InnerText.Trim().Replace("\n", "");
                    // The read-more label can be part of the link text. It is removed after the
                    // trim, so any spaces next to it stay in the title.
                    if (blogItemModel.Title.Contains("阅读全文"))
                    {
                        blogItemModel.Title = blogItemModel.Title.Replace("阅读全文", "");
                    }
                    // The blog id and the user id both come from the same post href through
                    // UrlParseUtil, not from separate nodes.
                    blogItemModel.BlogId = UrlParseUtil.GetBlogIdByString(linkHref);
                    blogItemModel.UserId = UrlParseUtil.GetUserIdByUrl(linkHref);
                    //描述信息
                    blogItemModel.Description = blogNode.SelectSingleNode(".//div[@class='c_b_p_desc']").InnerText.Trim().Replace("\n", "").Replace("阅读全文", "");
                    //发表信息
                    var bottomDiv = blogNode.SelectSingleNode(".//div[@class='entrylistItemPostDesc']");
                    // The date is the text of the permalink anchor inside the post description,
                    // parsed with DateTime.Parse. An unreadable date fails the whole page, not
                    // just one item.
                    blogItemModel.PostDate = DateTime.Parse(bottomDiv.SelectSingleNode(".//a[@title='permalink']").InnerText);
                    //评论
                    var commentCountText = blogNode.SelectSingleNode(".//span[@class='post-comment-count']").InnerText.Replace("评论", "").Replace("(", "").Replace(")", "");
                    blogItemModel.CommentCount = UrlParseUtil.StringToInt(commentCountText);
                    var viewCountText = blogNode.SelectSingleNode(".//span[@class='post-view-count']").InnerText.Replace("阅读", "").Replace("(", "").Replace(")", "");
                    blogItemModel.ReadCount = UrlParseUtil.StringToInt(viewCountText);
                    var diggCountText = blogNode.SelectSingleNode(".//span[@class='post-digg-count']").InnerText.Replace("推荐", "").Replace("(", "").Replace(")", "");
                    blogItemModel.AgreeCount = UrlParseUtil.StringToInt(diggCountText);
                    result.Add(blogItemModel);

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// 所有博客解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<BlogModel> ListUserAllBlogParse(string htmlContent)
        {
            // Items are grouped by day div, and each day div yields exactly one BlogModel. Every
            // lookup below uses SelectSingleNode, so only the first post inside a day is read.
            List<BlogModel> result = new List<BlogModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var blogNodes = doc.DocumentNode.SelectNodes("//div[@class='day']");
                if (blogNodes == null)
                {
                    return result;
                }
                // The header title supplies the blog owner's name, with the site-name text and all
                // spaces removed. It is used below to cut the name out of each post's description
                // line, and a missing header throws.
                var headerTitleNode = doc.DocumentNode.SelectSingleNode("//a[@id='Header1_HeaderTitle']");
                var userName = headerTitleNode.InnerText.Replace("博客园", "").Replace(" ", "");
                foreach (var blogNode in blogNodes)
                {
                    var blogItemModel = new BlogModel();
                    //标题帖子地址
                    var linkNode = blogNode.SelectSingleNode(".//div[@class='postTitle']/a");
                    blogItemModel.Title = linkNode.InnerText.Trim().Replace("\n", "");
                    var linkHref = linkNode.GetAttributeValue("href", "");
                    blogItemModel.UserId = UrlParseUtil.GetUserIdByUrl(linkHref);
                    blogItemModel.BlogId = UrlParseUtil.GetBlogIdByString(linkHref);
                    //描述信息
                    var descNode = blogNode.SelectSingleNode(".//div[@class='c_b_p_desc']");
                    // The summary div is optional. Without it, Description stays unset. With it,
                    // newlines and every read-more label are removed.
                    if (descNode != null)
                    {
                        blogItemModel.Description = descNode.InnerText.Trim().Replace("\n", "");
                        blogItemModel.Description = blogItemModel.Description.Replace("阅读全文", "");
                    }
                    //发表信息
                    var postDescText = blogNode.SelectSingleNode(".//div[@class='postDesc']").ChildNodes[0].InnerText.Replace("posted", "").Replace("@", "").Replace(userName, "").Replace("\n", "").Trim();
                    DateTime postTime;
                    // When the description line gives a valid date, it is used as it stands.
                    if (DateTime.TryParse(postDescText, out postTime))
                    {
                        blogItemModel.PostDate = postTime;
                    }
                    else
                    {
                        // Fallback: the date is taken from the day title of the enclosing group.
                        // This uses DateTime.Parse, so if this text is unreadable too, the whole
                        // call fails.
                        var tempString = blogNode.SelectSingleNode(".//div[@class='dayTitle']").InnerText.Replace("\n", "").Trim();
                        blogItemModel.PostDate = DateTime.Parse(tempString);
                    }
                    // The counters use the same strip-label-then-StringToInt pattern as
                    // ListUserBlogByCategoryParse. Each span is required.
                    var commentCountText = blogNode.SelectSingleNode(".//span[@class='post-comment-count']").InnerText.Replace("评论", "").Replace("(", "").Replace(")", "");
                    blogItemModel.CommentCount = UrlParseUtil.StringToInt(commentCountText);
                    var viewCountText = blogNode.SelectSingleNode(".//span[@class='post-view-count']").InnerText.Replace("阅读", "").Replace("(", "").Replace(")", "");
                    blogItemModel.ReadCount = UrlParseUtil.StringToInt(viewCountText);
                    var diggCountText = blogNode.SelectSingleNode(".//span[@class='post-digg-count']").InnerText.Replace("推荐", "").Replace("(", "").Replace(")", "");
                    blogItemModel.AgreeCount = UrlParseUtil.StringToInt(diggCountText);
                    result.Add(blogItemModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }

        #endregion

        #region 新闻

        /// <summary>
        /// 新闻列表解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<NewsModel> NewsList(string htmlContent)
        {
            // One NewsModel is built per news_block div. As in ListBlog, any exception returns
            // null for the whole page, and a page with no blocks returns an empty list.
            List<NewsModel> result = new List<NewsModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var newsNodes = doc.DocumentNode.SelectNodes("//div[@class='news_block']");
                if (newsNodes == null)
                {
                    return result;
                }
                foreach (var newsNode in newsNodes)
                {
                    var newsItemModel = new NewsModel();
                    //推荐人数
                    var agreeCountNode = newsNode.SelectSingleNode(".//span[@class='diggnum']");
                    // The agree count and the news id both come from the same diggnum span: its
                    // text is the count and its id attribute carries the id.
                    newsItemModel.AgreeCount = int.Parse(agreeCountNode.InnerText);
                    var idString = agreeCountNode.GetAttributeValue("id", "");
                    // NewsId is the span id with the digg_num_ prefix removed: digg_num_42 leaves
                    // 42. If anything non-numeric remains, int.Parse throws and the page result
                    // becomes null.
                    newsItemModel.NewsId = int.Parse(idString.Replace("digg_num_", ""));

                    //评论数
                    var commentCountNode = newsNode.SelectSingleNode(".//span[@class='comment']");
                    // The comment count strips its label and both parentheses before parsing. The
                    // view count strips only its viewers label, after Trim removes surrounding
                    // whitespace.
                    newsItemModel.CommentCount = int.Parse(commentCountNode.InnerText.Trim().Replace("评论", "").Replace("(", "").Replace(")", ""));
                    //浏览数
                    var viewCountNode = newsNode.SelectSingleNode(".//span[@class='view']");
                    newsItemModel.ViewCount = int.Parse(viewCountNode.InnerText.Trim().Replace("人浏览", ""));
                    //标题
                    newsItemModel.Title = newsNode.SelectSingleNode(".//h2[@class='news_entry']").InnerText.Replace("\n", "").Trim();
                    //简要
                    newsItemModel.Summary = newsNode.SelectSingleNode(".//div[@class='entry_summary']").InnerText.Replace("\n", "").Trim();
                    //小图
                    newsItemModel.TopicIconUrl = newsNode.SelectSingleNode(".//img")?.GetAttributeValue("src", "");
                    // The topic icon is optional, and null means the item had no img. A src
                    // without "https:" has the scheme put in front, so a protocol-relative value
                    // starting with // becomes an https URL, and an empty src becomes just
                    // "https:".
                    if (newsItemModel.TopicIconUrl != null)
                    {
                        if (!newsItemModel.TopicIconUrl.Contains("https:"))
                        {
                            newsItemModel.TopicIconUrl = "https:" + newsItemModel.TopicIconUrl;
                        }
                    }
                    //发表时间

                    newsItemModel.DateAdded = DateTime.Parse(newsNode.SelectSingleNode(".//span[@class='gray']").InnerText);
                    result.Add(newsItemModel);
                }
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// 新闻内容解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static string NewsContentParse(string htmlContent)
        {
            // Returns the news body markup, or string.Empty when the page has no news_body
            // element.
            string result = string.Empty;
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var node = doc.DocumentNode.SelectSingleNode("//div[@id='news_body']");
                // The body node is looked up before the login check. Because IsLoginPage throws on
                // a login page, isLoginPage is always false when this line completes, and a login
                // page ends in the catch as a wrapped Exception.
                bool isLoginPage = IsLoginPage(doc);
                if (node != null && !isLoginPage)
                {
                    // The topic image inside the body is removed from the parsed document before
                    // InnerHtml is read, so the returned markup leaves it out. Only the first img
                    // with that class is removed.
                    var imgNode = node.SelectSingleNode(".//img[@class='topic_img']");
                    if (imgNode != null)
                    {
                        imgNode.Remove();
                    }
                    result = node.InnerHtml;
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion

        #region 闪存

        /// <summary>
        /// 闪存列表解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<MonmentModel> MonmentList(string htmlContent)
        {

            // One MonmentModel is built per ing-item div. A page with none returns an empty list;
            // any exception returns null for the whole page.
            List<MonmentModel> result = new List<MonmentModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var monmentNodes = doc.DocumentNode.SelectNodes("//div[@class='ing-item']");
                if (monmentNodes == null)
                {
                    return result;
                }
                foreach (var monmentNode in monmentNodes)
                {
                    var monmentItem = new MonmentModel();
                    //闪存id
                    var feedBodyId = monmentNode.SelectSingleNode(".//div[@class='feed_body']").GetAttributeValue("id", "");
                    // MonmentId is the feed_body div id with the feed_content_ prefix removed:
                    // feed_content_987 gives 987. A missing div or a non-numeric remainder throws.
                    monmentItem.MonmentId = int.Parse(feedBodyId.Replace("feed_content_", ""));
                    //内容
                    monmentItem.Content = monmentNode.SelectSingleNode(".//span[@class='ing_body']").InnerHtml;
                    //发表日期
                    var timeNode = monmentNode.SelectSingleNode(".//a[@class='ing_time gray']");
                    // XPath equality on @class compares the whole attribute, so "ing_time gray"
                    // and "ing_time" are two different matches. The two-class form is tried first
                    // and the single class is the fallback. If neither exists, the InnerText
                    // access below throws.
                    if (timeNode == null)
                    {
                        timeNode = monmentNode.SelectSingleNode(".//a[@class='ing_time']");
                    }
                    // The time text goes through DatetimeUtil.StringToDateTime, not
                    // DateTime.Parse.
                    monmentItem.DateAdded = DatetimeUtil.StringToDateTime(timeNode.InnerText);
                    //评论计数
                    var replyLinkNode = monmentNode.SelectSingleNode(".//a[@class='ing_reply gray']");
                    // The reply link uses the same two-class fallback as the time link.
                    if (replyLinkNode == null)
                    {
                        replyLinkNode = monmentNode.SelectSingleNode(".//a[@class='ing_reply']");
                    }
                    // The reply label alone is two characters, so text of length 2 or less means
                    // no count, and CommentCount keeps its default. "3" followed by the label has
                    // length 3 and becomes 3 once the label is removed.
                    if (replyLinkNode.InnerText.Length > 2)
                    {
                        monmentItem.CommentCount = int.Parse(replyLinkNode.InnerText.Replace("回应", ""));
                    }
                    //用户名称
                    var userNode = monmentNode.SelectSingleNode(".//a[@class='ing-author']");
                    // The author link gives the display name as is, and its href is cut at fixed
                    // positions below to get UserId.
                    monmentItem.UserDisplayName = userNode.InnerText;
                    var userHref = userNode.GetAttributeValue("href", "");
                    // The user id is cut from a fixed position: it skips 22 characters and drops
                    // the last one. For example, 22 prefix characters plus "bob/" gives "bob".
                    monmentItem.UserId = userHref.Substring(22, userHref.Length - 23);
                    //头像
                    monmentItem.UserAvatarUrl = monmentNode.SelectSingleNode(".//div[@class='feed_avatar']").SelectSingleNode("a[1]").SelectSingleNode("img[1]").GetAttributeValue("src", "");
                    result.Add(monmentItem);
                }
                return result;
            }
            catch (Exception)
            {

                return null;
            }
        }


        /// <summary>
        /// 闪存回复的列表解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<MonmentReplyMeModel> MonmentReplyMyList(string htmlContent)
        {
            // Returns one MonmentReplyMeModel per reply entry. A page without matching li elements
            // gives an empty list; any failure gives null.
            List<MonmentReplyMeModel> result = new List<MonmentReplyMeModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // Every li that is a direct child of a ul inside any div is treated as a reply
                // entry. An li without the expected links makes a lookup throw, and the whole call
                // then returns null.
                var monmentNodes = doc.DocumentNode.SelectNodes("//div/ul/li");
                if (monmentNodes == null)
                {
                    return result;
                }
                foreach (var monmentNode in monmentNodes)
                {
                    var monmentItem = new MonmentReplyMeModel();
                    //闪存id
                    var statusHref = monmentNode.SelectSingleNode(".//a[@class='comment-body-gray']").GetAttributeValue("href", "");
                    // MonmentId comes from the status link through UrlParseUtil. MonmentUserId is
                    // what is left of the same href after removing "/u/" and "/status/<id>/". If
                    // MonmentId came out as 55, then /u/bob/status/55/ leaves "bob".
                    monmentItem.MonmentId = UrlParseUtil.GetMonmentIdByUrl(statusHref);
                    monmentItem.MonmentUserId = statusHref.Replace("/u/", "").Replace("/status/" + monmentItem.MonmentId.ToString() + "/", "");
                    //发表日期
                    var timeNode = monmentNode.SelectSingleNode(".//a[@class='ing_time gray']");
                    // The same two-class fallback for the time link is used here as in
                    // MonmentList.
                    if (timeNode == null)
                    {
                        timeNode = monmentNode.SelectSingleNode(".//a[@class='ing_time']");
                    }
                    monmentItem.DateAdded = DatetimeUtil.StringToDateTime(timeNode.InnerText);

                    //用户名称
                    var userNode = monmentNode.SelectSingleNode(".//a[@class='big_font blue']");
                    monmentItem.UserDisplayName = userNode.InnerText;
                    var userHref = userNode.GetAttributeValue("href", "");
                    // UserId is the href with the protocol-relative home prefix removed and every
                    // slash removed. An href in any other form keeps its remaining text, minus
                    // slashes.
                    monmentItem.UserId = userHref.Replace("//home.pelvodex.com/u/", "").Replace("/", "");
                    //头像
                    monmentItem.UserAvatarUrl = monmentNode.SelectSingleNode(".//div[@class='feed_avatar']/a/img").GetAttributeValue("src", "");
                    // The node just after the user link holds the action text. If it contains the
                    // comment word, the entry is a reply to a comment; otherwise it is a reply to
                    // the status. Exactly one of the two flags is set. If there is no next
                    // sibling, the access throws and the call returns null.
                    var actionText = userNode.NextSibling.InnerText.Replace("\n", "").Replace("\r", "").Trim();
                    if (actionText.Contains("评论"))
                    {
                        monmentItem.IsReplyComment = true;
                    }
                    else
                    {
                        monmentItem.IsReplyMonment = true;
                    }
                    //引用内容
                    monmentItem.ReferenceContent = monmentNode.SelectSingleNode(".//a[@class='comment-body-gray']").InnerText.Replace("\n", "").Replace("\r", "").Trim();
                    //回复内容
                    monmentItem.ReplyContent = monmentNode.SelectSingleNode(".//span[@class='ing_body']").InnerText.Replace("\n", "").Replace("\r", "").Trim();
                    result.Add(monmentItem);
                }
                return result;
            }
            catch (Exception)
            {

                return null;
            }
        }
        #endregion

        #region 问题

        /// <summary>
        /// 问题列表解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<QuestionModel> QuestionList(string htmlContent)
        {
            // One QuestionModel is built per one_entity div. No items gives an empty list, and any
            // failure gives null for the whole page.
            List<QuestionModel> result = new List<QuestionModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var questionNodes = doc.DocumentNode.SelectNodes("//div[@class='one_entity']");
                if (questionNodes == null)
                {
                    return result;
                }
                foreach (var node in questionNodes)
                {
                    var model = new QuestionModel();
                    var qIdStr = node.SelectSingleNode(".//div[@class='news_item']").GetAttributeValue("id", "");
                    // QuestionId is the news_item div id with the news_item_ prefix removed. It
                    // must be numeric.
                    model.QuestionId = int.Parse(qIdStr.Replace("news_item_", ""));
                    var titleNode = node.SelectSingleNode(".//h2[@class='news_entry']");
                    // The reward span sits inside the title element, so its number appears in the
                    // title text. When the span exists, the number is parsed and then every
                    // occurrence of its digits is removed from the title.
                    var yuanDouNode = titleNode.SelectSingleNode(".//span[@class='gold']");
                    if (yuanDouNode != null)
                    {
                        model.RewardScore = int.Parse(yuanDouNode.InnerText);
                        model.Title = titleNode.InnerText.Replace(model.RewardScore.ToString(), "").Replace("\n", "").Trim();
                    }
                    else
                    {
                        model.Title = titleNode.InnerText.Replace("\n", "").Trim();
                    }
                    //发表时间
                    var dateNode = node.SelectSingleNode(".//span[@class='date']");
                    // DateAddedStr keeps the visible, human-readable date text. The exact date is
                    // read separately from the span's title attribute.
                    model.DateAddedStr = dateNode.InnerText.Trim();
                    var addDateStr = dateNode.GetAttributeValue("title", "");
                    // For solved questions, the title attribute starts with a solved-at label,
                    // which is removed and the rest trimmed. A value that still does not parse
                    // leaves DateAdded at its default.
                    if (addDateStr.Contains("解决于"))
                    {
                        addDateStr = addDateStr.Replace("解决于", "").TrimStart().TrimEnd();
                    }
                    DateTime addDateTime;
                    if (DateTime.TryParse(addDateStr, out addDateTime))
                    {
                        model.DateAdded = addDateTime;
                    }
                    //发布头像   
                    var userNode = node.SelectSingleNode(".//div[@class='news_footer_user']");
                    // The contributor link gives the display name, flattened and trimmed.
                    model.UserDisplayName = userNode.SelectSingleNode(".//a[@class='news_contributor']").InnerText.Replace("\n", "").Trim();
                    // The avatar is the first img child of the first anchor child of the user
                    // block, with "https:" put in front of its src every time.
                    model.UserAvatarUrl = "https:" + userNode.SelectSingleNode("a[1]").SelectSingleNode("img[1]").GetAttributeValue("src", "");
                    var userIdUrl = userNode.SelectSingleNode("a[1]").GetAttributeValue("href", "");
                    // UserId cuts three characters off the front and one off the end of the first
                    // anchor's href. For "/u/bob/", length 7, that is Substring(3, 7 - 4 = 3),
                    // which gives "bob". An href shorter than 4 characters throws, and the list
                    // becomes null.
                    model.UserId = userIdUrl.Substring(3, userIdUrl.Length - 4);
                    // The view count is found by scanning the user block's direct child nodes for
                    // one whose text contains both a newline and the views label with an opening
                    // parenthesis. Each match overwrites ViewCount, so the last one wins, and text
                    // that cannot be parsed is skipped.
                    foreach (var item in userNode.ChildNodes)
                    {
                        if (item.InnerText.Contains("\n") && item.InnerText.Contains("浏览("))
                        {
                            var viewCountText = item.InnerText.Replace("\n", "").Trim().Replace("(", "").Replace(")", "").Replace("浏览", "");
                            int view = 0;
                            if (int.TryParse(viewCountText, out view))
                            {
                                model.ViewCount = view;
                            }
                        }
                    }
                    //问题数量
                    var answerNode = node.SelectSingleNode(".//div[@class='diggnum answered']");
                    // The answer count div must match the exact two-class string. When it is
                    // absent, AnswerCount keeps its default.
                    if (answerNode != null)
                    {
                        model.AnswerCount = int.Parse(answerNode.InnerText);
                    }

                    #region 问题标签
                    // QuestionTags stays null unless the tag div has at least one detail_tag link.
                    // Tags keep page order and their raw InnerText.
                    var tagNode = node.SelectSingleNode(".//div[@class='question-tag-div']");
                    if (tagNode != null)
                    {
                        var aTagArray = tagNode.SelectNodes(".//a[@class='detail_tag']");
                        if (aTagArray != null)
                        {
                            model.QuestionTags = new List<string>();
                            foreach (var itemA in aTagArray)
                            {
                                model.QuestionTags.Add(itemA.InnerText);
                            }
                        }
                    }
                    #endregion
                    result.Add(model);
                }
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region 知识库

        /// <summary>
        /// 知识库解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static KnowledgeModel KnowledgeContentParse(string htmlContent)
        {
            // Returns a model only when every required node is present; otherwise null.
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                KnowledgeModel result = new KnowledgeModel();
                // The left_content_pages container, the source link and the ArticleCnt body are
                // all required. If any is missing, a null access throws and the method returns
                // null rather than a partly filled model. A link without href gives an empty
                // LinkSource.
                var node = doc.DocumentNode.SelectSingleNode("//div[@id='left_content_pages']");
                //转载地址
                result.LinkSource = node.SelectSingleNode(".//a[@id='link_source']").GetAttributeValue("href", "");
                //正文
                result.Content = node.SelectSingleNode(".//div[@id='ArticleCnt']").InnerHtml;
                return result;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// 知识库列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<KnowledgeModel> KnowledgeList(string htmlContent)
        {
            // Returns one KnowledgeModel per article item, an empty list for a page without items,
            // and null on any failure.
            List<KnowledgeModel> list = new List<KnowledgeModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // A page with no items gives an empty list.
                var articleItemNodes = doc.DocumentNode.SelectNodes("//div[@class='aiticle_item']");
                if (articleItemNodes == null) return list;
                foreach (var articleItem in articleItemNodes)
                {
                    var model = new KnowledgeModel();
                    //文章id
                    var aNode = articleItem.SelectSingleNode(".//div[@class='msg_title']/p/a");
                    // The id is the title link href with every slash and the word "page" removed:
                    // /page/321/ becomes 321. Anything else left over makes int.Parse throw and
                    // the list becomes null.
                    model.Id = int.Parse(aNode.GetAttributeValue("href", "").Replace("/", "").Replace("page", ""));
                    //文章类型
                    var spanNode = articleItem.SelectSingleNode(".//span[@class='classify_name']");
                    // The category name is the raw span text, untrimmed.
                    model.KnowledgeCategoryName = spanNode.InnerText;
                    //文章标题
                    model.Title = aNode.GetAttributeValue("title", "");
                    //文章简介
                    model.Summary = articleItem.SelectSingleNode(".//div[@class='msg_summary']").InnerText.Replace("\n", "").Trim();
                    //文章动态数据（阅读、推荐、写作日期）
                    var dyDataNode = articleItem.SelectSingleNode(".//div[@class='msg_tag']");
                    // The view, recommend and date spans all live inside the msg_tag div, which is
                    // required.
                    var viewNode = dyDataNode.SelectSingleNode(".//span[@class='view']");
                    var digNode = dyDataNode.SelectSingleNode(".//span[@class='recommend']");
                    // Each count has its label with the opening parenthesis and the closing
                    // parenthesis removed, and the recommend text also loses newlines. What
                    // remains must be a plain integer.
                    model.ViewCount = int.Parse(viewNode.InnerText.Replace("阅读(", "").Replace(")", "").Trim());
                    model.Diggcount = int.Parse(digNode.InnerText.Replace("推荐(", "").Replace(")", "").Replace("\n", "").Trim());
                    // The green span's text is parsed with DateTime.Parse and must be a date on
                    // its own.
                    model.DateAdded = DateTime.Parse(dyDataNode.SelectSingleNode(".//span[@class='green']").InnerText);

                    list.Add(model);
                }
                return list;
            }
            catch (Exception)
            {

                return null;
            }
        }

        #endregion


        #region 用户
        /// <summary>
        /// 获取用户 Id
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static string UserIdParse(string htmlContent)
        {
            // Returns the current user's id from one of two page shapes, or an empty string when
            // neither matches. Errors are rethrown wrapped.
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // With the blog nav link present, the id is its href with the www host prefix and
                // all slashes removed.
                var userNode = doc.DocumentNode.SelectSingleNode("//a[@id='user_nav_blog_link']");
                if (userNode == null)
                {
                    // Without the nav link, only the first anchor in the whole document is
                    // checked, and only if its href mentions the home host.
                    var firstLinkNode = doc.DocumentNode.SelectSingleNode("//a");
                    if (firstLinkNode != null && firstLinkNode.GetAttributeValue("href", "").Contains("home.pelvodex.com"))
                    {
                        // "https" is removed before "http". The other order would leave an "s" in
                        // front of "://", and the home-host prefix would then not match. After
                        // both, the "://" plus host plus /u/ prefix and the slashes are removed,
                        // leaving the id.
                        return firstLinkNode.GetAttributeValue("href", "").Replace("https", "").Replace("http", "").Replace("://home.pelvodex.com/u/", "").Replace("/", "");
                    }
                    return "";
                }
                return userNode.GetAttributeValue("href", "").Replace("https://www.pelvodex.com/", "").Replace("/", "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }
        /// <summary>
        /// 个人信息解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static UserProfileModel UserInfoParse(string htmlContent)
        {
            #region 剔除表单
            // These lines change HtmlAgilityPack's static ElementsFlags table before parsing.
            // Removing the form entry makes form contents parse as children of the form, and
            // setting br to Closed changes how br tags are closed. The table is process-wide, so
            // every later HtmlDocument in any method parses with these settings too.
            HtmlNode.ElementsFlags.Remove("form");//防止扣除节点
            HtmlNode.ElementsFlags["br"] = HtmlElementFlag.Closed;//同一标签闭合
            #endregion
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            // Three outcomes are possible: a filled model, an empty model when the profile block
            // is missing, and null when any later step throws.
            UserProfileModel user = new UserProfileModel();
            try
            {
                //总节点
                var parentNode = doc.DocumentNode.SelectSingleNode(".//div[@id='user_profile_block']");
                if (parentNode == null)
                {
                    return user;
                }
                //昵称
                user.UserDisplayName = parentNode.SelectSingleNode(".//h1[@class='display_name']").InnerText.Trim().Replace("\n", "");
                //头像
                user.UserAvatarUrl = "https:" + parentNode.SelectSingleNode(".//img[@class='img_avatar']").GetAttributeValue("src", "");
                //基本信息
                var infoList = parentNode.SelectSingleNode(".//ul[@class='user_profile']").SelectNodes(".//li");
                // The first script whose text mentions currentUserId supplies UserGuid through
                // GetGuidByStr. If no script matches, UserGuid is left unset; if one matches
                // without a GUID, it becomes empty.
                foreach (var scriptNode in doc.DocumentNode.Descendants("script"))
                {
                    if (scriptNode.InnerText.Contains("currentUserId"))
                    {

                        user.UserGuid = GetGuidByStr(scriptNode.InnerText);
                        break;
                    }
                }
                user.ProfileItems = new Dictionary<string, string>();
                // The index counter only skips the first li. It goes from 0 to 1 once, and every
                // later li is processed.
                int index = 0;
                foreach (var item in infoList)
                {
                    if (index == 0)
                    {
                        index++;
                        continue;
                    }
                    // Each remaining li must have a text_gray label span. The full-width colon is
                    // removed to form the key, and the value is the text of the node right after
                    // that span.
                    var key = item.SelectSingleNode(".//span[@class='text_gray']").InnerText.Replace("：", "");
                    // The blog row is left out of ProfileItems.
                    if (key == "博客")
                    {
                        continue;
                    }
                    // For the membership-age row, the title attribute of the node after the label
                    // holds the exact join date behind a label. That label is removed before
                    // DateTime.Parse, and the visible text is kept as the display string. The row
                    // is then also added to ProfileItems like any other row.
                    if (key == "园龄")
                    {
                        var addNode = item.SelectSingleNode(".//span[@class='text_gray']").NextSibling;
                        user.AddPelvodexDate = DateTime.Parse(addNode.GetAttributeValue("title", "").Trim().Replace("入园时间：", ""));
                        user.AddCnblogDateStr = addNode.InnerText;
                    }
                    var value = item.SelectSingleNode(".//span[@class='text_gray']").NextSibling.InnerText;
                    // Dictionary.Add throws on a repeated key, so two rows with the same label end
                    // the parse with null.
                    user.ProfileItems.Add(key, value);
                }
                // The following and follower counts are required anchors whose text must be plain
                // integers.
                user.CountFollow = int.Parse(parentNode.SelectSingleNode(".//a[@id='following_count']").InnerText);
                user.CountFans = int.Parse(parentNode.SelectSingleNode(".//a[@id='follower_count']").InnerText);
                return user;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// 个人动态信息解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<UserMonmentModel> UserMonmentParse(string htmlContent)
        {
            // Returns one UserMonmentModel per activity entry, an empty list when there are none,
            // and rethrows wrapped errors.
            List<UserMonmentModel> result = new List<UserMonmentModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // The XPath starts with ".//" from the document node, so every li directly under
                // any ul on the page is treated as an activity entry.
                var listNodes = doc.DocumentNode.SelectNodes(".//ul/li");
                if (listNodes == null || listNodes.Count == 0)
                {
                    return result;
                }
                foreach (var node in listNodes)
                {
                    var model = new UserMonmentModel();
                    var datetimeNode = node.SelectSingleNode(".//span[@class='feed_date']");
                    // Entries with no feed_date span are status posts. Their date sits in an
                    // anchor with the same class, and this branch always sets MonmentType to
                    // AddMonment.
                    if (datetimeNode == null)
                    {
                        var dateLinkNode = node.SelectSingleNode(".//a[@class='feed_date']");
                        var userNode = node.SelectSingleNode(".//a[@class='feed_author']");
                        // The author href loses "/u/" and every slash, so "/u/bob/" gives "bob".
                        model.OriginAuthorUserId = userNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                        model.MonmentType = UserMonmentType.AddMonment;
                        // ContentId is the reply link's id with the a_ prefix removed: a_77 gives
                        // 77. This link must exist.
                        model.ContentId = int.Parse(node.SelectSingleNode(".//a[@class='ing_reply gray']").GetAttributeValue("id", "").Replace("a_", ""));
                        // ContentUrl always gets "https:" put in front of the date link's href
                        // here, without the Contains check used in the other branch.
                        model.ContentUrl = "https:" + dateLinkNode.GetAttributeValue("href", "");
                        model.CreateDate = DateTime.Parse(dateLinkNode.InnerText);
                        var titleNode = node.SelectSingleNode(".//div[@class='feed_title']");
                        // Every anchor in the title is removed before its text is read, so UrlText
                        // is the status text without the links. The title must contain at least
                        // one anchor, because SelectNodes otherwise gives null and the foreach
                        // throws.
                        var aNodes = titleNode.SelectNodes(".//a");
                        foreach (var anode in aNodes)
                        {
                            anode.Remove();
                        }
                        model.UrlText = titleNode.InnerText;
                        if (!string.IsNullOrEmpty(model.UrlText))
                        {
                            model.UrlText = model.UrlText.Trim().Replace("\r", "").Replace("\n", "");
                            // After the line breaks are removed, a full-width colon left at
                            // position 0 is dropped.
                            if (model.UrlText.IndexOf('：') == 0)
                            {
                                model.UrlText = model.UrlText.Remove(0, 1);
                            }
                        }
                    }
                    else
                    {
                        // Other entries carry a feed_link, whose trimmed text and href become
                        // UrlText and ContentUrl. The span date is parsed with DateTime.Parse.
                        var titleNode = node.SelectSingleNode(".//div[@class='feed_title']");
                        var userNode = node.SelectSingleNode(".//a[@class='feed_author']");
                        var linkNode = node.SelectSingleNode(".//a[@class='feed_link']");
                        model.UrlText = linkNode.InnerText.Trim();
                        model.ContentUrl = linkNode.GetAttributeValue("href", "");
                        model.CreateDate = DateTime.Parse(datetimeNode.InnerText);
                        // The first child and the last three children of the title are removed so
                        // that the remaining text holds the action phrase tested below. The title
                        // needs at least four child nodes, or one of these Remove calls hits null
                        // and throws.
                        titleNode.FirstChild.Remove();
                        titleNode.LastChild.Remove();
                        titleNode.LastChild.Remove();
                        titleNode.LastChild.Remove();
                        // The action phrase chooses the type: publishing a blog, commenting on a
                        // blog, answering a question, commenting on news, or asking a question. A
                        // phrase that matches none leaves MonmentType and ContentId at their
                        // defaults. The branches are tested in order, and the first match wins.
                        if (titleNode.InnerText.Contains("发表博客"))
                        {
                            model.MonmentType = UserMonmentType.AddBlog;
                            // A blog URL without the https scheme gets it added before its id is
                            // read.
                            if (!model.ContentUrl.Contains("https:"))
                            {
                                model.ContentUrl = "https:" + model.ContentUrl;
                            }
                            model.ContentId = UrlParseUtil.GetBlogIdByString(model.ContentUrl);
                            model.OriginAuthorUserId = userNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                        }
                        else if (titleNode.InnerText.Contains("评论博客"))
                        {
                            model.MonmentType = UserMonmentType.CommentBlog;
                            if (!model.ContentUrl.Contains("https:"))
                            {
                                model.ContentUrl = "https:" + model.ContentUrl;
                            }
                            model.ContentId = UrlParseUtil.GetBlogIdByString(model.ContentUrl);
                            // For a blog comment, the original author comes from the blog URL
                            // itself, not from the feed author link, which is the commenter.
                            model.OriginAuthorUserId = UrlParseUtil.GetUserIdByUrl(model.ContentUrl);
                        }
                        else if (titleNode.InnerText.Contains("回答问题"))
                        {
                            // Both the answer branch and the ask branch set CommentQuestion. Only
                            // the ask branch records the author from the feed author link.
                            model.MonmentType = UserMonmentType.CommentQuestion;
                            model.ContentId = UrlParseUtil.GetQuestionIdByUrl(model.ContentUrl);
                        }
                        else if (titleNode.InnerText.Contains("评论新闻"))
                        {
                            model.MonmentType = UserMonmentType.CommentNews;
                            model.ContentId = UrlParseUtil.GetNewsIdByUrl(model.ContentUrl);
                        }
                        else if (titleNode.InnerText.Contains("提出问题"))
                        {
                            model.OriginAuthorUserId = userNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                            model.MonmentType = UserMonmentType.CommentQuestion;
                            model.ContentId = UrlParseUtil.GetQuestionIdByUrl(model.ContentUrl);
                        }
                    }
                    // The description is optional. When present, it is trimmed and its line breaks
                    // are removed.
                    var desNode = node.SelectSingleNode(".//div[@class='feed_desc']");
                    if (desNode != null)
                    {
                        model.Descript = desNode.InnerText;
                        model.Descript = model.Descript.Trim().Replace("\r", "").Replace("\n", "");
                    }
                    result.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// 收藏列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<CollectTable> CollectTableListParse(string htmlContent)
        {
            // Returns one CollectTable per wz_block div, an empty list when there are none, and
            // rethrows wrapped errors.
            List<CollectTable> result = new List<CollectTable>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var listNodes = doc.DocumentNode.SelectNodes("//div[@class='wz_block']");
                if (listNodes == null || listNodes.Count == 0)
                {
                    return result;
                }
                foreach (var node in listNodes)
                {
                    var model = new CollectTable();
                    var itemContentNode = node.SelectSingleNode(".//div[@class='wz_item_content']");
                    // CollectId is the list_block div id with the link_ prefix removed. It must be
                    // numeric.
                    model.CollectId = int.Parse(itemContentNode.SelectSingleNode(".//div[@class='list_block']").GetAttributeValue("id", "").Replace("link_", ""));
                    var h2Node = itemContentNode.SelectSingleNode(".//h2");
                    var aNode = h2Node.SelectSingleNode(".//a");
                    // Only the title is decoded with WebUtility.HtmlDecode. InnerText keeps
                    // entities such as &amp; as written.
                    model.Title = System.Net.WebUtility.HtmlDecode(aNode.InnerText);
                    model.Link = aNode.GetAttributeValue("href", "");
                    var linkMemoNode = itemContentNode.SelectSingleNode(".//div[@class='link_memo']");
                    var dateNode = linkMemoNode.SelectSingleNode(".//span[@class='date']");
                    // The collect date is the date span's title attribute, not its visible text. A
                    // missing title gives an empty string, and DateTime.Parse then throws.
                    model.CollectDateTime = DateTime.Parse(dateNode.GetAttributeValue("title", ""));
                    var countNode = linkMemoNode.SelectSingleNode(".//span[@class='wz_item_count']");
                    // The count span's text must be a plain integer.
                    model.CollectTotal = int.Parse(countNode.InnerText);
                    result.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// 关注 粉丝 列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<FansFocusUserModel> FansFocusUserListParse(string htmlContent)
        {
            // Returns one FansFocusUserModel per li under the avatar_list ul, or an empty list
            // when there is none.
            List<FansFocusUserModel> result = new List<FansFocusUserModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var userNodes = doc.DocumentNode.SelectNodes("//div[@class='avatar_list']/ul/li");
                if (userNodes == null)
                {
                    return result;
                }
                foreach (var userNode in userNodes)
                {
                    var model = new FansFocusUserModel();
                    // ChildNodes counts text nodes as well as elements, so index 1 is the second
                    // node of any kind. An li with fewer than two child nodes makes the indexer
                    // throw.
                    var profileLinkNode = userNode.ChildNodes[1];
                    // The href loses "/u/" and every slash, so "/u/bob/" gives "bob".
                    model.UserId = profileLinkNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                    // UserGuid is taken from the li's own id attribute, and is empty when the li
                    // has no id.
                    model.UserGuid = userNode.GetAttributeValue("id", "");
                    // The avatar img under avatar_pic is required, and its src always gets
                    // "https:" in front. The name is flattened and trimmed.
                    model.UserAvatarUrl = "https:" + userNode.SelectSingleNode(".//div[@class='avatar_pic']").SelectSingleNode(".//img").GetAttributeValue("src", "");
                    model.UserDisplayName = userNode.SelectSingleNode(".//div[@class='avatar_name']").InnerText.Replace("\n", "").Trim();
                    result.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }


        /// <summary>
        /// 博客评论 列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<BlogCommentModel> BlogCommentListParse(string htmlContent)
        {
            // Returns one BlogCommentModel per comment node, an empty list when the page has none,
            // and rethrows wrapped errors.
            List<BlogCommentModel> result = new List<BlogCommentModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                HtmlNodeCollection nodes = null;
                // Two page layouts are accepted. feedbackItem divs are tried first, and post divs
                // only when there are none. With neither, an empty list comes back.
                nodes = doc.DocumentNode.SelectNodes("//div[@class='feedbackItem']");
                if (nodes == null)
                {
                    nodes = doc.DocumentNode.SelectNodes("//div[@class='post']");
                    if (nodes == null)
                    {
                        return result;
                    }
                }
                foreach (var commentNode in nodes)
                {
                    var model = new BlogCommentModel();
                    // CommentId is the layer anchor's href with "#" removed: "#4321" gives 4321.
                    // The id then builds the element ids used to find the author, the body and the
                    // avatar.
                    model.CommentId = int.Parse(commentNode.SelectSingleNode(".//a[@class='layer']").GetAttributeValue("href", "").Replace("#", ""));
                    model.CommentDateTime = DateTime.Parse(commentNode.SelectSingleNode(".//span[@class='comment_date']").InnerText);
                    string authorLinkId = "a_comment_author_" + model.CommentId.ToString();
                    var authorNode = commentNode.SelectSingleNode(".//a[@id='" + authorLinkId + "']");
                    // UserId is the author href with the www host prefix and every slash removed.
                    model.UserId = authorNode.GetAttributeValue("href", "").Replace("https://www.pelvodex.com/", "").Replace("/", "");
                    model.UserDisplayName = authorNode.InnerText;
                    string bodyId = "comment_body_" + model.CommentId.ToString();
                    var bodyNode = commentNode.SelectSingleNode(".//div[@id='" + bodyId + "']");
                    // The body is looked up by comment_body_<id> first, then by the
                    // commenter-body-content class. If both fail, a fixed message saying the
                    // comment could not be parsed becomes the text, so the later steps still have
                    // a string to work on.
                    if (bodyNode == null)
                    {
                        bodyNode = commentNode.SelectSingleNode(".//div[@class='commenter-body-content']");
                        if (bodyNode != null)
                        {
                            model.CommentText = System.Net.WebUtility.HtmlDecode(bodyNode.InnerText.Trim());
                        }
                        else
                        {
                            model.CommentText = "解析评论失败，请联系我：000-0000-0000，修复这个bug";
                        }
                    }
                    else
                    {
                        model.CommentText = System.Net.WebUtility.HtmlDecode(bodyNode.InnerText.Trim());
                    }
                    // The digg and bury counts are the anchor texts with the support or oppose
                    // label, its opening parenthesis and the closing one removed. The support
                    // label followed by "(3)" gives 3.
                    model.DiggCount = int.Parse(commentNode.SelectSingleNode(".//a[@class='comment_digg']").InnerText.Replace("支持(", "").Replace(")", "").Trim());
                    model.BuryCount = int.Parse(commentNode.SelectSingleNode(".//a[@class='comment_burry']").InnerText.Replace("反对(", "").Replace(")", "").Trim());
                    string imgIdStr = "comment_" + model.CommentId.ToString() + "_avatar";
                    // The avatar URL is the text of a span, not an attribute, and is set only when
                    // that span exists.
                    if (commentNode.SelectSingleNode(".//span[@id='" + imgIdStr + "']") != null)
                    {
                        model.UserAvatarUrl = commentNode.SelectSingleNode(".//span[@id='" + imgIdStr + "']").InnerText.Trim().Replace("\n", "");
                    }
                    var replyNode = commentNode.SelectSingleNode(".//a[@title='查看所回复的评论']");
                    if (replyNode != null)
                    {
                        // Only a reply marker whose text is exactly "@" is handled. The next
                        // sibling node holds the name of the user being replied to.
                        if (replyNode.InnerText == "@")
                        {
                            var replyUserName = replyNode.NextSibling.InnerText.Replace("\n", "");
                            model.ReplyUserDisplayName = replyUserName;
                            // A leading "@" is dropped from the comment text, which must not be
                            // empty here or Substring throws.
                            if (model.CommentText.Substring(0, 1) == "@")
                            {
                                model.CommentText = model.CommentText.Remove(0, 1);
                            }
                            // Only the first occurrence of the name is removed, escaped so that
                            // regex characters in it match literally. Every newline is then
                            // removed too.
                            model.CommentText = new Regex(Regex.Escape(replyUserName)).Replace(model.CommentText, "", 1).Replace("\n", "");
                            var parentIdStr = replyNode.GetAttributeValue("onclick", "");
                            // ParentCommentId is the number left in the onclick after removing the
                            // renderComments prefix and the trailing ");". An onclick of
                            // commentManager.renderComments(0,50,777); gives 777.
                            model.ParentCommentId = int.Parse(parentIdStr.Replace("commentManager.renderComments(0,50,", "").Replace(");", ""));
                        }
                    }
                    // Quotes are looked for as fieldset.comment_quote first, and as blockquote
                    // only when there are none of those.
                    var quoteNodes = commentNode.SelectNodes(".//fieldset[@class='comment_quote']");
                    if (quoteNodes == null)
                    {
                        quoteNodes = commentNode.SelectNodes(".//blockquote");
                    }
                    if (quoteNodes != null)
                    {
                        foreach (var quote in quoteNodes)
                        {
                            // QuoteText accumulates across the quotes. Each pass removes the first
                            // occurrence of the accumulated text, not just the current quote, so with
                            // several quotes only text matching the combined string is removed.
                            model.QuoteText += quote.InnerText;
                            model.QuoteText = model.QuoteText.Trim();
                            model.CommentText = new Regex(Regex.Escape(model.QuoteText)).Replace(model.CommentText, "", 1);
                        }
                    }
                    result.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }


        /// <summary>
        /// 新闻评论 列表
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<BlogCommentModel> NewsCommentListParse(string htmlContent)
        {
            // Returns one BlogCommentModel per user_comment div, an empty list when there are
            // none, and rethrows wrapped errors.
            List<BlogCommentModel> result = new List<BlogCommentModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                HtmlNodeCollection nodes = null;
                nodes = doc.DocumentNode.SelectNodes("//div[@class='user_comment']");

                if (nodes == null)
                {
                    return result;
                }

                foreach (var commentNode in nodes)
                {
                    var model = new BlogCommentModel();
                    // CommentId is the div's own id with the span_ prefix removed, and it builds
                    // the agree_ and anti_ span ids below.
                    model.CommentId = int.Parse(commentNode.GetAttributeValue("id", "").Replace("span_", ""));
                    // The posted-at label is removed and both ends are trimmed before
                    // DateTime.Parse.
                    model.CommentDateTime = DateTime.Parse(commentNode.SelectSingleNode(".//span[@class='time']").InnerText.Replace("发表于", "").TrimEnd().TrimStart());
                    var authorNode = commentNode.SelectSingleNode(".//a[@class='comment-author']");
                    var authorHref = authorNode.GetAttributeValue("href", "");
                    // UserIdInt must be numeric. The author href with the home prefix and slashes
                    // removed goes through int.Parse, and any non-numeric id fails the whole list.
                    model.UserIdInt = int.Parse(authorHref.Replace("//home.pelvodex.com/u/", "").Replace("/", ""));
                    model.UserDisplayName = authorNode.InnerText;
                    // The comment text is decoded with WebUtility.HtmlDecode after trimming.
                    // Replies and quotes are then removed from it.
                    model.CommentText = System.Net.WebUtility.HtmlDecode(commentNode.SelectSingleNode(".//div[@class='comment_main']").InnerText.Trim());
                    string diggIdStr = "agree_" + model.CommentId.ToString();
                    string buryIdStr = "anti_" + model.CommentId.ToString();
                    // The agree and oppose counts come from spans whose ids end in the comment id.
                    // Both are required.
                    model.DiggCount = int.Parse(commentNode.SelectSingleNode(".//span[@id='" + diggIdStr + "']").InnerText);
                    model.BuryCount = int.Parse(commentNode.SelectSingleNode(".//span[@id='" + buryIdStr + "']").InnerText);
                    // The ".." step goes up from comment_main to its parent first, so the reply
                    // marker is searched beside the comment body as well as inside it.
                    var replyNode = commentNode.SelectSingleNode(".//div[@class='comment_main']").SelectSingleNode("..//a[@title='查看所回复的评论']");
                    if (replyNode != null)
                    {
                        if (replyNode.InnerText == "@")
                        {
                            var replyUserName = replyNode.NextSibling.InnerText.Replace("\n", "");
                            model.ReplyUserDisplayName = replyUserName;
                            // Only the first "@name" is removed here. Unlike blog comments, the parent
                            // comment id is not extracted.
                            model.CommentText = new Regex(Regex.Escape("@" + replyUserName)).Replace(model.CommentText, "", 1);
                        }
                    }
                    var quoteNodes = commentNode.SelectNodes(".//fieldset[@class='comment_quote']");
                    if (quoteNodes != null)
                    {
                        foreach (var quoteNode in quoteNodes)
                        {
                            // Here each quote is trimmed before it is added, and the combined text
                            // is not trimmed again.
                            model.QuoteText += quoteNode.InnerText.Trim();
                            model.CommentText = new Regex(Regex.Escape(model.QuoteText)).Replace(model.CommentText, "", 1);
                        }
                    }
                    result.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }


        /// <summary>
        /// 用户分类  解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<UserBlogCategoryModel> UserBlogCategoryListParse(string htmlContent)
        {
            // Returns categories collected from the page's anchors, an empty list when there are
            // no anchors, and rethrows wrapped errors.
            List<UserBlogCategoryModel> list = new List<UserBlogCategoryModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // Every anchor on the page is scanned. Only hrefs that contain "category" and end
                // in a numeric ".html" name become categories.
                var nodes = doc.DocumentNode.SelectNodes("//a");
                if (nodes == null)
                {
                    return list;
                }
                // A category linked more than once appears more than once in the list, because
                // nothing removes duplicates.
                foreach (var node in nodes)
                {
                    var href = node.GetAttributeValue("href", "");
                    if (href.Contains("category"))
                    {
                        // Matches "/<digits>.html". The Replace calls below then strip "/" and
                        // ".html" to get the id.
                        var idMatch = Regex.Match(href, @"/[0-9]+\.html", RegexOptions.IgnoreCase);
                        if (idMatch.Success)
                        {
                            var model = new UserBlogCategoryModel();
                            model.CategoryId = int.Parse(idMatch.Value.Replace("/", "").Replace(".html", ""));
                            // The name is the link text with newlines and both parentheses
                            // removed, so "Java(12)" becomes "Java12" for now.
                            model.Name = node.InnerText.Trim().Replace("\n", "").Replace("(", "").Replace(")", "");
                            // The digits are searched in the original text with the name removed.
                            // "Java12" does not occur in "Java(12)", so the regex still sees
                            // "Java(12)" and finds 12 as the first run of digits.
                            var countMatch = Regex.Match(node.InnerText.Replace(model.Name, ""), @"[0-9]+");
                            if (countMatch.Success)
                            {
                                int count = 0;
                                if (int.TryParse(countMatch.Value, out count))
                                {
                                    model.BlogCount = count;
                                }
                            }
                            // Every occurrence of the count's digits is removed from the name, so
                            // "Java12" minus "12" gives "Java".
                            model.Name = model.Name.Replace(model.BlogCount.ToString(), "");
                            list.Add(model);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return list;
        }
        #endregion
        #region 详情
        /// <summary>
        /// 闪存详情解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static MonmentModel MonmentModelDetailParse(string htmlContent)
        {
            // Returns the status with its author and comments, and rethrows wrapped errors when a
            // required node is missing.
            MonmentModel model = new MonmentModel();
            var comments = new List<MonmentCommentModel>();
            // Comments is attached before parsing, so the early returns below still give a
            // non-null list, possibly empty.
            model.Comments = comments;

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                //内容
                var contentNode = doc.DocumentNode.SelectSingleNode("//div[@id='ing_detail_body']");
                // The detail body div is required, and Content keeps its inner markup.
                model.Content = contentNode.InnerHtml;
                //只能看到用户名啊，这。算了，好歹看到了
                var userNode = doc.DocumentNode.SelectSingleNode("//a[@class='ing_item_author']");
                // UserId is the author href with the protocol-relative home prefix and every slash
                // removed. The avatar img is required.
                model.UserId = userNode.GetAttributeValue("href", "").Replace("//home.pelvodex.com/u/", "").Replace("/", "");
                model.UserDisplayName = userNode.InnerText;
                model.UserAvatarUrl = doc.DocumentNode.SelectSingleNode("//img[@class='ing_item_face']").GetAttributeValue("src", "");
                //发送时间
                var brNode = doc.DocumentNode.SelectSingleNode("//div[@class='ing_detail_title']/br");
                // The date is the node right after the br in the title div, trimmed and parsed. A
                // missing br, or text after it that is not a date, throws.
                model.DateAdded = DateTime.Parse(brNode.NextSibling.InnerText.Trim().Replace("\n", ""));
                // Every script that mentions replyToSpaceUserId is checked, and a later match
                // overwrites an earlier one. The text is flattened as in BlogContentParse and
                // passed to UrlParseUtil.GetValue with "UserId" and ";" as markers, and only a
                // numeric result is stored.
                foreach (var node in doc.DocumentNode.Descendants("script"))
                {
                    if (node.InnerText.Contains("replyToSpaceUserId"))
                    {
                        var userIdStr = UrlParseUtil.GetValue(node.InnerText.Trim().Replace(" ", "").Replace("=", "").Replace(",", ""), "UserId", ";");
                        int userIdTemp = 0;
                        if (int.TryParse(userIdStr, out userIdTemp))
                        {
                            model.UserIdInt = userIdTemp;
                        }
                    }
                }
                var commentListNode = doc.DocumentNode.SelectSingleNode("//div[@class='comment_list_block']");
                // A status with no comment block returns with the empty Comments list.
                if (commentListNode == null)
                {
                    return model;
                }
                // The comment block must contain a ul, or this throws. A ul with no li returns
                // with an empty Comments list.
                var commentNodeArray = commentListNode.SelectSingleNode(".//ul").SelectNodes(".//li");
                if (commentNodeArray == null || commentNodeArray.Count == 0)
                {
                    return model;
                }
                foreach (var commentNode in commentNodeArray)
                {
                    var mcModel = new MonmentCommentModel();
                    // Each comment's text is its bdo element. An anchor inside it is the mentioned
                    // user: the "@name" text is removed from the content, and then every
                    // full-width colon is removed.
                    var atUserNode = commentNode.SelectSingleNode(".//bdo").SelectSingleNode(".//a");
                    mcModel.Content = commentNode.SelectSingleNode(".//bdo").InnerText.Trim();
                    if (atUserNode != null)
                    {
                        mcModel.AtUserDisplayName = atUserNode.InnerText.Replace("@", "");
                        mcModel.Content = mcModel.Content.Replace("@" + mcModel.AtUserDisplayName, "");
                        if (mcModel.Content.Contains("："))
                        {
                            mcModel.Content = mcModel.Content.Replace("：", "");
                        }
                    }
                    // The literal "&nbsp;" entity text is removed before parsing, because
                    // InnerText does not decode entities.
                    mcModel.DateAdded = DateTime.Parse(commentNode.SelectSingleNode(".//span[@class='text_green']").InnerText.Trim().Replace("&nbsp;", ""));
                    // CommentId is the li id with the comment_ prefix removed. It builds the
                    // author anchor id, which is looked up twice for the name and the href.
                    mcModel.CommentId = int.Parse(commentNode.GetAttributeValue("id", "").Replace("comment_", ""));
                    string authorLinkId = "comment_author_" + mcModel.CommentId.ToString();
                    mcModel.UserDisplayName = commentNode.SelectSingleNode(".//a[@id='" + authorLinkId + "']").InnerText;
                    mcModel.UserAvatarUrl = commentNode.SelectSingleNode(".//img[@class='ing_comment_face']").GetAttributeValue("src", "");
                    mcModel.UserId = commentNode.SelectSingleNode(".//a[@id='" + authorLinkId + "']").GetAttributeValue("href", "").Replace("//home.pelvodex.com/u/", "").Replace("/", "");
                    comments.Add(mcModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return model;
        }

        /// <summary>
        /// 问题详情解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static QuestionModel QuestionDetailParse(string htmlContent)
        {
            // Returns the question with its best answer first and then the regular answers, and
            // rethrows wrapped errors when a required node is missing.
            QuestionModel model = new QuestionModel();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                // The question block is required. Several lookups below start with "//" rather
                // than ".//", so they search the whole document even though they are called on
                // questionNode.
                var questionNode = doc.DocumentNode.SelectSingleNode(".//div[@class='qitem_question qclear']");
                //悬赏、头像、用户名
                var avatarNode = questionNode.SelectSingleNode("//img[@class='q_avatar']");
                // The avatar src always gets "https:" in front. The display name is the img's alt
                // text with the home-page suffix label removed.
                model.UserAvatarUrl = "https:" + avatarNode.GetAttributeValue("src", "");
                model.UserDisplayName = avatarNode.GetAttributeValue("alt", "").Replace("的主页", "");
                // UserId is the first bluelink href inside the question block, with "/u/" and
                // every slash removed.
                model.UserId = questionNode.SelectSingleNode(".//a[@class='bluelink']").GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                //问题内容
                model.Content = questionNode.SelectSingleNode("//div[@id='qes_content']").InnerHtml;
                //回答总数
                var totalNode = questionNode.SelectSingleNode("//span[@id='question_award']");
                // The question_award span is optional. When present, its trimmed text sets
                // AnswerCount.
                if (totalNode != null)
                {
                    model.AnswerCount = int.Parse(totalNode.InnerText.Trim());
                }
                //补充内容
                var supplyNode = questionNode.SelectSingleNode("//div[@class='question-supply q_content']");
                if (supplyNode != null)
                {
                    model.Content = model.Content + supplyNode.InnerHtml;
                }
                // The asker's total-score span is required and must parse as an integer.
                model.AuthorYuanDouCount = int.Parse(questionNode.SelectSingleNode("//span[@id='question_user_allscore']").InnerText);
                var answerList = new List<AnswerModel>();
                model.AnswerList = answerList;
                //最佳回答
                var answerBestItem = doc.DocumentNode.SelectSingleNode("//div[@id='panelBestAnswer']");
                if (answerBestItem != null)
                {
                    var answerItemModel = new AnswerModel();
                    answerItemModel.IsBest = true;
                    // AnswerId comes from the inner div's id with the span_ prefix removed. The
                    // digg count span is required.
                    answerItemModel.AnswerId = int.Parse(answerBestItem.SelectSingleNode(".//div[@class='qitem_best_answer_inner qclear']").GetAttributeValue("id", "").Replace("span_", ""));
                    answerItemModel.DiggCount = int.Parse(answerBestItem.SelectSingleNode(".//span[@class='q_diggbury_count']").InnerText.Trim());
                    var contentNode = answerBestItem.SelectSingleNode(".//div[@class='q_content']");
                    // ContentHtml keeps the markup as is for the best answer, while Content holds
                    // its plain text.
                    answerItemModel.ContentHtml = contentNode.InnerHtml;
                    answerItemModel.Content = contentNode.InnerText;
                    //作者园豆数
                    var authorYuanDouNode = answerBestItem.SelectSingleNode(".//span[@class='red']");
                    // The red span, when present, holds the score awarded to this answer.
                    if (authorYuanDouNode != null)
                    {
                        answerItemModel.BestAnswerYuanDouCount = int.Parse(authorYuanDouNode.InnerText.Trim());
                    }
                    var answerByNode = answerBestItem.SelectSingleNode(".//div[@class='answer_author']");
                    var answerByLinkNode = answerByNode.SelectSingleNode(".//a[@class='bluelink']");
                    answerItemModel.UserDisplayName = answerByLinkNode.InnerText.Trim();
                    answerItemModel.UserId = answerByLinkNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                    //园豆、发表日期
                    var authorInfoText = answerByNode.InnerText.Replace("\n", "").Replace("：", "");
                    var yuanDouText = UrlParseUtil.GetValue(authorInfoText.Replace(" ", ""), "园豆", @"\|");
                    int yuandouCount = 0;
                    if (int.TryParse(yuanDouText, out yuandouCount))
                    {
                        answerItemModel.YuanDouCount = yuandouCount;
                    }
                    // The date is whatever follows the last "|" in the author text. With no "|",
                    // LastIndexOf returns -1 and Substring(-1) throws. A date that does not parse
                    // leaves PostDate at its default.
                    var answerTimeStr = authorInfoText.Substring(authorInfoText.LastIndexOf('|')).Replace("|", "").Trim();
                    DateTime answerDate;
                    if (DateTime.TryParse(answerTimeStr, out answerDate))
                    {
                        answerItemModel.PostDate = answerDate;
                    }
                    // Comments under the best answer are read by the shared helper, which throws
                    // on a missing required node.
                    answerItemModel.CommentList = GetAnswerCommentList(answerBestItem);
                    answerList.Add(answerItemModel);
                }
                //回答列表
                var answerItemNodes = doc.DocumentNode.SelectNodes("//div[@class='q_answeritem qclear']");
                // With no regular answers, the model returns holding only the best answer, if
                // there was one.
                if (answerItemNodes == null)
                {
                    return model;
                }
                foreach (var answerNode in answerItemNodes)
                {
                    var answerItemModel = new AnswerModel();
                    answerItemModel.AnswerId = int.Parse(answerNode.GetAttributeValue("id", "").Replace("span_", ""));
                    var contentNode = answerNode.SelectSingleNode(".//div[@class='q_content']");
                    // Newlines and paragraph open and close tags are removed from the HTML.
                    answerItemModel.ContentHtml = contentNode.InnerHtml.Replace("\n", "").Replace("<p>", "").Replace("</p>", "");
                    answerItemModel.Content = contentNode.InnerText;
                    answerItemModel.DiggCount = int.Parse(answerNode.SelectSingleNode(".//span[@class='q_diggbury_count']").InnerText);
                    //回答者头像、昵称、园豆、发布日期
                    var answerByNode = answerNode.SelectSingleNode(".//div[@class='answer_author']");
                    var answerByLinkNode = answerByNode.SelectSingleNode(".//a[@class='bluelink']");
                    answerItemModel.UserDisplayName = answerByLinkNode.InnerText;
                    answerItemModel.UserId = answerByLinkNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                    // The score text is the third sibling node after the author link, text nodes
                    // included. It is trimmed and passed through StringToInt.
                    var yuanDouText = answerByLinkNode.NextSibling.NextSibling.NextSibling.InnerText.Trim().Replace("\n", "");
                    answerItemModel.YuanDouCount = UrlParseUtil.StringToInt(yuanDouText);
                    // The date is the third sibling after the graylink anchor. It is parsed with
                    // DateTime.Parse, unlike the TryParse used for the best answer, so a bad date
                    // fails the whole call.
                    var postDateText = answerByNode.SelectSingleNode(".//a[@class='graylink']").NextSibling.NextSibling.NextSibling.InnerText.Trim().Replace("\n", "").Replace("\r", "");
                    answerItemModel.PostDate = DateTime.Parse(postDateText);
                    answerItemModel.CommentList = GetAnswerCommentList(answerNode);
                    answerList.Add(answerItemModel);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return model;
        }

        /// <summary>
        /// 问题回答详情解析
        /// </summary>
        /// <param name="answerNode"></param>
        /// <returns></returns>
        static List<BlogCommentModel> GetAnswerCommentList(HtmlNode answerNode)
        {
            // Collects the comments under one answer node. There is no try/catch here, so errors
            // pass up to QuestionDetailParse and are wrapped there. With no comment list, the
            // result is empty.
            var commentlist = new List<BlogCommentModel>();
            var commentNodes = answerNode.SelectNodes(".//div[@class='q_answercommlist']");
            if (commentNodes != null)
            {
                foreach (var node in commentNodes)
                {
                    var commentModel = new BlogCommentModel();
                    // CommentId is the div id with the c_ prefix removed. It builds the digg_,
                    // bury_ and author anchor ids below.
                    commentModel.CommentId = int.Parse(node.GetAttributeValue("id", "").Replace("c_", ""));
                    commentModel.CommentText = node.SelectSingleNode(".//div[@class='q_comment_body q_content']").InnerText;
                    // The digg and bury counts are optional. A missing span, or text that is not
                    // numeric, leaves them at their defaults.
                    var diggNode = node.SelectSingleNode(".//a[@id='digg_" + (commentModel.CommentId).ToString() + "']/span");
                    if (diggNode != null)
                    {
                        int dig = 0;
                        if (int.TryParse(diggNode.InnerText, out dig))
                        {
                            commentModel.DiggCount = dig;
                        }
                    }
                    var buryNode = node.SelectSingleNode(".//a[@id='bury_" + (commentModel.CommentId).ToString() + "']/span");
                    if (buryNode != null)
                    {
                        int bury = 0;
                        if (int.TryParse(buryNode.InnerText, out bury))
                        {
                            commentModel.BuryCount = bury;
                        }
                    }
                    // The author anchor is required. UserId is its href with "/u/" and every slash
                    // removed.
                    var aNode = node.SelectSingleNode(".//a[@id='q_a_comment_author_" + (commentModel.CommentId).ToString() + "']");
                    commentModel.UserDisplayName = aNode.InnerText;
                    commentModel.UserId = aNode.GetAttributeValue("href", "").Replace("/u/", "").Replace("/", "");
                    // The last child node of the answer_author div, flattened and trimmed, is the
                    // date candidate. A value that does not parse leaves CommentDateTime at its
                    // default, and a missing answer_author div throws.
                    var datenode = node.SelectSingleNode(".//div[@class='answer_author']").LastChild;
                    if (datenode != null)
                    {
                        var timeStr = datenode.InnerText.Replace("\n", "").Trim();
                        DateTime commentdatetime;
                        if (DateTime.TryParse(timeStr, out commentdatetime))
                        {
                            commentModel.CommentDateTime = commentdatetime;
                        }

                    }
                    commentlist.Add(commentModel);

                }
            }
            return commentlist;
        }

        /// <summary>
        /// 消息列表解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<MsgModel> ListMsgListParse(string htmlContent)
        {
            // Returns one MsgModel per message row, an empty list for a page without rows, and
            // rethrows wrapped errors.
            List<MsgModel> result = new List<MsgModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var nodeList = doc.DocumentNode.SelectNodes("//tr");
                if (nodeList == null)
                {
                    return result;
                }
                foreach (var node in nodeList)
                {
                    var model = new MsgModel();
                    // Every tr on the page is visited, but only rows whose id contains msg_item
                    // become messages. Other rows, such as headers, are skipped.
                    if (node.GetAttributeValue("id", "").Contains("msg_item"))
                    {
                        //消息id
                        model.MsgId = int.Parse(node.GetAttributeValue("id", "").Replace("msg_item_", ""));
                        // A leading cell that holds only the read or unread state is removed from
                        // the row. After this, the name cell is at index 0 in both layouts, and
                        // the title and date cells are at 1 and 2.
                        var firstCell = node.SelectNodes(".//td")[0];
                        if (firstCell.InnerText == "已读" || firstCell.InnerText == "未读")
                        {
                            firstCell.Remove();
                        }
                        var nameCell = node.SelectNodes(".//td")[0];
                        //接受用户名称
                        model.ReceiveUserName = nameCell.InnerText.Replace("\r", "").Replace("\n", "").Trim();
                        // Two fixed sender names map to their message types. Any other name leaves
                        // MsgType at its default.
                        if (model.ReceiveUserName == "博客园团队")
                        {
                            model.MsgType = MsgType.Cnblog;
                        }
                        if (model.ReceiveUserName == "系统通知")
                        {
                            model.MsgType = MsgType.System;
                        }
                        //接受用户id
                        var aNode = node.SelectSingleNode(".//a[@class='contactLink']");
                        // ReceiveUserId is set only when the contact link has a non-empty href.
                        // The href with its home prefix and slashes removed must then be numeric.
                        if (aNode != null && !string.IsNullOrEmpty(aNode.GetAttributeValue("href", "")))
                        {
                            model.ReceiveUserId = int.Parse(aNode.GetAttributeValue("href", "").Replace("//home.pelvodex.com/u/", "").Replace("/", ""));
                        }
                        //标题
                        model.Title = node.SelectNodes(".//td")[1].InnerText.Replace("\r", "").Replace("\n", "").Trim();
                        //接受时间
                        model.PostDate = DateTime.Parse(node.SelectNodes(".//td")[2].InnerText);
                        result.Add(model);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// 消息内容解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<MsgContentModel> ListMsgContentListParse(string htmlContent)
        {
            // Returns one MsgContentModel per message li in a conversation, an empty list for a
            // page without li elements, and rethrows wrapped errors.
            List<MsgContentModel> result = new List<MsgContentModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var nodes = doc.DocumentNode.SelectNodes("//li");
                if (nodes == null)
                {
                    return result;
                }
                foreach (var node in nodes)
                {
                    // Only li elements whose id contains li_msg are messages. Id is the number
                    // after the li_msg_ prefix.
                    if (node.GetAttributeValue("id", "").Contains("li_msg"))
                    {
                        var model = new MsgContentModel();
                        //消息id
                        model.Id = int.Parse(node.GetAttributeValue("id", "").Replace("li_msg_", ""));
                        // The first img is required, and its src always gets "https:" in front.
                        // aNode and divNode are the first anchor and the first div inside the li.
                        model.UserAvatarUrl = "https:" + node.SelectSingleNode(".//img").GetAttributeValue("src", "");
                        var aNode = node.SelectNodes(".//a")[0];
                        var divNode = node.SelectNodes(".//div")[0];
                        // When the image title is the system-notice label, that label becomes the
                        // display name and UserIdInt is not set. Otherwise the name and the
                        // numeric id come from the first anchor.
                        if (node.SelectSingleNode(".//img").GetAttributeValue("title", "") != "系统通知")
                        {
                            model.UserDisplayName = aNode.GetAttributeValue("title", "");
                            model.UserIdInt = int.Parse(aNode.GetAttributeValue("href", "").Replace("//home.pelvodex.com/u/", "").Replace("/", ""));
                        }
                        else
                        {
                            model.UserDisplayName = "系统通知";
                        }
                        // The time is what remains of the first div's text after removing line
                        // breaks, the delete label and the display name. It must then parse as a
                        // date.
                        var timeString = divNode.InnerText.Replace("\n", "").Replace("\r", "").Replace("删除", "").Replace(model.UserDisplayName, "").Trim();
                        model.PostDate = DateTime.Parse(timeString);
                        //消息内容
                        var bubble = node.SelectSingleNode(".//div[@class='bubble-content']");
                        model.MsgBody = bubble.InnerText.Replace("\n", "").Trim();
                        result.Add(model);
                    }
                }
                // The reply id is read once for the whole conversation from the first anchor with
                // the hand class: the first run of digits in its onclick is copied into every
                // message. With no messages this step is skipped. With messages but no such
                // anchor, the null access throws.
                if (result.Count > 0)
                {
                    var replyLinkNode = doc.DocumentNode.SelectSingleNode("//a[@class='hand']");
                    var replyIdMatch = Regex.Match(replyLinkNode.GetAttributeValue("onclick", ""), @"[0-9]+");
                    if (replyIdMatch.Success)
                    {
                        var replyMsgId = int.Parse(replyIdMatch.Value);
                        result.ForEach(f =>
                        {
                            f.ReplyMsgId = replyMsgId;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            return result;
        }
        #endregion
        #region 排行

        /// <summary>
        /// 排行解析
        /// </summary>
        /// <param name="htmlContent"></param>
        /// <returns></returns>
        public static List<TopUserModel> ListTopUserParse(string htmlContent)
        {
            // Returns one TopUserModel per table cell, and rethrows wrapped errors. A page without
            // a tbody or any td throws, so there is no empty-list result.
            List<TopUserModel> result = new List<TopUserModel>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(htmlContent);
            try
            {
                var tbodyNode = doc.DocumentNode.SelectSingleNode("//tbody");
                var tdNodes = tbodyNode.SelectNodes(".//td");
                // Each td becomes one user, not each row. The cell needs at least two small
                // elements and one anchor.
                foreach (var td in tdNodes)
                {
                    var model = new TopUserModel();
                    var smallNodes = td.SelectNodes(".//small");
                    // The rank is the first small element, once its literal ".&nbsp;" suffix is
                    // removed. For example, "3.&nbsp;" gives 3.
                    model.Ranking = int.Parse(smallNodes[0].InnerText.Replace(".&nbsp;", ""));
                    var aNode = td.SelectSingleNode(".//a");
                    model.UserDisplayName = aNode.InnerText;
                    // UserId is the anchor href with the www host prefix and every slash removed.
                    model.UserId = aNode.GetAttributeValue("href", "").Replace("https://www.pelvodex.com/", "").Replace("/", "");
                    // The score is the number after the last comma in the second small element,
                    // once spaces and ")" are removed. "(12,3456)" becomes "(12,3456", the last
                    // comma is at index 3, and Substring(4) gives 3456. With no comma, the whole
                    // text is parsed.
                    var scoreText = smallNodes[1].InnerText.Replace(" ", "").Replace(")", "");
                    var index = scoreText.LastIndexOf(',');
                    model.BlogScore = int.Parse(scoreText.Substring(index + 1));
                    result.Add(model);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        #endregion
    }
}
