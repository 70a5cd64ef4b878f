/*
 * Builds the HTML page shown in the help window, either by fetching the item list from the online
 * service on every lookup or by searching a previously synchronized list. Both paths match keys
 * ignoring case and fall back to a default welcome page when nothing matches. Synchronization
 * calls GetHelpOnlineContent to fetch all items, then ChangeToOfflineImages to download each image
 * to disk and point the HTML at the local copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using LanmeNo.HelpWindow.Common;

namespace LanmeNo.HelpWindow.ToolTipModlessWindow
{
    public class HelpProvider
    {
       private string _url = "https://api.tooltips.example/public/vendors/vendor/content/tooltips";
        /// <summary>
        /// Downloads and deserializes the full list on every call. If the download or parsing
        /// throws, the result is an empty string.
        /// </summary>
        public string GetHelpOnlinePageSource(string key, string imagePath)
        {
            var result = string.Empty;

            try
            {
                // A null or empty key is replaced by a fixed key.
                if (string.IsNullOrEmpty(key))
                    key = "Key1";

                // Items with a null Key are dropped first, so the ToUpper comparison cannot throw
                // on them.
                result = JsonDeserializer<List<HelpItem>>.DeserializeJsonFromUrl(_url).Where(x=>x.Key != null).ToList()
                    .Where(x => x.Key.ToUpper() == key.ToUpper())
                    .FirstOrDefault()?.Content;

                // If no item matches, or the matching item has null Content, the default page is
                // returned.
                result ??= GetDefaultPageContent(imagePath);
            }
            catch (Exception)
            {

            }

            return result;
        }
        public string GetHelpOfflinePageSource(HelpItemsList itemsList, string key, string helpFilesPath,  string imagePath)
        {
            var result = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(key))
                    key = "Key1";

                // A null Items list or null item keys are passed over through the null-conditional
                // operators.
                var item = itemsList.Items?.FirstOrDefault(x => x.Key?.ToUpper() == key.ToUpper());
                if (item?.Content == null)
                    return GetDefaultPageContent(imagePath);
                result = item.Content;
            }
            catch (Exception)
            {

            }

            // The header and footer are added on every path, so after an exception the page is
            // just the header and footer.
            return GetPageTop() + result + GetPageBottom();
        }
        /// <summary>
        /// On failure this returns a list with null Items, null LastSyncDate and IsOfflineMode
        /// false. On success it is stamped with the current time and marked offline.
        /// </summary>
        public HelpItemsList GetHelpOnlineContent()
        {
            var result = new HelpItemsList();

            try
            {
                var pageContent = JsonDeserializer<List<HelpItem>>.DeserializeJsonFromUrl(_url);
                result.Items = pageContent;
                result.LastSyncDate = DateTime.Now;
                result.IsOfflineMode = true;
            }
            catch (Exception)
            {
                
            }

            return result;
        }

        /// <summary>
        /// Built once and then reused; the getters rebuild them only while they are null or empty.
        /// </summary>
        public static string PageTop { get; set; }
        public static string PageBottom { get; set; }

        public static string GetPageTop()
        {
            if (string.IsNullOrEmpty(PageTop))
                PageTop = "<html>\n" +
                          "<head>\n" +
                          "<style>\n" +
                          "body {\n" +
                          "font-family:\"Segoe UI\", Arial, sans-serif;\n" +
                          "}\n" +
                          "</style>\n" +
                          "</ head>\n" +
                          "<body>\n";

            return PageTop;

        }
        public static string GetPageBottom()
        {
            if (string.IsNullOrEmpty(PageBottom))
                PageBottom = "\n" +
                             "</body>\n" +
                             "</html>";

            return PageBottom;

        }
        public string ChangeToOfflineImages(string fullPageContent, string folderPath)
        {
            var searchStartQuote = "src=\"";
            var searchEndQuote = "\" ";
            var newText = fullPageContent;

            int searchPosition = 0;
            while (true)
            {
                // Find start and end quotes.
                int startIndex = fullPageContent.IndexOf(searchStartQuote, searchPosition);
                if (startIndex < 0)
                {
                    break;
                }
                searchPosition = startIndex + searchEndQuote.Length;

                int endIndex = fullPageContent.IndexOf(searchEndQuote, searchPosition);
                if (endIndex < 0)
                {
                    break;
                }
                // The next search starts after this attribute, so each src value is handled once.
                searchPosition = endIndex + searchEndQuote.Length;

                // Extract.
                int length = endIndex - startIndex + searchEndQuote.Length;
                string imgTag = fullPageContent.Substring(startIndex, length);

                // 5 is the length of the text src=", so the url starts right after it and runs to
                // the next quote.
                int urlStartIndex = 5;
                int urlEndIndex = imgTag.Substring(urlStartIndex).IndexOf('\"');
                string url = imgTag.Substring(urlStartIndex, urlEndIndex);
                var downloadUrl = url;

                // A relative or malformed url throws here, outside the try, and the exception
                // leaves the method for the caller to handle.
                var uri = new Uri(downloadUrl);
                // Only the last path segment is kept, so images with the same file name share one
                // local file.
                string fileName = System.IO.Path.GetFileName(uri.LocalPath);
                var localPath = System.IO.Path.Combine(folderPath, fileName);

                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.DownloadFile(new Uri(downloadUrl), localPath);
                    }
                }
                catch
                {
                    // When the download fails, the original online url stays in the page.
                    localPath = string.Empty;
                }

                if (!string.IsNullOrEmpty(localPath))
                    newText = newText.Replace(url, localPath);
            }

            return newText;
        }

        public static string GetDefaultPageContent(string imagePath)
            
        {
            var result =
                "<p><strong>Welcome to Northwind Helper!</strong><br /><br />Here you will find information about each function so that you can get the most out of the software. Go ahead and have a look &ndash; we&rsquo;re here to help!</p>";

            return GetPageTop() + result + GetPageBottom();
        }
    }
}
