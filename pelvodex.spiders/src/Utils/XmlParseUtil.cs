/*
 * Reads text and lists out of XML strings with XmlDocument. Each method loads the whole string,
 * then picks nodes by XPath or by child position. Any failure inside, whether malformed XML, a
 * missing node or an unparsable number, is replaced by a plain Exception with a fixed message and
 * no inner exception. The list readers use the second top-level node as the root and read its
 * "entry" children by position, so element order must match.
 */
using pelvodex.spiders.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace pelvodex.spiders.Utils
{
    public class XmlParseUtil
    {
        public static string BlogContentParse(string xmlContent)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlContent);
                // Takes the first <string> element anywhere in the document. When there is none,
                // InnerText is read on null, and the resulting error becomes the generic
                // exception.
                return doc.SelectSingleNode("//string").InnerText;
            }
            catch (Exception)
            {
                throw new Exception("解析错误");
            }

        }

        public static string NewsContentParse(string xmlContent)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlContent);
                // Finds a Content element directly under a NewsBody element at any depth.
                return doc.SelectSingleNode("//NewsBody/Content").InnerText;
            }
            catch (Exception)
            {
                throw new Exception("解析错误");
            }

        }

        /// <summary>
        /// 获取用户博客列表
        /// </summary>
        /// <param name="xmlContent"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static List<BlogModel> UserBlogListParse(string xmlContent)
        {

            XmlDocument doc = new XmlDocument();

            List<BlogModel> BlogList = new List<BlogModel>();
            try
            {
                doc.LoadXml(xmlContent);
                // Index 1 is the second top-level node; a document without one throws and is
                // reported as a parse error.
                XmlNodeList nodeList = doc.ChildNodes[1].ChildNodes;
                // Six or fewer root children return an empty list without reading them.
                if (nodeList.Count <= 6) //表示没数据
                {
                    return BlogList;
                }
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name == "entry") //博客
                    {
                        BlogModel blogModel = new BlogModel();
                        XmlNodeList childNodeList = node.ChildNodes;
                        // Children 0 to 3 give id, title, description and date, 4 to 6 are
                        // skipped, and 7 to 9 give the agree, read and comment counts. Other
                        // BlogModel fields keep their defaults.
                        blogModel.BlogId = int.Parse(childNodeList.Item(0).InnerText);
                        blogModel.Title = childNodeList.Item(1).InnerText;
                        blogModel.Description = childNodeList.Item(2).InnerText;
                        blogModel.PostDate = DateTime.Parse(childNodeList.Item(3).InnerText);
                        blogModel.AgreeCount = int.Parse(childNodeList.Item(7).InnerText);
                        blogModel.ReadCount = int.Parse(childNodeList.Item(8).InnerText);
                        blogModel.CommentCount = int.Parse(childNodeList.Item(9).InnerText);
                        BlogList.Add(blogModel);
                    }
                }
                return BlogList;
            }
            catch (Exception)
            {
                throw new Exception("解析错误");
            }

        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="xmlContent"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static List<FansFocusUserModel> UserListParse(string xmlContent)
        {

            XmlDocument doc = new XmlDocument();

            List<FansFocusUserModel> focusUserList = new List<FansFocusUserModel>();
            try
            {
                doc.LoadXml(xmlContent);
                XmlNodeList nodeList = doc.ChildNodes[1].ChildNodes;
                // Only an empty root returns early; other non-entry children are simply skipped by
                // the loop.
                if (nodeList.Count == 0) //表示没数据
                {
                    return focusUserList;
                }
                foreach (XmlNode node in nodeList)
                {
                    if (node.Name == "entry")
                    {
                        FansFocusUserModel userModel = new FansFocusUserModel();
                        XmlNodeList childNodeList = node.ChildNodes;
                        userModel.UserId = childNodeList.Item(0).InnerText.Replace("http://www.pelvodex.com/", "").Replace("/", "");
                        userModel.UserDisplayName = childNodeList.Item(1).InnerText;
                        userModel.UserAvatarUrl = childNodeList.Item(5).InnerText;
                        focusUserList.Add(userModel);


                    }
                }
                return focusUserList;
            }
            catch (Exception)
            {
                throw new Exception("解析错误");
            }

        }
    }
}
