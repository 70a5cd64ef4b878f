using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// This class contains a collection of Ga4 events. Also, it saves information such as the platform name and version of the application, and registers marks
    /// in the usage to know when it is time to send the events to the collector.
    /// </summary>
    public class Ga4EventsLogger
    {
        /// <summary>
        /// Handles the transmission of usage to Google Analytics.
        /// </summary>
        private IEventsSender eventsSender;

        /// <summary>
        /// Counter to know the number of use marks registered.
        /// </summary>
        private int hitCounter = 0;
        
        /// <summary>
        /// Maximum number of uses before sending the batch of events to the Google Analytics collector is allowed
        /// </summary>
        private int maxHitCounter = 100;

        /// <summary>
        /// List of not sent events
        /// </summary>
        private List<Ga4Event> ga4Events = new List<Ga4Event>();

        /// <summary>
        /// Initializes an instance of the Ga4EventsLogger class that will use an implementation of the IEventsSender interface passed as parameter.
        /// </summary>
        /// <param name="eventsSender"></param>
        private Ga4EventsLogger(IEventsSender eventsSender)
        {
            this.eventsSender = eventsSender;
        }

        /// <summary>
        /// Initializes an instance of the Ga4EventsLogger class that will use a Ga4EventsSender instance.
        /// </summary>
        /// <param name="measurementId"></param>
        /// <param name="apiSecret"></param>
        /// <param name="clientId"></param>
        public Ga4EventsLogger(string measurementId, string apiSecret, string clientId)
        {
            eventsSender = new Ga4EventsSender(measurementId, apiSecret, clientId);
        }

        /// <summary>
        /// Check the arguments and creates an instance of the Ga4Event class with the name, the platform name and version, the application name and version passed as parameters and
        /// the fixed value 1 as value to add to the corresponding event collection counter in GA4.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="platformName"></param>
        /// <param name="platformVersion"></param>
        /// <param name="applicationName"></param>
        /// <param name="applicationVersion"></param>
        /// <param name="status"></param>
        /// <param name="additionalInfo"></param>
        public void AddEvent(string name, string platformName, string platformVersion,
                             string applicationName, string applicationVersion, int status,  string additionalInfo)
        {
            string First100(string value)
            {
                if (value.Length > 100)
                {
                    return value.Substring(0, 100);
                }
                else
                {
                    return value;
                }
            }

            // Validation
            if (string.IsNullOrWhiteSpace(name) ||
                string.IsNullOrWhiteSpace(platformName) ||
                string.IsNullOrWhiteSpace(platformVersion) ||
                string.IsNullOrWhiteSpace(applicationName) ||
                string.IsNullOrWhiteSpace(applicationVersion) ||
                string.IsNullOrWhiteSpace(additionalInfo))
                throw new ArgumentNullException("All string arguments must be non-null, non-empty and non-white-space strings");

            // Remove chars, characters not allowed ( anything that's not a letter, a digit, a number of an underscore ).
            string eventName;
            if (System.Text.RegularExpressions.Regex.IsMatch(name, @"^[a-zA-Z]\w{0,39}$"))
                eventName = name;
            else
                eventName = System.Text.RegularExpressions.Regex.Replace(name.Length <= 40 ? name : name.Substring(0, 40), @"[\W]", "_");

            string pName = First100(platformName);
            string pVersion = First100(platformVersion);
            string aName = First100(applicationName);
            string aVersion = First100(applicationVersion);
            string info = First100(additionalInfo);

            Ga4Event ga4Event = new Ga4Event(
                eventName,
                pName,
                pVersion,
                aName,
                aVersion,
                status,
                info);

            AddEvent(ga4Event);
        }

        /// <summary>
        /// This method is used to add a new Events measurement to the collection of events.
        /// If the new event has been previously registered, it only increases the event counter by the indicated value.
        /// </summary>
        /// <param name="ga4Event"></param>
        public void AddEvent(Ga4Event ga4Event)
        {
            Ga4Event previousEvent = ga4Events.FirstOrDefault(e => e.Equals(ga4Event));
            {
                if (previousEvent != null)
                {
                    previousEvent.Value += ga4Event.Value;
                }
                else
                {
                    ga4Events.Add(ga4Event);
                }
            }

            hitCounter++;

            // It's time to send..
            if (hitCounter >= maxHitCounter || ga4Events.Count >= 20)
                Send();
        }

        /// <summary>
        /// Uses the eventSender class to send the list of events
        /// </summary>
        public void Send()
        {
            eventsSender.Send(ga4Events);
            Clear();
        }

        /// <summary>
        /// Clear the record hit
        /// </summary>
        private void Clear()
        {
            ga4Events.Clear();
            hitCounter = 0;
        }
    }
}
