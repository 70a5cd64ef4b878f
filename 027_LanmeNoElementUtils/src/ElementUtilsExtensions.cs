/*
 * The element helpers of this part as extension methods on elements, so that callers can write
 * element.GetParameter("Name") for ParameterUtilsAc.GetParameter(element, "Name"). Each one only
 * hands over to the helper that does the work.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.SystemOpeningUtils;

namespace LanmeNo.ElementUtils
{
    public static class ElementUtilsExtensions
    {
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameter(element, builtInParameter);

        public static Parameter GetParameter(this Element element, string parameterName) => ParameterUtilsAc.GetParameter(element, parameterName);

        public static Parameter GetParameter_InstanceOrType(this Element element, string parameterName) => ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName);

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

        public static Parameter GetMultiLanguageParameter(this Element element, List<string> parameterNames) => ParameterUtilsAc.GetMultiLanguageParameter(element, parameterNames);

        public static Parameter GetMultiLanguageSharedParameter(this Element element, List<string> parameterTranslations) => ParameterUtilsAc.GetMultiLanguageSharedParameter(element, parameterTranslations);

        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValue(element, builtInParameter);

        public static string GetParameterValueString(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValueString(element, builtInParameter);

        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValueInstaceOrTypeAsStringNotNullable(element, parameterName);

        public static bool GetParameterValueAsBooleanNotNullable(this Element element, string name) => ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(element, name);

        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(element, builtInParameter);

        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, builtInParameter);

        public static ElementId GetParameterValueAsElementId(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.GetParameterValueAsElementId(element, builtInParameter);

        public static bool HasParameter(this Element element, string parameterName) => ParameterUtilsAc.HasParameter(element, parameterName);

        public static bool HasParameter(this Element element, BuiltInParameter builtInParameter) => ParameterUtilsAc.HasParameter(element, builtInParameter);

        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, double value) => ParameterUtilsAc.SetParameterValue(element, builtInParameter, value);

        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, bool value) => ParameterUtilsAc.SetParameterValue(element, builtInParameter, value);

        public static ParameterSet ParametersSet(this Element element) => ParameterUtilsAc.ParametersSet(element);

        public static List<Parameter> GetElementParameters(this Element element, ForgeTypeId parameterType) => ParameterUtilsAc.GetElementParameters(element, parameterType);

        public static void CopyParameterValues(this Element from, Element to, ForgeTypeId fromParameterGroup, string startsWith, bool takeNamesFromToElement = false, bool trySetAsString = false) =>
            ParameterUtilsAc.CopyParameterValues(from, to, fromParameterGroup, startsWith, takeNamesFromToElement, trySetAsString);

        public static bool IsElementOfCategory(this Element element, BuiltInCategory builtInCategory) => CategoryUtils.IsElementOfCategory(element, builtInCategory);

        public static Element GetObjectTypeAsElement(this Element element, Document doc = null) => ElementInfoUtils.GetObjectTypeAsElement(element, doc);

        public static ElementType GetObjectTypeAsElementType(this Element element) => ElementInfoUtils.GetObjectTypeAsElementType(element);

        public static PartType GetPartType(this FamilySymbol familySymbol) => PartTypeUtils.GetPartType(familySymbol);

        public static bool MoveElement(this Element element, XYZ translation, bool regenerate = false) => TransformationUtils.MoveElement(element, translation, regenerate);

        public static Level GetLevel(this Element element) => LevelUtils.GetLevel(element);

        public static Group GetGroup(this Element element) => GroupUtils.GetGroup(element);

        public static ElementId GetGroupID(this Element element) => GroupUtils.GetGroupID(element);

        public static List<Element> GetGroupElements(this Group group) => GroupUtils.GetGroupElements(group);

        public static List<Curve> GetEdgesAsCurves(this Element element, bool forceGettingCurvesIfCantFindNormally = false) =>
            EdgeExtensionUtils.GetEdgesAsCurves(element, forceGettingCurvesIfCantFindNormally);

        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(this Element element, bool justNotElementTypes = false) =>
            FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(element, justNotElementTypes);

        public static XYZ GetHostObjectNormal(this Element hostObject) => HostObjectUtilities.GetHostObjectNormal(hostObject);

        public static List<PlanarFace> GetPlanarFaces(this HostObject hostObject, LayerType layerType) => HostObjectUtilities.GetPlanarFaces(hostObject, layerType);

        public static List<HostObject> GetJoinedWallsToEnds(this HostObject wall) => WallUtilities.GetJoinedWallsToEnds(wall)?.ToList();

        public static FloorFace GetFloorFace(this Floor floor, bool useBottomFace = false) => FloorUtils.GetFloorFace(floor, useBottomFace);

        public static double GetFloorThickness(this Floor floor) => FloorUtils.GetFloorThickness(floor);

        public static bool IsFloorSlabShapeEdited(this Floor floor) => FloorUtils.IsFloorSlabShapeEdited(floor);

        public static bool IsRoofSlabShapeEdited(this RoofBase roof) => RoofUtilities.IsRoofSlabShapeEdited(roof);

        public static Element GetPartParent(this Part part) => PartUtilities.PartUtilities.GetPartParent(part);

        public static void GetWidthAndHeight(this FamilyInstance familyInstance, ref double width, ref double height) =>
            SystemOpeningUtilities.GetWidthAndHeight(familyInstance, ref width, ref height);

        public static void SetViewScale(this View view, int scale = 100) => ViewUtils.SetViewScale(view, scale);

        public static CylindricalFace GetCylindricalFaceOnArc(this Arc arc) => HostObjectUtilities.GetCylindricalFaceOnArc(arc);
    

        public static Parameter GetParameter(this Element element, Definition definition) => ParameterUtilsAc.GetParameter(element, definition);

        public static string GetParameterValueString(this Element element, string parameterName) => ParameterUtilsAc.GetParameterValueString(element, parameterName);

        public static double GetParameterValueAsDoubleNotNullable(this Element element, string parameterName) => ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, parameterName);

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, parameterName);

        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element element, string parameterName) =>
            ParameterUtilsAc.GetParameterValueAsBooleanNotNullableInstanceOrType(element, parameterName);

        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, string value) => ParameterUtilsAc.SetParameterValue(element, builtInParameter, value);

        public static bool SetParameterValue(this Element element, string parameterName, int value) => ParameterUtilsAc.SetParameterValue(element, parameterName, value);

        public static string GetMark(this Element element) => ParameterUtilsAc.GetMark(element);

        public static string GetFamilyAndTypeName(this Element element, bool skipSpace) => ElementInfoUtils.GetFamilyAndTypeName(element, skipSpace);

        public static ElementType GetObjectType(this Element element) => CollectorUtils.GetObjectType(element);

        public static Material GetFirstMaterialOfElement(this Element element) => MaterialUtils.MaterialUtils.GetFirstMaterialOfElement(element);

        public static HostObject GetParentHostObject(this Element element) => HostObjectUtilities.GetParentHostObject(element);

        public static XYZ GetHostObjectStartToEndDirectionFraming(this HostObject frameHost) => HostObjectUtilities.GetHostObjectStartToEndDirectionFraming(frameHost);

        public static XYZ GetHostObjectBottomToTopVector(this HostObject hostObject) => HostObjectUtilities.GetHostObjectBottomToTopVector(hostObject);

        public static HostObjAttributes GetHostObjectType(this HostObject hostObject) => HostObjectUtilities.GetHostObjectType(hostObject);

        public static XYZ GetHostObjectOrigin(this HostObject frameHost) => HostObjectUtilities.GetHostObjectOrigin(frameHost);

        public static bool IsExteriorWallType(this HostObjAttributes hostObjectType) => HostObjectUtilities.IsExteriorWallType(hostObjectType);

        public static bool IsInteriorWallType(this HostObjAttributes hostObjectType) => HostObjectUtilities.IsInteriorWallType(hostObjectType);

        public static double GetThicknessFromLayers(this HostObjAttributes hostType) => CompoundStructureLayerUtils.GetThicknessFromLayers(hostType);

        public static List<Solid> GetSolids(this Element element, bool recursive)
        {
            List<Solid> solids = new List<Solid>();
            SolidExtensionUtils.GetSolids(element, ref solids, recursive);
            return solids;
        }

        public static double GetBeamB(this Element beam) => BeamUtils.GetBeamB(beam);

        public static double GetBeamH(this Element beam) => BeamUtils.GetBeamH(beam);

        public static double GetBeam_b_true(this Element beam) => BeamUtils.GetBeam_b_true(beam);

        public static double GetB(this Element beam) => BeamUtils.GetB(beam);

        public static double GetH(this Element beam) => BeamUtils.GetH(beam);

        public static double GetCutOffset(this Element beam) => BeamUtils.GetCutOffset(beam);

        /// <summary>The elements of the document (element types left out) that are of this type.</summary>
        public static List<Element> GetAllModelElementsByElementType(this ElementType elementType, Document document) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().Where(e => e.GetTypeId() == elementType.Id).ToList();
    }
}
