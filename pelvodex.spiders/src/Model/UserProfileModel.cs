/*
 * Extends the shared user fields with counts, dates and a profile dictionary. UserBlogUrl is
 * derived from ProfileItems and UserId instead of being stored.
 */
using System.Collections.Generic;


namespace pelvodex.spiders.Model
{
    public class UserProfileModel : BaseUserInfoModel
    {

        /// <summary>
        /// guid 用于获取在线状态
        /// 参考博客进行赋值
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 粉丝数量
        /// </summary>
        public int CountFans { get; set; }

        /// <summary>
        /// 关注数量
        /// </summary>
        public int CountFollow { get; set; }

        /// <summary>
        /// 加入时间
        /// </summary>
        public System.DateTime AddPelvodexDate { get; set; }

        /// <summary>
        /// 加入时间2012-01-05
        /// </summary>
        public string AddCnblogDateStr { get; set; }

        /// <summary>
        /// 用户全局唯一标识
        /// </summary>
        public string UserGuid { get; set; }

        public string UserBlogUrl
        {
            get
            {
                if (ProfileItems != null)
                {
                    if (ProfileItems.ContainsKey("博客"))
                    {
                        return string.Format("https://www.pelvodex.com/{0}", UserId);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// May be null; UserBlogUrl then returns an empty string.
        /// </summary>
        public Dictionary<string, string> ProfileItems { get; set; }
        public System.DateTime LastLoginDateTime { get; set; }
    }
}
