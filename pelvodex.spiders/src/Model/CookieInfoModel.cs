/*
 * Holds one cookie's name, value and expiry time.
 */
using System;

namespace pelvodex.spiders.Model
{
    public class CookieInfoModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public DateTime ExpiresDate { get; set; }
    }
}
