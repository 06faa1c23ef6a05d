/*
 * Provides small HttpClient helpers: posting an object as JSON, turning a non-success status into
 * an exception, and reading a JSON body back into a type. All JSON passes through Json.NET, so the
 * JsonProperty names and EnumMember texts of the request and response types apply in both
 * directions.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Garsania.Allergenius.Extensions
{
    public static class HttpExtensions
    {
        /// <summary>
        /// The message holds the numeric status code, which callers look for (e.g. "401", "403").
        /// </summary>
        public static HttpResponseMessage SuccessOrException(this HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                // The cast puts the number into the text, so a 401 reply yields a message
                // containing "401", which callers search for.
                throw new HttpRequestException($"Request failed with status code {(int)response.StatusCode} ({response.ReasonPhrase}).");
            }

            return response;
        }

        public static async Task<T> ReadAsJsonAsync<T>(this HttpContent content)
        {
            string json = await content.ReadAsStringAsync();
            // A body that is the JSON literal null gives default(T).
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient httpClient, string requestUri, T value)
        {
            // The whole value is serialized before the post and sent as UTF-8 with the
            // application/json content type.
            var content = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
            return httpClient.PostAsync(requestUri, content);
        }
    }
}
