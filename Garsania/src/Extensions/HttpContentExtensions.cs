/*
 * Reads an HTTP body as text and deserializes it into T with Json.NET. A body that is the JSON
 * literal null gives default(T).
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Garsania.Extensions
{
    public static class HttpContentExtensions
    {
        public static async Task<T> ReadAsJsonAsync<T>(this HttpContent content)
        {
            var json = await content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
