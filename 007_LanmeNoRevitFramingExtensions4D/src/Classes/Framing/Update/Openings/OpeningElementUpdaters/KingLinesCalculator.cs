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
            => CustomJoinItemLinesCalculator.Calculate(TrimmerType.BottomFrameToTopFrame, offset, _doc, _frame, _intersectManager, segment, customConnection, pushVector, openingData);
    }
}
