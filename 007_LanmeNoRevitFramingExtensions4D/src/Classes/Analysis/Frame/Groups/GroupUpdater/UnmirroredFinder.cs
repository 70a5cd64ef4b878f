/*
 * Decides whether placed copies of a Revit group type are mirrored or plain placements of the
 * tagged original group, by comparing frame host profiles one host at a time.
 * GetProfileComparerData turns each host into a ProfileComparerData that also records the winding
 * of the host's sketch loop. IsMirrored combines a mirrored profile comparison with that winding.
 * IsMirroredGroups, GetMirroredGroups and GetNonMirroredGroups all walk the hosts of a group and
 * search the original group for a matching host. Each of them caches comparer data by group id and
 * host id, so a host is converted at most once per call. Every check requires the group type to
 * have more than one placed group.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater
{
    public class UnmirroredFinder
    {
        /// <summary>
        /// True only when the group type has several placements, the original group is found and
        /// differs from the current one, and IsMirroredGroups accepts every host. Any exception is
        /// swallowed and reported as false.
        /// </summary>
        public bool IsFrameHostInMirroredGroup(FramingHost frameHost, Group currentGroup, out FramingHost unmirroredHostInOriginalGroup)
        {
            unmirroredHostInOriginalGroup = null;

            try
            {
                if (currentGroup.GroupType.Groups.Size > 1)
                {
                    var originalGroup = FrameGroupUtils.GetOriginalGroup(currentGroup);
                    if (originalGroup != null && originalGroup.Id != currentGroup.Id)
                    {
                        return IsMirroredGroups(currentGroup, originalGroup);
                    }
                }

            }
            catch
            {
            }

            return false;
        }

        public static Sketch GetSketch(Element hostObject)
        {

            // Takes the first Sketch among the host's dependent elements. A host with no dependent
            // sketch returns null.
            ElementId sketchId = hostObject.GetDependentElements(new ElementClassFilter(typeof(Sketch))).FirstOrDefault();
            if (sketchId != null)
            {
                return hostObject.Document.GetElement(sketchId) as Sketch;
            }
            return null;
        }
        /// <summary>
        /// Winding is measured against the caller's normal. A copy whose longest loop runs the
        /// other way around that normal returns the opposite value. Null, returned when there is no
        /// sketch or no longest loop, makes IsMirrored skip the winding check.
        /// </summary>
        public static bool? IsSketchCounterClockwise(Autodesk.Revit.DB.Element hostObject, Autodesk.Revit.DB.XYZ normal)
        {
            var currentSketch = UnmirroredFinder.GetSketch(hostObject);
            if (currentSketch != null)
            {
                var longestCurve = (currentSketch.Profile.GetLongestCurveLoop());
                if (longestCurve != null)
                {
                    return (longestCurve.IsCounterclockwise(normal));
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the groups of the type whose hosts match hosts of the original under IsMirrored.
        /// By default every host of a group must match. With checkOnlySingleHostEquality only the
        /// first host is examined: a match adds the group, and no match skips it. Exceptions are
        /// rethrown to the caller.
        /// </summary>
        public static List<Group> GetMirroredGroups(Group currentGroup, bool checkOnlySingleHostEquality = false)
        {

            var result = new List<Autodesk.Revit.DB.Group>();

            try
            {
                if (currentGroup.GroupType.Groups.Size > 1)
                {
                    var originalGroup = FrameGroupUtils.GetOriginalGroup(currentGroup);

                    if (originalGroup != null)
                    {
                        // The original group's hosts are loaded once and reused as the search set
                        // for every other group.
                        var allOtherGroups = originalGroup.GetGroupTypeGroups(true);
                        var originalGroupHostElements = FrameGroupUtils.GetHostObjectsInGroup(originalGroup);
                        if (originalGroupHostElements.Any())
                        {
                            // The cache is keyed first by group id, then by host element id. It is
                            // seeded with the original group so its hosts' data is computed once
                            // and shared by all groups.
                            Dictionary<long, Dictionary<long, ProfileComparerData>> cachedProfileComparer = new Dictionary<long, Dictionary<long, ProfileComparerData>>()
                                                                                   {
                                                                                        {originalGroup.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>() },
                                                                                   };

                            foreach (var group in allOtherGroups)
                            {
                                var isMirroredOrUnmirroredGroup = false;

                                // Each group gets its own inner cache before its hosts are walked,
                                // so the indexer below never misses the group key.
                                cachedProfileComparer.Add(group.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>());
                                foreach (var groupHostElement in FrameGroupUtils.GetHostObjectsInGroup(group))
                                {
                                    var isMirroredOrUnmirroredElement = false;
                                    if (!cachedProfileComparer[group.Id.IntOrLong()].TryGetValue(groupHostElement.Id.IntOrLong(), out var groupElementProfileComparerData))
                                    {
                                        groupElementProfileComparerData = GetProfileComparerData(groupHostElement);
                                        cachedProfileComparer[group.Id.IntOrLong()][groupHostElement.Id.IntOrLong()] = groupElementProfileComparerData;
                                    }

                                    // Searches the original's hosts for the first one this host
                                    // mirrors. The inner break stops at the first match, so later
                                    // original hosts are not converted.
                                    foreach (var originalGroupHostElement in originalGroupHostElements)
                                    {
                                        if (!cachedProfileComparer[originalGroup.Id.IntOrLong()].TryGetValue(originalGroupHostElement.Id.IntOrLong(), out var originalGroupElementProfileComparerData))
                                        {
                                            originalGroupElementProfileComparerData = GetProfileComparerData(originalGroupHostElement);
                                            cachedProfileComparer[originalGroup.Id.IntOrLong()][originalGroupHostElement.Id.IntOrLong()] = originalGroupElementProfileComparerData;
                                        }
                                        if (IsMirrored(originalGroupElementProfileComparerData, groupElementProfileComparerData, currentGroup.Document))
                                        {
                                            isMirroredOrUnmirroredElement = true;
                                            if (checkOnlySingleHostEquality)
                                            {
                                                result.Add(group);
                                            }
                                            isMirroredOrUnmirroredGroup = true;
                                            break;
                                        }
                                    }

                                    // In single-host mode the group has already been added at the
                                    // first match, so no further hosts are examined.
                                    if (isMirroredOrUnmirroredElement && checkOnlySingleHostEquality)
                                    {
                                        break;
                                    }

                                    // A host with no mirrored counterpart rejects the whole group.
                                    // In single-host mode this means the first host alone decides.
                                    if (!isMirroredOrUnmirroredElement)
                                    {
                                        isMirroredOrUnmirroredGroup = false;
                                        break;
                                    }
                                    else
                                    {
                                        isMirroredOrUnmirroredGroup = true;
                                    }
                                }
                                // A group with no hosts never sets the flag, so it is never added.
                                if (isMirroredOrUnmirroredGroup && !checkOnlySingleHostEquality)
                                {
                                    result.Add(group);
                                }
                            }
                        }
                    }

                }

            }
            catch
            {
                // Rethrows unchanged, so errors reach the caller. IsFrameHostInMirroredGroup is
                // the only method here that turns them into false.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Builds a FramingHost for the element and stores the sketch winding taken against that
        /// frame host's Fv.Normal, which may be null when the host has no sketch.
        /// </summary>
        public static ProfileComparerData GetProfileComparerData(Element host)
        {

            var frameHost = new FramingHost(host);
            return new ProfileComparerData(frameHost)
            {
                IsSketchCounterClockwise = IsSketchCounterClockwise(host, frameHost.Fv.Normal)
            };
        }

        /// <summary>
        /// Returns true only when each host of the current group mirrors some host of the original.
        /// The first host without a match returns false at once. A current group with no hosts also
        /// yields false, because the flag is never set. The list holds at most the current group,
        /// so the result equals localGroupMirrored.
        /// </summary>
        public static bool IsMirroredGroups(Group currentGroup, Group originalGroup)
        {
            var mirroredGroups = new List<Group>();

            try
            {
                if (currentGroup.GroupType.Groups.Size > 1 && originalGroup != null)
                {
                    var originalGroupHostElements = FrameGroupUtils.GetHostObjectsInGroup(originalGroup);
                    if (originalGroupHostElements.Any())
                    {
                        var localGroupMirrored = false;
                        // The cache is seeded with both the original and the current group,
                        // because only these two groups are compared.
                        Dictionary<long, Dictionary<long, ProfileComparerData>> cachedProfileComparer = new Dictionary<long, Dictionary<long, ProfileComparerData>>()
                                                                                   {
                                                                                        {originalGroup.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>() },
                                                                                        {currentGroup.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>() },
                                                                                   };

                        foreach (var groupHostElement in FrameGroupUtils.GetHostObjectsInGroup(currentGroup))
                        {
                            var isMirrored = false;

                            if (!cachedProfileComparer[currentGroup.Id.IntOrLong()].TryGetValue(groupHostElement.Id.IntOrLong(), out var groupElementProfileComparerData))
                            {
                                groupElementProfileComparerData = GetProfileComparerData(groupHostElement);
                                cachedProfileComparer[currentGroup.Id.IntOrLong()][groupHostElement.Id.IntOrLong()] = groupElementProfileComparerData;
                            }

                            foreach (var originalGroupHostElement in originalGroupHostElements)
                            {
                                if (!cachedProfileComparer[originalGroup.Id.IntOrLong()].TryGetValue(originalGroupHostElement.Id.IntOrLong(), out var originalGroupElementProfileComparerData))
                                {
                                    originalGroupElementProfileComparerData = GetProfileComparerData(originalGroupHostElement);
                                    cachedProfileComparer[originalGroup.Id.IntOrLong()][originalGroupHostElement.Id.IntOrLong()] = originalGroupElementProfileComparerData;
                                }
                                if (IsMirrored(originalGroupElementProfileComparerData, groupElementProfileComparerData, currentGroup.Document))
                                {
                                    isMirrored = true;
                                    localGroupMirrored = true;
                                    break;
                                }
                            }
                            if (!isMirrored)
                            {
                                localGroupMirrored = false;
                                return false;
                            }
                            else
                            {
                                localGroupMirrored = true;
                            }
                        }
                        if (localGroupMirrored)
                        {
                            mirroredGroups.Add(currentGroup);
                        }
                    }

                }

            }
            catch
            {
                throw;
            }

            return mirroredGroups.Any();
        }


        /// <summary>
        /// First checks the profiles with MirroredProfileComparer. When they match,
        /// GLOBAL_STATE.IsWall() is false, and both windings are known, the result depends only on
        /// the windings: original true and copy false gives mirrored, while equal windings give
        /// false despite the profile match. In every other case the profile comparison decides
        /// alone.
        /// </summary>
        public static bool IsMirrored(ProfileComparerData originalHostProfileData, ProfileComparerData profileComparerData, Document doc)
        {
            var isProfilesEqual = MirroredProfileComparer.IsProfilesEqual(originalHostProfileData, profileComparerData, doc);
            if (isProfilesEqual && !GLOBAL_STATE.IsWall() && originalHostProfileData.IsSketchCounterClockwise.HasValue && profileComparerData.IsSketchCounterClockwise.HasValue)
            {
                return !(originalHostProfileData.IsSketchCounterClockwise.Value == profileComparerData.IsSketchCounterClockwise.Value);
            }
            return isProfilesEqual;
        }
        /// <summary>
        /// Returns the groups of the type in which every host has a host in the original that is
        /// equal under the plain ProfileComparer and not mirrored under IsMirrored. A group with no
        /// hosts keeps its flag true and is included, unlike in GetMirroredGroups. Exceptions are
        /// rethrown.
        /// </summary>
        public static List<Autodesk.Revit.DB.Group> GetNonMirroredGroups(Group currentGroup)
        {


            var nonMirroredGroups = new List<Autodesk.Revit.DB.Group>();

            try
            {
                if (currentGroup.GroupType.Groups.Size > 1)
                {
                    var originalGroup = FrameGroupUtils.GetOriginalGroup(currentGroup);

                    if (originalGroup != null)
                    {
                        var originalGroupHostElements = FrameGroupUtils.GetHostObjectsInGroup(originalGroup);
                        if (originalGroupHostElements.Any())
                        {
                            Dictionary<long, Dictionary<long, ProfileComparerData>> cachedProfileComparer = new Dictionary<long, Dictionary<long, ProfileComparerData>>()
                                                                                   {
                                                                                        {originalGroup.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>() },
                                                                                   };

                            foreach (var group in originalGroup.GetGroupTypeGroups(true))
                            {
                                var localGroupNonMirrored = true;
                                cachedProfileComparer.Add(group.Id.IntOrLong(), new Dictionary<long, ProfileComparerData>());

                                foreach (var groupHostElement in FrameGroupUtils.GetHostObjectsInGroup(group))
                                {
                                    var isUnMirrored = false;
                                    if (!cachedProfileComparer[group.Id.IntOrLong()].TryGetValue(groupHostElement.Id.IntOrLong(), out var groupHostElementProfileComparerData))
                                    {
                                        groupHostElementProfileComparerData = GetProfileComparerData(groupHostElement);
                                        cachedProfileComparer[group.Id.IntOrLong()][groupHostElement.Id.IntOrLong()] = groupHostElementProfileComparerData;
                                    }

                                    foreach (var originalGroupHostElement in originalGroupHostElements)
                                    {
                                        if (!cachedProfileComparer[originalGroup.Id.IntOrLong()].TryGetValue(originalGroupHostElement.Id.IntOrLong(), out var originalGroupElementProfileComparerData))
                                        {
                                            originalGroupElementProfileComparerData = GetProfileComparerData(originalGroupHostElement);
                                            cachedProfileComparer[originalGroup.Id.IntOrLong()][originalGroupHostElement.Id.IntOrLong()] = originalGroupElementProfileComparerData;
                                        }
                                        // Equality is tested first with default
                                        // FrameHostComaringOptions. The host counts as unmirrored
                                        // only if IsMirrored is then false. For example, equal
                                        // profiles whose sketch windings are both counterclockwise
                                        // pass this test.
                                        if (ProfileComparer.IsProfilesEqual(originalGroupElementProfileComparerData, groupHostElementProfileComparerData, new FrameHostComaringOptions()))
                                        {
                                            if (!IsMirrored(originalGroupElementProfileComparerData, groupHostElementProfileComparerData, originalGroup.Document))
                                            {
                                                isUnMirrored = true;
                                                break;
                                            }
                                        }
                                    }

                                    // One host without such an unmirrored counterpart excludes the
                                    // group and stops its scan.
                                    if (!isUnMirrored)
                                    {
                                        localGroupNonMirrored = false;
                                        break;
                                    }
                                }
                                if (localGroupNonMirrored)
                                {
                                    nonMirroredGroups.Add(group);
                                }
                            }
                        }
                    }

                }

            }
            catch
            {
                throw;
            }

            return nonMirroredGroups;
        }
    }


}
