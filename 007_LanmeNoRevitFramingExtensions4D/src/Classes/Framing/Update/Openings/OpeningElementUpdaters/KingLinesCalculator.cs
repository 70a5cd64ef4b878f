/*
 * Holds the document, the frame and the intersection provider that king line calculations work
 * from. GetVirtualCalculator builds an instance with only the document, leaving the frame and
 * provider null, so code using such an instance cannot rely on either being set.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters {
    public class KingLinesCalculator {
        private readonly Document _doc;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly TotalFrame _frame;

        public KingLinesCalculator(Document doc, TotalFrame frame, IProfileIntersectionProvider intersectManager) {
            _doc = doc;
            _frame = frame;
            _intersectManager = intersectManager;
        }

        public static KingLinesCalculator GetVirtualCalculator(Document doc) => new KingLinesCalculator(doc, null, null);

        /// <summary>
        /// One bounded line for each analyzed item of the king join beside an opening side, the way
        /// TrimmerLinesCalculator lays trimmers out: the join starts at the side line moved by offset along
        /// pushVector and runs along pushVector; each item's BottomFrameToTopFrame ends are read, shifted by the item's
        /// X translation, fitted against plates and shifted by its X-to-Y translation. Empty when the
        /// segment or its curve is null; on an exception the lines made so far are returned.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(CustomConnectionBase customConnection, VerticalFrameSegment segment, XYZ pushVector, double offset, OpeningTrimmerCalculationData openingData)
        {
            var output = new List<AnalyzedCustomJoinItemWithLine>();
            try
            {
                if (segment?.ProfileCurve != null)
                {
                    TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(TrimmerType.BottomFrameToTopFrame, segment, openingData, _doc, out XYZ start, out XYZ end);
                    start += pushVector * offset;
                    var analyzer = new CustomJoinAnalyzer(customConnection, openingData.CurrentLayerWidth, _doc);
                    analyzer.FamilySymbolAndDimensionProvider = openingData.Header.FamilySymbolAndDimensionProvider;
                    int i = 0;
                    foreach (var joinItem in analyzer.AnalyzeEnd(start, pushVector, openingData.Fv.Normal))
                    {
                        TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(TrimmerType.BottomFrameToTopFrame, segment, openingData, _doc, out start, out end, i);
                        var startReal = start.Add(pushVector * offset).Add(joinItem.TranslationFromZeroXAxis);
                        var endReal = end.Add(pushVector * offset).Add(joinItem.TranslationFromZeroXAxis);
                        TrimmerStartEndDataSetter.GetStartEndPointsForTrimmer(TrimmerType.BottomFrameToTopFrame, _doc, segment, _frame, openingData.Fv.BottomToTop, _intersectManager, ref startReal, ref endReal, out _, out _, out var startFlange, out var endFlange, openingData.OpeningUid, i, openingData);
                        startReal = startReal.Add(joinItem.TranslationFromXAxisToYAxis);
                        endReal = endReal.Add(joinItem.TranslationFromXAxisToYAxis);
                        i++;
                        output.Add(new AnalyzedCustomJoinItemWithLine(joinItem, LineUtils.NewLineBound(startReal, endReal) as Line, startFlange, endFlange));
                    }
                }
            }
            catch
            {
                // ignored
            }

            return output;
        }
    }
}
