using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Implementation of the IEventsSender interface to send a JSON with a series of events to the Google Analytics 4 collector
    /// </summary>
    internal class Ga4EventsSender: IEventsSender
    {
        /// <summary>
        /// The API Secret is generated in the Google Analytics admin interface
        /// </summary>
        private readonly string apiSecret;

        /// <summary>
        /// The Client ID, A unique identifier for a client. 
        /// See: https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters#cid
        /// </summary>
        private readonly string clientId;

        /// <summary>
        /// A unique identifier for a GA4 Data stream where the collected information will be sent. It's generated in the GA4 site.
        /// </summary>
        private readonly string measurementId;

        /// <summary>
        /// Region where the user is
        /// </summary>
        private readonly string region;

        /// <summary>
        /// Http request point.
        /// </summary>
        private readonly HttpClient _client;

        /// <summary>
        /// Base url of the GA4 host and API.
        /// </summary>
        private Uri BaseAddress => new Uri($"https://www.google-analytics.com{debug}/mp/collect?api_secret={apiSecret}&measurement_id={measurementId}");

        /// <summary>
        /// Initialization of a Ga4EventsSender instance.
        /// </summary>
        /// <param name="measurementId"></param>
        /// <param name="apiSecret"></param>
        /// <param name="clientId"></param>
        public Ga4EventsSender(string measurementId, string apiSecret, string clientId)
        {
            this.measurementId = measurementId;
            this.apiSecret = apiSecret;
            this.clientId = clientId;
            region = RegionInfo.CurrentRegion.ThreeLetterISORegionName;

            // Initialize http client.
            _client = new HttpClient
            {
                BaseAddress = BaseAddress
            };
        }

        /// <summary>
        /// Set to true to activate the sending of events in debug mode.
        /// </summary>
        public bool DebugMode { get; set; }

        /// <summary>
        /// Url for the debug mode
        /// </summary>
        private string debug { get { return DebugMode ? "/debug" : ""; } }

        /// <summary>
        /// Sends the given events to the GA4 collector.
        /// </summary>
        /// <param name="ga4Events">GA4 Events registered in the instance.</param>
        public void Send(IEnumerable<Ga4Event> ga4Events)
        {
            // Validations.
            if (ga4Events == null)
                return;

            if (!ga4Events.Any())
                return;

            // Prepare the request
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
            httpRequestMessage.Method = HttpMethod.Post;
            httpRequestMessage.RequestUri = BaseAddress;
            httpRequestMessage.Content = new StringContent(Serialize(ga4Events), Encoding.UTF8, "application/json");
            
            // Send the request.
            try
            {
                var task = _client.SendAsync(httpRequestMessage);
                task.Wait();
                var result = task.Result;
            }
            catch
            {
                // Deliberately eat the exception. Failing to send to GA4 shouldn't impact the application at any level.
            }
        }

        /// <summary>
        /// Serialize the event in a JSON with the format requested by Google Analytics 4
        /// See: https://developers.google.com/analytics/devguides/collection/protocol/ga4/reference
        /// </summary>
        /// <param name="ga4Events"></param>
        /// <returns></returns>
        private string Serialize(IEnumerable<Ga4Event> ga4Events)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("{");
            sb.Append("\"client_id\":" + "\"" + Escape(clientId) + "\",");
            sb.Append("\"events\":[");
            foreach (Ga4Event e in ga4Events)
            {
                sb.Append("{");
                sb.Append("\"name\":" + "\"" + Escape(e.Name) + "\",");
                sb.Append("\"params\":{");
                sb.Append("\"app_name\":" + "\"" + Escape(e.ApplicationName) + "\",");
                sb.Append("\"app_version\":" + "\"" + Escape(e.ApplicationVersion) + "\",");
                sb.Append("\"platform_name\":" + "\"" + Escape(e.PlatformName) + "\",");
                sb.Append("\"platform_version\":" + "\"" + Escape(e.PlatformVersion) + "\",");
                sb.Append("\"additional_info\":" + "\"" + Escape(e.AdditionalInfo) + "\",");
                sb.Append($"\"status\":{e.Status},");
                sb.Append($"\"value\":{e.Value},");
                sb.Append("\"region\":" + "\"" + Escape(region) + "\"");
                sb.Append("}");
                sb.Append("},");
            }
            // Remove the last ','
            sb.Remove(sb.Length - 1, 1);
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Escapes a value for use inside a JSON string literal.
        /// </summary>
        private static string Escape(string value)
        {
            if (value == null)
                return null;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
