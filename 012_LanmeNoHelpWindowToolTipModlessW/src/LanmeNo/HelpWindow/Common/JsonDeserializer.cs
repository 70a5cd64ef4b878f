/*
 * Downloads JSON from a web address and reads it as T. Property names match ignoring case, so
 * camelCase JSON fills PascalCase properties.
 */
using System.Net.Http;
using System.Text.Json;

namespace LanmeNo.HelpWindow.Common
{
    public static class JsonDeserializer<T>
    {
        private static readonly HttpClient _client = new HttpClient();

        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        /// <summary>Throws when the download fails or the text is not JSON of that shape.</summary>
        public static T DeserializeJsonFromUrl(string url)
        {
            var json = _client.GetStringAsync(url).GetAwaiter().GetResult();
            return JsonSerializer.Deserialize<T>(json, _options);
        }
    }
}
