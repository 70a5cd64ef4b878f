/*
 * Holds the document, frame and opening for working out a bottom trimmer line. Instances can only
 * be made through the static factory, which passes no intersection provider, so every calculator
 * built here has a null _intersectManager.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class BottomTrimmerLineCalculator
    {
        private readonly TotalFrame _frame;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Document _doc;
        private readonly FrameOpening _fOpening;

        /// <summary>
        /// Any code that uses _intersectManager on an instance from this factory has to allow for
        /// it being null.
        /// </summary>
        public static BottomTrimmerLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            return new BottomTrimmerLineCalculator(doc, frame, fOpening, null);
        }

        private BottomTrimmerLineCalculator(Document doc, TotalFrame frame, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
        }

        /// <summary>
        /// One bounded line for each analyzed item of the bottom trimmer join beside an opening side, the way
        /// TrimmerLinesCalculator lays trimmers out: the join starts at the side line moved back by offset against
        /// pushVector and runs along pushVector; each item's BottomFrameToSill ends are read, shifted by the item's
        /// X translation, fitted against plates and shifted by its X-to-Y translation. Empty when the
        /// segment or its curve is null; on an exception the lines made so far are returned.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(VerticalFrameSegment segment, CustomConnectionBase customConnection, XYZ pushVector, double offset, OpeningTrimmerCalculationData openingData)
            => CustomJoinItemLinesCalculator.Calculate(TrimmerType.BottomFrameToSill, -offset, _doc, _frame, _intersectManager, segment, customConnection, pushVector, openingData);
    }
}
