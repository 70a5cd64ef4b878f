/*
 * Extends the frame with its frame-wide managers, the lines that noggings are laid along, and the
 * end offsets at its left and right sides. The nogging-line methods ask an insert-line calculator
 * for a bottom or top plate line and look for the beam or ridge that line connects to. They then
 * turn the line to run start to end. The side-offset methods combine the connection config of each
 * end segment with the end angle, and with the host core width when asked. RecalculateDGR1 passes
 * those offsets and the frame width to CommonWallFrameInfo. Most methods catch their own
 * exceptions and fall back to null, an empty list or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
	    #region [VARIABLES]

        /// <summary>
        /// This and the helpers and sub-models below all start as new empty instances, so a newly
        /// built frame can use them without null checks until a caller replaces one.
        /// </summary>
        public FrameSplits SplitsOfFrame = new FrameSplits();


        public FrameDataExtension ExternalAdditionalFrameElements { get; set; } = new FrameDataExtension();
    
    
        public FrameDetailsIdentity FrameDetailsId { get; set; } = new FrameDetailsIdentity();

        public BracingManager BracingManager { get; set; } = new BracingManager();
        public BraceGroupManager BracingGroupManager { get; set; } = new BraceGroupManager();
        public BottomProfileModelBase BottomPad { get; set; } = new BottomProfileModelBase();
        public TopProfileModelBase TopCover { get; set; } = new TopProfileModelBase();

        /// <summary>
        /// Declared as the interface with a default implementation, so another provider of family
        /// symbols and dimensions can be assigned in its place.
        /// </summary>
        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider = new FamilySymbolAndDimensionDataProvider();

        #endregion

        #region [Methods]


        /// <summary>
        /// Plain carrier for three beam-creation choices; it has no behaviour and leaves each field
        /// at its default until a caller sets it.
        /// </summary>
        public class CreateBeamSettings
        {
            public bool RotateFacingLeftToRight;
            public ZJustification ZJusztification;
            public ConfigurationType FrameType;
        }

        /// <summary>
        /// Among the frame's bottom ridge beams, finds the one whose location-curve midpoint is
        /// nearest the point, measured with the frame's left-to-right vector. It returns that beam
        /// only if the distance is below 0.3, and null otherwise.
        /// </summary>
        private Element GetBottomCornerRidgeClosestTo(XYZ point, Document doc)
        {
            try
            {
                var beam = GetBottomRidgeBeams(doc, this)
                    .Select(x => new
                    {
                        Ridge = x,
                        Distance = point.GetDistance(x.GetLocationCurveCurve().GetMiddlePointOfCurve(), CommonWallFrameInfo.FrameV.LeftToRight)
                    }).OrderBy(x => x.Distance).FirstOrDefault();

                // An empty ridge list leaves beam null, so this access throws; the catch below
                // turns that, and any other failure, into a null result.
                if (beam.Distance < 0.3)
                {
                    return beam.Ridge;
                }
            }
            catch 
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Shortcut that discards the connecting element and plane outputs of the full overload.
        /// </summary>
        public static Curve GetBottomSegmentLineForNoggingsNoBeams(WallFramingManager frameManager, Document doc, ProfileSegment segment, TotalFrame totalWallFrame, FrameDatumPlane profilePlane, bool useZeroOffsetForReal = false)
        {
            return GetBottomSegmentLineForNoggingsNoBeams(out _, out _, frameManager, doc, segment, totalWallFrame, profilePlane, useZeroOffsetForReal);
        }

        /// <summary>
        /// Returns the bottom plate insert line that noggings are laid along, turned to run start
        /// to end, and reports in elementUsedToGenerateCurve the beam or ridge the line connects
        /// to. A failure in the main steps returns null. curvePlane is set to the segment's face
        /// plane (null for a null segment) before any of that runs.
        /// </summary>
        public static Curve GetBottomSegmentLineForNoggingsNoBeams(
            out Element elementUsedToGenerateCurve,
            out EndLengthen curvePlane,
            WallFramingManager frameManager, Document doc, ProfileSegment segment, TotalFrame frame, FrameDatumPlane profilePlane, bool useZeroOffsetForReal = false)
        {
            elementUsedToGenerateCurve = null;
            curvePlane = segment?.CurveFacePlane;

            try
            {
                var isBottomRotateBySlope = frame.IsBottomRotateBySlope();

                var bottomProfileInsertLineCalculator = new BottomProfileInsertLineCalculator(frameManager);

                Curve beamConnectedForBottomSegment;

                // With zero offset for real, the line comes from the first beam's bottom and no
                // connecting element is looked up, so elementUsedToGenerateCurve stays null.
                if(useZeroOffsetForReal)
                {
                    beamConnectedForBottomSegment = bottomProfileInsertLineCalculator.GetBottomSegmentInsertCurve2(segment, PlateInsertLineType.FirstBeamBottom);                    
                }
                else
                {
                    // Fallback chain for the connecting element: the segment's last beam, then the
                    // beam BeamCreator finds connected at the line's midpoint, then the nearest
                    // bottom corner ridge.
                    elementUsedToGenerateCurve  = segment.GetAllBeams(doc).LastOrDefault();

                    beamConnectedForBottomSegment = bottomProfileInsertLineCalculator.GetBottomSegmentInsertCurve2(segment, PlateInsertLineType.LastConnectableBeamCenter);

                    if (elementUsedToGenerateCurve == null)
                    {
                        elementUsedToGenerateCurve = BeamCreator.GetConnectsToBeamOnBottom(doc, frame, beamConnectedForBottomSegment.GetMiddlePointOfCurve(), segment);
                    }

                    // Separate try block, so a failure in the ridge lookup only leaves the element
                    // null and the line is still returned.
                    try
                    {
                        // The ridge fallback applies only when bottom corner ridges are enabled
                        // and the segment's real pitch, with bottom slope rotation taken into
                        // account, counts as perpendicular.
                        if (elementUsedToGenerateCurve == null && frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges() && ProfileSegment.CurrentPitchIsPerpendicular(segment.GetRealPitch(isBottomRotateBySlope, frame.CommonWallFrameInfo.FrameV.BottomToTop)))
                        {
                            elementUsedToGenerateCurve = frame.GetBottomCornerRidgeClosestTo(beamConnectedForBottomSegment.GetMiddlePointOfCurve(), doc);
                        }
                    }
                    catch
                    {

                    }
                }
                // Reorients the curve along the frame's start-to-end direction so callers get one
                // direction whichever way the calculator returned it.
                beamConnectedForBottomSegment = beamConnectedForBottomSegment.MakeCurveGoDirection(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
    
                return beamConnectedForBottomSegment;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public static Curve GetTopSegmentLineForNoggingsNoBeams(WallFramingManager frameManager, Document doc, ProfileSegment segment, TotalFrame totalWallFrame, FrameDatumPlane profilePlane, bool useZeroOffsetForReal = false)
        {
            return GetTopSegmentLineForNoggingsNoBeams(frameManager, out _, out _, doc, segment, totalWallFrame, profilePlane, useZeroOffsetForReal);
        }

        /// <summary>
        /// Top counterpart of the bottom method, with the same insert line types and ridge fallback
        /// but no BeamCreator lookup. It starts from the segment's own profile curve. If the
        /// calculator throws, that raw curve is still returned, reoriented start to end, rather
        /// than null.
        /// </summary>
        public static Curve GetTopSegmentLineForNoggingsNoBeams(
            WallFramingManager frameManager,
            out Element elementUsedToGenerateCurve,
            out EndLengthen curvePlane,
            Document doc, ProfileSegment segment, TotalFrame frame, FrameDatumPlane profilePlane, bool useZeroOffsetForReal = false)
        {
            elementUsedToGenerateCurve = null;
            curvePlane = segment?.CurveFacePlane;
            var curve = segment.ProfileCurve.GetCurve();

            try
            {
                var topProfileInsertLineCalculator = new TopProfileInsertLineCalculator(frameManager);

                if (useZeroOffsetForReal)
                {
                    curve = topProfileInsertLineCalculator.GetTopInsertCurve(segment, PlateInsertLineType.FirstBeamBottom);
                }
                else
                {
                    elementUsedToGenerateCurve = segment.GetAllBeams(doc).LastOrDefault();

                    curve = topProfileInsertLineCalculator.GetTopInsertCurve(segment, PlateInsertLineType.LastConnectableBeamCenter);

                    try
                    {
                        var isTopRotateBySlope = frame.IsTopRotateBySlope();

                        // As at the bottom, a top corner ridge near the line's midpoint is tried
                        // only when the segment has no beam, top corner ridges are enabled and the
                        // real pitch is perpendicular.
                        if(elementUsedToGenerateCurve == null && frame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges() && ProfileSegment.CurrentPitchIsPerpendicular(segment.GetRealPitch(isTopRotateBySlope, frame.CommonWallFrameInfo.FrameV.BottomToTop)))
                        {
                            elementUsedToGenerateCurve = frame.GetTopCornerRidgeClosestTo(curve.GetMiddlePointOfCurve(), doc);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }

            return curve.MakeCurveGoDirection(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
        }

        /// <summary>
        /// Returns the generating element's line shifted onto the generated line by the translation
        /// between the two parallel lines, so the result keeps the generating element's length and
        /// ends. With no generating line, or on failure, the generated line comes back unchanged.
        /// </summary>
        private static Curve NotShorterThen(Line generatedLine, Line generatingElementLine)
        {
            try
            {
                if (generatingElementLine != null)
                {
                    var vectorBetween = generatingElementLine.GetTranslateVectorBetweenParallelLines(generatedLine);

                    return generatingElementLine.MoveBy(vectorBetween);
                }
            }
            catch
            {
                // ignored
            }

            return generatedLine;
        }

        /// <summary>
        /// Pairs each of the segment's beams that faces along the frame's left-to-right axis, in
        /// either sense, with its location curve. The list is empty for a null segment or one with
        /// no beams, and a failure midway returns what was collected so far.
        /// </summary>
        public static List<Tuple<Curve, FamilyInstance>> GetStudLineForNogingsNoBeams(VerticalFrameSegment segment, Document doc, TotalFrame frame, FrameDatumPlane profilePlane = null)
        {
            var curves = new List<Tuple<Curve, FamilyInstance>>();
            if (segment != null)
            {
                try
                {
                    Func<FamilyInstance, bool> isFacingFrame = fi => VectorUtils.IsVectorsEqualAnySide(fi.FacingOrientation, frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    var beams = segment.GetAllBeams(doc);

                    if (beams.Count > 0)
                    {
                        foreach (var instance in beams.Where(isFacingFrame))
                        {
                            var line = instance.GetLocationCurveCurve();
                            FamilyInstance familyInstance = instance;

                            // Segments tagged as splitting elements get a null instance in the
                            // pair, so callers receive the curve without an element to set flanges
                            // from.
                            if (segment.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementDoNotSetFalanges)
                            {
                                familyInstance = null;
                            }

                            curves.Add(new Tuple<Curve, FamilyInstance>(line, familyInstance));
                        }

                        return curves;
                    }
                 
                }
                catch
                {
                }
            }

            return curves;
        }

        /// <summary>
        /// Picks the first beam whose location-curve start point lies on the profile plane's frame
        /// plane. It returns null if the list or plane is missing, the plane has an arc, or no beam
        /// qualifies.
        /// </summary>
        private static Element GetElementToConnectNoggingTo(List<FamilyInstance> beams, FrameDatumPlane profilePlane)
        {
            Element generatingElement = null;

            if (beams != null && beams.Any() && profilePlane != null && profilePlane.CurrentArc == null)
            {
                foreach (var beam in beams)
                {
                    var line = beam.GetLocationCurveCurve();

                    if (profilePlane.FramePlane.IsOnPlane(line.GetEndPoint(0)))
                    {
                        generatingElement = beam;

                        break;
                    }
                }
            }

            return generatingElement;
        }

        /// <summary>
        /// End offset at the left or right side; any other side value, or any exception, gives 0.
        /// </summary>
        public double GetSideOffset(FrameSide frameSide)
        {
            try
            {
                switch (frameSide)
                {
                    case FrameSide.Left:
                        return GetSideOffsetInternal(this.GetLeftEndFrameSegment());
                    case FrameSide.Right:
                        return GetSideOffsetInternal(this.GetRightEndFrameSegment());
                }
            }
            catch { }

            return 0.0;
        }

        /// <summary>
        /// Sums two offsets from the side's connection config, each optionally rescaled by the end
        /// angle, plus the host core layer width when asked. Example at a 60° angle:
        /// FrameHostEndOffset 0.1 divided by |tan 60°| ≈ 1.732 gives about 0.058, and
        /// FrameHostEndOffsetSecond 0.1 divided by |sin 60°| ≈ 0.866 gives about 0.115, 0.173 in
        /// all. A missing side or config gives 0.
        /// </summary>
        private double GetSideOffsetInternal(EndFrameSegment frameSide)
        {
            if (frameSide?.ConnectionConfig != null)
            {
                var offset = 0.0;
                var frameAngle = frameSide.GetAngleT();

                // Angles that are whole multiples of π are excluded because tan and sin are zero
                // there; such ends take the plain offset instead of dividing by zero.
                if (frameSide.ConnectionConfig.RecalculateEndOffsetByConnectionAngle && !DoubleUtilities.IsDoublesEqual(frameAngle % Math.PI, 0.0))
                {
                    offset += frameSide.ConnectionConfig.FrameHostEndOffset / Math.Abs(Math.Tan(frameAngle));
                }
                else
                {
                    offset += frameSide.ConnectionConfig.FrameHostEndOffset;
                }

                if (frameSide.ConnectionConfig.RecalculateEndOffsetByBisectionAngle && !DoubleUtilities.IsDoublesEqual(frameAngle % Math.PI, 0.0))
                {
                    offset += frameSide.ConnectionConfig.FrameHostEndOffsetSecond / Math.Abs(Math.Sin(frameAngle));
                }
                else
                {
                    offset += frameSide.ConnectionConfig.FrameHostEndOffsetSecond;
                }


                // Core thickness is added only for frames that are not the main frame, using the
                // width of the core layer of the host's parent host.
                if (frameSide.ConnectionConfig.AddCoreThicknessToFrameHostEndOffset && !this.GetConfigurationType().IsMainFrame())
                {
                    var host = this.CommonWallFrameInfo.GetFrameHost(GLOBAL_SETTINGS.DocumentStatic);

                    if (host != null)
                    {
                        var coreLayerInfo = host.ParentHost.GetCoreLayer();

                        if (coreLayerInfo != null)
                        {
                            offset += coreLayerInfo.Layer.Width;
                        }
                    }
                }
                return offset;
            }

            return 0.0;
        }

        /// <summary>
        /// Vector from a side toward the frame's interior: left-to-right for the left side and
        /// reversed for the right. Any value other than Right is treated as left.
        /// </summary>
        public XYZ GetSideVectorToCenter(FrameSide side)
        {
            if (side == FrameSide.Right)
            {
                return CommonWallFrameInfo.FrameV.LeftToRight.Negate();
            }

            return CommonWallFrameInfo.FrameV.LeftToRight;
        }
        /// <summary>
        /// Right maps to the right end segment and every other value to the left one; both lookups
        /// give null when no side segment has that side.
        /// </summary>
        public EndFrameSegment GetSideSegment(FrameSide side)
        {
            if (side == FrameSide.Right)
            {
                return GetRightEndFrameSegment();
            }

            return GetLeftEndFrameSegment();
        }

        public EndFrameSegment GetRightEndFrameSegment()
        {
            return SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
        }
        public EndFrameSegment GetLeftEndFrameSegment()
        {
            return SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
        }

        #endregion

        /// <summary>
        /// Offset of the left side's family symbol, used as the start margin only when first-stud
        /// spacing is measured from the side's centre, and 0 otherwise. The end variant below does
        /// the same for the right side.
        /// </summary>
        public double GetStartSideStudHalfWidth(Document doc)
        {
            if (CommonWallFrameInfo.IsFirstStudSpacingFromSidesCenter())
            {
                return FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, this, doc, 0);
            }

            return 0.0;
        }
        public double GetEndSideStudHalfWidth(Document doc)
        {
            if (CommonWallFrameInfo.IsFirstStudSpacingFromSidesCenter())
            {
                return FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, this, doc, 0);
            }

            return 0.0;
        }

        /// <summary>
        /// Measures the frame width from the given side segments and host profile, then
        /// recalculates through the other overload. Any failure is swallowed and leaves the spacing
        /// data as it was.
        /// </summary>
        public void RecalculateDGR1(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frame, FirsStudSpacingData firstStudData)
        {
            try
            {
                var frameWidth = TotalFrameUtils.GetFrameWidth(doc, sideSegments, hostProfile, frame);
                this.RecalculateDGR1(frameWidth, hostProfile, firstStudData);
            }
            catch { }
        }

        /// <summary>
        /// Hands the frame width, both side offsets and the setting that allows first and last
        /// spacing larger than the stud spacing to CommonWallFrameInfo, which does the
        /// recalculation.
        /// </summary>
        public void RecalculateDGR1(double frameWidth, HostObjectProfileInLayer hostProfile, FirsStudSpacingData firstStudData)
        {
            this.CommonWallFrameInfo.RecalculateDGR1(frameWidth, this.GetSideOffset(FrameSide.Left), this.GetSideOffset(FrameSide.Right), hostProfile, this.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing, firstStudData);
        }

        /// <summary>
        /// Copies another frame's stud spacing type; a null frame or missing info is swallowed and
        /// changes nothing.
        /// </summary>
        public void SetStudSpacingTypeFromOtherFrame(TotalFrame otherFrame)
        {
            try
            {
                this.SetStudSpacingTypeFromAlignOperation(otherFrame.CommonWallFrameInfo.StudSpacingType);
            }
            catch 
            {
                // ignored
            }
        }

        /// <summary>
        /// Besides setting the spacing type, resets first-stud spacing to start from the layer
        /// edge, so after an align the first stud is measured from the layer edge.
        /// </summary>
        public void SetStudSpacingTypeFromAlignOperation(SpacingType studSpacingType)
        {
             try
             {
                    this.CommonWallFrameInfo.StudSpacingType = studSpacingType;
                    this.CommonWallFrameInfo.FirstStudSpacingType = FirstStudSpacingType.FromLayerEdge;
             }
            catch 
            {
                // ignored
            }
        }
     
        /// <summary>
        /// Snapshot of the frame's top and bottom offsets and the two opening-related tool
        /// settings, read from CommonWallFrameInfo at call time.
        /// </summary>
        public OffsetInfo GetOffsetInfo()
        {
            return new OffsetInfo
            {
                TopOffset = this.CommonWallFrameInfo.TopOffset,
                BottomOffset = this.CommonWallFrameInfo.BottomOffset,
                RecalculateOpeningProfileAfterOffset = this.CommonWallFrameInfo.ToolsSettings.RecalculateOpeningProfileAfterOffset,
                OpeningDistanceFromBottomToCutOutProfile = this.CommonWallFrameInfo.ToolsSettings.OpeningDistanceFromBottomToCutOutProfile
            };
        }
    }
}
