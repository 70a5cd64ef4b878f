/*
 * Places the members of the ridges of a frame's top and bottom profiles: every profile node gets a
 * ridge, a vertical through the node reaching the other profile. A node where the profile steps (a
 * segment meeting it is perpendicular to the frame's horizontal) has a stepped ridge, framed by the
 * stepped block of its profile between the higher and the lower segment of the step; any other node
 * has a simple ridge, framed as a stud of the simple block of its profile.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeStudUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly List<OrientedXYZBox> _openingBoxes;
        private readonly DeleteRidgeReconnectPlates _deletedRidgeManager;

        public RidgeStudUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, DeleteRidgeReconnectPlates deletedRidgeManager)
        {
            _frameManager = frameManager;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
            _deletedRidgeManager = deletedRidgeManager;
        }

        /// <summary>
        /// Gives each node of the top and bottom profiles its ridge, cut to the frame host's profile, and
        /// places the ridge's members. A ridge already held by a node keeps its members and gets the new line.
        /// </summary>
        public void AutoCreateRidgeStuds(CurveArray profile)
        {
            var frame = _frameManager.Frame;
            var intersections = new IntersectManager(profile, _frameManager.DatumPlane);
            foreach (var node in frame.TopProfileNodes ?? new List<TopProfileNode>())
            {
                if (node == null || node.Deleted)
                {
                    continue;
                }

                var nodePoint = GetNodePoint(FindTop(node.LeftSegmentUID), FindTop(node.RightSegmentUID));
                if (SetRidgeLine(node, nodePoint, intersections, true))
                {
                    CreateUpdateTopRidgeStuds(node.Ridge, node);
                }
            }

            foreach (var node in frame.BottomProfileNodes ?? new List<BottomProfileNode>())
            {
                if (node == null || node.Deleted)
                {
                    continue;
                }

                var nodePoint = GetNodePoint(FindBottom(node.LeftSegmentUID), FindBottom(node.RightSegmentUID));
                if (SetRidgeLine(node, nodePoint, intersections, false))
                {
                    CreateUpdateBottomRidgeStuds(node.Ridge, node);
                }
            }
        }

        public void CreateUpdateTopRidgeStuds(Ridge ridge, TopProfileNode node)
        {
            if (ridge == null || node == null)
            {
                return;
            }

            var settings = _frameManager.Frame.GetDefaultFrameInfo().RidgeSettings;
            if (IsStepped(node))
            {
                var corner = GetCornerRidgeHelper(node, _frameManager.Frame.TopProfileNodes, FindTop, true);
                if (corner != null && settings.IsTopCornerRidges())
                {
                    new RidgeBlockUpdater(_frameManager, _openingBoxes, _deletedRidgeManager).CreateUpdate(ridge, node, settings.SteppedTopPlateRidge, corner);
                }
                else
                {
                    ridge.RemoveAllBeams(_frameManager.FrameHost.Document);
                }
            }
            else
            {
                ridge.RidgeType = RidgeType.NonSteepedTop;
                UpdateNonStepped(ridge, settings.SimpleTopPlateRidge, settings);
            }
        }

        public void CreateUpdateBottomRidgeStuds(Ridge ridge, BottomProfileNode node)
        {
            if (ridge == null || node == null)
            {
                return;
            }

            var settings = _frameManager.Frame.GetDefaultFrameInfo().RidgeSettings;
            if (IsStepped(node))
            {
                var corner = GetCornerRidgeHelper(node, _frameManager.Frame.BottomProfileNodes, FindBottom, false);
                if (corner != null && settings.IsBottomCornerRidges())
                {
                    new RidgeBlockUpdater(_frameManager, _openingBoxes, _deletedRidgeManager).CreateUpdate(ridge, node, settings.SteppedBottomPlateRidge, corner);
                }
                else
                {
                    ridge.RemoveAllBeams(_frameManager.FrameHost.Document);
                }
            }
            else
            {
                ridge.RidgeType = RidgeType.NonSteepedBottom;
                UpdateNonStepped(ridge, settings.SimpleBottomPlateRidge, settings);
            }
        }

        /// <summary>A simple ridge whose block has no members loses the members it had.</summary>
        private void UpdateNonStepped(Ridge ridge, RidgeBlock ridgeBlock, FrameRidgeSettings settings)
        {
            if (ridgeBlock == null || !ridgeBlock.HasRidges())
            {
                ridge.RemoveAllBeams(_frameManager.FrameHost.Document);
                return;
            }

            var block = settings.Pick(ridge.RidgeType);
            var frameBoxes = new FrameBoxes { OpeningBoxes = _openingBoxes };
            new NonSteepedRidgeUpdaterCustom(new StudsUpdaterCustom(_frameManager, frameBoxes, block), _frameManager, frameBoxes, block)
                .UpdateVertical(ridge);
        }

        private static bool IsStepped(ProfileNode node)
        {
            return node.PerpendicularInfo != null
                   && (node.PerpendicularInfo.LeftSegmentIsPerpendicular || node.PerpendicularInfo.RightSegmentIsPerpendicular);
        }

        /// <summary>
        /// The step at the node: its perpendicular segment joins the node's other segment to the segment
        /// beyond the step's other node. The ridge stands at one corner of the step only: on a top profile
        /// under the higher segment's end, on a bottom profile on the lower segment's end; at the other
        /// corner this gives null.
        /// </summary>
        private CornerRidgeHelper GetCornerRidgeHelper<T>(T node, IEnumerable<T> nodes, System.Func<string, ProfileSegment> find, bool isTop)
            where T : ProfileNode
        {
            bool leftIsPerpendicular = node.PerpendicularInfo.LeftSegmentIsPerpendicular;
            var step = find(leftIsPerpendicular ? node.LeftSegmentUID : node.RightSegmentUID);
            var flat = find(leftIsPerpendicular ? node.RightSegmentUID : node.LeftSegmentUID);
            var otherNode = nodes?.FirstOrDefault(x => x != null && !ReferenceEquals(x, node) && step != null
                                                        && (x.LeftSegmentUID == step.UID || x.RightSegmentUID == step.UID));
            if (step == null || flat == null || otherNode == null)
            {
                return null;
            }

            var beyond = find(otherNode.LeftSegmentUID == step.UID ? otherNode.RightSegmentUID : otherNode.LeftSegmentUID);
            if (beyond == null)
            {
                return null;
            }

            XYZ bottomToTop = _frameManager.FrameHost.Fv.BottomToTop;
            XYZ nodePoint = GetNodePoint(flat, step);
            XYZ stepStart = step.ProfileCurve.GetStartPoint();
            XYZ stepEnd = step.ProfileCurve.GetEndPoint();
            XYZ stepFarEnd = stepStart.DistanceTo(nodePoint) > stepEnd.DistanceTo(nodePoint) ? stepStart : stepEnd;
            bool flatIsHigher = nodePoint.Subtract(stepFarEnd).DotProduct(bottomToTop) > 0;
            if (flatIsHigher != isTop)
            {
                return null;
            }

            var higher = flatIsHigher ? flat : beyond;
            var lower = flatIsHigher ? beyond : flat;
            XYZ lowerMiddle = (lower.ProfileCurve.GetStartPoint() + lower.ProfileCurve.GetEndPoint()) / 2;
            XYZ leftToRight = _frameManager.FrameHost.Fv.LeftToRight;
            XYZ vectorToLowerSide = lowerMiddle.Subtract(nodePoint).DotProduct(leftToRight) >= 0 ? leftToRight : leftToRight.Negate();
            return new CornerRidgeHelper(higher, lower, vectorToLowerSide);
        }

        /// <summary>
        /// Sets the node's ridge to the vertical through the node: a top node's from the lowest point of the
        /// profile under it up to the node, a bottom node's from the node up to the highest point above it.
        /// Gives false where the node or its reach can't be found.
        /// </summary>
        private bool SetRidgeLine(ProfileNode node, XYZ nodePoint, IntersectManager intersections, bool isTop)
        {
            if (nodePoint == null)
            {
                return false;
            }

            XYZ bottomToTop = _frameManager.FrameHost.Fv.BottomToTop;
            var points = intersections.GetIntersectionsFromUnboundLine(LanmeNo.Geometry.LineUtils.NewLineUnbound(nodePoint, bottomToTop), bottomToTop);
            if (points == null || points.Count == 0)
            {
                return false;
            }

            points.Sort(new LanmeNo.Geometry.Comparers.XYZ_ByDirectionComparer(bottomToTop));
            XYZ otherEnd = isTop ? points.First() : points.Last();
            if (otherEnd.DistanceTo(nodePoint) < 0.001)
            {
                return false;
            }

            Line line = isTop ? Line.CreateBound(otherEnd, nodePoint) : Line.CreateBound(nodePoint, otherEnd);
            if (node.Ridge == null)
            {
                node.Ridge = new Ridge(line, node.Number);
            }
            else
            {
                node.Ridge.ProfileCurve.SetCurve(line);
            }

            return true;
        }

        /// <summary>The end of the first segment closest to the second: where the two meet.</summary>
        private static XYZ GetNodePoint(ProfileSegment first, ProfileSegment second)
        {
            if (first?.ProfileCurve == null || second?.ProfileCurve == null)
            {
                return null;
            }

            XYZ secondStart = second.ProfileCurve.GetStartPoint();
            XYZ secondEnd = second.ProfileCurve.GetEndPoint();
            XYZ start = first.ProfileCurve.GetStartPoint();
            XYZ end = first.ProfileCurve.GetEndPoint();
            double startDistance = System.Math.Min(start.DistanceTo(secondStart), start.DistanceTo(secondEnd));
            double endDistance = System.Math.Min(end.DistanceTo(secondStart), end.DistanceTo(secondEnd));
            return startDistance <= endDistance ? start : end;
        }

        private ProfileSegment FindTop(string uid)
        {
            var frame = _frameManager.Frame;
            return ProfileSegmentUtils.Find(frame.TopLeftProfileSegmentGroup, frame.TopRightProfileSegmentGroup, uid);
        }

        private ProfileSegment FindBottom(string uid)
        {
            var frame = _frameManager.Frame;
            return ProfileSegmentUtils.Find(frame.BottomLeftProfileSegmentGroup, frame.BottomRightProfileSegmentGroup, uid);
        }
    }
}
