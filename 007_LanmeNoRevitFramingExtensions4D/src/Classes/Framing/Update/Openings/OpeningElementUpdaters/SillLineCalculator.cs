/*
 * Computes the lines for the sill members below an opening without changing the model.
 * CalculatePlacement checks that the opening has a sill with a straight bottom profile curve.
 * GetSillEndPoints then moves that curve's ends outward by the left and right connection offsets
 * and down by the bottom offset, and returns the in-plane perpendicular pointing toward the frame
 * top. CreateUpdateCustomSill runs the custom sill type through a join analyzer and shifts both
 * lengthened ends by each analyzed item's translations, giving one parallel line per member. Each
 * line carries the left and right flange data.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {
    public class SillLineCalculator {
        readonly FrameOpening _fOpening; 
        readonly TotalFrame _frame;
        readonly Document _doc;
        public SillLineCalculator(FrameOpening fOpening, TotalFrame frame, Document doc) {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
        } 

        /// <summary>
        /// Returns a plain instance; it differs from the constructor only in argument order.
        /// </summary>
        public static SillLineCalculator GetVirtualCalculator(FrameOpening fOpening,Document doc,TotalFrame frame) => new SillLineCalculator(fOpening,frame,doc);

        /// <summary>
        /// Returns an empty list when there is no opening, no sill, no bottom profile curve, or a
        /// bottom curve that is not a Line.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(OpeningOffsets offsetInfo) {
            List<AnalyzedCustomJoinItemWithLine> analyzedItems = new List<AnalyzedCustomJoinItemWithLine>();

            if (_fOpening != null && _fOpening.HasSills() && _fOpening.OpeningSill.BottomSegment.ProfileCurve != null) {
                // NEW APPROACH WITH NEW JOIN
                FrameOpeningSegment bottomSegment = _fOpening.OpeningSill.BottomSegment;
                if (bottomSegment != null) {
                    // Curved sill profiles yield no placement at all.
                    if ((bottomSegment.ProfileCurve?.GetCurve() as Line) == null) {
                        return analyzedItems;
                    }
                    CustomConnectionBase customSill = _fOpening.OpeningSettings.CustomSillType;

                    HorOpeningElementConnectionData leftConnectionData, rightConnectionData;
                    Autodesk.Revit.DB.XYZ startLengthened, endLengthened;

                    // The returned vector points toward the frame top. Its negation is passed
                    // below as the analyzer's push direction, so members stack downward from the
                    // lengthened sill line, while the unnegated vector fills the bottom-to-top
                    // argument.
                    Autodesk.Revit.DB.XYZ pushVector = GetSillEndPoints(_fOpening, offsetInfo, bottomSegment, _frame, _doc, out leftConnectionData, out rightConnectionData, out startLengthened, out endLengthened);

                    return CreateUpdateCustomSill(customSill, startLengthened, pushVector.Negate(), endLengthened, bottomSegment, pushVector, leftConnectionData, rightConnectionData,
                                                  _fOpening.OpeningInfo.OpeningUID, false, _fOpening);
                }
            }

            return analyzedItems;
        }

        /// <summary>
        /// Despite the name, this builds lines only. Each item from the join analyzer becomes one
        /// line between the two lengthened end points, moved by that item's offsets, so every line
        /// has the sill's direction and length.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CreateUpdateCustomSill(CustomConnectionBase customSill, Autodesk.Revit.DB.XYZ startLengthened, Autodesk.Revit.DB.XYZ pushVector, Autodesk.Revit.DB.XYZ endLengthened, FrameOpeningSegment segment, Autodesk.Revit.DB.XYZ frameBottomToTopVector,
                                                                           HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, string openingUid, bool isJoinedSill, FrameOpening fOpening = null) {

            List<AnalyzedCustomJoinItemWithLine> analyzedItems = new List<AnalyzedCustomJoinItemWithLine>(); 

            int counter = 0;

            var calculatedStart = startLengthened;

            // Passes a distance through unchanged unless an opening was supplied that is
            // sill-shaft-like and moves vertically; in that case the sill recalculates it. Without
            // fOpening it is always the identity.
            Func<double, double> recalculationForSillShaft = (distanceInXAxis) => {
                if (fOpening?.IsSillShaftLikeAndMoveVertically() == true) {
                    distanceInXAxis = fOpening.OpeningSill.GetRecalculatedIfNeeded(distanceInXAxis);
                }

                return distanceInXAxis;
            };

            // The analyzer sizes members from the frame's current layer width and gets symbols and
            // dimensions from the frame's provider, which must be set before AnalyzeEnd runs.
            var customSillAnalyzer = new CustomJoinAnalyzer(customSill, _frame.GetCurrentLayerWidth(), _doc, recalculationForSillShaft);
            customSillAnalyzer.FamilySymbolAndDimensionProvider = _frame.GetIFamilySymbolAndDimensionDataProvider();

            // Analysis starts at the lengthened start point and proceeds along pushVector within
            // the plane whose normal is the frame normal.
            foreach (var item in customSillAnalyzer.AnalyzeEnd(calculatedStart, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal)) {
                Autodesk.Revit.DB.XYZ translationFromZeroXAxis = item.TranslationFromZeroXAxis;

                // Re-expresses the item's offset along the frame's downward direction: its length
                // is converted from the item's own direction to frame down. For a sloped sill this
                // keeps members stacked vertically in the frame rather than along the tilted
                // perpendicular.
                translationFromZeroXAxis =
                           _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.GetLength(), item.TranslationFromZeroXAxis.Normalize(), _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());

                // Applying the same two translations to both ends keeps each member line parallel
                // to, and as long as, the lengthened sill line.
                Autodesk.Revit.DB.XYZ start = startLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);

                Autodesk.Revit.DB.XYZ end = endLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);

                Line line = LineUtils.NewLineBound(start, end);

                // Flange data is copied from the side connections so later placement can set start
                // and end flanges per line.
                analyzedItems.Add(new AnalyzedCustomJoinItemWithLine(item, line, leftConnectionData.Flange, rightConnectionData.Flange)); 

                counter++;
            } 

            return analyzedItems;
        }

        /// <summary>
        /// Returns the sill's in-plane perpendicular oriented toward the frame top, and gives the
        /// side connection data and the offset end points through the out parameters. The segment's
        /// curve must be a Line.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetSillEndPoints(FrameOpening fOpening, OpeningOffsets offsetInfo, FrameOpeningSegment segment, TotalFrame frame, Autodesk.Revit.DB.Document doc,
                                                             out HorOpeningElementConnectionData leftConnectionData, out HorOpeningElementConnectionData rightConnectionData, out Autodesk.Revit.DB.XYZ startLengthened, out Autodesk.Revit.DB.XYZ endLengthened) {
            var segmentLine = segment.ProfileCurve?.GetCurve() as Line;
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;

            var fV_LeftToRight = fv.LeftToRight;
            var fV_BottomToTop = fv.BottomToTop;

            fV_LeftToRight = segmentLine.Direction;
            // Crossing the sill direction with the frame normal gives a perpendicular in the frame
            // plane. It is flipped when it points away from the frame's bottom-to-top side, so it
            // always points upward; for a horizontal sill it matches bottom-to-top.
            fV_BottomToTop = segmentLine.Direction.CrossProduct(fv.Normal);

            if (!fV_BottomToTop.IsVectorPointingToSide(fv.BottomToTop)) {
                fV_BottomToTop = fV_BottomToTop.Negate();
            }

            // Both ends move down by BottomOffset, with its length converted from the frame's
            // bottom-to-top direction to the sill perpendicular.
            var pushVectorBottomOffset = fv.BottomToTop.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offsetInfo.BottomOffset, (fv.BottomToTop), fV_BottomToTop);

            leftConnectionData = HeaderStartEndDataSetter.GetSideOffsetForSillLeft(fOpening, doc, frame);
            rightConnectionData = HeaderStartEndDataSetter.GetSideOffsetForSillRight(fOpening, doc, frame);

            // The start moves back along the sill by the left FinalOffset and the end moves
            // forward by the right FinalOffset. For a sill parallel to the frame's left-to-right
            // axis running from x 0 to x 3, with offsets 0.25 and 0.5, the distances carry over
            // unchanged and the ends land at x -0.25 and x 3.5.
            var pushVectorHorLeftOffsetGo = fV_LeftToRight.Negate() * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftConnectionData.FinalOffset, fv.LeftToRight, fV_LeftToRight);
            var pushVectorHorRightOffsetGo = fV_LeftToRight * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightConnectionData.FinalOffset, fv.LeftToRight, fV_LeftToRight);

            startLengthened = segment.ProfileCurve.GetStartPoint().Add(pushVectorHorLeftOffsetGo).Add(pushVectorBottomOffset);
            endLengthened = segment.ProfileCurve.GetEndPoint().Add(pushVectorHorRightOffsetGo).Add(pushVectorBottomOffset);

            return fV_BottomToTop;
        }
    }
}
