/*
 * Reads and writes T as JSON with Newtonsoft.Json (so [JsonProperty] names hold), from text or
 * downloaded from a web address.
 */
using System.Net.Http;
using Newtonsoft.Json;

namespace LanmeNo.CommonControls.HelperClasses
{
    public static class JsonDeserializer<T>
    {
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>The value the text holds; default when the text is empty or not JSON of that shape.</summary>
        public static T DeserializeJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        public static string Serialize(T value) => JsonConvert.SerializeObject(value, Formatting.Indented);

        /// <summary>Throws when the download fails; otherwise as DeserializeJson.</summary>
        public static T DeserializeJsonFromUrl(string url) =>
            DeserializeJson(_client.GetStringAsync(url).GetAwaiter().GetResult());
    }
}
