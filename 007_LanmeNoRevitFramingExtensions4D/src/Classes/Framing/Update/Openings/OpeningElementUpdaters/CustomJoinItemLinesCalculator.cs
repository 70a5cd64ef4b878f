/*
 * Lays out the items of a custom join beside an opening side the way TrimmerLinesCalculator lays
 * trimmers out, for the king, top trimmer and bottom trimmer line calculators: the join starts at the
 * side line moved by the signed offset along pushVector and runs along pushVector; each item's ends of
 * the given trimmer type are read, shifted by the item's X translation, fitted against the plates and
 * shifted by its X-to-Y translation. Empty when the segment or its curve is null; on an exception the
 * lines made so far are returned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    internal static class CustomJoinItemLinesCalculator
    {
        public static List<AnalyzedCustomJoinItemWithLine> Calculate(TrimmerType trimmerType, double signedOffset, Document doc, TotalFrame frame,
            IProfileIntersectionProvider intersectManager, VerticalFrameSegment segment, CustomConnectionBase customConnection, XYZ pushVector, OpeningTrimmerCalculationData openingData)
        {
            var output = new List<AnalyzedCustomJoinItemWithLine>();
            try
            {
                if (segment?.ProfileCurve != null)
                {
                    var shift = pushVector * signedOffset;
                    TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(trimmerType, segment, openingData, doc, out XYZ start, out XYZ end);
                    start += shift;
                    var analyzer = new CustomJoinAnalyzer(customConnection, openingData.CurrentLayerWidth, doc);
                    analyzer.FamilySymbolAndDimensionProvider = openingData.Header.FamilySymbolAndDimensionProvider;
                    int i = 0;
                    foreach (var joinItem in analyzer.AnalyzeEnd(start, pushVector, openingData.Fv.Normal))
                    {
                        TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(trimmerType, segment, openingData, doc, out start, out end, i);
                        var startReal = start.Add(shift).Add(joinItem.TranslationFromZeroXAxis);
                        var endReal = end.Add(shift).Add(joinItem.TranslationFromZeroXAxis);
                        TrimmerStartEndDataSetter.GetStartEndPointsForTrimmer(trimmerType, doc, segment, frame, openingData.Fv.BottomToTop, intersectManager, ref startReal, ref endReal, out _, out _, out var startFlange, out var endFlange, openingData.OpeningUid, i, openingData);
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
