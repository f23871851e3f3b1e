/*
 * Text helpers for the proxy API: fetches the API's answer over HTTP, and cuts the text between two
 * markers out of a command line.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GetLocalIP
{
    class IpInfoGenerator
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// GET 请求，返回响应正文；请求失败时返回 null。
        /// </summary>
        public static async Task<string> GetJsonFromApi(string url)
        {
            try
            {
                return await client.GetStringAsync(url);
            }
            catch (Exception ex)
            {
                Console.WriteLine("请求API失败: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 取第一个 start 与其后第一个 end 之间的文本；任一个找不到时返回 ""。
        /// </summary>
        public static string GetMiddleText(string text, string start, string end)
        {
            int from = text.IndexOf(start);
            if (from < 0) return "";
            from += start.Length;
            int to = text.IndexOf(end, from);
            if (to < 0) return "";
            return text.Substring(from, to - from);
        }
    }
}
