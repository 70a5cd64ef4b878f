/*
 * Whether a frame's host carries load, as the configuration's BearingType (Bearing / NonBearing)
 * that picks the bearing or non-bearing ranges of a frame configuration. The answer comes from
 * HostObjectUtilities.IsBearing. BearingTypeUtilities.BearingType names the same answers under the
 * host-object captions callers compare against.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class BearingTypeUtilities
    {
        public static DefaultConfig.BearingType GetBearingType(HostObject host)
        {
            return HostObjectUtilities.IsBearing(host) ? DefaultConfig.BearingType.Bearing : DefaultConfig.BearingType.NonBearing;
        }

        /// <summary>The answers of GetBearingType under the host-object captions.</summary>
        public static class BearingType
        {
            public const DefaultConfig.BearingType HostObjetIsBearingWall = DefaultConfig.BearingType.Bearing;
        }
    }
}
