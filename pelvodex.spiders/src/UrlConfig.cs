namespace pelvodex.spiders
{
    /// <summary>
    /// 博客园的所有Url
    /// </summary>
    public class UrlConfig
    {
        #region OAuth相关
        /// <summary>
        /// ClientId
        /// </summary>
        public const string ClientId = "YOUR_CLIENT_ID";

        /// <summary>
        /// ClientSecret
        /// </summary>
        public const string ClientSecret = "YOUR_CLIENT_SECRET";

        /// <summary>
        /// 是否开启软件消息
        /// </summary>
        public const string IsEnableDialog = "https://docs.example/read";
        #endregion

        #region 博客园域名

        /// <summary>
        /// 博客园主页Host
        /// </summary>
        public const string HomeHost = "https://www.pelvodex.com";

        /// <summary>
        /// 新闻主页Host
        /// </summary>
        public const string NewsHost = "https://news.pelvodex.com";

        /// <summary>
        /// 问答主页Host
        /// </summary>
        public const string QuestionHost = "https://q.pelvodex.com";

        /// <summary>
        /// Web Api主页Host
        /// </summary>
        public const string HostWcf = "http://wcf.open.pelvodex.com";

        /// <summary>
        /// 闪存主页Host
        /// </summary>
        public const string MonmentHost = "https://ing.pelvodex.com";

        /// <summary>
        /// 收藏主页Host
        /// </summary>
        public const string CollectHost = "https://wz.pelvodex.com";

        /// <summary>
        /// 知识库主页Host
        /// </summary>
        public const string KnowledgeHost = "https://kb.pelvodex.com";

        /// <summary>
        /// 消息主页Host
        /// </summary>
        public const string MsgHost = "https://msg.pelvodex.com";
        #endregion

        #region 博客园搜索

        /// <summary>
        /// 搜索博客
        /// </summary>
        public const string UrlSearch = "https://api.pelvodex.com/api/ZzkDocuments/{{0}}?keyWords={1}&pageIndex={2}&startDate={3}&endDate={4}&viewTimesAtLeast={5}";

        /// <summary>
        /// 搜索用户
        /// </summary>
        public const string UrlSearchUser = "http://wcf.open.pelvodex.com/blog/bloggers/search?t={0}";
        #endregion

        #region 账户登录相关
        /// <summary>
        /// 博客园主页
        /// </summary>
        public const string UrlPelvodexHome = HomeHost;

        /// <summary>
        /// 登录获取用户Id和用户Alias
        /// </summary>
        public const string UrlLoginUserInfo = "https://passport.pelvodex.com/user/LoginInfo";

        /// <summary>
        /// 账户登录页面
        /// </summary>
        public const string UrlAccountSign = "https://account.pelvodex.com/signin";
        #endregion

        #region 用户信息
        /// <summary>
        /// 用户博客主页
        /// </summary>
        public const string UrlUserPelvodexBlogHome = HomeHost + "/{0}";

        /// <summary>
        /// 用户Home
        /// </summary>
        public const string UrlUserHome = "https://home.pelvodex.com/u/{0}/";

        /// <summary>
        /// 用户账户设置
        /// </summary>
        public const string UrlUserAccountInfo = "https://home.pelvodex.com/set/account/";
        #endregion

        #region 收藏相关
        /// <summary>
        /// 用户收藏列表
        /// </summary>
        public const string UserCollect = CollectHost + "/my/{0}.html";

        /// <summary>
        /// 30天收藏TOP10
        /// </summary>
        public const string CollectTop30Day = CollectHost + "/hot/onemonth/{0}";

        /// <summary>
        /// 删除收藏
        /// </summary>
        public const string DeleteCollect = CollectHost + "/api/wz/{0}";

        /// <summary>
        /// 添加收藏
        /// </summary>
        public const string AddCollect = CollectHost + "/api/wz";
        #endregion

        #region 用户闪存
        /// <summary>
        /// 个人闪存
        /// </summary>
        public const string UserMonment = "https://home.pelvodex.com/ajax/feed/recent?alias={0}";
        #endregion

        #region 访问总榜
        /// <summary>
        /// Top3000总访问
        /// </summary>
        public const string UserTop3000 = "https://www.pelvodex.com/AllBloggers.aspx";
        #endregion

        #region 博客
        /// <summary>
        /// 小记Java
        /// </summary>
        public const string UrlBlogJava = HomeHost + "/cate/java";

        /// <summary>
        /// 小记Cpp
        /// </summary>
        public const string UrlBlogCpp = HomeHost + "/cate/cpp";

        /// <summary>
        /// 小记Android
        /// </summary>
        public const string UrlBlogAndroid = HomeHost + "/cate/android";

        /// <summary>
        /// 小记Php
        /// </summary>
        public const string UrlBlogPhp = HomeHost + "/cate/php";

        /// <summary>
        /// 小记Python
        /// </summary>
        public const string UrlBlogPython = HomeHost + "/cate/python";

        /// <summary>
        /// 小记C
        /// </summary>
        public const string UrlBlogC = HomeHost + "/cate/c";

        /// <summary>
        /// 小记Ios
        /// </summary>
        public const string UrlBlogIos = HomeHost + "/cate/ios";

        /// <summary>
        /// 小记DotNet
        /// </summary>
        public const string UrlBlogDotNet = HomeHost + "/cate/108698";

        /// <summary>
        /// 小记DotNetCore
        /// </summary>
        public const string UrlBlogDotNetCore = HomeHost + "/cate/dotnetcore";

        /// <summary>
        /// 小记Database
        /// </summary>
        public const string UrlBlog108704 = HomeHost + "/cate/108704";

        /// <summary>
        /// 小记Sql
        /// </summary>
        public const string UrlBlogSql = HomeHost + "/cate/108712";

        /// <summary>
        /// 数学
        /// </summary>
        public const string UrlBlog108709 = HomeHost + "/cate/108709";

        /// <summary>
        /// 小记Testing
        /// </summary>
        public const string UrlBlogTesting = HomeHost + "/cate/testing";

        /// <summary>
        /// 小记System
        /// </summary>
        public const string UrlBlogSystem = HomeHost + "/cate/108724";

        /// <summary>
        /// 小记OpenSource
        /// </summary>
        public const string UrlBlogOpenSource = HomeHost + "/cate/opensoure";

        /// <summary>
        /// 区块链
        /// </summary>
        public const string UrlBlogBlockchain = HomeHost + "/cate/blockchain";

        /// <summary>
        /// Web前端
        /// </summary>
        public const string UrlBlogWeb = HomeHost + "/cate/108703";

        /// <summary>
        /// 码道初阶
        /// </summary>
        public const string UrlBlogCodeLife = HomeHost + "/cate/codelife";

        /// <summary>
        /// 游戏开发
        /// </summary>
        public const string UrlBlogGameDev = HomeHost + "/cate/gamedev";

        /// <summary>
        /// 软件设计与思考
        /// </summary>
        public const string UrlBlogSoftDesign = HomeHost + "/cate/108701";

        /// <summary>
        /// 网络空间安全
        /// </summary>
        public const string UrlBlogNetworksecurity = HomeHost + "/cate/networksecurity";

        /// <summary>
        /// 人工智能
        /// </summary>
        public const string UrlBlogAi = HomeHost + "/cate/ai";

        /// <summary>
        /// 程序人生
        /// </summary>
        public const string UrlBlogJob = HomeHost + "/cate/job";


        /// <summary>
        /// 用户粉丝列表
        /// </summary>
        public const string UserFansList = "https://home.pelvodex.com/u/{0}/relation/followers?page={1}";

        /// <summary>
        /// 用户关注列表
        /// </summary>
        public const string UserFocusList = "https://home.pelvodex.com/u/{0}/relation/following?page={1}";

        /// <summary>
        /// 取消关注
        /// </summary>
        public const string DeleteFocus = "https://home.pelvodex.com/ajax/follow/RemoveFollow";

        /// <summary>
        /// 添加关注
        /// </summary>
        public const string AddFocus = "https://home.pelvodex.com/ajax/follow/followUser";

        /// <summary>
        /// 博客主页列表
        /// </summary>
        public const string UrlBlogList = HomeHost + "/legacy/AggSite/AggSitePostList";

        /// <summary>
        /// 博客主页10天带赞（无法滚动加载，需要网页窗口）
        /// </summary>
        public const string UrlBlogListTop10DayDigg = HomeHost + "/aggsite/topdiggs#p{0}";

        /// <summary>
        /// 用户博客列表
        /// </summary>
        public const string UrlUserBlogList = HostWcf + "/blog/u/{0}/posts/{1}/{2}";

        /// <summary>
        /// 用户博客列表的html
        /// </summary>
        public const string UrlUserAllBlogHtmlList = HomeHost + "/{0}/default.html?page={1}";

        /// <summary>
        /// 用户博客分类列表
        /// </summary>
        public const string UrlUserBlogByCategoryList = HomeHost + "/{0}/category/{1}.html";

        /// <summary>
        /// 博客内容
        /// </summary>
        public const string UrlBlogContent = HomeHost + "/{0}/p/{1}.html";

        /// <summary>
        /// 用户博客点赞数量
        /// </summary>
        public const string UrlBlogDiggCount = HomeHost + "/{0}/ajax/BlogPostInfo.aspx?blogId={1}&postId={2}&blogUserGuid={3}";

        /// <summary>
        /// 用户博客浏览数量
        /// </summary>
        public const string UrlBlogViewCount = HomeHost + "/{0}/ajax/GetViewCount.aspx?postId={1}";

        /// <summary>
        /// 用户博客评论数量
        /// </summary>
        public const string UrlBlogCommentCount = HomeHost + "/{0}/ajax/GetCommentCount.aspx?postId={1}";

        /// <summary>
        /// 博客点赞
        /// </summary>
        public const string BlogDigg = HomeHost + "/{0}/ajax/vote/blogpost";

        /// <summary>
        /// 添加评论
        /// </summary>
        public const string BlogAddComment = HomeHost + "/{0}/ajax/PostComment/Add.aspx";

        /// <summary>
        /// 获取博客分类
        /// </summary>
        public const string BlogGetUserBlogCategory = HomeHost + "/{0}/ajax/sidecolumn.aspx";

        /// <summary>
        /// 获取博客评论
        /// </summary>
        public const string BlogGetComment = HomeHost + "/{0}/ajax/GetComments.aspx?postId={1}&pageIndex={2}&anchorCommentId=0";

        /// <summary>
        /// 博客评论点赞或反对
        /// </summary>
        public const string BlogDiggOrBuryComment = HomeHost + "/{0}/ajax/vote/comment";

        /// <summary>
        /// 删除评论
        /// </summary>
        public const string BlogDeleteComment = HomeHost + "/{0}/ajax/comment/DeleteComment.aspx";

        /// <summary>
        /// 更新评论
        /// </summary>
        public const string BlogUpdateComment = HomeHost + "/{0}/ajax/PostComment/Update.aspx";
        #endregion

        #region 新闻
        #region 新闻url
        /// <summary>
        /// 热门新闻(前10周)
        /// </summary>
        public const string UrlNewsHotWeek = NewsHost + "/n/digg?type=week&page={0}";

        /// <summary>
        /// 推荐新闻
        /// </summary>
        public const string UrlNewsRecommend = NewsHost + "/n/recommend?page={0}";

        /// <summary>
        /// 最新新闻
        /// </summary>
        public const string UrlNewsNewest = NewsHost + "/n/page/{0}";

        /// <summary>
        /// 新闻内容
        /// </summary>
        public const string UrlNewsContent = NewsHost + "/n/{0}";

        /// <summary>
        /// 新闻内容
        /// </summary>
        public const string UrlWcfNewsContent = HostWcf + "/news/item/{0}";
        #endregion

        #region 新闻url
        /// <summary>
        /// 新闻点赞
        /// </summary>
        public const string NewsAgree = NewsHost + "/News/VoteNews";

        /// <summary>
        /// 添加评论
        /// </summary>
        public const string NewsAddComment = NewsHost + "/Comment/InsertComment";

        /// <summary>
        /// 获取评论
        /// </summary>
        public const string NewsGetComment = NewsHost + "/CommentAjax/GetComments?contentId={0}";

        /// <summary>
        /// 更新评论
        /// </summary>
        public const string NewsUpdateComment = NewsHost + "/Comment/UpdateComment";

        /// <summary>
        /// 新闻评论点赞或反对
        /// </summary>
        public const string NewsDiggOrBuryComment = NewsHost + "/Comment/VoteNewsComment";

        /// <summary>
        /// 删除评论
        /// </summary>
        public const string NewsDeleteComment = NewsHost + "/Comment/DelComment";
        #endregion
        #endregion

        #region 知识库
        /// <summary>
        /// 知识库
        /// </summary>
        public const string UrlKnowledgeList = KnowledgeHost + "/{0}/";

        /// <summary>
        /// Knowledge base content page. It takes one placeholder, {0}, which sits under the /page/
        /// segment and keeps the trailing slash; UrlKnowledgeList instead puts {0} straight after
        /// the host. When this value is filled with string.Format, any literal brace added to it
        /// must be doubled, as UrlSearch does with {{0}}, or the call throws a FormatException.
        /// Because it is a const built from KnowledgeHost, the compiler joins the two into one
        /// literal and copies that literal into every assembly that reads it. After a change to
        /// KnowledgeHost, those callers must be rebuilt to pick up the new address.
        /// </summary>
        public const string UrlKnowledgeContent = KnowledgeHost + "/page/{0}/";

        /// <summary>
        /// 知识库点赞
        /// </summary>
        public const string KnowledgeDigg = KnowledgeHost + "/mvcajax/vote/VoteArticle?id={0}&type=Digg";
        #endregion

        #region 闪存
        /// <summary>
        /// 最新闪存
        /// </summary>
        /// <remarks>
        /// IngListType	all
        /// PageIndex	1
        /// PageSize	25
        /// </remarks>
        public const string UrlMonmentNewest = MonmentHost + "/ajax/ing/GetIngList?IngListType=all&PageIndex={0}&PageSize={1}";

        /// <summary>
        /// 最近评论
        /// </summary>
        /// <remarks>
        /// IngListType	recentcomment
        /// PageIndex	1
        /// PageSize	25
        /// </remarks>
        public const string UrlMonmentRecentComment = MonmentHost + "/ajax/ing/GetIngList?IngListType=recentcomment&PageIndex={0}&PageSize={1}";

        /// <summary>
        /// 收到的评论
        /// </summary>
        /// <remarks>
        /// IngListType	atme
        /// PageIndex	3
        /// PageSize	25
        /// </remarks>
        public const string UrlMonmentReplyMeComment = MonmentHost + "/ajax/ing/GetIngList?IngListType={0}&PageIndex={1}&PageSize={2}";

        /// <summary>
        /// 我的闪存
        /// </summary>
        /// <remarks>
        /// IngListType	my
        /// PageIndex	2
        /// PageSize	25
        /// </remarks>
        public const string UrlMonmentMy = MonmentHost + "/ajax/ing/GetIngList?IngListType=my&PageIndex={0}&PageSize={1}";

        /// <summary>
        /// 用户闪存
        /// </summary>
        public const string UrlMonmentUser = MonmentHost + "/u/{0}/{1}";

        /// <summary>
        /// 我的关注
        /// </summary>
        /// <remarks>
        /// IngListType	following
        /// PageIndex	1
        /// PageSize	25
        /// </remarks>
        public const string UrlMonmentFollow = MonmentHost + "/ajax/ing/GetIngList?IngListType=following&PageIndex={0}&PageSize={1}";

        /// <summary>
        /// 闪存详情
        /// </summary>
        public const string UrlMonmentContent = MonmentHost + "/u/{0}/status/{1}/";

        /// <summary>
        /// 添加评论
        /// </summary>
        public const string UrlMonmentAddComment = MonmentHost + "/ajax/ing/PostComment";

        /// <summary>
        /// 删除评论
        /// </summary>
        public const string UrlMonmentDeleteComment = MonmentHost + "/ajax/ing/DeleteComment";

        /// <summary>
        /// 删除闪存
        /// </summary>
        public const string UrlMonmentDelete = MonmentHost + "/ajax/ing/del";

        /// <summary>
        /// 添加闪存
        /// </summary>
        public const string UrlMonmentAdd = MonmentHost + "/ajax/ing/Publish";
        #endregion

        #region 问答
        /// <summary>
        /// 最新未解决问题
        /// </summary>
        public const string UrlQuestionUnSolved = "https://q.pelvodex.com/list/unsolved?page={0}";

        /// <summary>
        /// 高分未解决问题
        /// </summary>
        public const string UrlQuestionHighScore = "https://q.pelvodex.com/list/highscore?page={0}";

        /// <summary>
        /// 已解决问题
        /// </summary>
        public const string UrlQuestionSolved = "https://q.pelvodex.com/list/solved?page={0}";

        /// <summary>
        /// 我的问题
        /// </summary>
        public const string UrlQuestionMy = "https://q.pelvodex.com/list/myquestion?page={0}";

        /// <summary>
        /// 用户问题
        /// </summary>
        public const string UrlQuestionUser = "https://q.pelvodex.com/u/{0}/question?page={1}";

        /// <summary>
        /// 问题详情
        /// </summary>
        /// <remarks>
        /// 可以得到接受解决问题的答案用户头像
        /// </remarks>
        public const string UrlQuestionDetail = "https://q.pelvodex.com/q/{0}/";

        /// <summary>
        /// 删除评论
        /// </summary>
        public const string UrlQuestionDeleteComment = "https://q.pelvodex.com/q/DelComment/";

        /// <summary>
        /// 答案点赞或反对
        /// </summary>
        public const string UrlQuestionDiggOrBuryComment = "https://q.pelvodex.com/q/DiggComment/";

        /// <summary>
        /// 为答案添加评论
        /// </summary>
        public const string UrlQuestionAnswerAddComment = "https://q.pelvodex.com/q/AddComment/";

        /// <summary>
        /// 为问题添加回答
        /// </summary>
        public const string UrlQuestionAddAnswer = "https://q.pelvodex.com/q/AddAnswer/";

        /// <summary>
        /// 修改回答
        /// </summary>
        public const string UrlQuestionModifyAnswer = "https://q.pelvodex.com/q/ModifyAnswer/";

        /// <summary>
        /// 删除回答
        /// </summary>
        public const string UrlQuestionDeleteAnswer = "https://q.pelvodex.com/q/DelAnswer/";

        /// <summary>
        /// 删除问题
        /// </summary>
        public const string UrlQuestionDelete = "https://q.pelvodex.com/q/DelQuestion/";
        #endregion

        #region 消息
        /// <summary>
        /// 收件箱消息
        /// </summary>
        public const string UrlMsgInbox = MsgHost + "/Inbox/{0}";

        /// <summary>
        /// 发件箱消息
        /// </summary>
        public const string UrlMsgOutbox = MsgHost + "/Outbox/{0}";

        /// <summary>
        /// 未读消息
        /// </summary>
        public const string UrlMsgUnread = MsgHost + "/unread/{0}";

        /// <summary>
        /// 消息内容
        /// </summary>
        public const string UrlMsgContent = MsgHost + "/item/{0}";

        /// <summary>
        /// 获取未读消息条数
        /// </summary>
        public const string UrlMsgUnreadCount = MsgHost + "/api/message/GetNewMsgCount";

        /// <summary>
        /// 设置所有已读消息
        /// </summary>
        public const string UrlMsgSetRead = MsgHost + "/api/message/read/batch";

        /// <summary>
        /// 回复消息
        /// </summary>
        public const string UrlMsgReply = MsgHost + "/api/message/reply";
        #endregion
    }
}
