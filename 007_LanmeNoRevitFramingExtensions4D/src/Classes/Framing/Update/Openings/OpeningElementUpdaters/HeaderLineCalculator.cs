using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using LanmeNo.Geometry;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {

    /// <summary>
    /// Line header placement claculator.
    /// </summary>
    public class HeaderLineCalculator {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public static HeaderLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, StudType headerType = StudType.HeaderStud) {
            return new HeaderLineCalculator(doc, frame, headerType) { FamilySymbolAndDimensionProvider = new VirtualFamilySymbolAndDimensionProvider() };
        }

        private StudType _headerStudType = StudType.HeaderStud;

        /// <summary>
        /// Provider of family symbol and dimension.
        /// By default empty default instance.
        /// If preview3d file is used, then some provider is setted to return preview item - according to settings.
        /// </summary>
        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider = new FamilySymbolAndDimensionDataProvider();

        private HeaderLineCalculator(Document doc, TotalFrame frame, StudType headerType) {
            _doc = doc;
            _frame = frame;
            _headerStudType = headerType;
        }

        #region Get end points line [Using delegate to evaluate getting and setting offsets, this is slow but need to be done]

        /// <summary>
        /// Calculates the placement
        /// </summary>
        /// <param name="fOpening"></param>
        /// <param name="header"></param>
        /// <param name="offsetInfo"></param>
        /// <param name="fv"></param>
        /// <returns>Start end point of header line and vector</returns>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(FrameOpening fOpening, SharedSegmentAndHeaderSimple header, OpeningOffsets offsetInfo, FrameVectorBase fv) {
            var result = new List<AnalyzedCustomJoinItemWithLine>();

            if (fOpening != null) {
                OpeningHeader fOpeningHeader = header.Header;

                if (fOpeningHeader != null && fOpeningHeader.TopSegment.ProfileCurve != null) {
                    FrameOpeningSegment segment = fOpeningHeader.TopSegment;
                    if (segment?.ProfileCurve != null) {

                        var line = segment.ProfileCurve.GetCurve() as Line;
                        if (line == null) {
                            return result;
                        }

                        CustomConnectionBase customHeader = GetCustomHeader(header);
                        XYZ translationHeader = fv.LeftToRight;
                        XYZ bottomToTop = fv.BottomToTop;

                        //Planes are cutted by planes from opening modifications slightly rotated.
                        //These must not roatate translation
                        translationHeader = line.Direction;
                        bottomToTop = line.Direction.CrossProduct(fv.Normal);
                        if (!bottomToTop.IsVectorPointingToSide(fv.BottomToTop)) {
                            bottomToTop = bottomToTop.Negate();
                        }

                        XYZ translationOffset = fv.BottomToTop * offsetInfo.TopOffset.ConvertDistanceInSrcVectorToDistanceInDestVector(fv.BottomToTop, bottomToTop);
                        var leftData = HeaderStartEndDataSetter.GetSideOffsetForHeaderLeft(fOpening, _doc, _frame, _headerStudType);
                        var rightData = HeaderStartEndDataSetter.GetSideOffsetForHeaderRight(fOpening, _doc, _frame, _headerStudType);
                        XYZ translationNegativeOffsetLeft = translationHeader.Negate() * leftData.FinalOffset.ConvertDistanceInSrcVectorToDistanceInDestVector(fv.LeftToRight, translationHeader);
                        XYZ translationNegativeOffsetRight = translationHeader * rightData.FinalOffset.ConvertDistanceInSrcVectorToDistanceInDestVector(fv.LeftToRight, translationHeader);
                        XYZ start = line.GetEndPoint(0).Add(translationNegativeOffsetLeft).Add(translationOffset);
                        XYZ end = line.GetEndPoint(1).Add(translationNegativeOffsetRight).Add(translationOffset);

                        Func<double, double> xAxisDistanceTransform = (double distanceInXAxis) => {
                            if (fOpening?.IsHeaderShaftLikeAndMoveVertically() ?? false) {
                                distanceInXAxis = fOpening.OpeningHeader.GetRecalculatedIfNeeded(distanceInXAxis, true);
                            }
                            return distanceInXAxis;
                        };
                        result = CreateUpdateCustomHeader(fv, customHeader, start, pushVector: bottomToTop, end, segment, bottomToTop, leftData, rightData, fOpening.OpeningInfo.OpeningUID, false, xAxisDistanceTransform : xAxisDistanceTransform, crippleDataProvider: null);
                    }
                }
            }
            return result;
        }

        #endregion Get end points line

        #region Creation calculation

        /// <summary>
        /// Gets the custom header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public CustomConnectionBase GetCustomHeader(SharedSegmentAndHeaderSimple header) {
            return header.HeaderSettings.CustomConnection;
        }

        /// <summary>
        /// Creates the custom header.
        /// </summary>
        /// <param name="fv"></param>
        /// <param name="customHeader">The custom header.</param>
        /// <param name="startLengthened">Already lengthened</param>
        /// <param name="pushVector">The push vector.</param>
        /// <param name="endLengthened">Already lengthened</param>
        /// <param name="segment">The segment.</param>
        /// <param name="frameBottomToTopVector">The frame bottom top vector.</param>
        /// <param name="leftConnectionData">The left connection data.</param>
        /// <param name="rightConnectionData">The right connection data.</param>
        /// <param name="openingUid">The opening uid.</param>
        /// <param name="isJoinedHeader">if set to <c>true</c> [is joined header].</param>
        /// <param name="xAxisDistanceTransform"></param>
        /// <param name="crippleDataProvider"></param>
        /// <remarks>
        /// It is possible to simplify this! We don't need two corners.
        /// Or Left or right is enough from start to end, we never needs vertical lines. Generaly we need min XYZ start and max x end. So we need 2 points. 2 corners are enough.
        /// This could be more simple.
        /// </remarks>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ApplicationException"></exception>
        /// <exception cref="Exception"></exception>
        public List<AnalyzedCustomJoinItemWithLine> CreateUpdateCustomHeader(FrameVectorBase fv, CustomConnectionBase customHeader, XYZ startLengthened, XYZ pushVector, XYZ endLengthened, FrameOpeningSegment segment, XYZ frameBottomToTopVector,
            HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData,
            string openingUid, bool isJoinedHeader, Func<double, double> xAxisDistanceTransform, Func<Tuple<CripplePlacementData, Line>> crippleDataProvider) {

            var toReturn = new List<AnalyzedCustomJoinItemWithLine>();
            int i = 0;
            var start = startLengthened;

            CustomJoinAnalyzer procesor = new CustomJoinAnalyzer(customHeader, _frame.GetCurrentLayerWidth(), _doc, xAxisDistanceTransform: xAxisDistanceTransform);
            procesor.FamilySymbolAndDimensionProvider = FamilySymbolAndDimensionProvider;

            foreach (var item in procesor.AnalyzeEnd(start, pushVector, fv.Normal)) {
                if (item.Item.JoinItemDefinition.IsDiagonalBraceGroup) {
                    //Created later on
                    i++;
                    continue;
                }

                var translationFromZeroXAxis = item.TranslationFromZeroXAxis;
                var bottomToTop = fv.BottomToTop;
                translationFromZeroXAxis = bottomToTop * item.TranslationFromZeroXAxis.GetLength().ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.Normalize(), bottomToTop);

                if (item.TranslationFromZeroXAxis.Normalize().IsVectorsEqual(bottomToTop.Negate())) {
                    bottomToTop = bottomToTop.Negate();
                    translationFromZeroXAxis = bottomToTop * item.TranslationFromZeroXAxis.GetLength().ConvertDistanceInSrcVectorToDistanceInDestVector(item.TranslationFromZeroXAxis.Normalize(), bottomToTop);
                }

                var lStart = startLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                var lEnd = endLengthened.Add(translationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);

                Line line = lStart.NewLineBound(lEnd);
                toReturn.Add(new AnalyzedCustomJoinItemWithLine(item, line, leftConnectionData.Flange, rightConnectionData.Flange));

                i++;
            }
            return toReturn;
        }

        #endregion Creation calculation
    }
}
