/*
 * OAuth access token with its lifetime. IsExpire is true when access_token is empty or once the
 * local clock reaches RefreshTime plus expires_in seconds; a token refreshed at 10:00 with 3600
 * expires at 11:00.
 */
using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 开放接口的ACCESS TOKEN（字段名与OAuth返回的JSON一致）
    /// </summary>
    public class Token
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// 获取token的本地时间
        /// </summary>
        public DateTime RefreshTime { get; set; }
        /// <summary>
        /// 没有token或已过有效期
        /// </summary>
        public bool IsExpire => string.IsNullOrEmpty(access_token) || DateTime.Now >= RefreshTime.AddSeconds(expires_in);
    }
}
