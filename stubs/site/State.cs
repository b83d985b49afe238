// Stands in for the pelvodex.com web site: its data (users, posts, news, questions, moments,
// knowledge articles, messages, collections, follows), seeded from seed.json at start and
// changed by the writes the site answers.
using System.Text.Json;

namespace PelvodexSite;

public class User
{
    public int Id, BlogId, Beans;
    public string Alias, Name, Password, Guid, Avatar, City;
    public DateTime Joined;
    public List<string> Follows = new();
    public List<Cat> Cats = new();
}

public class Cat { public int Id; public string Name; }

public class Post
{
    public int Id, Cat, UserCat, Views, Diggs;
    public string Author, Title, Summary, Body;
    public DateTime Date;
    public HashSet<string> Diggers = new();
}

/// <summary>A comment on a post, news item, moment or answer (On is the id of what it is on).</summary>
public class Comment
{
    public int Id, On, Parent, ReplyTo, Digg, Bury;
    public string Author, Body;
    public DateTime Date;
    public HashSet<string> Voters = new();
}

public class News
{
    public int Id, Views, Diggs;
    public string Title, Summary, Body, Topic;
    public DateTime Date;
    public HashSet<string> Diggers = new();
}

public class Question
{
    public int Id, Reward, Views, Best;
    public string Author, Title, Content;
    public List<string> Tags = new();
    public DateTime Date;
}

public class Answer { public int Id, Q, Digg; public string Author, Content; public DateTime Date; }

public class Ing { public int Id; public string Author, Content; public DateTime Date; }

public class Kb
{
    public int Id, Views, Diggs;
    public string Category, Title, Summary, Content, Source;
    public DateTime Date;
    public HashSet<string> Diggers = new();
}

public class Msg { public int Id, Thread; public string From, To, Title, Body; public DateTime Date; public bool Read; }

public class Collect { public int Id; public string Owner, Title, Url; public DateTime Date; }

public class State
{
    public List<User> Users = new();
    public List<Post> Posts = new();
    public List<Comment> BlogComments = new(), NewsComments = new(), IngComments = new(), AnswerComments = new();
    public List<News> News = new();
    public List<Question> Questions = new();
    public List<Answer> Answers = new();
    public List<Ing> Ings = new();
    public List<Kb> Kbs = new();
    public List<Msg> Msgs = new();
    public List<Collect> Collects = new();
    /// <summary>session cookie value → user alias</summary>
    public Dictionary<string, string> Sessions = new();
    /// <summary>access tokens handed out by the OAuth endpoint</summary>
    public HashSet<string> Tokens = new();

    public static State Load(string path) => JsonSerializer.Deserialize<State>(File.ReadAllText(path),
        new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });

    /// <summary>A user by alias or by numeric id, as the site's /u/{x}/ pages accept both.</summary>
    public User User(string key) => Users.FirstOrDefault(u => string.Equals(u.Alias, key, StringComparison.OrdinalIgnoreCase) || u.Id.ToString() == key);

    public Post Post(string user, int id) => Posts.FirstOrDefault(p => p.Id == id && string.Equals(p.Author, user, StringComparison.OrdinalIgnoreCase));

    public static int Next(IEnumerable<int> ids) => ids.DefaultIfEmpty(0).Max() + 1;
}
