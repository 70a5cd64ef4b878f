/*
 * Lets the user pick a line-based element and sets a horizontal nogging's first-array offset so
 * the nogging lines up with the picked line. The offset is measured from a base point worked out
 * from the nogging's start and end studs. Those studs are first re-resolved on a cloned copy of
 * the data, which handles studs that were split since the nogging was placed. The measured
 * distance is signed along the frame's bottom-to-top direction and corrected for slope and offset
 * measurement level. Only Array1.Offset on the stored data is changed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Service
{
    public class AdditionalHorizontalPickElementRecalculateOffset
    {
        readonly UIDocument _uiDoc;
        readonly AdditionalElementCreateData _horElementData;
        readonly FrameVectors _frameVectors;
        readonly TotalFrame _frame;
        public AdditionalHorizontalPickElementRecalculateOffset(FrameVectors frameVectors, AdditionalElementCreateData horElementData, UIDocument uiDoc, TotalFrame frame)
        {
            this._frameVectors = frameVectors;
            this._horElementData = horElementData;
            _uiDoc = uiDoc;
            _frame = frame;
        }
        /// <summary>
        /// Only elements whose location line passes the LeftToRight filter can be picked.
        /// Cancelling or picking nothing leaves the offset unchanged.
        /// </summary>
        public void SelectElementRecalculateOffset()
        {
            try
            {
                var selectedEle = this._uiDoc.PromptUserToSelectInModel(ObjectType.Element, new LocationLineByVectorSelectionFilter(_frameVectors.LeftToRight), FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"), true);
                if (selectedEle != null)
                {
                    RecalculateOffset(selectedEle.GetLocationCurveLineAsCopy());
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Works out the new offset from the given line. An exception before the final assignment
        /// leaves the existing offset unchanged.
        /// </summary>
        public void RecalculateOffset(Line line)
        {
            try
            {
                /*
             * Update studs because of splitted/divorced studs previously was not able to correct update offset for horizontal noggings
             */
                var insertData = this._horElementData.CloneXML();
                try
                {
                    insertData.StartSegment.SegmentBeam = _horElementData.StartSegment.SegmentBeam;
                    insertData.EndSegment.SegmentBeam = _horElementData.EndSegment.SegmentBeam;
                    // When the start stud came from splitting a vertical segment, the original
                    // vertical segment's first beam is used as the start reference. If that
                    // segment has no beam, its profile line is used with no beam.
                    var vertSegmentForStartId =
                        VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame,
                            _uiDoc.Document, insertData.StartSegment.SegmentBeamUID);
                    if (vertSegmentForStartId != null)
                    {
                        var vert = SearchInFrameUtils.FindVerticalSegmentBySegmentUid(_frame, _uiDoc.Document, vertSegmentForStartId.UID, true);
                        if (vert != null)
                        {
                            var stud = vert.GetFirstFramingBeam(_uiDoc.Document);
                            if (stud != null)
                            {
                                insertData.StartSegment.SegmentLine = stud.GetLocationCurveLineAsCopy();
                                insertData.StartSegment.SegmentBeam = stud;
                                insertData.StartSegment.SegmentBeamUID = stud.UniqueId;
                            }
                            else
                            {
                                insertData.StartSegment.SegmentLine = vert.ProfileCurve.GetLine();
                                insertData.StartSegment.SegmentBeam = null;
                            }

                        }
                        else
                        {
                            // Otherwise the start segment re-reads its beam and refreshes its own
                            // info.
                            insertData.StartSegment.GetSegmentBeamAndRefreshInfo(_uiDoc.Document, _frame, true);

                        }

                    }
                    else
                    {
                        insertData.StartSegment.GetSegmentBeamAndRefreshInfo(_uiDoc.Document, _frame, true);
                    }
                    // The end segment is resolved the same way as the start, from the end beam's
                    // unique id.
                    var vertSegmentForEndId = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _uiDoc.Document, _horElementData.EndSegment.SegmentBeamUID);
                    if (vertSegmentForEndId != null)
                    {
                        var vert =
                                                        SearchInFrameUtils.FindVerticalSegmentBySegmentUid(_frame, _uiDoc.Document, vertSegmentForEndId.UID, true);
                        if (vert != null)
                        {
                            var stud = vert.GetFirstFramingBeam(_uiDoc.Document);
                            if (stud != null)
                            {
                                insertData.EndSegment.SegmentLine = stud.GetLocationCurveLineAsCopy();
                                insertData.EndSegment.SegmentBeam = stud;
                                insertData.EndSegment.SegmentBeamUID = stud.UniqueId;
                            }
                            else
                            {
                                insertData.EndSegment.SegmentLine = vert.ProfileCurve.GetLine();
                                insertData.EndSegment.SegmentBeam = null;
                            }
                        }
                        else
                        {
                            insertData.EndSegment.GetSegmentBeamAndRefreshInfo(_uiDoc.Document, _frame, true);
                        }

                    }
                    else
                    {
                        insertData.EndSegment.GetSegmentBeamAndRefreshInfo(_uiDoc.Document, _frame, true);
                    }
                }
                catch
                { }

                // The base point comes from the refreshed start/end data; with no base point, the
                // offset stays as it was.
                var measureBasePoint = AdditionalHorizontalLongNoggingsCreator.GetMeasureBasePoint(out var line1, insertData, _frameVectors.BottomToTop, _frame);

                if (measureBasePoint != null)
                {

                    // The picked line is made unbound so the projection always lands on it, even
                    // beyond the element's ends.
                    var newPoint = ProjectionUtils.GetPointProjected(line.MakeLineUnbound(), measureBasePoint);

                    double distanceInVerctor = 0;
                    distanceInVerctor = measureBasePoint.GetDistanceInVerctorWithSign(newPoint, this._frameVectors.BottomToTop);
                    if (_horElementData.NoggingSettings.Settings.Array1.ArrayDirection.IsFromTop())
                    {
                        distanceInVerctor = measureBasePoint.GetDistanceInVerctorWithSign(newPoint, this._frameVectors.BottomToTop.Negate());
                    }

                    if (!_horElementData.NoggingSettings.Settings.RotateBySlope)
                    {
                        // Without rotate-by-slope, the distance is scaled by the cosine of the
                        // host slope: 3 ft on a 30° slope becomes about 2.598 ft.
                        distanceInVerctor *= DoubleUtilities.SafeCos(_frame.CommonWallFrameInfo.FrameHostSlope);
                    }
                    try
                    {
                        var layersWidth = _frame.GetCurrentLayerWidth();
                        if (insertData.IsOffsetTypeRecalculationNeeded(_frame.CommonWallFrameInfo.FrameHostSlope, layersWidth))
                        {
                            // When the offset type needs recalculation, the delta for the offset
                            // measurement level, layer width, slope and external/internal type is
                            // subtracted.
                            distanceInVerctor -= this._horElementData.NoggingSettings.Settings.Array1.GetOffsetLevelDelta(layersWidth, _frame.CommonWallFrameInfo.FrameHostSlope, this._horElementData.NoggingSettings.Settings.Array1.OffsetMeasurementLevel, _horElementData.NoggingSettings.Settings.ExternalInternalType);
                        }
                    }
                    catch
                    {
                    }
                    // The user-set offset from the selected element is added to the measured
                    // distance.
                    this._horElementData.NoggingSettings.Settings.Array1.Offset = distanceInVerctor + this._horElementData.OffsetFromSelectedElement;
                    if (this._horElementData.NoggingSettings.Settings.RotateBySlope)
                    {
                        if (this._horElementData.NoggingSettings.Settings.Array1.OffsetCalculationType.IsVertical())
                        {
                            // With rotate-by-slope and a vertical offset calculation on a sloped
                            // host, the offset is scaled by the sine of the slope: 3 ft at 30°
                            // becomes 1.5 ft.
                            if (!DoubleUtilities.IsZero(_frame.CommonWallFrameInfo.FrameHostSlope))
                                // -setting -> VERTICAL - only when rotated
                                this._horElementData.NoggingSettings.Settings.Array1.Offset *=
                                    DoubleUtilities.SafeSin(_frame.CommonWallFrameInfo.FrameHostSlope);

                        }
                    }

                }
            }
            catch
            { }
        }



    }

}
