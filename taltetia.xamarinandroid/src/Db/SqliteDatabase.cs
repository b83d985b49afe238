using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using SQLite;
using taltetia.xamarinandroid.Models;
using pelvodex.spiders.Model;

namespace taltetia.xamarinandroid.Db
{
    /// <summary>
    /// Local cache of the lists the screens show before the network answers, and the reading
    /// history. One database file in the app's own folder; every value goes in as a parameter.
    /// </summary>
    public class SqliteDatabase
    {
        private const string DbFileName = "pelvodex.db3";

        private static SqliteDatabase instance;
        private SQLiteAsyncConnection connection;

        public static SqliteDatabase Instance()
        {
            if (instance == null)
            {
                instance = new SqliteDatabase();
            }
            return instance;
        }

        private SqliteDatabase()
        {
            // The app's private files folder (what Xamarin maps SpecialFolder.Personal to on a phone).
            var path = Path.Combine(Application.Context.FilesDir.AbsolutePath, DbFileName);
            connection = new SQLiteAsyncConnection(path);
            // The tables must exist before the first query, which may follow at once.
            connection.CreateTablesAsync(CreateFlags.None, typeof(ReadHistoryModel), typeof(BlogModel), typeof(KnowledgeModel),
                typeof(QuestionModel), typeof(MonmentModel), typeof(MonmentReplyMeModel), typeof(SearchContentModel)).Wait();
        }

        /// <summary>
        /// Writes a fetched page in one transaction; rows with the same key are replaced.
        /// Transactions go through RunInTransactionAsync, which lets only one run at a time on the
        /// shared connection.
        /// </summary>
        private Task InsertOrReplaceAllAsync<T>(List<T> list)
        {
            return connection.RunInTransactionAsync(conn =>
            {
                conn.InsertAll(list, "OR REPLACE", false);
            });
        }

        #region 阅读记录

        /// <summary>
        /// A post read again replaces its earlier row (Id is the post's id).
        /// </summary>
        public Task AddReadHistoryModel(ReadHistoryModel model)
        {
            return connection.InsertOrReplaceAsync(model);
        }

        public Task UpdateReadHistory(int blogId, string avatarUrl, int agreeCount)
        {
            return connection.ExecuteAsync("UPDATE ReadHistoryModel SET UserAvatarUrl = ?, AgreeCount = ? WHERE Id = ?", avatarUrl, agreeCount, blogId);
        }

        public Task<List<ReadHistoryModel>> GetReadStatisList()
        {
            return connection.Table<ReadHistoryModel>().OrderByDescending(s => s.ReadDate).ToListAsync();
        }

        public Task RemoveAllReadStatisAsync()
        {
            return connection.DeleteAllAsync<ReadHistoryModel>();
        }

        #endregion

        #region 博客

        public Task UpdateBlogList(List<BlogModel> list)
        {
            return InsertOrReplaceAllAsync(list);
        }

        public Task UpdateTopBlogList(List<BlogModel> list)
        {
            return InsertOrReplaceAllAsync(list);
        }

        public Task<List<BlogModel>> GetViewTopListAsync()
        {
            return connection.Table<BlogModel>().Where(s => s.Is48HourViewTop).OrderBy(s => s.Ranking).ToListAsync();
        }

        public Task<List<BlogModel>> GetDiggTopListAsync()
        {
            return connection.Table<BlogModel>().Where(s => s.Is10DayDiggTop).OrderBy(s => s.Ranking).ToListAsync();
        }

        /// <summary>
        /// The posts of one of a user's own blog categories.
        /// </summary>
        public Task<List<BlogModel>> GetBlogListByCategoryId(string userId, int categoryId)
        {
            return connection.Table<BlogModel>().Where(s => s.UserId == userId && s.UserBlogCategoryId == categoryId)
                .OrderByDescending(s => s.PostDate).ToListAsync();
        }

        /// <summary>
        /// The newest posts saved for one of the site's categories.
        /// </summary>
        public Task<List<BlogModel>> GetBlogListBySiteCategoryId(int categoryId, int count)
        {
            return connection.Table<BlogModel>().Where(s => s.CategoryId == categoryId)
                .OrderByDescending(s => s.PostDate).Take(count).ToListAsync();
        }

        #endregion

        #region 知识库

        public Task UpdateKnowledgeList(List<KnowledgeModel> list)
        {
            return InsertOrReplaceAllAsync(list);
        }

        public Task<List<KnowledgeModel>> GetKnowledgeList(int count)
        {
            return connection.Table<KnowledgeModel>().OrderByDescending(s => s.DateAdded).Take(count).ToListAsync();
        }

        #endregion

        #region 博问

        public Task UpdateQuestionList(List<QuestionModel> list)
        {
            return InsertOrReplaceAllAsync(list);
        }

        public Task<List<QuestionModel>> GetListQuestionAsync(int count, string userId)
        {
            return connection.Table<QuestionModel>().Where(s => s.UserId == userId)
                .OrderByDescending(s => s.DateAdded).Take(count).ToListAsync();
        }

        #endregion

        #region 闪存

        /// <summary>
        /// Rows are keyed by the post's MonmentId within its list type, so a post fetched again
        /// replaces its earlier row.
        /// </summary>
        public Task UpdateMonmentList(List<MonmentModel> list)
        {
            return connection.RunInTransactionAsync(conn =>
            {
                foreach (var item in list)
                {
                    conn.Execute("DELETE FROM MonmentModel WHERE MonmentId = ? AND MonmentType = ?", item.MonmentId, (int)item.MonmentType);
                    conn.Insert(item);
                }
            });
        }

        public Task<List<MonmentModel>> GetMonmentList(int count, MonmentType monmentType)
        {
            return connection.Table<MonmentModel>().Where(s => s.MonmentType == monmentType)
                .OrderByDescending(s => s.DateAdded).Take(count).ToListAsync();
        }

        /// <summary>
        /// Rows are keyed by post, comment and kind (reply or mention).
        /// </summary>
        public Task UpdateMonmentReplyMeList(List<MonmentReplyMeModel> list)
        {
            return connection.RunInTransactionAsync(conn =>
            {
                foreach (var item in list)
                {
                    conn.Execute("DELETE FROM MonmentReplyMeModel WHERE MonmentId = ? AND CommentId = ? AND IsReplyComment = ?", item.MonmentId, item.CommentId, item.IsReplyComment);
                    conn.Insert(item);
                }
            });
        }

        public Task<List<MonmentReplyMeModel>> GetMonmentReplyMeList(int count, bool isComment)
        {
            return connection.Table<MonmentReplyMeModel>().Where(s => s.IsReplyComment == isComment)
                .OrderByDescending(s => s.DateAdded).Take(count).ToListAsync();
        }

        #endregion

        #region 搜索

        public Task<List<SearchContentModel>> GetSearchContentModelList(string category)
        {
            return connection.Table<SearchContentModel>().Where(s => s.SearchCategory == category)
                .OrderByDescending(s => s.PublishTime).ToListAsync();
        }

        #endregion
    }
}
