using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison
{
    //
    // Determines if profiles of framed host object elements are equal. 
    // Can compare also profiles of mirrored frame hosts.
    // Compares profiles of walls, floors, roofs, etc.
    //
    public static class MirroredProfileComparer
    {
        //
        // Select a group and selects all its mirrored copies.
        //
        public static Autodesk.Revit.UI.Result PromtToFindMirroredFrameHosts(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            // Prompts for a group selection
            Group selectedHostGroup = FrameGroupUtils.PromtToSelctGroup(uiDoc);

            if (selectedHostGroup != null)
            {
                // Selects all mirrored copies of the group
                var mirroredGroups
                    = Groups.GroupUpdater.UnmirroredFinder.GetMirroredGroups(selectedHostGroup, false);

                SelectionUtils.SelectElements(uiDoc, mirroredGroups.Select(x => x.Id).ToList());
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        //
        // Select a group containing mirrored framed host object elements and fins the original ones.
        //
        public static Autodesk.Revit.UI.Result PromtToFindOriginalGroup(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            // Prompts for a group selection
            Group selectedHostGroup = FrameGroupUtils.PromtToSelctGroup(uiDoc);

            if (selectedHostGroup != null)
            {
                // Gets the original one
                var originalGroup
                    = FrameGroupUtils.GetOriginalGroup(selectedHostGroup);

                if (originalGroup != null)
                {
                    // Gets all unmirrored found
                    List<Group> unmirroredGrouo
                        = Groups.GroupUpdater.UnmirroredFinder.GetNonMirroredGroups(originalGroup);

                    unmirroredGrouo.Add(originalGroup);

                    SelectionUtils.SelectElements(uiDoc, unmirroredGrouo.Cast<Autodesk.Revit.DB.Element>().ToList());
                }
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        // Determines if two profiles are equal.
        public static bool IsProfilesEqual(ProfileComparerData host0, ProfileComparerData host1, Document doc)
        {
            if (host0.Host.ParentHost.Id == host1.Host.ParentHost.Id)
                return false;

            if (host0.Host.Fv.IsEqualTo(host1.Host.Fv) && GLOBAL_STATE.IsWall())
            {
                try
                {
                    if (host0.Host.Fv.LeftToRight.IsAlmostEqualTo(LocationUtils.GetVectorOfElementLocationLine(host0.Host.ParentHost))
                        == host1.Host.Fv.LeftToRight.IsAlmostEqualTo(LocationUtils.GetVectorOfElementLocationLine(host1.Host.ParentHost)))
                    {
                        return false;
                    }
                }
                catch { }
            }

            GetFinalTransforms(host0, host1, out Transform finalTransformToProfile0, out Transform finalTransformToProfile1);

            bool res = host0.Profile.Count == host1.Profile.Count && host0.Profile.All(profile0Curve
                => host1.Profile.Any(profile1Curve =>
                 profile0Curve.CreateTransformed(finalTransformToProfile0)
            .AreEqualInAnyDirection(profile1Curve.CreateTransformed(finalTransformToProfile1), 1.0E-04)));

            if (res)
            {
                res = IsOpeningEdgeLoopsEqual(host0.OpeningsData, host1.OpeningsData, finalTransformToProfile0, finalTransformToProfile1, doc);

                if (res)
                {
                    res = IsWallJoinsEqual(host0.ProfilePlane.FrameHost.ParentHost, host1.ProfilePlane.FrameHost.ParentHost, finalTransformToProfile0, finalTransformToProfile1);

                    if (res)
                    {
                        res = ProfileComparer.IsTJoinsEqual(host0, host1, finalTransformToProfile0, finalTransformToProfile1);
                    }
                }
            }
            return res;
        }

        // Gets the final transform to profile.
        public static void GetFinalTransforms(ProfileComparerData host0, ProfileComparerData host1, out Transform finalTransformToProfile0, out Transform finalTransformToProfile1)
        {
            finalTransformToProfile0 = MirroredProfileComparer.GetFinalTransform(host0, false);
            finalTransformToProfile1 = MirroredProfileComparer.GetFinalTransform(host1, true);
        }

        //
        //Compares two opening lists
        //
        public static bool IsOpeningEdgeLoopsEqual(List<OpeningComparerData> openingData0,
            List<OpeningComparerData> openingData1, Transform finalTransformToProfile0, Transform finalTransformToProfile1, Document doc)
        {
            try
            {
                // First get the data for the profile loop for each host
                var openingProfilesProfile0
                  = openingData0.Select(x => x.OpeningEdgeArray).SelectMany(x => EdgeUtils.GetEdgesAsCurves(x)).ToList();

                var openingProfilesProfile1
                    = openingData1.Select(x => x.OpeningEdgeArray).SelectMany(x => EdgeUtils.GetEdgesAsCurves(x)).ToList();

                // Check if the have the same number of loops
                if (openingProfilesProfile0.Count == openingProfilesProfile1.Count)
                {
                    // Check if they are all equal in any direction
                    var res = (openingProfilesProfile0.All(profile0Curve
                   => openingProfilesProfile1.Any(profile1Curve
                   => profile0Curve.CreateTransformed(finalTransformToProfile0)

                   .AreEqualInAnyDirection(profile1Curve.CreateTransformed(finalTransformToProfile1), 1.0E-04))));

                    return res;
                }
            }
            catch { }

            return false;
        }

        // Gets the final transform
        public static Transform GetFinalTransform(ProfileComparerData host, bool mirrored)
        {
            Transform finalTransform = null;

            try
            {
                // Get a list of all points of the profile curve ends.
                List<XYZ> pofilePoints = new List<XYZ>();
                host.Profile.ForEach(x =>
                {
                    pofilePoints.Add(CurveUtils.GetEndPoint(x, 0));
                    pofilePoints.Add(CurveUtils.GetEndPoint(x, 1));
                });

                // Order them according to profile plane left to right vector.
                pofilePoints.Sort(new Geometry.Comparers.XYZ_ByMultipleDirectionComparer(host.ProfilePlane.LeftToRight, host.ProfilePlane.BottomToTop)); // order by left to right

                // Get the first in the prder (most left)
                XYZ firstPoint = pofilePoints.FirstOrDefault();
                XYZ mostLeft = null; XYZ mostRight = null;

                // Get the most left and inghest left to right vector.
                ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(pofilePoints, host.ProfilePlane.LeftToRight, ref mostLeft, ref mostRight);

                XYZ mostTop = null;
                XYZ mostBottom = null;

                // Get the most Top and most bottom in the profile plane Bottom to top vector.
                ElementGeometryBoundaryUtils.GetMostDistantPointsInDirection(pofilePoints, host.ProfilePlane.BottomToTop, ref mostBottom, ref mostTop);

                // Create a plane by the left most origin and left to right vector.
                Plane leftMostPlane = Plane.CreateByNormalAndOrigin(host.ProfilePlane.LeftToRight, mostLeft);

                // Create a plane by the bottom most origin and bottom to topor vector.
                Plane bottomMostPlane = Plane.CreateByNormalAndOrigin(host.ProfilePlane.BottomToTop, mostBottom);

                // Get the line coresponding to the intersection of the two planes.
                Line mostBottomLeftLine = leftMostPlane.PlanePlaneIntersection(bottomMostPlane);

                // Make the most bottom left point the first in order to make the initial translation of the profile.
                firstPoint = host.ProfilePlane.PointProjectionOnPlane(mostBottomLeftLine.Origin);

                // Get the transformation to XYZ plane profile has.
                var transformToProfilePlaneXYZ = TransformUtils.GetTransformToXYZPlane(host.ProfilePlane.LeftToRight, host.ProfilePlane.BottomToTop, host.ProfilePlane.Normal);

                // Create a translation = zero vector - most bottom left point
                var translation = Transform.CreateTranslation(-firstPoint);

                // got the final transform to make all profiles in XYZ plane, left bottom form zero points
                finalTransform = transformToProfilePlaneXYZ.Multiply(translation);

                if (mirrored)
                {
                    // Gets the most right valued point
                    XYZ mostRightPoint = pofilePoints.LastOrDefault();

                    // Mirror the profile in YZ plane
                    finalTransform =
                        Transform.CreateReflection(Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero))
                           .Multiply(finalTransform);

                    // Transform the moset right point in order to make it in th enew plane
                    mostRightPoint = finalTransform.OfPoint(mostRightPoint);

                    // Translate the profile points in order to be aligned with the start X Zero.
                    finalTransform = Transform.CreateTranslation(XYZ.BasisX.Negate() * mostRightPoint.X)
                                               .Multiply(finalTransform);
                }
            }
            catch { }
            return finalTransform;
        }

        // Compares wall joins.
        public static bool IsWallJoinsEqual(HostObject hostObject0, HostObject hostObject1,
            Transform finalTransformToProfile0, Transform finalTransformToProfile1)
        {
            try
            {
                if (hostObject0 is Wall && hostObject1 is Wall)
                {
                    var wallStartEndPoint0
                        = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(hostObject0 as Wall, new HostObjectProfileInLayer(new FramingHost(hostObject0), HostObjectProfileUtilities.GetCoreLayer(hostObject0)), null);

                    var wallStartEndPoint1
                        = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(hostObject1 as Wall, new HostObjectProfileInLayer(new FramingHost(hostObject1), HostObjectProfileUtilities.GetCoreLayer(hostObject1)), null);

                    // Retrieves the wall joins at the start and end end of each host
                    if (WallJoinTypeUtils.IsMirroredEqual(wallStartEndPoint0.CoreStartInfo.Wall0JoinType, wallStartEndPoint1.CoreEndInfo.Wall0JoinType)
                        && WallJoinTypeUtils.IsMirroredEqual(wallStartEndPoint0.CoreEndInfo.Wall0JoinType, wallStartEndPoint1.CoreStartInfo.Wall0JoinType))
                    {
                        // profiles wall joints are equal
                        var jointCompare1 = PointUtils.IsTwoPointsEqual(finalTransformToProfile0.OfPoint(wallStartEndPoint0.RealCoreStart), finalTransformToProfile1.OfPoint(wallStartEndPoint1.RealCoreEnd));

                        var jointCompare2 = PointUtils.IsTwoPointsEqual(finalTransformToProfile0.OfPoint(wallStartEndPoint0.RealCoreEnd), finalTransformToProfile1.OfPoint(wallStartEndPoint1.RealCoreStart));

                        return jointCompare1 & jointCompare2;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
