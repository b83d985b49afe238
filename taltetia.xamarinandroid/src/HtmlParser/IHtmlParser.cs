namespace taltetia.xamarinandroid.HtmlParser
{
    /// <summary>
    /// html解析器
    /// </summary>
    /// <typeparam name="T">解析后对象</typeparam>
    public interface IHtmlParser<T>
    {
        /// <summary>
        /// Turns raw HTML into an object of type T.
        /// </summary>
        T parse(string htmlContent);
    }
}
