using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Communication.Services
{
    /// <summary>
    /// Sends requests to the game's server in the background; the answer's text is the task's
    /// result, and a refused connection or an error status fails the task.
    /// </summary>
    public static class HttpService
    {
        private static readonly HttpClient s_client = new HttpClient();

        /// <summary>
        /// A GET, or a POST of the body as JSON when there is one.
        /// </summary>
        public static async Task<string> Send(string url, string body)
        {
            HttpResponseMessage response = body == null
                ? await s_client.GetAsync(url)
                : await s_client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
