/*
 * Aligns the studs of one wall frame with a reference: a stud the user picks, a main frame in the
 * same host, or a line through the project base point. AllignFrameByMainFrame and
 * AlignWithMainFrame find the reference and pass it on, while UpdateStudAllignement does the
 * geometry. It projects the reference stud points and the frame's left and right side lines onto a
 * common plane and has GetDLRs turn the gaps into start and end spacing values. It writes those
 * values and the spacing type into the frame's CommonWallFrameInfo, may move the top profile
 * center, and only then, if asked, runs the frame update. The grid-alignment flag is cleared
 * meanwhile, and its earlier value is handed to that update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public static class FrameAllignUtils
    {
        /// <summary>
        /// Interactive command: asks the user to pick one stud, takes the first frame of the picked
        /// wall, rejects a Wood-configured frame with a warning and looks up the main frame of the
        /// same host. Succeeded is returned only when the updater's alignment call returns false
        /// and the parameters have been copied. Every other path, including any swallowed
        /// exception, returns Cancelled.
        /// </summary>
        public static Result AllignFrameByMainFrame(UIDocument uiDoc)
        {
            var result = Result.Cancelled;

            try
            {
                var caption = FramingLocalizationUtils.GetString("messageSelectStudAllign", "");
                WallAndFrames wf;
                // The wall data and its frame list are checked as well as the stud, because the
                // selection can yield a stud without usable frames.
                if (StudSelectionManager.GetSingleStud(uiDoc, out wf, caption) != null && wf != null && wf.Frames != null && wf.Frames.Count > 0)
                {

                    var optF = wf.Frames[0];
                    if (optF.GetConfigurationType() == Config.ConfigurationType.Wood)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectedFrameIsMainAllign"),
                        MessageBoxIcon.Warning);
                        return Result.Cancelled;
                    }


                    // A null main frame leads to a warning instead of an alignment.
                    var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(wf.FrameHost, optF);

                    if (mainFrame != null)
                    {
                        var framingUpdater = new FramingUpdater(wf.FrameHost, optF);
                        // A fresh manager for the frame's main layer is attached to the updater
                        // and then passed back into the updater's own alignment call.
                        framingUpdater._frameManager = new WallFramingManager(wf.FrameHost, optF.LayerInfo.MainLayer, null, null);
                        if (!framingUpdater.UpdateStudAllignement(uiDoc.Document, framingUpdater._frameManager, mainFrame, wf.FrameHost))
                        {
                            // Reached only when the alignment call returns false; parameters are
                            // copied between the selected frame and the main frame before
                            // reporting success.
                            new CopyParametersFromAlignedFrame().Copy(optF, mainFrame, uiDoc.Document);

                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedFrameHostHasNoMainFrame", ""),
                            MessageBoxIcon.Warning);
                    }
                }

            }
            catch
            {
            }


            return result;
        }

        /// <summary>
        /// Blocks un-aligning while cripples are set to auto-align with studs: with that setting on
        /// and align false, the user is warned and false is returned. An exception while reading
        /// the settings is swallowed, and the result is then true.
        /// </summary>
        public static bool IsAlignByCripplesAllowed(bool align, TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value && !align)
                {
                    MessageBoxUtilities.ShowMessage1(
                        string.Format(Localization.GetString("globalMessageCantDissalignCripples"),
                            FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithStuds", "")), MessageBoxIcon.Warning);
                    return false;
                }

            }
            catch { }
            return true;
        }

        /// <summary>
        /// True for a non-main frame whose tools settings ask for main-frame alignment without
        /// physical-elements mode. The method below needs that mode on, so at most one of the two
        /// is true for a given frame.
        /// </summary>
        public static bool IsAlignWithMainFrameNeeded(this TotalFrame frame)
        {
            return !frame.GetConfigurationType().IsMainFrame() &&
                frame.CommonWallFrameInfo.ToolsSettings.AllignWithMainFrame &&
                !frame.CommonWallFrameInfo.ToolsSettings.AlignWithMainFramePhysicalElements;
        }
        public static bool IsAlignWithMainFramePhysicalElementsNeeded(this TotalFrame frame)
        {
            return !frame.GetConfigurationType().IsMainFrame() &&
                frame.CommonWallFrameInfo.ToolsSettings.AllignWithMainFrame &&
                frame.CommonWallFrameInfo.ToolsSettings.AlignWithMainFramePhysicalElements;
        }

        /// <summary>
        /// Runs only when IsAlignWithMainFrameNeeded holds. After AlignByMainFrame, a changed main
        /// point becomes the manager's locked top center point. If the main frame is grid-aligned,
        /// the project base point alignment is then applied on top. Exceptions are swallowed,
        /// leaving the frame as far as it got.
        /// </summary>
        public static void AlignWithMainFrame(WallFramingManager frameManager, FramingUpdater frameUpdater)
        {
            try
            {
                if (frameManager.Frame.IsAlignWithMainFrameNeeded())
                {
                    var mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(frameManager.FrameHost, frameManager.Frame);
                    bool wasPointChanged;
                    XYZ mainPointOnCurrentPlane;
                    frameUpdater.AlignByMainFrame(frameManager.FrameHost.Document, frameManager, mainFrame, false, out wasPointChanged, out mainPointOnCurrentPlane);
                    if (wasPointChanged)
                    {
                        frameManager.ProfileTopCenterPoint = mainPointOnCurrentPlane;
                        frameManager.ProfileTopCenterPointIsLocked = true;
                    }

                    if (mainFrame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid)
                    {
                        FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(frameManager);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rewrites the spacing data of frameToAllign so its studs line up with studProfileCurve
        /// and, when given, studProfileCurve2, then optionally rebuilds the frame. updater is used
        /// only when runUpdateOperation is true, so callers passing false may give null. Returns
        /// false when the frame lacks a left or right side segment or when no update runs;
        /// otherwise it returns the update's result.
        /// </summary>
        public static bool UpdateStudAllignement(FramingUpdater updater, Document doc, TotalFrame frameToAllign, WallAndFrames allignWithFrame,
            string studUID, WallFramingManager toAlignFrameManager, FrameDatumPlane commonPlane, Curve studProfileCurve, Curve studProfileCurve2 = null, Config.SpacingType explicitSpacingType = Config.SpacingType.Both, bool externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = false, bool runUpdateOperation = true)
        {

            bool result = false;

            var cp = false;

            try
            {
                // The grid flag is saved in cp and cleared before any measuring; cp is handed to
                // UpdateFrame at the end, so callers that skip the update must set the flag
                // themselves.
                cp = toAlignFrameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid;
                toAlignFrameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = false;
                if (studProfileCurve != null && studProfileCurve2 != null)
                {
                    // With two reference curves, they are sorted by a comparer built on the
                    // start-to-end direction; the first after sorting becomes studProfileCurve and
                    // drives the start-side values.
                    var comparer = new CurveByDirectionComparer(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), false);

                    var curvesToSort = new List<Curve>() {studProfileCurve, studProfileCurve2};
                    curvesToSort.Sort(comparer);
                    studProfileCurve = curvesToSort[0];
                    studProfileCurve2 = curvesToSort[1];
                }

            }
            catch { }

            var startSide = FrameSide.Left;
            var endSide = FrameSide.Right;
            var startSegment = frameToAllign.SideSegments.Find(x => x.Side == startSide);
            var endSegment = frameToAllign.SideSegments.Find(x => x.Side == endSide);
            // Without both a left and a right segment, nothing below runs: the grid flag stays
            // cleared and the result is false.
            if (endSegment != null && startSegment != null)
            {
                // The spacing type is settled first, because the Spacing choice and the FreeBoth
                // checks below read it.
                SetStudSpacingType(studProfileCurve2, explicitSpacingType, frameToAllign);

                //Line to which we allign
                var lineToAlignToStart = startSegment.ProfileCurve.GetLine();
                var lineToAlignToEnd = endSegment.ProfileCurve.GetLine();

                var studWidth = toAlignFrameManager.FramingSymbols.VerticalStudSymbol.B;

                // Default half width, replaced by GetFrameWidth's output when that call succeeds.
                var halfBStart = studWidth / 2;

                var frameWidth = 0.0;

                try
                {
                    double studC;
                    frameWidth = TotalFrameUtils.GetFrameWidth(doc, frameToAllign.SideSegments,
                        null, frameToAllign, out halfBStart, out studC);
                }
                catch { }


                // A zero width, which is also what remains when GetFrameWidth throws, falls back
                // to the side-line distance plus one stud width; for example, sides 10 apart with
                // stud width 0.5 give 10.5 and a halfBStart of 0.25.
                if (frameWidth == 0)
                {
                    frameWidth = IntersectUtil.GetDistanceBetweenParallelLines(doc, lineToAlignToStart, lineToAlignToEnd) + studWidth;
                    halfBStart = studWidth / 2;
                }

                var studStartPoint = studProfileCurve.GetEndPoint(0);
                // Stud and side points are projected onto the common plane with Z set to 0, so all
                // distances are measured in that one plane.
                var studStartPOnPlane = commonPlane.PointProjectionOnPlane(studStartPoint).GetXYZWithZ(0);


                var sideCurveStartPoint = lineToAlignToStart.GetEndPoint(0);
                var sideCurveEndPoint = lineToAlignToEnd.GetEndPoint(0);

                var sideCurveStartPOnPlane = commonPlane.PointProjectionOnPlane(sideCurveStartPoint).GetXYZWithZ(0);
                var sideCurveEndPOnPlane = commonPlane.PointProjectionOnPlane(sideCurveEndPoint).GetXYZWithZ(0);


                var startOffset = frameToAllign.GetSideOffset(startSide);
                var endOffset = frameToAllign.GetSideOffset(endSide);

                var firstStudData = toAlignFrameManager.GetFirstStudData(doc);


                bool isCloserToStart;
                double newDglFirst;
                double newDglr;


                // The first curve yields which side the stud is nearer, the start-side value and
                // the matching end-side value.
                GetDLRs(frameToAllign, halfBStart, frameWidth, studStartPOnPlane, sideCurveStartPOnPlane, sideCurveEndPOnPlane, startOffset,
                    endOffset, firstStudData, out isCloserToStart, out newDglFirst, out newDglr);



                double newRightDgl = 0;
                XYZ studStartPOnPlaneRight = null;
                // For the second curve only the end-side result is kept, as newRightDgl.
                if (studProfileCurve2 != null)
                {
                    studStartPOnPlaneRight = commonPlane.PointProjectionOnPlane(studProfileCurve2.GetEndPoint(0)).GetXYZWithZ(0);
                    bool isCloserToStart1;
                    double newDglFirst1;
                    GetDLRs(frameToAllign, halfBStart, frameWidth, studStartPOnPlaneRight, sideCurveStartPOnPlane, sideCurveEndPOnPlane, startOffset,
                        endOffset, firstStudData, out isCloserToStart1, out newDglFirst1, out newRightDgl);
                }

                // Spacing follows the spacing type set above: a start type uses newDglFirst, an
                // end type uses newDglr, and Both or FreeBoth take the larger, so 4 and 7 give 7.
                // Any other type leaves Spacing untouched.
                if (frameToAllign.CommonWallFrameInfo.StudSpacingType.IsFromStart())
                {
                    frameToAllign.CommonWallFrameInfo.Spacing = newDglFirst;
                }
                else if (frameToAllign.CommonWallFrameInfo.StudSpacingType.IsFromEnd())
                {
                    frameToAllign.CommonWallFrameInfo.Spacing = newDglr;
                }
                else if (frameToAllign.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.Both ||
                         frameToAllign.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth)
                {
                    frameToAllign.CommonWallFrameInfo.Spacing = new List<double>() {newDglFirst, newDglr}.Max();
                }



                if (allignWithFrame != null)
                {
                    // The reference frame's inner stud run is carried over only when either frame
                    // spaces from both ends and both use equal SPLM; otherwise only the start-side
                    // value is set.
                    if ((allignWithFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == Config.SpacingType.Both ||
                        allignWithFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth ||
                        frameToAllign.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.Both ||
                        frameToAllign.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth
                        ) &&
                        allignWithFrame.Frames[0].CommonWallFrameInfo.SPLM.IsDoublesEqual(frameToAllign.CommonWallFrameInfo.SPLM))
                    {
                        // This is the reference frame's side-line distance, widened by its side
                        // family offsets and reduced by its start stud half width, its side
                        // offsets and both of its end values. dgl is that run passed through
                        // RecalculateDglrFromSpacing with the reference frame's SPLM.
                        var distanceBetweenFrames = IntersectUtil.GetDistanceBetweenParallelLines(doc,
                                                        allignWithFrame.Frames[0].SideSegments[0].ProfileCurve.GetLine(),
                                                        allignWithFrame.Frames[0].SideSegments[1].ProfileCurve.GetLine()) +
                                                    FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, allignWithFrame.Frames[0], doc, 0) +
                                                    FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, allignWithFrame.Frames[0], doc, 0) -
                                                    allignWithFrame.Frames[0].GetStartSideStudHalfWidth(doc) -
                                                    allignWithFrame.Frames[0].GetSideOffset(FrameSide.Left) -
                                                    allignWithFrame.Frames[0].GetSideOffset(FrameSide.Right) -
                                                    allignWithFrame.Frames[0].CommonWallFrameInfo.DGL1 -
                                                    allignWithFrame.Frames[0].CommonWallFrameInfo.DGR1
                                                    ;
                        var dgl = CommonFrameInfo.RecalculateDglrFromSpacing(distanceBetweenFrames,
                            allignWithFrame.Frames[0].CommonWallFrameInfo.SPLM, true, frameToAllign.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);

                        frameToAllign.SetStudSpacingTypeFromAlignOperation(Config.SpacingType.FreeBoth);
                        // The end nearer the stud keeps its measured value. The other end is
                        // derived from this frame's width minus both side offsets, that value, the
                        // first stud half width and dgl.
                        if (isCloserToStart)
                        {
                            frameToAllign.CommonWallFrameInfo.DGL1 = newDglFirst;

                            frameToAllign.CommonWallFrameInfo.DGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth -
                                                                                                                frameToAllign.GetSideOffset(FrameSide.Left) -
                                                                                                                frameToAllign.GetSideOffset(FrameSide.Right) -
                                                                                                                frameToAllign.CommonWallFrameInfo.DGL1 -
                                                                                                                firstStudData.StartFirstStudHalfWidth - dgl,
                                frameToAllign.CommonWallFrameInfo.SPLM, true,
                                frameToAllign.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
                        }
                        else
                        {
                            frameToAllign.CommonWallFrameInfo.DGR1 = newDglr;

                            frameToAllign.CommonWallFrameInfo.DGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth -
                                                                                                                 frameToAllign.GetSideOffset(FrameSide.Left) -
                                                                                                                 frameToAllign.GetSideOffset(FrameSide.Right) -
                                                                                                                 frameToAllign.CommonWallFrameInfo.DGR1 -
                                                                                                                 firstStudData.StartFirstStudHalfWidth - dgl,
                                frameToAllign.CommonWallFrameInfo.SPLM, true,
                                frameToAllign.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
                        }
                    }
                    else
                    {
                        frameToAllign.CommonWallFrameInfo.SetDGLR(startSide, newDglFirst);
                    }
                }
                else
                {
                    // With no reference frame, a second curve switches the type to FreeBoth and
                    // sets the right side to newRightDgl. The start side is set in both cases, and
                    // RecalculateDGR1 follows.
                    if (studProfileCurve2 != null)
                    {
                        frameToAllign.SetStudSpacingTypeFromAlignOperation(Config.SpacingType.FreeBoth);

                        frameToAllign.CommonWallFrameInfo.SetDGLR(FrameSide.Right, newRightDgl);
                    }
                    frameToAllign.CommonWallFrameInfo.SetDGLR(startSide, newDglFirst);
                    frameToAllign.RecalculateDGR1(frameWidth, null, toAlignFrameManager.GetFirstStudData(doc));
                    // With a single curve, the stud found by its beam UID studUID, if any, gets
                    // its side's value set to one full SPLM.
                    if (studProfileCurve2 == null)
                    {
                        var endStud =
                            frameToAllign.SearchWallEndStudByBeamUid(studUID);
                        if (endStud != null)
                        {
                            frameToAllign.CommonWallFrameInfo.SetDGLR(endStud.Side, frameToAllign.CommonWallFrameInfo.SPLM);
                        }

                    }
                }

                if (studProfileCurve2 != null)
                {
                    // The top center moves to the midpoint of the two projected stud points, and
                    // its distance from the start side along LeftToRight, minus halfBStart, is
                    // stored; a midpoint 30 from the start with halfBStart 0.75 stores 29.25.
                    if (!externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe || GLOBAL_SETTINGS.ALLOW_ALLIGN_TO_SET_NEW_CENTER)
                    {
                        toAlignFrameManager.ProfileTopCenterPoint = PointUtils.GetMiddlePoint(studStartPOnPlane, studStartPOnPlaneRight);
                        frameToAllign.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = PointUtils.GetDistance(sideCurveStartPOnPlane,
                            toAlignFrameManager.ProfileTopCenterPoint, toAlignFrameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - halfBStart;
                    }
                    else
                    {
                        //Take the center of selected frame for centering in the same frame host
                        if (frameToAllign.GetConfigurationType() != Config.ConfigurationType.Wood)
                        {
                            // When the studs come from other frames in the same host and the
                            // global flag is off, a non-Wood frame takes the Wood frame's top
                            // center projected onto the common plane. Without a Wood frame, the
                            // center is not moved.
                            var mainFrame = TotalFrameUtils.GetTotalFramesFromElement(toAlignFrameManager.FrameHost).Find(x => x.GetConfigurationType() == Config.ConfigurationType.Wood);
                            if (mainFrame != null)
                            {
                                var totalWoodFrameFromRefernce =
                                    new WallFramingManager(toAlignFrameManager.FrameHost, mainFrame.LayerInfo.MainLayer, null, null);
                                toAlignFrameManager.ProfileTopCenterPoint = commonPlane.PointProjectionOnPlane(totalWoodFrameFromRefernce.ProfileTopCenterPoint);
                                frameToAllign.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = PointUtils.GetDistance(sideCurveStartPOnPlane,
                                    toAlignFrameManager.ProfileTopCenterPoint, toAlignFrameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - halfBStart;
                            }
                        }

                    }
                }

                if (runUpdateOperation)
                {
                    // The fourth argument tells UpdateFrame whether two curves were used, and cp
                    // carries the grid flag saved at the start.
                    result = updater.UpdateFrame(frameToAllign, true,
                        null, studProfileCurve2 != null, toAlignFrameManager.ProfileTopCenterPoint, cp);
                }

            }


            return result;
        }
        /// <summary>
        /// Turns the position of one stud point, relative to the frame's start and end side points,
        /// into a start-side and an end-side value. The sign of the dot product between each
        /// stud-to-side vector and the start-to-end direction decides whether side offsets and the
        /// half stud width are added or subtracted. Both results pass through
        /// RecalculateDglrFromSpacing with SPLM and the frame's allow-bigger setting.
        /// </summary>
        public static void GetDLRs(TotalFrame frameToAlign, double halfBStart, double frameWidth, XYZ studStartPOnPlane,
            XYZ sideCurveStartPOnPlane, XYZ sideCurveEndPOnPlane, double startOffset, double endOffset, FirsStudSpacingData firstStudData,
            out bool isCloserToStart,
            out double newStartDLR, out double newEndDLR)
        {
            isCloserToStart = true;
            var distanceVector = VectorUtils.GetVector(studStartPOnPlane, sideCurveStartPOnPlane);
            // These are the absolute projections of the two vectors on the start-to-end direction;
            // each distance below is the straight distance multiplied by its projection.
            var distanceProjectionStart = Math.Abs(distanceVector.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()));
            var distanceVectorEnd = VectorUtils.GetVector(studStartPOnPlane, sideCurveEndPOnPlane);
            var distanceProjectionEnd = Math.Abs(distanceVectorEnd.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()));

            var distanceBetweenStartPointAndLineStart = studStartPOnPlane.DistanceTo(sideCurveStartPOnPlane) * distanceProjectionStart;
            var distanceBetweenStartPointAndLineEnd = studStartPOnPlane.DistanceTo(sideCurveEndPOnPlane) * distanceProjectionEnd;

            // The start offset is added when the start vector points along the direction and
            // subtracted otherwise; the end offset below uses the opposite signs.
            if (distanceVector.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0)
            {
                distanceBetweenStartPointAndLineStart += startOffset;
            }
            else
            {
                distanceBetweenStartPointAndLineStart -= startOffset;
            }

            if (distanceVectorEnd.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0)
            {
                distanceBetweenStartPointAndLineEnd -= endOffset;
            }
            else
            {
                distanceBetweenStartPointAndLineEnd += endOffset;
            }

            // Nearness is decided after the offsets but before the half width is applied; equal
            // distances count as closer to the start.
            if (distanceBetweenStartPointAndLineStart > distanceBetweenStartPointAndLineEnd)
            {
                isCloserToStart = false;
            }
            if (distanceVector.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0)
            {
                distanceBetweenStartPointAndLineStart -= halfBStart;
            }
            else
            {
                distanceBetweenStartPointAndLineStart += halfBStart;
            }

            var allowDGLGreaterThanSpacing = frameToAlign.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;

            newStartDLR = CommonFrameInfo.RecalculateDglrFromSpacing(distanceBetweenStartPointAndLineStart,
                frameToAlign.CommonWallFrameInfo.SPLM, true,
                allowDGLGreaterThanSpacing);

            if (distanceVector.DotProduct(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0)
            {
                // When the start vector points along the direction, the value is replaced by its
                // complement within one SPLM: with SPLM 16, both 5 and 21 give 11.
                newStartDLR = frameToAlign.CommonWallFrameInfo.SPLM - newStartDLR % frameToAlign.CommonWallFrameInfo.SPLM;
            }
            // The end value is what remains of frameWidth after both side offsets, the start value
            // and the first stud half width; for example, 100 − 1 − 1 − 11 − 0.75 = 86.25 before
            // RecalculateDglrFromSpacing.
            newEndDLR = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth -
                                                                   frameToAlign.GetSideOffset(FrameSide.Left) -
                                                                   frameToAlign.GetSideOffset(FrameSide.Right) -
                                                                   newStartDLR -
                                                                   firstStudData.StartFirstStudHalfWidth,
                frameToAlign.CommonWallFrameInfo.SPLM, true,
                allowDGLGreaterThanSpacing);
        }

        /// <summary>
        /// Any explicit type other than Both is always applied. With Both, a single reference curve
        /// turns a FreeBoth frame back to Start; any other state is left unchanged.
        /// </summary>
        private static void SetStudSpacingType(Curve studProfileCurve2, Config.SpacingType explicitSpacingType, TotalFrame frameToAllign)
        {
            if (explicitSpacingType != Config.SpacingType.Both)
            {
                frameToAllign.SetStudSpacingTypeFromAlignOperation(explicitSpacingType);
            }
            else
            {
                if (studProfileCurve2 == null && frameToAllign.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth)
                    frameToAllign.SetStudSpacingTypeFromAlignOperation(Config.SpacingType.Start);
            }
        }
    }
}
