/*
 * Keeps the document, total frame, frame opening and an intersection provider for working out the
 * top trimmer lines of one opening. The constructor is private, so the only way to get an instance
 * is GetVirtualCalculator. That factory sets the document, frame and opening and leaves the
 * intersection provider null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class TopTrimmerLineCalculator
    {
        private readonly TotalFrame _frame;
        /// <summary>
        /// Null in every instance, because GetVirtualCalculator passes null for it.
        /// </summary>
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Document _doc;
        private readonly FrameOpening _fOpening;

        /// <summary>
        /// Builds a calculator from the given document, frame and opening only, with no
        /// intersection provider.
        /// </summary>
        public static TopTrimmerLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            return new TopTrimmerLineCalculator(doc, frame, fOpening, null);
        }

        private TopTrimmerLineCalculator(Document doc, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager)
        {

            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
        }

        /// <summary>
        /// One bounded line for each analyzed item of the top trimmer join beside an opening side, the way
        /// TrimmerLinesCalculator lays trimmers out: the join starts at the side line moved back by offset against
        /// pushVector and runs along pushVector; each item's HeaderToTopFrame ends are read, shifted by the item's
        /// X translation, fitted against plates and shifted by its X-to-Y translation. Empty when the
        /// segment or its curve is null; on an exception the lines made so far are returned.
        /// </summary>
        public List<AnalyzedCustomJoinItemWithLine> CalculatePlacement(VerticalFrameSegment segment, CustomConnectionBase customConnection, XYZ pushVector, double offset, OpeningTrimmerCalculationData openingData)
            => CustomJoinItemLinesCalculator.Calculate(TrimmerType.HeaderToTopFrame, -offset, _doc, _frame, _intersectManager, segment, customConnection, pushVector, openingData);
    }
}
