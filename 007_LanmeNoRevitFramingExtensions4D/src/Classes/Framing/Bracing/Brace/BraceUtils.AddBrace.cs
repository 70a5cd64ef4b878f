/*
 * Adding one diagonal brace by picks: the brace runs from the corner at the member picked first
 * (the member picked and the crossing member nearest to the picked point) to the corner at a
 * second stud the user picks. A brace picked as the start continues from that brace's end corner,
 * so braces chain. The brace is kept on the frame's bracing manager, built by BraceUpdater and the
 * frame persisted on its host, as MultiHostBracingService.ModifyBrace does. Written from its
 * caller (MultiHostBracingService.AddBracingBetweenStudsWithSearch).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public static partial class BraceUtils
    {
        /// <summary>
        /// Asks for the end stud and adds the brace. Returns Cancelled when no end stud is picked,
        /// Failed when a corner can't be found or no brace could be built; on success the brace and
        /// the picked end point come back to chain the next brace from.
        /// </summary>
        public static Result AddBrace(UIDocument uiDoc, WallAndFrames selectedFrame, FamilyInstance startMember, XYZ startPoint,
            out FamilyInstance addedBrace, out XYZ addedStud, BraceAddPossiton bracePossition, BracingInfo bracingSettings)
        {
            addedBrace = null;
            addedStud = null;
            Document doc = uiDoc.Document;
            TotalFrame frame = selectedFrame.Frames[0];

            FamilyInstance endMember = StudSelectionManager.GetSingleStud(uiDoc, selectedFrame, out XYZ endPoint);
            if (endMember == null || endPoint == null)
                return Result.Cancelled;

            List<FamilyInstance> frameBeams = frame.GetAllFrameBeams(doc);
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            BracingPickedPointInfo startInfo = GetPickedPointInfo(frame, frameBeams, fv, startMember, startPoint);
            BracingPickedPointInfo endInfo = GetPickedPointInfo(frame, frameBeams, fv, endMember, endPoint);
            if (startInfo == null || endInfo == null)
                return Result.Failed;

            var braceSegment = new DiagonalFrameSegment(LineUtils.NewLineBound(startPoint, endPoint), frame.BracingManager.Braces.Count,
                FrameSide.Center, bracePossition, bracingSettings.BuildInPlace, bracingSettings)
            {
                StartInfo = startInfo,
                EndInfo = endInfo,
                BraceDrawDirectionIsFromTopToBottom = startPoint.DotProduct(fv.BottomToTop) > endPoint.DotProduct(fv.BottomToTop),
            };
            frame.BracingManager.Braces.Add(braceSegment);

            WallFramingManager manager = WallFramingManager.GetFrameManager(selectedFrame.FrameHost, frame);
            new BraceUpdater(manager).UpdateBraceSegment(braceSegment, frame, FrameBoxes.GetOpeningBoxesNoHeightWidth(manager), out bool deleteBrace);
            addedBrace = deleteBrace ? null : braceSegment.GetAllBeams(doc).FirstOrDefault();
            if (addedBrace == null)
            {
                frame.BracingManager.Braces.Remove(braceSegment);
                return Result.Failed;
            }

            frame.PersistOn(selectedFrame.FrameHost, FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, frame).MainLayer);
            addedStud = endPoint;
            return Result.Succeeded;
        }

        /// <summary>
        /// The corner at a picked member: the member and the crossing member (of the other
        /// direction) lying nearest to the picked point. A brace stands for its own end corner.
        /// </summary>
        private static BracingPickedPointInfo GetPickedPointInfo(TotalFrame frame, List<FamilyInstance> frameBeams, FrameVectors fv,
            FamilyInstance member, XYZ point)
        {
            DiagonalFrameSegment brace = frame.BracingManager.GetBraceByBeamUid(member.UniqueId);
            if (brace != null)
                return brace.EndInfo;

            Line memberLine = member.GetLocationCurveLineAsCopy();
            if (memberLine == null)
                return null;
            bool isVertical = IsVertical(memberLine, fv);
            FamilyInstance closest = null;
            Line closestLine = null;
            double closestDistance = double.MaxValue;
            foreach (FamilyInstance beam in frameBeams)
            {
                if (beam == null || beam.UniqueId == member.UniqueId)
                    continue;
                Line line = beam.GetLocationCurveLineAsCopy();
                if (line == null || IsVertical(line, fv) == isVertical)
                    continue;
                double distance = DistanceToBoundLine(point, line);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = beam;
                    closestLine = line;
                }
            }

            if (closest == null)
                return null;
            return new BracingPickedPointInfo
            {
                PickedSegment = new LineBeamAndSegmentUID(memberLine, "", member),
                ClosestIntersectingSegment = new LineBeamAndSegmentUID(closestLine, "", closest),
                PickedSegmentType = isVertical ? BracePickedType.Vertical : BracePickedType.Horizontal,
            };
        }

        private static bool IsVertical(Line line, FrameVectors fv)
        {
            return Math.Abs(line.Direction.DotProduct(fv.BottomToTop)) > Math.Abs(line.Direction.DotProduct(fv.LeftToRight));
        }

        private static double DistanceToBoundLine(XYZ point, Line line)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            XYZ along = end - start;
            double length = along.GetLength();
            if (length <= 0)
                return point.DistanceTo(start);
            double t = Math.Max(0, Math.Min(length, (point - start).DotProduct(along / length)));
            return point.DistanceTo(start + along / length * t);
        }
    }
}
