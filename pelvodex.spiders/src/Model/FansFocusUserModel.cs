/*
 * Follow or fan list entry: BaseUserInfoModel plus a UserGuid string and an IsMyFocus flag.
 */
namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 关注/粉丝列表里的用户
    /// </summary>
    public class FansFocusUserModel : BaseUserInfoModel
    {
        public string UserGuid { get; set; }
        public bool IsMyFocus { get; set; }
    }
}
