/*
 * Reorders lists of wall-and-frame pairs, framing hosts, Revit elements and multi-host assembly
 * records. Most methods sort by the elevation of the host's level and then by element id; one
 * sorts by the host's mark. Each method builds a new sorted list with LINQ and returns it. If
 * building the sort keys throws, the exception is swallowed and the caller gets its own list back
 * in its original order.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class SortUtilities
    {
        public static List<WallAndFrames> SortByLevelAndId(this List<WallAndFrames> selectedFrameHosts)
        {
            try
            {
                // Sorting runs only when there are at least two entries; a single-entry list is
                // returned as given.
                if (!CollectionUtils.IsNullOrEmptyIList(selectedFrameHosts) && selectedFrameHosts.Count > 1)
                {
                    // OrderBy is stable, so ThenBy only breaks ties on level elevation. For
                    // example, two hosts at elevation 0 with ids 12 and 7 come out as 7, then 12.
                    selectedFrameHosts = selectedFrameHosts
                        .OrderBy(x => x.FrameHost.DirectFrameHost.Level().Elevation)
                        .ThenBy(y => y.FrameHost.DirectFrameHost.Id.IntOrLong())
                        .ToList();
                }
            }
            catch
            {
                // ignored
            }

            // If a key lookup threw, the assignment above never happened, so this is still the
            // caller's list in its original order.
            return selectedFrameHosts;
        }
        /// <summary>
        /// Unlike the overload above, this is not an extension method and it orders by mark alone,
        /// so entries with equal marks keep their input order.
        /// </summary>
        public static List<WallAndFrames> SortByFrameHostMark(List<WallAndFrames> selectedFrameHosts)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(selectedFrameHosts) && selectedFrameHosts.Count > 1)
                {
                    selectedFrameHosts = selectedFrameHosts
                        .OrderBy(x => x.FrameHost.DirectFrameHost.GetMark())
                        .ToList();
                }
            }
            catch
            {
                // ignored
            }

            return selectedFrameHosts;
        }
        /// <summary>
        /// There is no count guard here. A null list makes OrderBy throw, that exception is caught,
        /// and null is returned.
        /// </summary>
        public static List<T> SortByLevelAndId<T>(this List<T> elements) where T : Element
        {
            try
            {
                elements = elements
                    .OrderBy(x => x.GetLevel().Elevation)
                    .ThenBy(y => y.Id.IntOrLong())
                    .ToList();
            }
            catch
            {
                // ignored
            }

            return elements;
        }
        /// <summary>
        /// Keys come from the wrapped DirectFrameHost, not from the FramingHost itself.
        /// </summary>
        public static List<FramingHost> SortByLevelAndId(this List<FramingHost> elements)
        {
            try
            {
                elements = elements
                    .OrderBy(x => x.DirectFrameHost.GetLevel().Elevation)
                    .ThenBy(y => y.DirectFrameHost.Id.IntOrLong())
                    .ToList();
            }
            catch
            {
                // ignored
            }

            return elements;
        }
        public static List<MultiHostAssemblyInstanceInfo> SortByLevelAndId(List<MultiHostAssemblyInstanceInfo> assemblies)
        {
            try
            {
                // Level()?.Elevation gives a nullable double. The default comparer puts null
                // before any value, so assemblies whose Level() returns null sort first and are
                // ordered among themselves by id.
                assemblies = assemblies
                    .OrderBy(x => x.Assembly.Level()?.Elevation)
                    .ThenBy(y => y.Assembly.Id.IntOrLong())
                    .ToList();
            }
            catch
            {
                // ignored
            }

            return assemblies;
        }
    }
}
