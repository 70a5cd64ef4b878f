/*
 * Builds and maintains the beams along the top or bottom edge of a framed opening, as a
 * specialised bottom-plate updater. Update first computes a needed profile model from the
 * opening's profile curve. It applies the caller's side offsets and miter values to that model,
 * then syncs the header frame's existing segments with it. Each segment is then either filled with
 * beams from the custom join definition or cleared. A beam is placed for an analysed join item
 * only when the overlay manager accepts its insert curve. Subclasses supply the custom connection,
 * the side lengthen values, the perpendicular offset and the X axis, and they overwrite
 * _rotateBySlope and _isHeader after this constructor runs.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;


/// <summary>
/// Exceptions raised inside each update step are swallowed, so one failing segment or item does not
/// stop the caller.
/// </summary>
public class ComplexHeaderSillBase : BottomPlateUpdater
{
    protected readonly FrameOpening FOpening;
    protected readonly Document _doc;
    protected readonly FrameDatumPlane DatumPlane;
    protected readonly TotalFrame Frame;

    /// <summary>
    /// Passed to the profile calculator, to the miter filling and to the per-beam B recalculation;
    /// derived constructors may replace this default.
    /// </summary>
    protected bool _rotateBySlope = true;
    /// <summary>
    /// Drives isSillFrame (as its negation) in the profile calculation and is also forwarded to the
    /// miter filling.
    /// </summary>
    protected bool _isHeader = true;

    /// <summary>
    /// The base updater is keyed to StudType.BottomStud and the opening's own UID, and isSill is
    /// forwarded to it unchanged.
    /// </summary>
    protected ComplexHeaderSillBase(FrameOpening fOpening, WallFramingManager frameManager, string openingUid = "",
                                                        bool isSill = false)
        : base(frameManager, StudType.BottomStud, fOpening.OpeningInfo.OpeningUID, isSill)
    {
        FOpening = fOpening;
        Frame = frameManager.Frame;
        _doc = frameManager.FrameHost.Document;
        DatumPlane = frameManager.DatumPlane;
        // No segment is rejected by this predicate; whether beams are built is decided later by
        // IsValidHeaderSegment and _isSegmentValidToCreate.
        _isSegmentAllowedToCreate = (x, y) => true;

        // Uncut-plate settings are built for StudType.SillStud even though the base updater uses
        // BottomStud.
        _uncutPlatesThroughOpeningSettings = new UncutPlatesThroughOpeningSettings(Frame, StudType.SillStud);
    }

    public void Update(OpeningHeaderFrame openingHeaderFrame, ProfileCurveModel openingInfoProfileOfOpening,
                       Action<BottomProfileModel> addSideOffset, RidgeBlock crippleRidgeBlock)
    {
        try
        {
            BottomProfileModel neededModel = GetHeaderProfileModel(openingInfoProfileOfOpening, addSideOffset, crippleRidgeBlock);
            // Sync must run before the loop so that the segments iterated below already match the
            // needed model.
            Sync(neededModel, openingHeaderFrame);
            var segments = openingHeaderFrame?.Segments?.Segments;
            foreach (BottomProfileSegment segment in segments)
            {
                UpdateSegment(segment);
            }
        }
        catch { }
    }

    private void UpdateSegment(BottomProfileSegment segment)
    {
        try
        {
            if (segment is null)
            { return; }
            // A segment collinear with BottomToTop (tolerance 0.001) is vertical and gets no
            // header beams, so any beams it already holds are deleted.
            if (IsValidHeaderSegment(segment))
            {
                Update(segment);
            }
            else
            {
                segment.ProfileCurve.RemoveAllBeams(_doc);
            }

        }
        catch { }
    }

    private void Update(ProfileSegment segment)
    {
        try
        {
            if (segment is null)
            { return; }

            // Sizes the segment's beam slots to the connection's total beam count; the callback
            // adds an empty framing beam for each slot it is asked to fill, so the slots can later
            // be addressed by item index.
            ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), _doc, (seg, index) =>
            {
                seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
            });

            if (_isSegmentValidToCreate(segment))
            {
                var startPoint = segment.ProfileCurve.GetStartPoint();
                var XAxis = GetXAxis(segment);
                // Zero in this class; the header override returns the opening's top offset, which
                // shifts the start point sideways along XAxis.
                var perpenticularOffset = GetOffsetPerpendicularToSegment(segment);
                var perpenticularOffsetVector = XAxis * perpenticularOffset;
                startPoint += perpenticularOffsetVector;
                // Lets the analyzer recompute each item's distance when beams are not rotated by
                // slope.
                Func<double, double> recalculate = (distance) =>
                {
                    return LanmeNo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.RecalculateBIfNotRotateBySlope(_rotateBySlope, _fv, segment, distance);
                };
                CustomJoinAnalyzer analyzer =
                    new CustomJoinAnalyzer(_customConnection, _frameManager, recalculate, null);

                // Join items are laid out from the shifted start point along XAxis, with the frame
                // normal as the second axis.
                var itemsAnalyzed = analyzer.AnalyzeEnd(startPoint, XAxis, _fv.Normal, -1);

                // Slot counter: both branches advance it, so slot i always belongs to the i-th
                // analysed item.
                var index = 0;
                Curve insertCurve2 = segment.ProfileCurve.GetCurve();
                foreach (var item in itemsAnalyzed)
                {
                    var insertCurveWithOffset = GetInsertCurveFromUnOffsetProfile(segment, insertCurve2, perpenticularOffsetVector, item);
                    if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurveWithOffset as Line,
                                                item.Symbol.Symbol, GetDesiredFacingOrientation(item)))
                    {
                        // Arguments are evaluated left to right, so with index at 2 both the third
                        // and fourth arguments receive 2, and index is 3 afterwards.
                        UpdateCustomInner(segment, insertCurveWithOffset, index, index++, item, perpenticularOffsetVector);
                    }
                    else
                    {
                        // A rejected item clears whatever beams its slot holds; a missing slot
                        // throws and is ignored.
                        try { segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index++].RemoveAll(_doc); } catch { }
                    }
                }
            }
            else
            {
                segment.ProfileCurve.RemoveAllBeams(_doc);
            }
        }
        catch
        { }
    }

    /// <summary>
    /// The segment direction crossed with the frame normal and then negated gives a vector
    /// perpendicular to the segment within the frame plane.
    /// </summary>
    protected virtual XYZ GetXAxis(ProfileSegment segment)
        => segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();

    protected virtual double GetOffsetPerpendicularToSegment(ProfileSegment segment)
        => 0;

    /// <summary>
    /// Items flagged Rotate90 face the datum plane normal; every other item, and any item whose
    /// definition cannot be read, faces BottomToTop.
    /// </summary>
    private XYZ GetDesiredFacingOrientation(CustomJoinItemAnalyzed item)
    {
        try
        {
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                return DatumPlane.Normal;
            }
        }
        catch { }
        return DatumPlane.BottomToTop;
    }
    /// <summary>
    /// The calculator is told not to split into left/right groups, so all segments end up in
    /// LeftSegmentGroup, which is the only group later code reads. The model is taken from the top,
    /// and the side offset callback runs before the miter values are filled, so mitering sees the
    /// lengthened ends.
    /// </summary>
    private BottomProfileModel GetHeaderProfileModel(ProfileCurveModel openingInfoProfileOfOpening, Action<BottomProfileModel> addSideOffset, RidgeBlock crippleRidgeBlock)
    {
        BottomProfileModelCalculator calculator = new BottomProfileModelCalculator(DatumPlane, null, null, Frame, DatumPlane.FrameHost,
            _frameManager.FrameHostProfile.GetCurrentLayerWidth(), _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo);
        calculator.UseCenterAnSplitToLeftRightSegmnetGroups = false;
        BottomProfileModel model = calculator
            .GetBottomProfileModel(openingInfoProfileOfOpening, null, fromTop: true, rotateBySlopeExternal: _rotateBySlope, externalRidgeBlock: crippleRidgeBlock,
                isOpeningProfile: true, isSillFrame: !_isHeader);
        if (addSideOffset is not null)
        {
            addSideOffset(model);
        }
        var allowExtendEnds = true;
        bool miterTopBottomPlates = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
        // Roof hosts always miter, whatever the tool setting says.
        if (GLOBAL_STATE.IsRoof())
        { miterTopBottomPlates = true; }
        MitterByParameters.FillMiterByParameterValues(DatumPlane.BottomToTop, allowExtendEnds, offsetToSkipFilling: 0, (isStart, segment) => 0,
                                                      Frame, _rotateBySlope, model.LeftSegmentGroup?.Segments, new(), _isHeader,
                                                      miterTopBottomPlates,
                                                      Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);

        return model;
    }


    /// <summary>
    /// Does nothing when the needed model has no left group. Otherwise miter values are filled
    /// again on the needed segments before the existing header segments are matched to them.
    /// </summary>
    private void Sync(BottomProfileModel neededModel, OpeningHeaderFrame openingHeaderFrame)
    {
        if (neededModel?.LeftSegmentGroup is not null)
        {
            var allowExtendEnds = true;
            var miterTopBottomPlates = Frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value
                                    || GLOBAL_STATE.IsRoof();
            MitterByParameters.FillMiterByParameterValues(DatumPlane.BottomToTop, allowExtendEnds, offsetToSkipFilling: 0, (isStart, segment) => 0,
                                                          Frame, _rotateBySlope, neededModel.LeftSegmentGroup?.Segments, new(), _isHeader,
                                                          miterTopBottomPlates,
                                                          Frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);
            var sync = new PlateSegmentSyncWithNeeded(_doc, true);

            sync.Sync(openingHeaderFrame?.Segments?.Segments, neededModel?.LeftSegmentGroup?.Segments);
        }
    }

    /// <summary>
    /// Meant to be passed to Update as its addSideOffset callback.
    /// </summary>
    public void AddOpeningLeftAndRightSideOffsets(BottomProfileModel neededModel)
    {
        AddOpeningLeftSideOffsets(neededModel);
        AddOpeningRightSideOffsets(neededModel);
    }

    /// <summary>
    /// Extends the last segment past the end of the opening's top line. The side lengthen, measured
    /// along LeftToRight, is converted into a distance along the segment's own direction. The
    /// segment is then lengthened to the plane through that point whose normal is -LeftToRight.
    /// With a lengthen of 0, the end lands on the plane through the top line's end.
    /// </summary>
    public void AddOpeningRightSideOffsets(BottomProfileModel neededModel)
    {
        double sideLengthen = GetRightSideLengthen();

        // Last throws on an empty group; the null check only covers a null entry.
        BottomProfileSegment lastSegment = neededModel.LeftSegmentGroup.Segments.Last();
        if (lastSegment is not null)
        {
            XYZ lastSegmentVector = lastSegment.ProfileCurve.GetVector();
            XYZ pointAtEnd = FOpening.OpeningInfo.GetTopLine(DatumPlane).GetEndPoint(1) + lastSegmentVector *
                             PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(sideLengthen,
                                                    DatumPlane.LeftToRight, lastSegmentVector);
            ProfileSegmentUtils.ShortenLengthenSegmentToPlane(PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), pointAtEnd),
                                                                     lastSegment, recalculateBIfNotRotateBySlope: false, lengthen: true);
        }
    }

    /// <summary>
    /// Mirror of the right side: the point is moved backwards along the first segment from the top
    /// line's start point.
    /// </summary>
    public void AddOpeningLeftSideOffsets(BottomProfileModel neededModel)
    {
        double sideLengthen = GetLeftSideLengthen();

        BottomProfileSegment firstSegment = neededModel.LeftSegmentGroup.Segments.First();
        if (firstSegment is not null)
        {
            var firstSegmentVector = firstSegment.ProfileCurve.GetVector();
            XYZ pointAtStart = FOpening.OpeningInfo.GetTopLine(DatumPlane).GetEndPoint(0) + firstSegmentVector.Negate() *
                         PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(sideLengthen, DatumPlane.LeftToRight, firstSegmentVector);
            ProfileSegmentUtils.ShortenLengthenSegmentToPlane(PlaneUtils.NewPlane(DatumPlane.LeftToRight.Negate(), pointAtStart),
                                                                  firstSegment, recalculateBIfNotRotateBySlope: false, lengthen: true);
        }
    }

    /// <summary>
    /// Both lengthen values default to 0, which leaves the segment ends on the opening's side
    /// planes.
    /// </summary>
    protected virtual double GetRightSideLengthen() => 0;
    protected virtual double GetLeftSideLengthen() => 0;

    /// <summary>
    /// True for a segment running along BottomToTop within 0.001; this is the exact opposite of
    /// IsValidHeaderSegment.
    /// </summary>
    public bool IsVerticalCreateRidges(BottomProfileSegment bottomSegment)
    {
        return bottomSegment.ProfileCurve.GetVector().IsCollinearVectors(DatumPlane.BottomToTop, 0.001);
    }
    public bool IsValidHeaderSegment(BottomProfileSegment bottomSegment)
    {
        return bottomSegment.ProfileCurve.GetVector().IsCollinearVectors(DatumPlane.BottomToTop, 0.001) == false;
    }
    /// <summary>
    /// Returns the insert curve of the cripple ridge block's first join item, laid out from the
    /// segment's unshifted start point with no perpendicular offset. When no item is found or
    /// anything fails, the segment's plain curve is returned instead, and null is returned when the
    /// segment itself is null.
    /// </summary>
    public Autodesk.Revit.DB.Curve GetFirsItemInsertCurve(ProfileSegment segment, Ridges.RidgeBlock crippleRidgeBlock)
    {
        try
        {
            CustomJoinAnalyzer analyzer2 =
                                new CustomJoinAnalyzer(crippleRidgeBlock.Block, _frameManager);
            var startPoint2 = segment.ProfileCurve.GetStartPoint();
            var XAxis = GetXAxis(segment);
            var itemsAnalyzed2 = analyzer2.AnalyzeEnd(startPoint2, XAxis, _fv.Normal, -1);
            Curve insertCurve = segment.ProfileCurve.GetCurve();
            if (itemsAnalyzed2?.FirstOrDefault() is CustomJoinItemAnalyzed firstCrippleItem)
            {
                return GetInsertCurveFromUnOffsetProfile(segment, insertCurve, XYZ.Zero, firstCrippleItem);
            }
        }
        catch { }
        return segment?.ProfileCurve?.GetCurve();
    }
}
