using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using System;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using JetBrains.Annotations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {

    /// <summary>
    /// Updater for dynamic update
    /// </summary>
    public class CustomSillFramer : SillUpdaterBase {

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="frameManager"></param>
        public CustomSillFramer(WallFramingManager frameManager) : base(frameManager) {
        }

        /// <summary>
        /// Creates update opening sill.
        /// </summary>
        /// <param name="fOpening">The f opening.</param>
        /// <param name="offsetInfo">The offset information.</param>
        public void CreateUpdateOpeningSill(FrameOpening fOpening, OpeningOffsets offsetInfo) {
            if (fOpening != null && fOpening.HasSills() && fOpening.OpeningSill.BottomSegment.ProfileCurve != null) {
                FrameOpeningSegment segment = fOpening.OpeningSill.BottomSegment;
                if (segment != null) {
                    if ((segment.ProfileCurve?.GetCurve() as Line) == null) {
                        FrameDeleter.Delete(fOpening.OpeningSill, _frameManager.FrameHost.Document);
                        return;
                    }
                    var customSill = fOpening.OpeningSettings.CustomSillType;
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customSill.Definition.GetTotalBeamCount(), _frameManager.FrameHost.Document);
                    HorOpeningElementConnectionData leftConnectionData, rightConnectionData;
                    var lengthened = SillLineCalculator.GetSillEndPoints(fOpening, offsetInfo, segment, _frameManager.Frame, _frameManager.FrameHost.Document, out leftConnectionData, out rightConnectionData, out var nonHeaderStudConnectionDataLeftCut, out var nonHeaderStudConnectionDataRightCut);
                    CreateUpdateCustomSill(customSill, nonHeaderStudConnectionDataLeftCut, lengthened.Negate(), nonHeaderStudConnectionDataRightCut, segment, lengthened, leftConnectionData, rightConnectionData, fOpening.OpeningInfo.OpeningUID, false, fOpening);
                }
            }
        }

        #region New Custom Sill 

        /// <summary>
        /// Creates the update custom sill.
        /// </summary>
        /// <param name="customSill">The custom sill.</param>
        /// <param name="startLengthened">The start lengthened.</param>
        /// <param name="pushVector">The push vector.</param>
        /// <param name="endLengthened">The end lengthened.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="frameBottomToTopVector">The frame bottom top vector.</param>
        /// <param name="leftConnectionData">The left connection data.</param>
        /// <param name="rightConnectionData">The right connection data.</param>
        /// <param name="openingUid">The opening uid.</param>
        /// <param name="isJoinedSill">if set to <c>true</c> [is joined sill].</param>
        /// <param name="fOpening">If passed, moving of sill shaft-like center can be realized.</param>
        /// <remarks>It is possible to simplify this! We don't need two corners.
        /// Or Left or right is enough from start to end, we never needs vertical lines. Generaly we need min XYZ start and max x end. So we need 2 points. 2 corners are enough. This could be more simple.</remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException"></exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ApplicationException"></exception>
        /// <exception cref="Exception"></exception>
        public void CreateUpdateCustomSill(CustomConnectionBase customSill, XYZ startLengthened, XYZ pushVector, XYZ endLengthened, FrameOpeningSegment segment, XYZ frameBottomToTopVector, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, string openingUid, bool isJoinedSill, FrameOpening fOpening = null) {
            int i = 0;
            var start = startLengthened;

            Func<double, double> xAxisDistanceTransform = (double distanceInXAxis) => {
                if (fOpening?.IsSillShaftLikeAndMoveVertically() ?? false) {
                    distanceInXAxis = fOpening.OpeningSill.GetRecalculatedIfNeeded(distanceInXAxis, true);
                }
                return distanceInXAxis;
            };

            CustomJoinAnalyzer procesor = new CustomJoinAnalyzer(customSill, _frameManager, xAxisDistanceTransform: xAxisDistanceTransform);
            foreach (var item in procesor.AnalyzeEnd(start, pushVector, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal)) {
                var translationFromZeroXAxis = item.TranslationFromZeroXAxis;
                translationFromZeroXAxis = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * item.TranslationFromZeroXAxis.GetLength().ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.Normalize(), _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate());
                var lStart = startLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                var lEnd = endLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);

                Line line = lStart.NewLineBound(lEnd);
                string familyType = "";
                XYZ sidewaysVector = XYZ.Zero;

                if (item.Item.JoinItemDefinition.Rotate90) {
                    familyType = "SillX1";
                    sidewaysVector = item.TranslationFromXAxisToYAxis.Normalize();
                }
                FamilyInstance element = CreateUpdateSillBeam(segment, item, i, line, item.Symbol, frameBottomToTopVector, leftConnectionData, rightConnectionData, openingUid, isJoinedSill, familyType, sidewaysVector, item.Item.JoinItemDefinition.ExtendEnds);
                CustomJoinUpdaterUtils.SetRowParameter(element, item);
                BeamCreator.SetRotatedParametersSpecialCase180(element, item);
                i++;
            }
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _frameManager.FrameHost.Document, customSill);
        }

        #endregion New Custom Sill

        #region GetAddEdit Sill Line

        /// <summary>
        /// Gets the sill line.
        /// </summary>
        /// <param name="fOpening">The f opening.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public static Line GetSillLine(FrameOpening fOpening, TotalFrame frame, Document doc) {
            try {
                if (fOpening != null && fOpening.HasSills() && fOpening.OpeningSill.BottomSegment.ProfileCurve != null) {
                    OpeningOffsets offsetInfo = new OpeningOffsets();
                    FrameOpeningSegment segment = fOpening.OpeningSill.BottomSegment;
                    if (segment != null) {
                        HorOpeningElementConnectionData leftConnectionData, rightConnectionData;
                        SillLineCalculator.GetSillEndPoints(fOpening, offsetInfo, segment, frame, doc, out leftConnectionData, out rightConnectionData, out var nonHeaderStudConnectionDataLeftCut, out var nonHeaderStudConnectionDataRightCut);
                        return nonHeaderStudConnectionDataLeftCut.NewLineBound(nonHeaderStudConnectionDataRightCut);
                    }
                }
            } catch {
            }
            return null;
        }

        /// <summary>
        /// Gets the sill line.
        /// </summary>
        /// <param name="openingSill">The opening sill.</param>
        /// <returns></returns>
        public static Line GetSillLine([NotNull] SharedSegmentAndSill openingSill) {
            try {
                return openingSill.Sill.BottomSegment.ProfileCurve.GetLine();
            } catch {
            }
            return null;
        }

        #endregion GetAddEdit Sill Line
    }
}
