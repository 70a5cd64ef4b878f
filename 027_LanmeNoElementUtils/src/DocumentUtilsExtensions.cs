/*
 * The document helpers of this part as extension methods on documents, UI documents and lists of
 * elements. Each one only hands over to the helper that does the work.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils.GeometryUtils;

namespace LanmeNo.ElementUtils
{
    public static class DocumentUtilsExtensions
    {
        public static void RegenerateDocument(this Document document) => DocumentRefreshUtils.RegenerateDocument(document);

        public static void RegenerateWithRefreshActiveView(this Document document) => DocumentRefreshUtils.RegenerateWithRefreshActiveView(document);

        public static ICollection<ElementId> DeleteElement(this Document document, ElementId elementId) => DocumentUtils.DeleteElement(document, elementId);

        public static ICollection<ElementId> DeleteElements<T>(this IList<T> elements, Document document) where T : Element => DocumentUtils.DeleteElements(elements, document);

        public static List<T> GetElements<T>(this Document document) where T : Element => CollectorUtils.GetElements<T>(document);

        public static FilteredElementCollector GetFilteredElementCollectorByElementFilter(this Document document, ElementFilter filter, bool whereElementIsElementType = false) =>
            FilteredElementCollectorUtils.GetFilteredElementCollectorByElementFilter(document, filter, whereElementIsElementType);

        public static FilteredElementCollector GetFilteredElementCollectorByPointContains(this Document document, XYZ point) =>
            FilteredElementCollectorUtils.GetFilteredElementCollectorByPointContains(document, point);

        public static Element GetElement(this UIDocument uiDocument, ElementId id) => CollectorUtils.GetElement(uiDocument, id);

        public static void SelectElements(this UIDocument uiDocument, List<ElementId> elementIds, bool clearSelection = true) =>
            SelectionUtils.SelectElements(uiDocument, elementIds, clearSelection);

        public static List<ElementId> GetElementIdsAsElementId(this List<Element> elements) => GeneralUtils.GetElementIdsAsElementId(elements);

        public static List<Curve> ConvertToList(this CurveArray curveArray) => GeneralUtils.ConvertToList(curveArray);

        public static MostDistantPointsInView GetMostDistantPoints(this List<XYZ> points, XYZ leftToRight, XYZ bottomToTop) =>
            ElementGeometryBoundaryUtils.GetMostDistantPoints(points, leftToRight, bottomToTop);
    

        public static bool IsDocumentsEqual(this Document document, Document otherDocument) => DocumentUtils.IsDocumentsEqual(document, otherDocument);
    }
}
