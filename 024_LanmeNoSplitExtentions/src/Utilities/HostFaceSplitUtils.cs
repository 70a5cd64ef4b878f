/*
 * Splits a host face profile into main panels and then into side panels. SplitByFaceProfile is the
 * entry point. It gathers split points from bottom ridges, top ridges and qualifying openings, and
 * cuts the face profile with one plane per point into main panels. Each main panel is then either
 * laid out into stud-spaced side panels (SplitBySegments → CalculateLayoutPointsIntersectionLines
 * → DivideProfileToPanels) or wrapped as a single side panel, and the result is recorded in the
 * host's persistence. Every split point carries a position P and a cut line L clipped to the
 * contour; lines lying along contour edges are trimmed before the profile is cut. Several methods
 * catch every exception and return null, an empty list or their input unchanged, so callers test
 * results with IsNullOrEmptyIList instead of relying on exceptions.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance;
using LanmeNo.SplitExtentions.SplitBusinessLogic;
using LanmeNo.Utilities;
using CurveExtensions = LanmeNo.Geometry.Extensions.CurveExtensions;
using PointExtensions = LanmeNo.Geometry.Extensions.PointExtensions;

#endregion

namespace LanmeNo.SplitExtentions.Utilities;

/// <summary>
/// Holds no state of its own. All data lives in the passed HostSplitM, HostFaceM, panels and split
/// points, and several methods change those objects in place.
/// </summary>
public class HostFaceSplitUtils
{
    /// <summary>
    /// Works only when settings are given and the face's Guid is not yet among
    /// HostInfoPersistance.HostSides, so a face that is already recorded is left alone. Main panels
    /// are built first, then side panels are attached, then RecreatePanels is set, and only then is
    /// each main panel passed to persistence.
    /// </summary>
    public static void SplitByFaceProfile(HostSplitM hostSplitM, HostFaceM hostFace, HostLayoutSplitSettings splitSettings, SplitType splitType, bool setRecreatePanels, LayoutSplitOptions splitOptions = null)
    {
        if (splitSettings != null && hostSplitM.HostInfoPersistance.HostSides.All(x => x.Guid != hostFace.Guid))
        {
            List<MainPanel> layoutPanelProfiles = null;
            switch (splitType)
            {
                // For Panels, bottom-ridge, top-ridge and opening splitting are switched off on
                // the caller's own settings object, and the change remains after return. With all
                // three off, SplitByTopBottomProfileConnectionPoints collects no points and
                // returns the whole face profile as one main panel.
                case SplitType.Panels:
                    splitSettings.MainSplit.SplitByBottomRidges = false;
                    splitSettings.MainSplit.SplitByTopRidges = false;
                    splitSettings.MainSplit.SplitByElementsConfig.SplitByOpenings = false;
                    layoutPanelProfiles = SplitByTopBottomProfileConnectionPoints(hostFace, splitSettings, hostFace.HostFaceProfileByVectors);
                    break;
                // Regions, and any other split type, keep the flags exactly as the caller set
                // them.
                case SplitType.Regions:
                default:
                    layoutPanelProfiles = SplitByTopBottomProfileConnectionPoints(hostFace, splitSettings, hostFace.HostFaceProfileByVectors);
                    break;
            }

            // The list is null when even the single whole-profile panel could not be created; in
            // that case nothing is attached or recorded.
            if (!layoutPanelProfiles.IsNullOrEmptyIList())
            {
                // All main panels share the one object returned here. It is taken after the Panels
                // case has cleared its flags, so it reflects those changes.
                var settingsWithCalculatedDgls = splitSettings.Dupblicate();
                layoutPanelProfiles.ForEach(x => { x.AppliedSettings = settingsWithCalculatedDgls; });

                // Regions are always laid out into stud-spaced side panels. Panels get that layout
                // only when SplitBySegmentsAdditionally is set; otherwise each main panel becomes
                // exactly one side panel.
                if (splitSettings.MainSplit.SplitBySegmentsAdditionally || splitType == SplitType.Regions)
                {
                    foreach (var mainPanel in layoutPanelProfiles)
                    {
                        SplitMainPanelToSidePanels(hostSplitM, hostFace, mainPanel, splitSettings.PanelSplit, splitOptions);
                    }
                }
                else if (!layoutPanelProfiles.IsNullOrEmptyIList())
                {
                    foreach (var mainPanel in layoutPanelProfiles)
                    {
                        // The single side panel is built from the main panel together with the
                        // face openings. A null result leaves SidePanels as it was.
                        SidePanel sp = SidePanel.CreateFromMainPanel(mainPanel, hostFace.Openings, hostSplitM.DocH.Doc, hostFace.FaceI.R);
                        if (sp != null)
                        {
                            mainPanel.SidePanels = new List<SidePanel> { sp };
                        }
                    }
                }

                // The flag is set after the side panels exist, so the persistence call below sees
                // the final value.
                layoutPanelProfiles.ForEach(mainPanel => { mainPanel.RecreatePanels = setRecreatePanels; });

                layoutPanelProfiles.ForEach(x =>
                {
                    // Each main panel is registered under this face and split type. The
                    // null-conditional skips registration when there is no persistence object.
                    hostSplitM.HostInfoPersistance?.AddSidePanelForHostSide(hostFace, splitType, x);
                });
            }
        }
    }

    /// <summary>
    /// Collects split points from up to three sources, in this order: bottom ridges, top ridges,
    /// then openings. It then cuts the profile vertically at all of them in one pass. With no
    /// points it returns one main panel made from the whole face profile, or null if that panel
    /// cannot be created. Opening points and the no-point fallback read
    /// hostFace.HostFaceProfileByVectors rather than profileCurveModel; SplitByFaceProfile passes
    /// that same profile as the argument.
    /// </summary>
    public static List<MainPanel> SplitByTopBottomProfileConnectionPoints(HostFaceM hostFace, HostLayoutSplitSettings splitSettings, ProfileByVectors profileCurveModel)
    {
        List<LayoutSplitPoint> layoutPointsB = new List<LayoutSplitPoint>();

        if (splitSettings.MainSplit.SplitByBottomRidges)
        {
            var bottomRidges = LayoutSplitUtils.SplitByBottomSegmentConnectionPoints(hostFace.ParentHostM.DocH.Doc, profileCurveModel.LeftToRightLine, hostFace.FaceVectors,
                                                                                     profileCurveModel.Profile.LeftSideCurves, profileCurveModel.Profile.RightSideCurves,
                                                                                     profileCurveModel.Profile.BottomCurves, profileCurveModel.Profile.TopCurves);

            if (!bottomRidges.IsNullOrEmptyIList())
            {
                // The hit-test set holds every profile side except the bottom. It is only built
                // when bottom ridges were actually found, and it is used when offset points are
                // rebuilt as new split points.
                List<Curve> opositeCurvesForHitTest = new List<Curve>();
                if (!profileCurveModel.Profile.LeftSideCurves.IsNullOrEmptyIList()) opositeCurvesForHitTest.AddRange(profileCurveModel.Profile.LeftSideCurves);
                if (!profileCurveModel.Profile.RightSideCurves.IsNullOrEmptyIList()) opositeCurvesForHitTest.AddRange(profileCurveModel.Profile.RightSideCurves);
                if (!profileCurveModel.Profile.TopCurves.IsNullOrEmptyIList()) opositeCurvesForHitTest.AddRange(profileCurveModel.Profile.TopCurves);

                // Each bottom-ridge point may be replaced by one or two offset points, or kept as
                // it is. See ProceedBottomLayoutPointsForOffsets.
                bottomRidges = ProceedBottomLayoutPointsForOffsets(splitSettings, profileCurveModel, bottomRidges, opositeCurvesForHitTest, hostFace.ParentHostM.DocH.Doc);
                layoutPointsB.AddRange(bottomRidges);
            }
        }

        if (splitSettings.MainSplit.SplitByTopRidges)
        {
            var topRidges = LayoutSplitUtils.SplitByTopSegmentConnectionPoints(hostFace.ParentHostM.DocH.Doc, profileCurveModel.LeftToRightLine, hostFace.FaceVectors,
                                                                               profileCurveModel.Profile.LeftSideCurves, profileCurveModel.Profile.RightSideCurves,
                                                                               profileCurveModel.Profile.BottomCurves, profileCurveModel.Profile.TopCurves);

            // Top-ridge points are added as returned; this method applies no offset to them.
            if (!topRidges.IsNullOrEmptyIList())
            {
                layoutPointsB.AddRange(topRidges);
            }
        }

        // Openings count only when the flag is on and the face has openings. GetProperOpenings
        // further filters them by category and minimal width.
        if (splitSettings.MainSplit.SplitByElementsConfig.SplitByOpenings && !hostFace.Openings.IsNullOrEmptyIList())
        {
            var openings = HostFaceSplitUtils.GetProperOpenings(hostFace, splitSettings.MainSplit.SplitByElementsConfig);

            if (!openings.IsNullOrEmptyIList())
            {
                var openingslayoutPoints = LayoutSplitUtils.SplitByOpenings(hostFace.ParentHostM.DocH.Doc, hostFace.HostFaceProfileByVectors.LeftToRightLine, hostFace.FaceVectors, openings);

                if (!openingslayoutPoints.IsNullOrEmptyIList())
                {
                    foreach (var item in openingslayoutPoints)
                    {
                        // For each opening point with a P, an unbounded line along BottomToTop is
                        // intersected with the face contour. L is replaced only when exactly two
                        // distinct hits remain, meaning the line enters and leaves the contour
                        // once. With three or more distinct hits, as at a notch, L stays as
                        // SplitByOpenings returned it.
                        if (item.P != null)
                        {
                            Line hitLine = LineUtils.NewLineUnbound(item.P, hostFace.FaceVectors.BottomToTop);
                            List<XYZ> cutPoints = IntersectionUtils.GetIntersectionsWithCurves(hostFace.HostFaceProfileByVectors.ContourLoop, hitLine);

                            if (!cutPoints.IsNullOrEmptyIList() && cutPoints.Count > 1)
                            {
                                // Duplicates arise when the hit line passes through a vertex
                                // shared by two contour curves. Removing them lets a clean two-hit
                                // crossing be recognised.
                                cutPoints = cutPoints.GetDistinctPoints();
                                if (cutPoints.Count == 2)
                                {
                                    item.L = LineUtils.NewLine(cutPoints[0], cutPoints[1]);
                                }
                            }
                        }
                    }

                    layoutPointsB.AddRange(openingslayoutPoints);
                }
            }
        }

        if (!layoutPointsB.IsNullOrEmptyIList())
        {
            // Vertical direction means the points are ordered along LeftToRight and the cut lines
            // run along BottomToTop.
            return DivideProfileToMainPanels(hostFace, profileCurveModel, layoutPointsB, SplitDirection.Vertical);
        }
        else
        {
            var mainPanel = MainPanel.CreateFromProfile(hostFace.ParentHostM.DocH.Doc, hostFace.FaceI, hostFace.ParentHostM.Guid, hostFace.Guid, hostFace.HostFaceProfileByVectors);
            if (mainPanel != null)
            {
                return new List<MainPanel> { mainPanel };
            }
        }

        // Reached only when there were no points and the whole-profile panel could not be created.
        return null;
    }

    /// <summary>
    /// Adjusts bottom-ridge points that touch exactly two profile curves, which are ordered along
    /// PV.Right. If exactly one of the two is parallel to PV.Right, the point is shifted by
    /// SplitByBottomRidgesOffset and rebuilt as a single new point. If neither or both are
    /// parallel, two points are made at the same distance on each side using
    /// SplitByTopRidgesOffset. Whenever a step fails, the original point is kept, so the output
    /// never has fewer points than the input. On an exception the input list is returned unchanged.
    /// </summary>
    private static List<LayoutSplitPoint> ProceedBottomLayoutPointsForOffsets(HostLayoutSplitSettings splitSettings, ProfileByVectors profileCurveModel, 
                                                                                                                                                                                                                     List<LayoutSplitPoint> layoutPointsB, List<Curve> opositeCurvesForHitTest, Document doc)
    {
        try
        {
            List<LayoutSplitPoint> layPoints = new List<LayoutSplitPoint>();
            foreach (var p in layoutPointsB)
            {
                // A point whose intersecting curves are missing, or not exactly two, is passed
                // through untouched.
                if (!p.SplitPointIntersectingCurves.IsNullOrEmptyIList() && p.SplitPointIntersectingCurves.Count == 2)
                {
                    List<Curve> tt = p.SplitPointIntersectingCurves.OrderCurvesByDirection(profileCurveModel.PV.Right, false);

                    // Acts as an exclusive or: it is true only when exactly one of the two curves
                    // is parallel to PV.Right within 0.01.
                    if (tt[0].AreParallel(profileCurveModel.PV.Right, 0.01) && !tt[1].AreParallel(profileCurveModel.PV.Right, 0.01) ||
                        tt[1].AreParallel(profileCurveModel.PV.Right, 0.01) && !tt[0].AreParallel(profileCurveModel.PV.Right, 0.01))
                    {
                        // A zero bottom offset keeps the point as it is. It does not fall through
                        // to the two-point branch below.
                        if (splitSettings != null && splitSettings.MainSplit != null && !DoubleUtilities.IsDoublesEqual(splitSettings.MainSplit.SplitByBottomRidgesOffset, 0))
                        {
                            // The shift is toward PV.Left by default. It flips to PV.Right when
                            // tt[1] is the curve parallel to PV.Right. Example: P=(10,0,0),
                            // Left=(-1,0,0), offset 0.5 gives otherPoint (9.5,0,0), or (10.5,0,0)
                            // after the flip.
                            var lVector = profileCurveModel.PV.Left;
                            var offset = lVector * splitSettings.MainSplit.SplitByBottomRidgesOffset;
                            var otherPoint = p.P + offset;
                            if (tt[1].AreParallel(profileCurveModel.PV.Right, 0.01))
                            {
                                lVector = lVector.Negate();
                                offset = lVector * splitSettings.MainSplit.SplitByBottomRidgesOffset;
                                otherPoint = p.P + offset;
                            }

                            // A line along PV.Top from the shifted point is intersected with only
                            // the two curves that meet at P. This finds where the shifted position
                            // lies on those curves.
                            var tp = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(otherPoint, profileCurveModel.PV.Top, false), tt);
                            if (tp != null)
                            {
                                var newlayPoint = LayoutSplitUtils.CalculatSplitPoint(tp, profileCurveModel.LeftToRightLine, profileCurveModel.PV.Top, opositeCurvesForHitTest,
                                                                                      SplitBy.BottomIntersection);

                                // The new point replaces P only when CalculatSplitPoint produced
                                // both a point and a cut line L; otherwise P is kept.
                                if (newlayPoint != null && newlayPoint.L != null)
                                {
                                    layPoints.Add(newlayPoint);
                                }else layPoints.Add(p);
                            }else layPoints.Add(p);
                        }else layPoints.Add(p);
                    }else if (splitSettings != null && splitSettings.MainSplit != null && !DoubleUtilities.IsDoublesEqual(splitSettings.MainSplit.SplitByTopRidgesOffset, 0))
                    {
                        // Two candidates are placed on either side of P, one toward PV.Left and
                        // one toward PV.Right, each at SplitByTopRidgesOffset. Both must meet the
                        // curves and both must be built, otherwise P is kept. Example: P=(10,0,0),
                        // offset 0.3 gives (9.7,0,0) and (10.3,0,0).
                        var otherPoint = p.P + profileCurveModel.PV.Left * splitSettings.MainSplit.SplitByTopRidgesOffset;

                        var tp = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(otherPoint, profileCurveModel.PV.Top, false), tt);
                        var otherPoint2 = p.P + profileCurveModel.PV.Right * splitSettings.MainSplit.SplitByTopRidgesOffset;
                        var tp2 = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(otherPoint2, profileCurveModel.PV.Top, false), tt);
                        if (tp != null && tp2 != null)
                        {
                            var newlayPoint = LayoutSplitUtils.CalculatSplitPoint(tp, profileCurveModel.LeftToRightLine, profileCurveModel.PV.Top, opositeCurvesForHitTest,
                                                                                  SplitBy.BottomIntersection);

                            var newlayPoint2 = LayoutSplitUtils.CalculatSplitPoint(tp2, profileCurveModel.LeftToRightLine, profileCurveModel.PV.Top, opositeCurvesForHitTest,
                                                                                  SplitBy.BottomIntersection);

                            if (newlayPoint != null && newlayPoint2 != null)
                            {
                                // On success one split point becomes two, placed on both sides of
                                // the original ridge point.
                                layPoints.Add(newlayPoint);
                                layPoints.Add(newlayPoint2);
                            }
                            else layPoints.Add(p);
                        }
                        else layPoints.Add(p);
                    }
                    else layPoints.Add(p);
                }
                else layPoints.Add(p);
            }

            // Every input point adds at least one entry to layPoints, so this list is empty only
            // when the input was empty. In that case the input list itself is returned.
            if (layPoints.Count > 0)
            {
                return layPoints;
            }
        }
        catch
        {
        }

        return layoutPointsB;
    }

    /// <summary>
    /// Returns null when the face has no openings or no settings are given. Otherwise it returns a
    /// possibly empty list of openings whose category is accepted and whose width, measured against
    /// LeftToRightLine, is at least that category's minimum. Each kept opening is paired with its
    /// category's offset. Example: a width of 0.9 with a minimum of 0.9 is kept, since the
    /// comparison is more-or-equal.
    /// </summary>
    public static List<HostOpeningWithOffset> GetProperOpenings(HostFaceM hostFace, SplitByElementsSettings splitByElementsSettings)
    {
        if (!hostFace.Openings.IsNullOrEmptyIList() && splitByElementsSettings != null)
        {
            List<HostOpeningWithOffset> returningValue = new List<HostOpeningWithOffset>();

            foreach (var opening in hostFace.Openings)
            {
                if (splitByElementsSettings.IsOpeningPropperForCategory(opening.Category))
                {
                    double openingWidth = opening.GetWidthByProfileInRegardToLine(hostFace.HostFaceProfileByVectors.LeftToRightLine);
                    double minWidthToSplit = splitByElementsSettings.GetMinimalOpeningWidthForCategory(opening.Category);
                    if (DoubleUtilities.IsMoreOrEqual(openingWidth, minWidthToSplit))
                    {
                        returningValue.Add(new HostOpeningWithOffset() { Opening = opening, Offset = splitByElementsSettings.GetOpeningOffsetForCategory(opening.Category) });
                    }
                }
            }

            return returningValue;
        }

        return null;
    }

    /// <summary>
    /// Lays out split points along the main panel's own profile, cuts that profile into pieces, and
    /// further splits the pieces by hostSplitM.AdditionalInnerSplitCurves. Each piece then becomes
    /// a side panel owned by mp. When no points or no pieces result, mp gets a single side panel
    /// instead. If pieces exist but none yields a side panel, mp and the host are not changed.
    /// Exceptions are swallowed, so mp may be left partly updated.
    /// </summary>
    public static void SplitMainPanelToSidePanels(HostSplitM hostSplitM, HostFaceM hostFace, MainPanel mp, PanelLayoutSplitSettings panelSplitSettings,
                                                  LayoutSplitOptions splitOptions = null, double dgl = 0, double dgr = 0)
    {
        try
        {
            if (mp != null)
            {
                double calculatedDGL = 0;
                double calculatedDGR = 0;
                // With MaximalSpacing, MaxStudSpacing takes the place of StudSpacing as the
                // starting spacing.
                double studSpacing = panelSplitSettings.StudSpacing;
                if(panelSplitSettings.StudSpacingType == SpacingType.MaximalSpacing)
                {
                    studSpacing = panelSplitSettings.MaxStudSpacing;
                }
                double leftRightSpacing = panelSplitSettings.Spacing;
                // studSpacing and leftRightSpacing go in by ref and may come back changed by the
                // layout. Those returned values, and the computed DGL and DGR, are what gets
                // stored in the panel's settings below.
                var layoutPoints = SplitBySegments(hostFace, mp.PanelProfileCurvesModel, panelSplitSettings.StudSpacingType, panelSplitSettings.SplitOrientation, 
                                                   ref studSpacing, ref leftRightSpacing, out calculatedDGL, out calculatedDGR, splitOptions, dgl, dgr);

                if (!layoutPoints.IsNullOrEmptyIList())
                {
                    var sidePanelsProfiles = DivideProfileToPanels(hostFace, mp.PanelProfileCurvesModel, layoutPoints, panelSplitSettings.SplitOrientation);

                    if (!sidePanelsProfiles.IsNullOrEmptyIList())
                    {
                        List<SidePanel> sidePanels = new List<SidePanel>();
                        // Inner split curves can cut a piece further, so there may be more side
                        // panels than layout gaps.
                        foreach (var profile in HostFaceSplitUtils.SplitPorfilesByInnerSupportCurves(hostSplitM.AdditionalInnerSplitCurves, hostFace, sidePanelsProfiles))
                        {
                            var sidePanel = SidePanel.CreateFromProfileAndMainPanel(hostFace.ParentHostM.DocH.Doc, hostFace.FaceI,
                                                                                    hostFace.ParentHostM.Guid, hostFace.Guid, mp, profile);
                            if (sidePanel != null)
                            {
                                sidePanels.Add(sidePanel);
                            }
                        }

                        if (!sidePanels.IsNullOrEmptyIList())
                        {
                            // Order matters here. First the panel swaps its layout curves for the
                            // side panels' curves and reports the replaced identifiers. Then those
                            // identifiers are cleared from the host for this panel's GUID. Only
                            // then is the updated panel stored back under the same GUID.
                            List<string> oldMainPanelLayoutcurves = new List<string>();
                            mp.ReplaceLayoutCurvesBySidePanels(sidePanels, ref oldMainPanelLayoutcurves);

                            if (!oldMainPanelLayoutcurves.IsNullOrEmptyIList())
                            {
                                hostSplitM.CleanLayoutCurvesFromMainPanelGuid(oldMainPanelLayoutcurves, mp.GUID);
                            }

                            hostSplitM.ReplaceMainPanel(mp.GUID, mp);

                            // side panels settings
                            var newSplitSettings = panelSplitSettings.Dupblicate();
                            // DGL1 and DGR1 take the values computed by SplitBySegments, not the
                            // dgl and dgr arguments. The spacings take their possibly adjusted
                            // values.
                            newSplitSettings.DGL1 = calculatedDGL;
                            newSplitSettings.DGR1 = calculatedDGR;
                            newSplitSettings.Spacing = leftRightSpacing;
                            newSplitSettings.StudSpacing = studSpacing; 
                            // The new panel settings go onto the object from Dupblicate, which is
                            // then assigned to mp.AppliedSettings. Other main panels that shared
                            // the earlier object keep their own reference.
                            var hostSplitNewSetings = mp.AppliedSettings.Dupblicate();
                            hostSplitNewSetings.PanelSplit = newSplitSettings;
                            mp.AppliedSettings = hostSplitNewSetings;

                            mp.SidePanels = sidePanels;
                        }
                    }
                    else
                    {
                        // This path is taken when points existed but cutting the profile produced
                        // no pieces.
                        SidePanel sp = SidePanel.CreateFromMainPanel(mp, hostFace.Openings, hostFace.ParentHostM.DocH.Doc, hostFace.FaceI.R);
                        if (sp != null)
                        {
                            mp.SidePanels = new List<SidePanel> { sp };
                        }
                    }
                }
                else
                {
                    // This path is taken when no layout points were produced at all.
                    SidePanel sp = SidePanel.CreateFromMainPanel(mp, hostFace.Openings, hostFace.ParentHostM.DocH.Doc, hostFace.FaceI.R);
                    if (sp != null)
                    {
                        mp.SidePanels = new List<SidePanel> { sp };
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Uses the same point layout as SplitMainPanelToSidePanels. It returns the side panels without
    /// storing them on mp or on any host, and its ref and out values report the adjusted spacings
    /// and DGL/DGR. It returns null when no points are found; an empty list means the division
    /// failed.
    /// </summary>
    public static List<SidePanel> SplitPanelToPanelsBySegments(HostFaceM hostFace, MainPanel mp, ProfileByVectors profileCurveModel, 
                                                               List<Curve> additionalInnerSplitCurves,
                                                               SpacingType studSpacingType, SplitDirection splitOrientation, 
                                                               ref double studSpacing, ref double leftRightSpacing, out double calculatedDGL, out double calculatedDGR, 
                                                               LayoutSplitOptions splitOptions, double dgl=0, double dgr=0)
    {
        var layoutPoints = SplitBySegments(hostFace, profileCurveModel, studSpacingType, splitOrientation, ref studSpacing, ref leftRightSpacing, out calculatedDGL, out calculatedDGR, 
                                           splitOptions, dgl, dgr);
        if (!layoutPoints.IsNullOrEmptyIList())
        {
            return DivideProfileToSidePanels(hostFace, mp, profileCurveModel, layoutPoints, additionalInnerSplitCurves, splitOrientation);
        }

        return null;
    }

    /// <summary>
    /// Picks the layout line for the split direction, lays out points along it with one of three
    /// strategies chosen by spacing type, and then gives each point its cut line. For Horizontal,
    /// the spacing values are divided by the cosine of the layout line's SlopeAngle before layout
    /// and multiplied back afterwards. Example: at 60 degrees, a studSpacing of 1.2 is laid out as
    /// 2.4 along the line and returned as 1.2. Zero values are left undivided.
    /// </summary>
    public static List<LayoutSplitPoint> SplitBySegments(HostFaceM hostFace, ProfileByVectors profile,  SpacingType studSpacingType, SplitDirection splitOrientation, 
                                                         ref double studSpacing, ref double leftRightSpacing, out double calculatedDGL, out double calculatedDGR, 
                                                         LayoutSplitOptions splitOptions = null, double dgl=0, double dgr=0)
    {
        List<LayoutSplitPoint> layoutPoints = null;
        // Vertical splits lay points along the left-to-right line; Horizontal splits lay them
        // along the bottom-to-top line.
        Line layoputLine = splitOrientation == SplitDirection.Vertical ? profile.LeftToRightLine : profile.BottomToTopLine;

        if (splitOrientation == SplitDirection.Horizontal)
        {
            double layoutLineSlopeAngle = layoputLine.SlopeAngle();

            if (!DoubleUtilities.IsDoublesEqual(studSpacing, 0))
            {
                studSpacing /= Math.Cos(layoutLineSlopeAngle);
            }

            if (!DoubleUtilities.IsDoublesEqual(leftRightSpacing, 0))
            {
                leftRightSpacing /= Math.Cos(layoutLineSlopeAngle);
            }

            if (!DoubleUtilities.IsDoublesEqual(dgl, 0))
            {
                dgl /= Math.Cos(layoutLineSlopeAngle);
            }

            if (!DoubleUtilities.IsDoublesEqual(dgr, 0))
            {
                dgr /= Math.Cos(layoutLineSlopeAngle);
            }
        }

        // These give the positive and negative direction along the layout axis. The layout
        // routines use them to place points on both sides.
        XYZ leftRigt = splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.LeftToRight : hostFace.FaceVectors.BottomToTop;
        XYZ negLeftRight = splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.LeftToRight.Negate() : hostFace.FaceVectors.BottomToTop.Negate();

        // ArrayFromMiddle and ByMiddleAndArray start from the middle of the layout line. Every
        // other spacing type is laid out from the left and right sides, and only that routine
        // receives splitOptions, dgl and dgr.
        if (studSpacingType == SpacingType.ArrayFromMiddle)
        {
            layoutPoints = LayoutSplitUtils.CalculateLayoutPointsByArrayFromMidleOfLayoutCurve(layoputLine, ref studSpacing,
                                                                                               ref leftRightSpacing, leftRigt, negLeftRight,
                                                                                               out calculatedDGL, out calculatedDGR);
        }
        else if (studSpacingType == SpacingType.ByMiddleAndArray)
        {
            layoutPoints = LayoutSplitUtils.CalculateLayoutPointsByMidleAndArrayOfLayoutCurve(layoputLine, ref studSpacing,
                                                                                              ref leftRightSpacing, leftRigt, negLeftRight,
                                                                                              out calculatedDGL, out calculatedDGR);
        }
        else
        {
            layoutPoints =
                LayoutSplitUtils.CalculateLayoutPointsForLeftAndRightSidesOfLayoutCurve(layoputLine, studSpacingType, ref studSpacing,
                                                                                        ref leftRightSpacing, leftRigt, negLeftRight,
                                                                                        out calculatedDGL, out calculatedDGR, splitOptions, dgl, dgr);
        }

        // Returns studSpacing and leftRightSpacing to the caller's measure, using the same cosine
        // that scaled them before the layout.
        if (splitOrientation == SplitDirection.Horizontal)
        {
            double layoutLineSlopeAngle = layoputLine.SlopeAngle();

            studSpacing *= Math.Cos(layoutLineSlopeAngle);
            leftRightSpacing *= Math.Cos(layoutLineSlopeAngle);
            dgl *= Math.Cos(layoutLineSlopeAngle);
            dgr *= Math.Cos(layoutLineSlopeAngle);
        }

        // The points so far only have positions; this call adds cut lines and drops any point that
        // cannot get one.
        return CalculateLayoutPointsIntersectionLines(hostFace, profile, layoutPoints, splitOrientation);
    }

    /// <summary>
    /// Makes one Center point at the middle of the layout curve, using LeftToRightLine for Vertical
    /// and BottomToTopLine otherwise. It cuts the profile there into side panels. It returns null
    /// when the profile or curve is missing or no cut line can be made.
    /// </summary>
    public static List<SidePanel> SplitPanelByMiddle(HostFaceM hostFace, ProfileByVectors panelProfile, MainPanel mp, List<Curve> additionalInnerSplitCurves, 
                                                     SplitDirection splitOrientation)
    {
        Curve curve = splitOrientation == SplitDirection.Vertical ? panelProfile?.LeftToRightLine : panelProfile?.BottomToTopLine;
        if (panelProfile != null && curve != null)
        {
            XYZ point = CurveUtils.GetMiddlePointOfCurve(curve);
            LayoutSplitPoint point1 = new LayoutSplitPoint(FrameSide.Center, point);

            List<LayoutSplitPoint> layoutPoints = HostFaceSplitUtils.CalculateLayoutPointsIntersectionLines(hostFace, panelProfile, new List<LayoutSplitPoint>(1) { point1 }, 
                                                                                                               splitOrientation);

            if (!layoutPoints.IsNullOrEmptyIList())
            {
                return DivideProfileToSidePanels(hostFace, mp, panelProfile, layoutPoints, additionalInnerSplitCurves, splitOrientation);
            }
        }

        return null;
    }

    /// <summary>
    /// Like SplitPanelByMiddle, but the cut passes through the point the caller gives. The point is
    /// not checked against the profile; if no cut line can be made through it, the result is null.
    /// </summary>
    public static List<SidePanel> SplitPanelByPoint(HostFaceM hostFace, ProfileByVectors panelProfile, MainPanel mp, XYZ point, List<Curve> additionalInnerSplitCurves,
                                                    SplitDirection splitOrientation = SplitDirection.Vertical)
    {
        Curve curve = splitOrientation == SplitDirection.Vertical ? panelProfile?.LeftToRightLine : panelProfile?.BottomToTopLine;

        if (curve != null)
        {
            LayoutSplitPoint point1 = new LayoutSplitPoint(FrameSide.Center, point);

            List<LayoutSplitPoint> layoutPoints = HostFaceSplitUtils.CalculateLayoutPointsIntersectionLines(hostFace, panelProfile, new List<LayoutSplitPoint>(1) { point1 }, 
                                                                                                               splitOrientation);

            if (!layoutPoints.IsNullOrEmptyIList())
            {
                return DivideProfileToSidePanels(hostFace, mp, panelProfile, layoutPoints, additionalInnerSplitCurves, splitOrientation);
            }
        }

        return null;
    }

    /// <summary>
    /// Gives each point a cut line L across the profile: along BottomToTop for Vertical splits,
    /// along LeftToRight otherwise. It then trims lines that lie along contour edges and drops
    /// points left without L. The points are changed in place. It returns null when nothing
    /// survives.
    /// </summary>
    public static List<LayoutSplitPoint> CalculateLayoutPointsIntersectionLines(HostFaceM hostFace, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints, 
                                                                                SplitDirection splitOrientation)
    {
        if (!layoutPoints.IsNullOrEmptyIList())
        {
            XYZ vector = splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.BottomToTop : hostFace.FaceVectors.LeftToRight;

            //calculate intersection curves for points
            foreach (var layoutPoint in layoutPoints)
            {
                if (layoutPoint.P != null)
                {
                    Line hitLine = LineUtils.NewLineUnbound(layoutPoint.P, vector);
                    // Contour curves lying on the hit line, within 0.001, are left out. Otherwise
                    // a split exactly along an existing edge would produce overlaps instead of two
                    // crossing points.
                    var hitTestCurves = profile.ContourLoop.FindAll(x => !x.IsOnCurve(hitLine, 0.001));

                    List<XYZ> cutPoints = IntersectionUtils.GetIntersectionsWithCurves(hitTestCurves, hitLine);

                    if (!cutPoints.IsNullOrEmptyIList() && cutPoints.Count > 1)
                    {
                        cutPoints = cutPoints.GetDistinctPoints();
                        // Two distinct hits give a plain crossing of the contour, and L joins
                        // them.
                        if (cutPoints.Count == 2)
                        {
                            layoutPoint.L = LineUtils.NewLine(cutPoints[0], cutPoints[1]);
                        }else
                        {
                            // With more than two hits, as at a notch, L spans from the first hit
                            // to the last along the vector. Example: hits at heights 0, 2, 5 and 8
                            // give L from 0 to 8.
                            cutPoints = cutPoints.SortPointsInDirection(vector);
                            layoutPoint.L = LineUtils.NewLine(cutPoints[0], cutPoints.LastOrDefault());
                        }
                    }
                }
            }

            // The recheck returns a new list. Points whose L runs along contour edges and cannot
            // be reduced to a single free piece are left out of it.
            var checkedLayoutPoints = RecheckSplitLinesForContourLinesLyingOn(hostFace, profile, layoutPoints);
            if (!checkedLayoutPoints.IsNullOrEmptyIList())
            {
                layoutPoints = checkedLayoutPoints;

                layoutPoints.RemoveAll(x => x.L == null);
                if (!layoutPoints.IsNullOrEmptyIList())
                {
                    return layoutPoints;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// For each point, looks for contour curves that lie on L without being equal to L, within
    /// 0.0001. If there are none, the point is kept as it is. Otherwise L is split by those curves,
    /// at most two pieces are accepted, pieces matching a contour curve are removed, and the point
    /// is kept only if exactly one piece remains. Example: L runs from 0 to 10 and a contour edge
    /// lies on 0 to 4; the pieces are 0–4 and 4–10, and L becomes 4–10.
    /// </summary>
    private static List<LayoutSplitPoint> RecheckSplitLinesForContourLinesLyingOn(HostFaceM hostFace, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints)
    {
        List<LayoutSplitPoint> checkedlayoutPoints = new List<LayoutSplitPoint>();

        for(int i=0; i < layoutPoints.Count; i++)
        {
            var curvesOnCurve = profile.ContourLoop.FindAll(c => !c.AreEqualInAnyDirection(layoutPoints[i].L, 0.0001) && c.IsOnCurve(layoutPoints[i].L, 0.001));
            if (!curvesOnCurve.IsNullOrEmptyIList())
            {
                List<Curve> cutedCurves = CurveUtils.SplitCurveByLyingCurve(layoutPoints[i].L, curvesOnCurve, true, hostFace.ParentHostM.DocH.UiApp.Application.ShortCurveTolerance);

                if (!cutedCurves.IsNullOrEmptyIList() && cutedCurves.Count <= 2)
                {
                    cutedCurves.RemoveAll(x => curvesOnCurve.Any(c => c.AreEqualInAnyDirection(x, 0.001)));
                    if (!cutedCurves.IsNullOrEmptyIList() && cutedCurves.Count == 1)
                    {
                        // The kept piece is oriented along BottomToTop. DivideProfileToPanels
                        // later orients L again for the split direction.
                        var curv = cutedCurves[0].MakeCurveGoDirection(hostFace.FaceVectors.BottomToTop);
                        layoutPoints[i].L = curv;
                        checkedlayoutPoints.Add(layoutPoints[i]);
                    }
                }
            }
            else
            {
                checkedlayoutPoints.Add(layoutPoints[i]);
            }
        }

        return checkedlayoutPoints;
    }

    /// <summary>
    /// Cuts the profile at the points and makes a main panel from each piece. Every panel receives
    /// the full point list through SetSplitByType. The result is never null: on an exception the
    /// list is cleared and returned empty.
    /// </summary>
    public static List<MainPanel> DivideProfileToMainPanels(HostFaceM hostFace, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints, SplitDirection splitOrientation)
    {
        List<MainPanel> mainPanels = new List<MainPanel>();

        try
        {
            if (!layoutPoints.IsNullOrEmptyIList())
            {
                var sidePanelsProfiles = DivideProfileToPanels(hostFace, profile, layoutPoints, splitOrientation);

                if (!sidePanelsProfiles.IsNullOrEmptyIList())
                {
                    foreach (var externalProfileByVectors in sidePanelsProfiles)
                    {
                        var mainPanel = MainPanel.CreateFromProfile(hostFace.ParentHostM.DocH.Doc, hostFace.FaceI, hostFace.ParentHostM.Guid, hostFace.Guid, externalProfileByVectors);
                        if (mainPanel != null)
                        {
                            mainPanels.Add(mainPanel);
                        }
                    }

                    if (!mainPanels.IsNullOrEmptyIList())
                    {
                        mainPanels.ForEach(x =>
                        {
                            x.SetSplitByType(layoutPoints);
                        });
                    }
                }
            }
        }
        catch
        {
            mainPanels.Clear();
        }

        return mainPanels;
    }

    /// <summary>
    /// Cuts the profile at the points, splits the pieces by the inner support curves, and builds a
    /// side panel for mp from each piece. Each panel gets the full point list through
    /// SetSplitByType. On an exception the list is cleared and returned empty.
    /// </summary>
    public static List<SidePanel> DivideProfileToSidePanels(HostFaceM hostFace, MainPanel mp, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints, 
                                                            List<Curve> additionalInnerSplitCurves, SplitDirection splitOrientation)
    {
        List<SidePanel> sidePanels = new List<SidePanel>();

        try
        {
            if (!layoutPoints.IsNullOrEmptyIList())
            {
                var profilesSidePanels = DivideProfileToPanels(hostFace, profile, layoutPoints, splitOrientation);
                if (!profilesSidePanels.IsNullOrEmptyIList())
                {
                    foreach (var profilesSidePanel in HostFaceSplitUtils.SplitPorfilesByInnerSupportCurves(additionalInnerSplitCurves, hostFace, profilesSidePanels))
                    {
                        var sidePanel = SidePanel.CreateFromProfileAndMainPanel(hostFace.ParentHostM.DocH.Doc, hostFace.FaceI,
                                                                                hostFace.ParentHostM.Guid, hostFace.Guid, mp, profilesSidePanel);
                        if (sidePanel != null)
                        {
                            sidePanels.Add(sidePanel);
                        }
                    }

                    if (!sidePanels.IsNullOrEmptyIList())
                    {
                        sidePanels.ForEach(x =>
                        {
                            x.SetSplitByType(layoutPoints);
                        });
                    }
                }

                if (!sidePanels.IsNullOrEmptyIList())
                {
                    sidePanels.ForEach(x =>
                    {
                        x.SetSplitByType(layoutPoints);
                    });
                }
            }
        }
        catch
        {
            sidePanels.Clear();
        }

        return sidePanels;
    }

    /// <summary>
    /// Removes duplicate points with LayoutSplitPointEqyalityComparer and sorts them by P along the
    /// split axis. It orients each L along the cross axis and builds each SplitPlane from P and the
    /// split-axis vector. All planes then go to SplitProfileByPlaneManyContours in one call, which
    /// may return several contours per cut. On an exception the returned list is empty.
    /// </summary>
    public static List<ProfileByVectors> DivideProfileToPanels(HostFaceM hostFace, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints, SplitDirection splitOrientation)
    {
        List<ProfileByVectors> externalData = new List<ProfileByVectors>();

        try
        {
            if (!layoutPoints.IsNullOrEmptyIList())
            {
                // Duplicate points would otherwise produce the same plane twice for one cut.
                layoutPoints = layoutPoints.Distinct(new LayoutSplitPointEqyalityComparer()).ToList();

                var byDirectionComparer = new XYZ_ByDirectionComparer(splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.LeftToRight : hostFace.FaceVectors.BottomToTop);
                layoutPoints = layoutPoints.OrderBy(x => x.P, byDirectionComparer).ToList();

                foreach (var lp in layoutPoints)
                {
                    if (lp != null && lp.L != null)
                    {
                        lp.L = lp.L.MakeCurveGoDirection(splitOrientation == SplitDirection.Vertical ?
                                   hostFace.FaceVectors.BottomToTop :
                                   hostFace.FaceVectors.LeftToRight);

                        lp.SplitPlane = PointExtensions.NewPlane(lp.P, splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.LeftToRight : hostFace.FaceVectors.BottomToTop);
                    }
                }

                externalData = ProfileByVectorsSplitUtils.SplitProfileByPlaneManyContours(profile, layoutPoints.Select(x => x.SplitPlane).ToList(), hostFace.ParentHostM.DocH);
            }
        }
        catch
        {
        }

        return externalData;
    }

    /// <summary>
    /// Builds panel profiles by walking a curve graph instead of cutting with planes. The contour
    /// is split at every cut-line end, the cut lines are added as edges, and for each cut line in
    /// order a closed loop is traced from its end 1 back to its end 0. Each loop with more than two
    /// curves becomes a profile. On the last cut line, the curves not yet used form the final
    /// panel. On an exception, the profiles collected so far are returned.
    /// </summary>
    public static List<ProfileByVectors> DivideProfileToPanelsold(HostFaceM hostFace, ProfileByVectors profile, List<LayoutSplitPoint> layoutPoints, SplitDirection splitOrientation)
    {
        List<ProfileByVectors> externalData = new List<ProfileByVectors>();

        try
        {
            if (!layoutPoints.IsNullOrEmptyIList())
            {
                layoutPoints = layoutPoints.Distinct(new LayoutSplitPointEqyalityComparer()).ToList();

                var byDirectionComparer = new XYZ_ByDirectionComparer(splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.LeftToRight : hostFace.FaceVectors.BottomToTop);
                layoutPoints = layoutPoints.OrderBy(x => x.P, byDirectionComparer).ToList();

                List<XYZ> mainAnalyzePoints = new List<XYZ>();
                XYZ direction = splitOrientation == SplitDirection.Vertical ? hostFace.FaceVectors.BottomToTop : hostFace.FaceVectors.LeftToRight;
                foreach (var lp in layoutPoints)
                {
                    if (lp != null && lp.L != null)
                    {
                        lp.L = lp.L.MakeCurveGoDirection(direction);
                        if (lp.L != null)
                        {
                            // Cut-line ends are collected once each, within 0.0001, so a contour
                            // curve is not split twice at the same spot.
                            if (!mainAnalyzePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, lp.L.GetEndPoint(0), 0.0001)))
                            {
                                mainAnalyzePoints.Add(lp.L.GetEndPoint(0));
                            }

                            if (!mainAnalyzePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, lp.L.GetEndPoint(1), 0.0001)))
                            {
                                mainAnalyzePoints.Add(lp.L.GetEndPoint(1));
                            }
                        }
                    }
                }

                var profileCurves = profile.ContourLoop.Select(x => x).ToList();
                foreach (var ap in mainAnalyzePoints)
                {
                    // Only curves that have the point strictly inside are split. This puts every
                    // cut-line end on a vertex of the graph, so the walk can turn there.
                    var piCurves = profileCurves.FindAll(x => x.IsOnCurveAndNotEndPoint(ap,0.0001));
                    if (!piCurves.IsNullOrEmptyIList())
                    {
                        foreach (var piCurve in piCurves)
                        {
                            var splitResult = piCurve.SplitCurve(ap, hostFace.ParentHostM.DocH.UiApp.Application.ShortCurveTolerance, preserveDirection: true, returnSameCurveIfPointIsOnAnyEnd: false);
                            if (!splitResult.IsNullOrEmptyIList())
                            {
                                profileCurves.RemoveAll(x => x.IsCurvesEqual(piCurve, 0.0001));
                                profileCurves.AddRange(splitResult);
                            }
                        }
                    }
                }

                // Contour edges that coincide with a cut line are removed before all cut lines are
                // added. This way each such edge appears only once in the graph.
                profileCurves.RemoveAll(pc => layoutPoints.Any(lP => lP.L.AreEqualInAnyDirection(pc,0.0001)));
                profileCurves.AddRange(layoutPoints.Select(x => x.L).ToList());

                List<Curve> collectedCurves = new List<Curve>();

                for (int i = 0; i < layoutPoints.Count; i++)
                {
                    var lp = layoutPoints[i];
                    if (lp.L == null) continue;

                    XYZ rootpoint = lp.L.GetEndPoint(0);
                    XYZ currentpoint = lp.L.GetEndPoint(1);

                    // The walk starts at rootpoint, goes up the cut line to currentpoint, and must
                    // return to rootpoint to close the loop.
                    XYZ direct = (currentpoint - rootpoint).Normalize();

                    List<Curve> panelCurves = new List<Curve>() { lp.L };
                    List<Curve> connectedCurves = profileCurves.GetConnectedCurveOnEndPoint(lp.L, currentpoint);
                    if (!connectedCurves.IsNullOrEmptyIList())
                    {
                        double leftMost = double.MaxValue;
                        Curve neededCurve = null;
                        foreach (var curve in connectedCurves)
                        {
                            XYZ vector = curve.GetVectorFromPoint(currentpoint);
                            // The curve kept is the one with the smallest non-negative value of π
                            // minus the angle. Example: angles of π/2 and 3π/4 give π/2 and π/4,
                            // so the 3π/4 curve is chosen.
                            double findingAngle = AngleUtils.GetAngleOnPlane(direct, vector, hostFace.FaceVectors.Normal, false);
                            double newangl = Math.PI - findingAngle;

                            if (DoubleUtilities.IsMoreOrEqual(newangl, 0) && newangl < leftMost)
                            {
                                leftMost = newangl;
                                neededCurve = curve;
                            }
                        }

                        ProfileByVectors layoutProfileByVectors = null;
                        if (neededCurve != null)
                        {
                            panelCurves.Add(neededCurve);

                            XYZ anotherpoint = neededCurve.GetEndPoint(0).IsAlmostEqualTo(currentpoint) ? neededCurve.GetEndPoint(1) : neededCurve.GetEndPoint(0);
                            CollectLinesInLoopByGoingToTheLeft(hostFace, profileCurves, neededCurve, anotherpoint, panelCurves, rootpoint);
                            collectedCurves.AddRange(panelCurves);
                            layoutProfileByVectors = CreatePanelProfile(hostFace, panelCurves);

                            // Loops with two or fewer curves, or that CreatePanelProfile rejects,
                            // are not returned.
                            if (layoutProfileByVectors != null && layoutProfileByVectors.ContourLoop.Count > 2)
                            {
                                externalData.Add(layoutProfileByVectors);
                            }
                        }

                        // After the last cut line, the remaining uncollected curves (more than one
                        // is required) are closed with the first cut line touching any of them. If
                        // no cut line touches them, First throws, and the outer catch returns the
                        // profiles collected so far.
                        if (i == layoutPoints.Count - 1)
                        {
                            //the last curve needs to be created
                            var lastPanelCurves = profileCurves.FindAll(x => !collectedCurves.Any(c => c.IsCurvesEqual(x, 0.0001)));
                            if (!lastPanelCurves.IsNullOrEmptyIList() && lastPanelCurves.Count > 1)
                            {
                                lastPanelCurves.Add(layoutPoints.FindAll(p => lastPanelCurves.Any(c => c.IsPointOnCurve(CurveUtils.GetEndPoint(p.L, 0)) || c.IsPointOnCurve(CurveUtils.GetEndPoint(p.L, 1)))).First().L);
                                layoutProfileByVectors = CreatePanelProfile(hostFace, lastPanelCurves);
                                if (layoutProfileByVectors != null && layoutProfileByVectors.ContourLoop.Count > 2)
                                {
                                    externalData.Add(layoutProfileByVectors);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return externalData;
    }

    /// <summary>
    /// Extends panelCurves one curve at a time, recursing from the free end of the last added curve
    /// until it reaches finishOnPoint or finds no candidate. Candidates are curves ending at
    /// analyzePoint, excluding the current curve and any curve already collected, which stops the
    /// walk from doubling back. The recursion depth equals the number of curves added.
    /// </summary>
    public static void CollectLinesInLoopByGoingToTheLeft(HostFaceM hostFace, List<Curve> profileCurves, Curve currentCurve, XYZ analyzePoint, List<Curve> panelCurves, XYZ finishOnPoint)
    {
        // Matches endpoints within 0.0001. A null or empty result ends the walk with no curve
        // added.
        var pCurvesOnPoint = CurveUtils.GetCurvesWithEndPoint(profileCurves, analyzePoint, 0.0001);
        if (!pCurvesOnPoint.IsNullOrEmptyIList())
        {
            pCurvesOnPoint.RemoveAll(x => x.IsCurvesEqual(currentCurve, 0.0001));
            if (!pCurvesOnPoint.IsNullOrEmptyIList())
            {
                pCurvesOnPoint.RemoveAll(x => panelCurves.Any(c => c.IsCurvesEqual(x, 0.0001)));
            }
        }

        if (!pCurvesOnPoint.IsNullOrEmptyIList())
        {
            XYZ vector = currentCurve.GetVectorFromPoint(analyzePoint);
            double metric = double.MinValue;
            Curve nextCurve = null;
            foreach (var curveOnPoint in pCurvesOnPoint)
            {
                XYZ vector2 = curveOnPoint.GetVectorFromPoint(analyzePoint);
                // AngleOnPlaneTo measures about the face normal, from 0 up to 2π. The largest
                // angle is kept. Example: candidates at 1.2 and 4.0 radians give the 4.0 curve.
                var angle = vector.AngleOnPlaneTo(vector2, hostFace.FaceVectors.Normal);

                if (angle > metric)
                {
                    metric = angle;
                    nextCurve = curveOnPoint;
                }
            }

            if (nextCurve != null)
            {
                panelCurves.Add(nextCurve);
                XYZ anotherpoint = nextCurve.GetEndPoint(0).IsAlmostEqualTo(analyzePoint) ? nextCurve.GetEndPoint(1) : nextCurve.GetEndPoint(0);
                // Reaching finishOnPoint closes the loop. If no later step finds a candidate, the
                // loop is left open, and CreatePanelProfile then rejects it.
                if (!finishOnPoint.IsAlmostEqualTo(anotherpoint))
                {
                    CollectLinesInLoopByGoingToTheLeft(hostFace, profileCurves, nextCurve, anotherpoint, panelCurves, finishOnPoint);
                }
            }
        }
    }

    /// <summary>
    /// Optionally joins connected collinear curves first. It then analyses the curves on a plane
    /// built from the face normal and FaceI.C, projecting them onto it. The profile is returned
    /// only if its contour loop closes within 0.0001, after its curves are set to run right and
    /// top. Otherwise, or on an exception, it returns null.
    /// </summary>
    public static ProfileByVectors CreatePanelProfile(HostFaceM hostFace, List<Curve> layoutProfileCurves, bool joinCollinearCurves=false, Document doc = null)
    {
        try
        {
            if (joinCollinearCurves)
            {
                layoutProfileCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(layoutProfileCurves);
            }

            Plane intPlane = PlaneUtils.NewPlane(hostFace.FaceVectors.Normal, hostFace.FaceI.C);
            ProfileByVectors analizedProfileByVectors = ProfileByVectorsAnalyzer.GetProfileByVectors(layoutProfileCurves, intPlane,
                                                                                                                                                                   hostFace.FaceVectors.GetPV(intPlane.Normal), joinCollinearCurves, doc, checkForOnlyOnSideBoundingPlanes: false,
                                                                                                                                                                   curvesTolerance: 0.0001, shouldProjectCurves: true);
            if (analizedProfileByVectors != null)
            {
                if (analizedProfileByVectors.ContourLoop.CheckIfLoopIsClosed(null,0.0001))
                {
                    ProfileByVectorsAnalyzer.MakeCurvesGoToRightAndTop(analizedProfileByVectors);
                    return analizedProfileByVectors;
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Splits every profile by the inner support curves that are not parallel to BottomToTop and
    /// lie on face F within 0.0001. When no curve qualifies, or on an exception, the input list
    /// itself is returned, so callers always get a usable list back for a non-null input.
    /// </summary>
    public static List<ProfileByVectors> SplitPorfilesByInnerSupportCurves(List<Curve> additionalInnerSplitCurves, HostFaceM hostFace, List<ProfileByVectors> profiles)
    {
        try
        {
            if (!additionalInnerSplitCurves.IsNullOrEmptyIList())
            {
                // Curves parallel to BottomToTop are ignored here and never split a profile.
                var tempCurves = additionalInnerSplitCurves.FindAll(c => !c.GetVectorOfCurve().AreParallel(hostFace.FaceVectors.BottomToTop) && hostFace.FaceI.F.IsOnFace(c, 0.0001));
                if (!tempCurves.IsNullOrEmptyIList())
                {
                    List<ProfileByVectors> splittedProfiles = new List<ProfileByVectors>();
                    foreach (var profile in profiles)
                    {
                        splittedProfiles.AddRange(ProfileByVectorsAnalyzer.SplitProfileByCurves(profile, tempCurves, hostFace.ParentHostM.DocH.Doc));
                    }

                    return splittedProfiles;
                }
            }
        }
        catch
        {
        }

        return profiles;
    }
}
