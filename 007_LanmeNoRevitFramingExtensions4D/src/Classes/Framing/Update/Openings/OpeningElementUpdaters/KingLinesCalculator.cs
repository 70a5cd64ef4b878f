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
    }
}
