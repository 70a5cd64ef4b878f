/*
 * Tests GA4 event logging across three pieces. Ga4EventsLogger gathers and merges events and hands
 * them to an IEventsSender. Ga4EventsSender turns events into the JSON payload. Ga4Helper exposes
 * static success and failure calls. The logger's non-public constructor is reached by reflection
 * so that a recording sender can capture what would be sent, and the private Serialize method is
 * invoked directly so the payload text can be inspected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LanmeNo.DataAnalytics.GoogleAnalytics;
using Xunit;

namespace LanmeNo.Tests.GoogleAnalytics
{
    public class Ga4EventsTests
    {
        /// <summary>
        /// Collects every batch handed to Send into one list, so tests can count and inspect the
        /// events.
        /// </summary>
        private class RecordingSender : IEventsSender
        {
            public List<Ga4Event> Sent { get; } = new List<Ga4Event>();
            public void Send(IEnumerable<Ga4Event> ga4Events) => Sent.AddRange(ga4Events);
        }

        private static (Ga4EventsLogger, RecordingSender) NewLogger()
        {
            var sender = new RecordingSender();
            var logger = (Ga4EventsLogger)Activator.CreateInstance(typeof(Ga4EventsLogger),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { sender }, null);
            return (logger, sender);
        }

        [Fact]
        public void Events_are_named_safely_and_counted_once()
        {
            var (logger, sender) = NewLogger();
            // The same event added twice is merged into one event with value 2. In the name, the
            // space and the '!' are each replaced by an underscore.
            logger.AddEvent("Export walls!", "RVT", "2025", "CncWood", "1.0", 0, "info");
            logger.AddEvent("Export walls!", "RVT", "2025", "CncWood", "1.0", 0, "info");
            logger.Send();

            var e = Assert.Single(sender.Sent);
            Assert.Equal("Export_walls_", e.Name);
            Assert.Equal(2, e.Value);
        }

        [Fact]
        public void Twenty_distinct_events_are_sent_at_once_and_blanks_are_refused()
        {
            var (logger, sender) = NewLogger();
            for (int i = 0; i < 20; i++)
                logger.AddEvent($"e{i}", "RVT", "2025", "CncWood", "1.0", 0, "info");
            // Send is never called here: reaching twenty distinct events is enough for the logger
            // to pass them on by itself.
            Assert.Equal(20, sender.Sent.Count);
            // A whitespace-only last argument is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => logger.AddEvent("e", "RVT", "2025", "CncWood", "1.0", 0, " "));
        }

        [Fact]
        public void Payload_lists_each_event_with_its_parameters()
        {
            var sender = new Ga4EventsSender("G-TEST", "secret", "client-1");
            var serialize = typeof(Ga4EventsSender).GetMethod("Serialize", BindingFlags.NonPublic | BindingFlags.Instance);
            string json = (string)serialize.Invoke(sender, new object[] { new[] { new Ga4Event("open", "RVT", "2025", "CncWood", "1.0", 1, "x") } });

            // The payload opens with client_id, then lists each event's name and params, with
            // app_name first among the params.
            Assert.StartsWith("{\"client_id\":\"client-1\",\"events\":[{\"name\":\"open\",\"params\":{\"app_name\":\"CncWood\"", json);
            Assert.Contains("\"status\":1,\"value\":1,", json);
            Assert.EndsWith("}}]}", json);
        }

        [Fact]
        public void Payload_stays_valid_json_when_a_value_holds_quotes_or_backslashes()
        {
            var sender = new Ga4EventsSender("G-TEST", "secret", "client-1");
            var serialize = typeof(Ga4EventsSender).GetMethod("Serialize", BindingFlags.NonPublic | BindingFlags.Instance);
            string json = (string)serialize.Invoke(sender, new object[] { new[] { new Ga4Event("open", "RVT", "2025", "CncWood", "1.0", 1, "Wall \"A\" in C:\\Jobs") } });

            // Quotes and backslashes must be escaped, or System.Text.Json could not parse the
            // payload and return the original text.
            var info = System.Text.Json.JsonDocument.Parse(json).RootElement.GetProperty("events")[0].GetProperty("params").GetProperty("additional_info");
            Assert.Equal("Wall \"A\" in C:\\Jobs", info.GetString());
        }

        [Fact]
        public void Events_sent_before_tracking_is_initialized_are_ignored()
        {
            // Neither call may throw when tracking was never set up.
            Assert.Null(Record.Exception(() => Ga4Helper.SendSuccessEventToGa("OkBtn")));
            Assert.Null(Record.Exception(() => Ga4Helper.SendFailedEventToGa("OkBtn")));
        }
    }
}
