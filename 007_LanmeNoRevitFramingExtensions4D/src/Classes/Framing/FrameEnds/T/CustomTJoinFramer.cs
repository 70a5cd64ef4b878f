/*
 * Frames a T join from its custom connection layout: the members of the layout stand along the
 * main wall's centre segment of the join, spread across the connecting wall's width (along the
 * frame's left-to-right direction) and stacked in depth towards the connecting wall, as the custom
 * end and opening framers place theirs. Each member runs the height of the centre segment and is
 * placed, moved or dropped by TJoinUpdater.AddBeamMaybe (top and bottom joins, openings, rotation).
 * Written from its caller (TJoinUpdater.CreateUpdateTJoin) and the helpers TJoinUpdater keeps for it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

internal class CustomTJoinFramer
{
    /// <summary>
    /// Places the layout's members; true when the join was framed here (the caller then skips its
    /// own settings step), false when the layout or the connecting wall is missing or framing failed.
    /// One slot per layout item, diagonal brace groups included, keeps beam order equal to item order.
    /// </summary>
    public bool CreateUpdate(FramingHost frameHost, Document doc, TotalFrame frame, TJoinInfo tJoinInfo, Level l,
        List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, SegmentSplitInfo layerGapAsTJoin)
    {
        try
        {
            var customConnection = tJoinInfo.ConnectionConfig?.CustomConnection;
            Wall connectorWall = tJoinInfo.GetConnectorWall(doc);
            Curve centerCurve = tJoinInfo.CenterSegment.ProfileCurve.GetCurve();
            if (customConnection == null || connectorWall == null || centerCurve == null)
                return false;

            VerticalFrameSegment segment = tJoinInfo.CenterSegment;
            XYZ start = centerCurve.GetEndPoint(0);
            XYZ end = centerCurve.GetEndPoint(1);
            TJoinUpdater.GetPuschVectors(frameHost, frame, start, connectorWall.GetLocationCurveCurve(),
                out XYZ pushYVec, out XYZ pushXVec);

            double currentLayerWidth = frame.GetCurrentLayerWidth();
            var analyzer = new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc);
            List<CustomJoinItemAnalyzed> items = analyzer.AnalyzeT(XYZ.Zero, pushYVec, pushXVec, pushXVec);
            segment.ProfileCurve.RemoveAddSegmentFramingBeams(items.Count, doc);

            double connectingLayerWidth = tJoinInfo.GetWidth(doc);
            XYZ vectorFromThisToJoiner = tJoinInfo.GetConnectorToMainWallDirection(connectorWall).Negate();
            int totalCounter = 0;
            foreach (CustomJoinItemAnalyzed item in items)
            {
                if (!item.Item.JoinItemDefinition.IsDiagonalBraceGroup)
                {
                    XYZ translation = item.TranslationFromZeroXAxis.Add(item.TranslationFromXAxisToYAxis);
                    XYZ itemStart = start.Add(translation);
                    XYZ itemEnd = end.Add(translation);
                    TJoinUpdater.AddBeamMaybe(frameHost, openingBoxes, frameHost.ParentHost as Wall, doc, frame,
                        item.Symbol.Symbol, l, segment, totalCounter, ref itemStart, ref itemEnd, tJoinInfo,
                        currentLayerWidth, connectingLayerWidth, null, itemStart, itemEnd, pushYVec,
                        vectorFromThisToJoiner, item, pushXVec);
                }

                totalCounter++;
            }

            return true;
        }
        catch
        {
            return false;
        }
    }
}
