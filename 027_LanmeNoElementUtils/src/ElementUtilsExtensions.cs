/*
 * The element helpers of this part as extension methods on elements, for those whose own form
 * can't serve extension-syntax callers (out for ref, another default or result, a namespace the
 * callers don't import). The other helpers are extension methods themselves.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.SystemOpeningUtils;

namespace LanmeNo.ElementUtils
{
    public static class ElementUtilsExtensions
    {
        /// <summary>The instance parameter, or else the type's; isType tells which was found.</summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName, out bool isType)
        {
            isType = false;
            return ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref isType);
        }

        public static Parameter GetParameter_InstanceOrType(this Element element, BuiltInParameter builtInParameter, out bool isType)
        {
            isType = false;
            return ParameterUtilsAc.GetParameter_InstanceOrType(element, builtInParameter, ref isType);
        }

        public static bool MoveElement(this Element element, XYZ translation, bool regenerate = false) => TransformationUtils.MoveElement(element, translation, regenerate);

        public static List<Curve> GetEdgesAsCurves(this Element element, bool forceGettingCurvesIfCantFindNormally = false) =>
            EdgeExtensionUtils.GetEdgesAsCurves(element, forceGettingCurvesIfCantFindNormally);

        public static List<HostObject> GetJoinedWallsToEnds(this HostObject wall) => WallUtilities.GetJoinedWallsToEnds(wall)?.ToList();

        public static void GetWidthAndHeight(this FamilyInstance familyInstance, ref double width, ref double height) =>
            SystemOpeningUtilities.GetWidthAndHeight(familyInstance, ref width, ref height);

        public static List<Element> GetElementsOfCategory(this Document document, BuiltInCategory category) => CollectorUtils.GetElementsOfCategory(document, category);

        public static List<Element> GetElementsOfCategory(this Document document, Category category) => CollectorUtils.GetElementsOfCategory(document, category);

        public static void SelectElements<T>(this Autodesk.Revit.UI.UIDocument uiDocument, List<T> elements, bool clearSelection = true) where T : Element =>
            SelectionUtils.SelectElements(uiDocument, elements?.Cast<Element>().ToList() ?? new List<Element>(), clearSelection);

        public static bool SetParameterValueInstanceOrType(this Element element, string parameterName, object value) =>
            ParameterUtilsAc.SetParameterValueInstanceOrType(element, parameterName, value);

        /// <summary>Deletes the elements from the document.</summary>
        public static ICollection<ElementId> Delete<T>(this IEnumerable<T> elements, Document document) where T : Element =>
            DocumentUtils.DeleteElement(document, elements?.Where(x => x != null).Select(x => x.Id).ToList() ?? new List<ElementId>());

        public static ICollection<ElementId> DeleteElement(this Document document, string uniqueId) => DocumentUtils.DeleteElement(document, uniqueId);

        public static string GetFamilyAndTypeName(this Element element, bool skipSpace = false) => ElementInfoUtils.GetFamilyAndTypeName(element, skipSpace);

        public static void GetWidthAndHeight(this Opening opening, ref double width, ref double height) =>
            SystemOpeningUtilities.GetWidthAndHeight(opening, ref width, ref height);

        public static Phase GetPhase(this FamilyInstance familyInstance) => PhaseUtils.GetPhase(familyInstance);

        /// <summary>The element's bounding box in the model (no view); null when it has none.</summary>
        public static BoundingBoxXYZ BoundingBoxXYZ(this Element element) => element.get_BoundingBox(null);

        public static List<Solid> GetSolids(this Element element, bool recursive = false)
        {
            List<Solid> solids = new List<Solid>();
            SolidExtensionUtils.GetSolids(element, ref solids, recursive);
            return solids;
        }

        /// <summary>The elements of the document (element types left out) that are of this type.</summary>
        public static List<Element> GetAllModelElementsByElementType(this ElementType elementType, Document document) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().Where(e => e.GetTypeId() == elementType.Id).ToList();
    }
}
