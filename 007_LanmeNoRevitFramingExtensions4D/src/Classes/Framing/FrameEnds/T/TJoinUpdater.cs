/*
 * Creates and updates framing at T-joins of a wall frame and places the single beams those joins
 * need. The public CreateUpdateTJoin processes each join with its split segment. When there are
 * two or more joins, it regenerates the document and deletes beams of later joins that intersect
 * beams of earlier ones. A join is framed by CustomTJoinFramer when it is a custom join and that
 * framer succeeds; otherwise the first top-plate split setting is stored on the segment.
 * GetPuschVectors works out push directions for straight and arc walls. AddBeamMaybe creates,
 * moves or deletes the beam at one index of a segment's beam list while avoiding openings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using Line = Autodesk.Revit.DB.Line;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public static partial class TJoinUpdater
{
    public static void CreateUpdateTJoin(FramingHost frameHost, Document doc,
        TotalFrame frame, List<Tuple<TJoinInfo, SegmentSplitInfo>> tJoinInfosCrossingEachOther, Level l,
        List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile)
    {
        try
        {
            foreach (var tup in tJoinInfosCrossingEachOther)
            {
                var minIntersectingSegment = tup.Item2;
                var tJoinInfo = tup.Item1;
                CreateUpdateTJoin(frameHost, doc, frame, tJoinInfo, l, openingBoxes, currentWallProfile,
                    minIntersectingSegment);
            }

            // With zero or one join there is no pair to cross-check, so regeneration is skipped.
            if (tJoinInfosCrossingEachOther.Count <= 1)
            {
                return;
            }

            // Regenerating first lets the intersect filters below work on the geometry of the
            // beams just placed.
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);

            // One list of filters for each join, each filter built from one of that join's beams.
            var intersectingBeams = new List<List<ElementIntersectsElementFilter>>();
            foreach (var tup in tJoinInfosCrossingEachOther)
            {
                var categorybeams = new List<ElementIntersectsElementFilter>();
                var beamCollected = tup.Item1.CenterSegment.GetAllBeams(doc);
                foreach (var fi in beamCollected)
                {
                    categorybeams.Add(new ElementIntersectsElementFilter(fi));
                }

                intersectingBeams.Add(categorybeams);
            }

            // Each pair i < j is checked once, and beams in list j are deleted when they hit a
            // beam in list i. For three joins the order is (0,2), (0,1), (1,2).
            for (var i = 0; i < intersectingBeams.Count - 1; ++i)
            {
                for (var j = intersectingBeams.Count - 1; j > i; j--)
                {
                    DeleteElementsIfIntersects(doc, intersectingBeams[i], intersectingBeams[j]);
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Each element behind a filter in second is tested against every filter in first. A deleted
    /// element is removed from second, so later checks do not look it up again. j runs downward so
    /// RemoveAt does not shift indexes not yet visited.
    /// </summary>
    private static void DeleteElementsIfIntersects(Document doc, List<ElementIntersectsElementFilter> first,
        List<ElementIntersectsElementFilter> second)
    {
        try
        {
            for (var i = 0; i < first.Count; ++i)
            {
                for (var j = second.Count - 1; j >= 0; --j)
                {
                    // The filter's GetElement gives the id of the element the filter was built
                    // from.
                    var elTmp = doc.GetElement(second[j].GetElement());
                    if (!first[i].PassesFilter(elTmp))
                    {
                        continue;
                    }

                    try
                    {
                        elTmp.DeleteElement();
                        second.RemoveAt(j);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    private static void CreateUpdateTJoin(FramingHost frameHost, Document doc,
        TotalFrame frame, TJoinInfo tJoinInfo, Level l,
        List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile,
        SegmentSplitInfo layerGapAsTJoin)
    {
        // Only a non-null center segment on a Wall parent host is processed; every other case does
        // nothing.
        switch (tJoinInfo?.CenterSegment == null)
        {
            case false when frameHost.ParentHost is Wall:
            {
                tJoinInfo.LayerGap = layerGapAsTJoin;
                if (tJoinInfo.CenterSegment.ProfileCurve != null)
                {
                    // A custom framer that returns true finishes the join; returning false falls
                    // through to the standard settings.
                    if (tJoinInfo.JoinType.IsCustomJoin() &&
                        new CustomTJoinFramer().CreateUpdate(frameHost, doc, frame, tJoinInfo, l, openingBoxes,
                            currentWallProfile, layerGapAsTJoin))
                    {
                        break;
                    }

                    try
                    {
                        // The first top-plate split entry is saved on the segment under
                        // SettingsFromTJoinInstance; a missing configuration is ignored.
                        FrameJoinSplitData tjoinSettings = tJoinInfo.ConnectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData
                            .FirstOrDefault();
                        layerGapAsTJoin.SetSerializedSetting(SettingsConstants.SettingsFromTJoinInstance,
                            tjoinSettings);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                break;
            }
        }
    }


    /// <summary>
    /// pushcVecX starts as the 2D vector toward the connector endpoint farther from
    /// startLengthened. With distances of 2 to end 0 and 5 to end 1, it points to end 1.
    /// </summary>
    internal static void GetPuschVectors(FramingHost frameHost, TotalFrame totalWallFrame, XYZ startLengthened,
        Curve connectorCoreLc, out XYZ pushYVec, out XYZ pushcVecX)
    {
        pushYVec = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
        pushcVecX = startLengthened.Get2DVector(CurveUtils.GetEndPoint(connectorCoreLc, 0));
        if (startLengthened.DistanceTo(CurveUtils.GetEndPoint(connectorCoreLc, 1)) > startLengthened.DistanceTo(CurveUtils.GetEndPoint(connectorCoreLc, 0)))
        {
            pushcVecX = startLengthened.Get2DVector(CurveUtils.GetEndPoint(connectorCoreLc, 1));
        }

        // Arc walls use the tangent and the normal at the point; the normal is negated when it
        // fails the side check against the first vector.
        var arc = frameHost.ParentHost.GetLocationCurveCurve() as Arc;
        if (arc != null)
        {
            pushYVec = arc.GetArcTangetVectorAtPoint(startLengthened); // jei tai lanku siena tai tada pushsu eina lankos tangentu prie taskos
            var pushcVec21 = pushcVecX;
            pushcVecX = arc.GetArcNormalAtPoint(startLengthened);
            if (!pushcVec21.IsVectorPointingToSide(pushcVecX, 0))
            {
                pushcVecX = pushcVecX.Negate();
            }

            // The early return means the straight-wall branch runs only when the location curve is
            // not an Arc.
            return;
        }

        // The Normal of frameHost.Fv is chosen, or its negation, whichever has a positive dot
        // product with the first vector. A dot product of exactly 0 selects the negation.
        var v = frameHost.Fv.Normal;
        if (v.DotProduct(pushcVecX) > 0)
        {
            pushcVecX = v;
        }
        else
        {
            pushcVecX = v.Negate();
        }
    }

    /// <summary>
    /// The beam handled is the one at index totalCounter in the segment's FramingBeams. A locked
    /// beam is left entirely alone.
    /// </summary>
    internal static void AddBeamMaybe(FramingHost frameHost, List<OrientedXYZBox> openingBoxes, Wall wall, Document doc,
        TotalFrame frame,
        FamilySymbol fs, Level l, VerticalFrameSegment segment,
        int totalCounter, ref XYZ start, ref XYZ end, TJoinInfo tJoinInfo,
        double currentLayerWidth, double connectingLayerWidth, JoinConfigurationData item, XYZ startForFindJoin = null,
        XYZ endForFindJoin = null, XYZ rotateDirection = null, XYZ vectorFromThisToJoiner = null,
        CustomJoinItemAnalyzed customJoinItem = null,
        XYZ rotateYDirection = null)
    {
        // start and end are ref parameters, so the adjusted join points also reach the caller.
        FindTopBottomJoins(frame, segment, ref start, ref end, startForFindJoin, endForFindJoin);
        Curve centerLineSplit = LanmeNo.Geometry.LineUtils.NewLineBound(start, end);
        Element beam = null;
        try
        {
            // A missing entry or an index past the end leaves beam null, which leads to creation
            // below.
            beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(doc);
        }
        catch
        {
            // ignored
        }

        var isIntersecting =
            OrientedXyzBoxUtils.IsIntersectingBoxesBySolidBound(centerLineSplit, openingBoxes,
                fs, customJoinItem, frame.CommonWallFrameInfo.FrameV.LeftToRight);
        // With MoveConnection resolving, a hit on an opening is ignored and the beam is kept or
        // created anyway.
        if (isIntersecting &&
            tJoinInfo.ConnectionConfig.MiscFrameEndSettings.IntersectionResolveType ==
            ElementIntersectsBoundingBoxResolveType.MoveConnection)
        {
            isIntersecting = false;
        }

        if (!BeamCreator.IsBeamLocked(beam))
        {
            var disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            if (beam != null)
            {
                // A beam that hits an opening is deleted and set to null, so the rotation and
                // slope steps are skipped.
                if (isIntersecting)
                {
                    beam.DeleteElement();
                    beam = null;
                }
                else
                {
                    beam.AssignLocationCurve(centerLineSplit, fs, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData());
                }
            }
            else if (!isIntersecting)
            {
                beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.DirectFrameHost.UniqueId, doc,
                    fs, l, centerLineSplit, disallowJoins);
                // With 3 beams in the list, totalCounter 3 appends a new entry, while totalCounter
                // 1 replaces slot 1.
                if (totalCounter > segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1)
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, ""));
                }
                else
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam, "");
                }
            }

            if (beam != null)
            {
                // Rotation is reset to 0 degrees before RotateTJoin applies the join's rotation.
                // RotateTJoin's result is then passed to SetRoofSlope on the standard path.
                beam.Set0DegreeRotationForBeam(frame.GetCreateBeamData());

                var useAfterBeamCalculation = BeamRotator.RotateTJoin(frame, beam as FamilyInstance, segment,
                    customJoinItem, rotateDirection, rotateYDirection, vectorFromThisToJoiner,
                    wall);

                // When Rotate90 is not true, including a null definition, the standard slope is
                // used. When it is true, the start and end angles are fixed first, the RotateTJoin
                // result is not used, and the top angle parameters are set after the slope.
                if (customJoinItem?.Item?.JoinItemDefinition?.Rotate90 != true)
                {
                    BeamCreator.SetRoofSlope(beam, segment, frame, customJoinItem?.Item?.JoinItemDefinition?.ExtendEnds, true,
                        true, null, null, useAfterBeamCalculation, false, true);
                }
                else
                {
                    AdditionalVerticalSupportStudGroupUpdater.FixOldAdditionalStudFamilyStartEndAngleSituationNonAdditionsStud(frame, beam);
                    BeamCreator.SetRoofSlope(beam, segment, frame, customJoinItem?.Item?.JoinItemDefinition?.ExtendEnds, true,
                        true, null, null, false, false, true);
                    VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, frame, true);
                }

                if (customJoinItem?.Item?.JoinItemDefinition != null)
                {
                    BeamCreator.SetBuildInPlace(beam, customJoinItem.Item.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace);
                }
            }

            // These parameter steps run for every unlocked beam, whether it was created, moved or
            // deleted above.
            CustomJoinUpdaterUtils.SetRowParameter(beam, customJoinItem);


            beam.SetRotatedParametersSpecialCase180(customJoinItem);
            FrameEndsUpdater.SetInsertLeftRight(beam, customJoinItem.Item);
        }
    }
}
