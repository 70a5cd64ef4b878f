/*
 * Holds the document, frame and opening for working out a bottom trimmer line. Instances can only
 * be made through the static factory, which passes no intersection provider, so every calculator
 * built here has a null _intersectManager.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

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
    }
}
