/*
 * User activity kinds. Each value from 0 to 4 has two names that share one number and one
 * Description; KnowledgeComment (5) has only one name. Because names repeat, ToString on 0 may
 * give either AddMonment or Monment, so compare the values rather than the names.
 */
using System.ComponentModel;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 用户动态类型；解析器用AddXxx/CommentXxx，app用另一套名字，两者同值
    /// </summary>
    public enum UserMonmentType
    {
        [Description("发布闪存")]
        AddMonment = 0,
        [Description("发布闪存")]
        Monment = AddMonment,
        [Description("发表博客")]
        AddBlog = 1,
        [Description("发表博客")]
        Blog = AddBlog,
        [Description("评论博客")]
        CommentBlog = 2,
        [Description("评论博客")]
        BlogComment = CommentBlog,
        [Description("博问")]
        CommentQuestion = 3,
        [Description("博问")]
        QuestionComment = CommentQuestion,
        [Description("评论新闻")]
        CommentNews = 4,
        [Description("评论新闻")]
        NewsComment = CommentNews,
        [Description("评论知识库")]
        KnowledgeComment = 5
    }
}
