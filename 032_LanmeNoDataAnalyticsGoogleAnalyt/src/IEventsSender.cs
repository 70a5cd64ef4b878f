/*
 * Interface for a component that sends a batch of Ga4Event objects in one call.
 */
using System.Collections.Generic;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    interface IEventsSender
    {
        void Send(IEnumerable<Ga4Event> ga4Events);
    }
}
