/*
 * Provides a process-wide analytics entry point. One static instance, created by the first
 * InitializeGA4Tracking call, stores platform and application details and owns a Ga4EventsLogger
 * that the static send methods feed. Tracking is gated twice: an AppDomain data flag must be true,
 * and a client e-mail read from an XML file must pass a domain check. When either gate fails, the
 * logger is never created and later send calls do nothing. Each event carries a status of 1 for
 * success or 0 for failure.
 */
using System;
using static System.Environment;
using System.Xml;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public class Ga4Helper
    {
        /// <summary>
        /// Shared by all static methods and null until InitializeGA4Tracking runs; each send method
        /// tolerates null through null-conditional access.
        /// </summary>
        private static Ga4Helper _instance = null;
        private string _platformVersion;
        private string _applicationName;
        private string _applicationVersion;
        private string _ga4ApiSecret;
        private Ga4Config _ga4Config;
        private Ga4EventsLogger _ga4EventsLogger;
        private bool _isGA4Enabled;
        private string _platformName = "RVT";
        private string _ga4MeasurementId = string.Empty;

        /// <summary>
        /// Later calls return at once even if the first call left tracking disabled, so the gates
        /// are evaluated only once per process.
        /// </summary>
        public static void InitializeGA4Tracking(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret,
                                                 string platformVersion, string applicationName, string applicationVersion)
        {
            // Analytics must be initialized only once
            if (_instance == null)
            {
                _instance = new Ga4Helper();
            }
            else 
            { 
                return; 
            }

            _instance._isGA4Enabled = false;

            if (CanEnableGA())
            {
                _instance._isGA4Enabled = true;
                _instance.InitializeUsageAnalytic(ga4UserId, ga4MeasurementId, ga4ApiSecret, platformVersion, applicationName, applicationVersion);
            }
        }

        /// <summary>
        /// Key of the AppDomain data slot that AreMetricsAllowed reads; tracking can start only if
        /// a true bool is stored there before initialization.
        /// </summary>
        public static string SmartDockAllowMetricsDomainKey = "SmartDockAllowMetricsDomainValue";

        public Ga4Helper()
        {

        }

        /// <summary>
        /// SetupGa4 must run first because the logger below is built from the measurement id and
        /// secret it stores.
        /// </summary>
        private void InitializeUsageAnalytic(string ga4UserId, string ga4MeasurementId, string ga4ApiSecret,
                                             string platformVersion, string applicationName, string applicationVersion)
        {
            // Init GA4 setup
            SetupGa4(platformVersion, applicationName, applicationVersion, ga4MeasurementId, ga4ApiSecret);

            // Init GA4 client config
            _ga4Config = new Ga4Config { Ga4UserId = ga4UserId };

            // A new Ga4Config has Ga4Enabled true by default, and nothing here changes it, so this
            // branch runs.
            if (_ga4Config.Ga4Enabled)
            {
                var userId = _ga4Config.Ga4UserId;

                // A null or empty user id is replaced by a new GUID string, which becomes the
                // client id of every batch.
                if (string.IsNullOrEmpty(userId))
                {
                    userId = Guid.NewGuid().ToString();
                    _ga4Config.Ga4UserId = userId;
                    _ga4Config.Save();
                }

                // Init GA4 events logger
                _ga4EventsLogger = new Ga4EventsLogger(_ga4MeasurementId, _ga4ApiSecret, _ga4Config.Ga4UserId);
            }
        }

        private void SetupGa4(string platformVersion, string applicationName, string applicationVersion,
                              string ga4_measurementId, string ga4_apiSecret)
        {
            _platformVersion = platformVersion;
            _applicationName = applicationName;
            _applicationVersion = applicationVersion;
            _ga4MeasurementId = ga4_measurementId;
            _ga4ApiSecret = ga4_apiSecret;
        }

        /// <summary>
        /// Send data to Google Analytics
        /// </summary>
        /// <param name="eventName"></param>
        private void SendEventToGa(string eventName, int status, string additionalInfo="None")
        {
            // Swallows AddEvent's exception for blank arguments, such as an empty additionalInfo,
            // and any other failure, so nothing reaches the caller.
            try
            {
                // The logger is null when tracking is disabled, making this a no-op; AddEvent may
                // also send the pending batch once its thresholds are reached.
                _ga4EventsLogger?.AddEvent(eventName, _platformName,
                                          _platformVersion, _applicationName,
                                          _applicationVersion, status, additionalInfo);
            }
            catch
            {

            }
        }

        public static void SendSuccessEventToGa(string eventName, string additionalInfo = "None")
        {
            _instance?.SendEventToGa(eventName, 1, additionalInfo);
        }

        public static void SendFailedEventToGa(string eventName, string additionalInfo = "None")
        {
            _instance?.SendEventToGa(eventName, 0, additionalInfo);
        }

        public static void SendCommandEventToGa(string eventName, string result, string additionalInfo = "None")
        {
            // Only here is the enabled flag checked; the success and failure senders rely on the
            // logger being null instead.
            if (_instance?._isGA4Enabled == true)
            {
                // Format command name
                eventName = Ga4TrackerHelper.FormatCommandName(eventName);

                // Any result other than exactly "Succeeded", including null, is recorded as a
                // failure with status 0.
                if (result != "Succeeded")
                {
                    SendFailedEventToGa(eventName, additionalInfo);
                }
                else
                {
                    SendSuccessEventToGa(eventName, additionalInfo);
                }
            }
        }

        public static void SendEvents()
        {
            if (_instance?._isGA4Enabled == true)
            {
                _instance._ga4EventsLogger?.Send();
            }
        }

        /// <summary>
        /// Checks company client's email and return whether you can enable Google Analytics or not
        /// </summary>
        public static bool CanEnableGA()
        {
            // Check if metrics flag is allowed
            bool result = AreMetricsAllowed();
            if (!result)
            {
                return false;
            }

            // If the file is missing or unreadable, or a node lacks an Email child, the exception
            // is ignored and result stays true from the flag check.
            try
            {
                // If cannot be read will be enabled by default
                var path = GetFolderPath(SpecialFolder.ApplicationData) + $"/TOOlS 4 BIM/Dock/ClientInfo2019.xml";

                var doc = new XmlDocument();
                doc.Load(path);
                var nodes = doc.SelectNodes("//ClientInfo");
                var email = "";

                // With several ClientInfo nodes, the last one's Email is used.
                foreach (XmlNode node in nodes)
                {
                    email = node.SelectSingleNode("Email").InnerText;
                }

                // && binds tighter than ||. An exact match with either of the two listed accounts
                // enables tracking; otherwise, an address containing any of the three listed
                // domains disables it. With no ClientInfo nodes, the email stays empty and the
                // result is true.
                result = email.Equals("accounts@vendor.example") ||
                         email.Equals("accounts@partner.example") ||
                         !email.Contains("@vendor.example") &&
                         !email.Contains("@reseller.example") &&
                         !email.Contains("@reseller-group.example");
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Checks whether usage metrics are allowed or not based on the domain value
        /// </summary>
        public static bool AreMetricsAllowed()
        {
            var props = AppDomain.CurrentDomain;
            try
            {
                var allowMetrics = props.GetData(SmartDockAllowMetricsDomainKey);
                if (allowMetrics == null)
                {
                    return false;
                }

                // A stored value that is not a bool throws on the cast, which is caught and yields
                // false.
                return (bool)allowMetrics;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
