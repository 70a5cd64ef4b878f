/*
 * Computes one bounded line for each analyzed join item of the trimmer studs beside an opening
 * segment. CalculatePlacement takes the trimmer's initial start and end from
 * TrimmerStartEndDataSetter and lets CustomJoinAnalyzer lay out the join items from that start
 * along pushVector. For each item, it reads the initial points again for that item's trimmer type
 * and index and shifts them by the push offset and the item's X translation. It then lets the
 * setter fit both ends against plates and finally adds the X-to-Y translation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// it also calculates top and bottom insert lines
    /// </summary>
    public class TrimmerLinesCalculator
    {
        private readonly TotalFrame _frame;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Document _doc;

        /// <summary>
        /// Sets only the document; frame and intersection provider stay null and are passed that
        /// way into GetStartEndPointsForTrimmer.
        /// </summary>
        public static TrimmerLinesCalculator GetVirtualCalculator(Document doc)
        {
            return new TrimmerLinesCalculator(doc, null, null);
        }

        private TrimmerLinesCalculator(Document doc, TotalFrame frame, IProfileIntersectionProvider intersectManager)
        {

            _doc = doc;
            _frame = frame;
            _intersectManager = intersectManager;
        }

        /// <summary>
        /// Returns an empty list when the segment or its profile curve is null. If an exception is
        /// thrown, the loop stops and the items built so far are returned.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(
                CustomTrimmerConnection customConnection,
                VerticalFrameSegment segment,
                XYZ pushVector,
                double offset,
                OpeningTrimmerCalculationData openingData)
        {
            var output = new List<AnalyzedCustomJoinItemWithLine>();
            try
            {
                if (segment?.ProfileCurve != null)
                {
                    var fVectorBottomToTop = openingData.Fv.BottomToTop;
                    XYZ start, end;
                    // The first definition item's trimmer type gives the start point that the
                    // analyzer lays the items out from.
                    TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(customConnection.Definition.Items.FirstOrDefault().JoinItemDefinition.TrimmerData.TrimmerType, segment, openingData, _doc, out start,out end);
                   start += pushVector * offset;
                    var analyzer = new CustomJoinAnalyzer(customConnection, openingData.CurrentLayerWidth, _doc);
                    analyzer.FamilySymbolAndDimensionProvider = openingData.Header.FamilySymbolAndDimensionProvider;
                    int i = 0;
                    foreach (var joinItem in analyzer.AnalyzeEnd(start, pushVector, openingData.Fv.Normal))
                    {
                        // Each item's points are read again using its own trimmer type and the
                        // running index i, replacing the start and end taken above.
                        TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(joinItem.Item.JoinItemDefinition.TrimmerData.TrimmerType, segment, openingData, _doc, out start, out end, i);
                        // Example: pushVector (1,0,0), offset 0.5 and a translation of (0.2,0,0)
                        // move both points 0.7 along X.
                        var startReal = start.Add(pushVector * offset).Add(joinItem.TranslationFromZeroXAxis);
                        var endReal = end.Add(pushVector * offset).Add(joinItem.TranslationFromZeroXAxis);

                        // Both points are passed by ref so the setter can move them onto plate or
                        // intersection points; it also returns the start and end flanges.
                        TrimmerStartEndDataSetter.GetStartEndPointsForTrimmer(joinItem.Item.JoinItemDefinition.TrimmerData.TrimmerType,_doc, segment, _frame, fVectorBottomToTop, _intersectManager, ref startReal, ref endReal, out _, out _, out var startFlange, out var endFlange, openingData.OpeningUid, i,openingData);
                        // The X-to-Y translation is added only after the ends have been fitted, so
                        // it does not affect the plate search.
                        startReal = startReal.Add(joinItem.TranslationFromXAxisToYAxis);
                        endReal = endReal.Add(joinItem.TranslationFromXAxisToYAxis);

                        i++;

                        var curve = LineUtils.NewLineBound(startReal, endReal);

                        // The flanges are stored with the line so the item can later pull its end
                        // points inward.
                        output.Add(new AnalyzedCustomJoinItemWithLine(joinItem, curve as Line, startFlange, endFlange));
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
