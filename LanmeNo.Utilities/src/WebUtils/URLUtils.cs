/*
 * Small helpers for files kept at a web address: whether a string is such an address, the file
 * name it ends in, and downloading it to a local path.
 */
using System;
using System.IO;
using System.Net.Http;

namespace LanmeNo.Utilities.WebUtils
{
    public static class URLUtils
    {
        /// <summary>An absolute http or https address; a local path is not one.</summary>
        public static bool IsValidURL(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        /// <summary>The last segment of the address's path, unescaped: "https://host/lib/Stud%20A.rfa?v=2" gives "Stud A.rfa".</summary>
        public static string LastPart(string url)
        {
            var path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : url ?? string.Empty;
            return Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
        }

        /// <summary>Saves the file at url to filePath; false when the download fails.</summary>
        public static bool DownloadFile(string url, string filePath)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                        return false;
                    using (var file = File.Create(filePath))
                        response.Content.CopyToAsync(file).GetAwaiter().GetResult();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
