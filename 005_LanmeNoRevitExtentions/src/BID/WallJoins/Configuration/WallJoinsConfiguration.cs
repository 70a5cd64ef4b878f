using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>
    /// Settings of the wall joins: the gap left where a joint is opened and how walls are shortened.
    /// </summary>
    public class WallJoinsConfiguration
    {
        private const string FileName = "WallJoinsConfiguration.xml";

        public double GapDistanceInFeet;
        public WallShorteningType ShorteringType = WallShorteningType.AtBothEnds;

        /// <summary>The saved settings; defaults (no gap, both ends) when none are saved.</summary>
        public static WallJoinsConfiguration GetConfiguration()
        {
            return ApplicationData.DeserializeXml(typeof(WallJoinsConfiguration), FileName) as WallJoinsConfiguration
                ?? new WallJoinsConfiguration();
        }
    }
}
