/*
 * Holds an empty nested type, NewsCategoryModel, which has no members.
 */
namespace pelvodex.spiders.Model
{
    public class AppConfigModel
    {

        /// <summary>
        /// 新闻网站分类集合
        /// </summary>
        public class NewsCategoryModel
        {

        }

    }

}
