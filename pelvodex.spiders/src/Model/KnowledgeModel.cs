/*
 * Knowledge-base article data. Id is the SQLite primary key, so no two cached articles share an
 * Id. All the other properties, Content included, are mapped as ordinary columns.
 */
using System;

namespace pelvodex.spiders.Model
{
    /// <summary>
    /// 知识库文章；列表缓存在SQLite
    /// </summary>
    public class KnowledgeModel
    {
        [SQLite.PrimaryKey]
        public int Id { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public string KnowledgeCategoryName { get; set; }
        public string Author { get; set; }
        public int ViewCount { get; set; }
        public int Diggcount { get; set; }
        public DateTime DateAdded { get; set; }
        public string LinkSource { get; set; }
        public string Content { get; set; }
    }
}
