/*
 * Static helpers that pull module kinds, user ids and numeric ids out of site links and page text,
 * using string replacement, substrings and regular expressions. The question, blog, knowledge and
 * news readers remove every '/' and then match a run of digits at the end. Failure handling
 * differs by method: some throw ArgumentException or parse exceptions, others return 0 when
 * nothing matches and -1 when matched text will not fit an int. No state is kept, so calls may
 * come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace pelvodex.spiders.Utils
{
    public class UrlParseUtil
    {
        /// <summary>
        /// Classifies by the first https host found anywhere in the text, checked in this order.
        /// Http links and other hosts give UrlModule.Other.
        /// </summary>
        public static UrlModule GetModelModuleByUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("url is null or empty");
            }
            if (url.Contains("https://www.pelvodex.com"))
            {
                return UrlModule.Blog;
            }
            if (url.Contains("https://q.pelvodex.com"))
            {
                return UrlModule.Question;
            }
            if (url.Contains("https://ing.pelvodex.com"))
            {
                return UrlModule.Monment;
            }
            if (url.Contains("https://kb.pelvodex.com"))
            {
                return UrlModule.Knowledge;
            }
            if (url.Contains("https://news.pelvodex.com"))
            {
                return UrlModule.News;
            }
            return UrlModule.Other;
        }

        public static string GetUserIdByUrl(string url)
        {
            string UserId = string.Empty;
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("url is null or empty");
            }
            // Accepts both http and https here, unlike GetModelModuleByUrl, which only recognises
            // https.
            if (!url.Contains("https://www.pelvodex.com") && !url.Contains("http://www.pelvodex.com"))
            {
                throw new ArgumentException("非博客url");
            }
            if (url.Contains("https://www.pelvodex.com"))
            {
                string reUrl = url.Replace("https://www.pelvodex.com/", "");
                UserId = reUrl.Substring(0, reUrl.IndexOf('/'));
            }
            else
            {
                string reUrl = url.Replace("http://www.pelvodex.com/", "");
                UserId = reUrl.Substring(0, reUrl.IndexOf('/'));
            }
            return UserId;
        }

        public static int GetContentIdByUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("url is null or empty");
            }
            if (url.Contains(".html") || url.Contains("#"))
            {
                int index = url.LastIndexOf('#');
                if (index > 0)
                {
                    // Replace drops every occurrence of the fragment text, not only the trailing
                    // one.
                    url = url.Replace(url.Substring(index), "");
                }
            }
            // With no digits left the string is empty and int.Parse throws FormatException; more
            // digits than an int holds throw OverflowException.
            return int.Parse(Regex.Replace(url, @"[^0-9]+", ""));
        }

        /// <summary>
        /// Joins every digit in the text, so "a1b2" gives 12; text with no digits throws.
        /// </summary>
        public static int GetNumberByString(string str)
        {
            return int.Parse(Regex.Replace(str, @"[^0-9]+", ""));
        }

        /// <summary>
        /// Returns 0 for text that is not an int, because TryParse leaves the out value at 0.
        /// </summary>
        public static int StringToInt(string str)
        {
            int.TryParse(str, out int value);
            return value;
        }

        /// <summary>
        /// 获取问题id,输入以/q开始的url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static int GetQuestionIdByUrl(string url)
        {

            int questionId = 0;
            //https://q.pelvodex.com/q/125513/#ans_for_me
            if (url.Contains("#"))
            {
                url = url.Remove(url.IndexOf('#'));
            }
            // Removing slashes joins the segments, so ".../q/42/" becomes "...q42".
            url = url.Replace("/", "");
            //https://q.pelvodex.com/q/ 125513
            Match m = Regex.Match(url, "[(?<=(q))[0-9]\\d*$", RegexOptions.IgnoreCase);//从后找第一个q开始截取,防止出现开始有个xxxxq那么就会从xxxq开始截了

            // A match needs the text to end in digits. It starts at the first character of the
            // leading bracket class, which includes 'q' and the digits, that has only digits after
            // it. No match returns 0.
            if (m.Success)
            {
                // Example: the match "q42" gives 42. Digits beyond int range make int.Parse throw
                // here instead of returning -1.
                questionId = int.Parse(m.Value.Replace("q", ""));
            }

            return questionId;
        }

        /// <summary>
        /// 获取博客文章id
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static int GetBlogIdByString(string url)
        {
            int blogId = 0;
            if (url.Contains("www.pelvodex.com"))
            {
                url = url.Replace("www.pelvodex.com", "");
                // Keeps only the text before the first '.', if any, which removes the ".html"
                // suffix of an article link.
                if (url.Contains("."))
                {
                    url = url.Remove(url.IndexOf("."));
                }
            }
            url = url.Replace("/", "");

            //如果包括p取最后一位p开始截取,如果不包括p则全匹配
            Match m = Regex.Match(url, "[(?<=(p))[0-9]\\d*$", RegexOptions.IgnoreCase);//加上正反向查询保证以p开始后面为n位数字

            // No digits at the end returns 0; a matched number too long for an int returns -1.
            if (m.Success)
            {
                string id = m.Value.Replace("p", "");
                if (int.TryParse(id, out int parsedId))
                {

                    blogId = parsedId;
                }
                else
                {
                    blogId = -1;
                }
            }
            return blogId;
        }

        /// <summary>
        /// 获取用户dispcode
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetUserIdIntByString(string str)
        {
            // Takes the text between the first "cb_blogId" and the next "cb_" after it. When that
            // text is missing or is not an int, the result is -1.
            int userId = 0;
            string id = GetValue(str, "cb_blogId", "cb_");
            if (int.TryParse(id, out int parsedId))
            {
                userId = parsedId;
            }
            else
            {
                userId = -1;
            }
            return userId;
        }

        public static string GetValue(string str, string s, string e)
        {
            // s and e are placed into the pattern unescaped, so they are read as regex syntax. The
            // lazy match spans line breaks and stops at the first e after s, and no match gives an
            // empty string.
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return rg.Match(str).Value;
        }

        /// <summary>
        /// 获取知识库的id
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static int GetKnowledgeIdByString(string url)
        {
            int contentId = 0;
            if (url.Contains("www.pelvodex.com"))
            {
                url = url.Replace("www.pelvodex.com", "");
                // When the host is present, a '.' must follow it; otherwise IndexOf gives -1 and
                // Remove throws.
                url = url.Remove(url.IndexOf("."));
            }
            url = url.Replace("/", "");

            // Same trailing-digit rule as the blog reader, keyed on 'e'. Text ending in "e55"
            // after slash removal yields 55.
            Match m = Regex.Match(url, "[(?<=(e))[0-9]\\d*$", RegexOptions.IgnoreCase);

            if (m.Success)
            {
                string id = m.Value.Replace("e", "");
                if (int.TryParse(id, out int parsedId))
                {
                    contentId = parsedId;
                }
                else
                {
                    contentId = -1;
                }
            }
            return contentId;
        }

        public static int GetNewsIdByUrl(string url)
        {
            int newsId = 0;
            if (url.Contains("#"))
            {
                // Example: ".../n/789/#top" is cut to ".../n/789/", becomes "...n789" once the
                // slashes go, and gives 789.
                url = url.Remove(url.IndexOf("#"));
            }
            url = url.Replace("/", "");
            Match m = Regex.Match(url, "[(?<=(n))[0-9]\\d*$", RegexOptions.IgnoreCase);

            if (m.Success)
            {
                string id = m.Value.Replace("n", "");
                if (int.TryParse(id, out int parsedId))
                {
                    newsId = parsedId;
                }
                else
                {
                    newsId = -1;
                }
            }
            return newsId;
        }

        /// <summary>
        /// Reads the number between "status/" and the next '/', e.g. ".../status/123/" gives 123.
        /// Throws ArgumentException when "status/" is absent, the link does not end with '/', or
        /// nothing follows "status/" up to a '/'.
        /// </summary>
        public static int GetMonmentIdByUrl(string url)
        {
            if (url.Contains("status/") == false)
            {
                throw new ArgumentException("url 必须包含status/");
            }
            if (url.Substring(url.Length - 1) != "/")
            {
                throw new ArgumentException("url 最后一个字符必须是/");
            }
            // The lazy match takes the shortest text from after the first "status/" to the next
            // '/'.
            Regex regex = new Regex(@"(?<=(status/))[.\s\S]*?(?=(/))", RegexOptions.IgnoreCase);
            Match match = regex.Match(url);
            if (match.Success)
            {
                // Non-numeric text there makes int.Parse throw FormatException rather than the
                // ArgumentException below.
                return int.Parse(match.Value);
            }
            throw new ArgumentException("url截取异常");
        }


    }
}
