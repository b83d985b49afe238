/*
 * Wraps a payload with a numeric Code. Success is true only when Code is 200. OK sets that code,
 * while Fail leaves Code at 0, so its Success is false.
 */
namespace pelvodex.spiders.Model
{
    public class ApiResult<T>
    {
        public T Data { get; set; } //返回数据，可直接为List

        public bool Success => Code == 200;  //是否成功

        public string Error { get; set; }   //错误代码

        public int Code { get; set; } //return code

        /// <summary>
        /// OK is generic over its own T1 and returns ApiResult&lt;T1&gt;, whatever the class's T
        /// is.
        /// </summary>
        public static ApiResult<T1> OK<T1>(T1 data)
        {
            return new ApiResult<T1> { Code = 200, Data = data };
        }

        public static ApiResult<T> Fail(string error)
        {
            return new ApiResult<T> { Error = error };
        }

    }

}
