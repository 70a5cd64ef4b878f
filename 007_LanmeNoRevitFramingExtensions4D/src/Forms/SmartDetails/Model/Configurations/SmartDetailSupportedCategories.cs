/*
 * Holds the static category tables and predicates that decide which Revit elements the
 * smart-detail tools accept as hosts and as details. Two name maps translate between
 * BuiltInCategory values and display captions or fixed folder names. GetBuiltInCategoryFromName
 * reverses them for string-driven callers such as UI converters. The set of supported host
 * categories is not fixed: it switches on the global tool type. Element-level checks then narrow
 * it further for parts, walls and roofs. All tables are public or private static fields shared by
 * every caller, so changes to them affect every later check.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.PartUtilities;
using Ac.Mui;
using LanmeNo.ElementUtils.ExtensionMethods;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

public static class SmartDetailSupportedCategories {

    /// <summary>
    /// Keys define which categories count as details for IsSuppordedDetail; the values are not read
    /// there. Fabrication hangers map to the fabrication-ductwork selection value.
    /// </summary>
    public static Dictionary<BuiltInCategory, SelectCategory> DetailCategoryToNameMap = new() {
        { BuiltInCategory.OST_StructuralFraming, SelectCategory.structuralframing },
        { BuiltInCategory.OST_StructuralConnections, SelectCategory.structuralconnections },
        { BuiltInCategory.OST_GenericModel, SelectCategory.genericmodel },         
        { BuiltInCategory.OST_MechanicalEquipment, SelectCategory.MechanicalEquipment },
        { BuiltInCategory.OST_ElectricalEquipment, SelectCategory.ElectricalEquipment },
        { BuiltInCategory.OST_DuctAccessory, SelectCategory.DuctAccesories },
        { BuiltInCategory.OST_PipeAccessory, SelectCategory.PipeAccesories },
        { BuiltInCategory.OST_CableTrayFitting, SelectCategory.CableTrayFitting },
        { BuiltInCategory.OST_ConduitFitting, SelectCategory.ConduitFitting },
        { BuiltInCategory.OST_DuctFitting, SelectCategory.DuctFitting },
        { BuiltInCategory.OST_PipeFitting, SelectCategory.PipeFitting },
        { BuiltInCategory.OST_FabricationHangers, SelectCategory.FabricationDuctwork }       
    };

    /// <summary>
    /// Captions are fetched through Localization.GetString once, when the static fields initialise.
    /// GetBuiltInCategoryFromName searches this map before the folder-name map.
    /// </summary>
    public static Dictionary<BuiltInCategory, string> HostCategoryToNameMapFull = new() {
        { BuiltInCategory.OST_Walls, Localization.GetString("globalCaptionWalls") },
        { BuiltInCategory.OST_Parts, Localization.GetString("globalCaptionParts") },
        { BuiltInCategory.OST_StructuralFraming, Localization.GetString("globalCaptionStructuralFraming") },
        { BuiltInCategory.OST_GenericModel, Localization.GetString("globalCaptionLineBasedGenericModel") },
        { BuiltInCategory.OST_CurtainWallPanels, Localization.GetString("globalCaptionCurtainPanels") },
        { BuiltInCategory.OST_StructuralColumns, Localization.GetString("globalCaptionStructuralColumns") },
        { BuiltInCategory.OST_StructuralFoundation, Localization.GetString("globalCaptionStructuralFoundations") },
        { BuiltInCategory.OST_Floors, Localization.GetString("globalCaptionFloors") },
        { BuiltInCategory.OST_Roofs, Localization.GetString("globalCaptionRoofs") },
        { BuiltInCategory.OST_DuctCurves, Localization.GetString("globalCaptionDucts") },
        { BuiltInCategory.OST_PipeCurves, Localization.GetString("globalCaptionPipes") },
        { BuiltInCategory.OST_CableTray, Localization.GetString("globalCaptionCableTrays") },
        { BuiltInCategory.OST_Conduit, Localization.GetString("globalCaptionConduits") },
        { BuiltInCategory.OST_CableTrayFitting, Localization.GetString("globalCaptionCableTrayFittings") },
        { BuiltInCategory.OST_ConduitFitting, Localization.GetString("globalCaptionConduitFittings")  },
        { BuiltInCategory.OST_DuctFitting, Localization.GetString("globalCaptionDuctFittings") },
        { BuiltInCategory.OST_PipeFitting, Localization.GetString("globalCaptionPipeFittings") },
        { BuiltInCategory.OST_FabricationDuctwork, Localization.GetString("globalCaptionFabricationDuctwork") },
        { BuiltInCategory.OST_FabricationPipework, Localization.GetString("globalCaptionFabricationPipework") },
        { BuiltInCategory.OST_FabricationContainment, Localization.GetString("globalCaptionFabricationContainment") },
    };

    /// <summary>
    /// Fixed English names covering the same 20 categories as the caption map. Lookups also fall
    /// back to these when a caption does not match.
    /// </summary>
    public static Dictionary<BuiltInCategory, string> HostCategoryToDefaultPathFolderNameMapFull = new() {
        { BuiltInCategory.OST_Walls, "Walls" },
        { BuiltInCategory.OST_Parts, "Parts" },
        { BuiltInCategory.OST_StructuralFraming, "Structural Framing" },
        { BuiltInCategory.OST_GenericModel, "Line based Generic Model" },
        { BuiltInCategory.OST_CurtainWallPanels, "Curtain Panels" },
        { BuiltInCategory.OST_StructuralColumns, "Structural Columns" },
        { BuiltInCategory.OST_StructuralFoundation, "Structural Foundations" },
        { BuiltInCategory.OST_Floors, "Floors" },
        { BuiltInCategory.OST_Roofs, "Roofs" },
        { BuiltInCategory.OST_CableTrayFitting, "Cable Tray Fittings" },
        { BuiltInCategory.OST_ConduitFitting, "Conduit Fittings" },
        { BuiltInCategory.OST_DuctFitting, "Duct Fittings" },
        { BuiltInCategory.OST_PipeFitting, "Pipe Fittings" },
        { BuiltInCategory.OST_DuctCurves, "Ducts" },
        { BuiltInCategory.OST_PipeCurves, "Pipes" },
        { BuiltInCategory.OST_CableTray, "Cable Trays" },
        { BuiltInCategory.OST_Conduit, "Conduits" },
        { BuiltInCategory.OST_FabricationDuctwork, "MEP Fabrication Ductwork" },
        { BuiltInCategory.OST_FabricationPipework, "MEP Fabrication Pipework" },
        { BuiltInCategory.OST_FabricationContainment, "MEP Fabrication Containment" },
    };

    
    /// <summary>
    /// Host categories used when the global tool type is not MEP hangers.
    /// </summary>
    private static HashSet<BuiltInCategory> StandartSmartDetailsSupportedCategories = new() {
        BuiltInCategory.OST_Walls,
        BuiltInCategory.OST_Parts,
        BuiltInCategory.OST_StructuralFraming,
        BuiltInCategory.OST_GenericModel,         
        BuiltInCategory.OST_CurtainWallPanels,
        BuiltInCategory.OST_StructuralColumns,
        BuiltInCategory.OST_StructuralFoundation,
        BuiltInCategory.OST_Floors,
        BuiltInCategory.OST_Roofs,
    };

    /// <summary>
    /// Host categories for the MEP hanger tool, including the three fabrication categories.
    /// </summary>
    private static HashSet<BuiltInCategory> MepToolSupportedCategories = new() {
        BuiltInCategory.OST_DuctCurves,
        BuiltInCategory.OST_PipeCurves,
        BuiltInCategory.OST_CableTray,
        BuiltInCategory.OST_Conduit,
        BuiltInCategory.OST_FabricationDuctwork,
        BuiltInCategory.OST_FabricationPipework,
        BuiltInCategory.OST_FabricationContainment
    };

    /// <summary>
    /// Same as the MEP list minus the fabrication categories; returned only when shortList is
    /// requested.
    /// </summary>
    private static HashSet<BuiltInCategory> MepToolSupportedCategoriesShortList = new() {
        BuiltInCategory.OST_DuctCurves,
        BuiltInCategory.OST_PipeCurves,
        BuiltInCategory.OST_CableTray,
        BuiltInCategory.OST_Conduit,
    };

    /// <summary>
    /// Maps each MEP host to the fitting category searched alongside it. All three fabrication
    /// hosts map to duct fittings.
    /// </summary>
    public static Dictionary<BuiltInCategory, BuiltInCategory> MepHostToAvailableMepFittings = new() {
        { BuiltInCategory.OST_CableTray, BuiltInCategory.OST_CableTrayFitting },
        { BuiltInCategory.OST_Conduit, BuiltInCategory.OST_ConduitFitting },
        { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctFitting },
        { BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeFitting },
        { BuiltInCategory.OST_FabricationDuctwork, BuiltInCategory.OST_DuctFitting },
        { BuiltInCategory.OST_FabricationPipework, BuiltInCategory.OST_DuctFitting },
        { BuiltInCategory.OST_FabricationContainment, BuiltInCategory.OST_DuctFitting },
    };

    private static List<PartType> ValidFittingsPartTypes = new() {
        PartType.Elbow,
        PartType.Tee,
        PartType.Transition,
    };

    public static bool EnableMepFittings = false;



    /// <summary>
    /// shortList wins regardless of tool type. The returned set is the stored field itself, so
    /// anything a caller adds changes later IsCategorySupported results too.
    /// </summary>
    public static HashSet<BuiltInCategory> GetSmartDetailBasedToolSupportedHostCategories(bool shortList = false) {
        if (shortList)
            return MepToolSupportedCategoriesShortList;
        return SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
                        ? MepToolSupportedCategories
                        : StandartSmartDetailsSupportedCategories;
    }

    public static bool IfFabricationParts(this BuiltInCategory bic) {
        return bic == BuiltInCategory.OST_FabricationDuctwork ||
        bic == BuiltInCategory.OST_FabricationPipework ||
        bic == BuiltInCategory.OST_FabricationContainment;
    }

    /// <summary>
    /// True for both hosts and their fittings. For example, OST_DuctFitting matches through the
    /// dictionary values, while OST_MechanicalEquipment appears in neither and returns false.
    /// </summary>
    public static bool IsMep(BuiltInCategory bic) {
        return MepHostToAvailableMepFittings.ContainsKey(bic) ||
        MepHostToAvailableMepFittings.Values.Contains(bic);
    }

    /// <summary>
    /// With the default flag, the category must first be in the current supported host set.
    /// OST_StructuralConnections is family-based but in no host set, so it returns true only when
    /// checkIfIsSupported is false.
    /// </summary>
    public static bool IsFamilyBasedCategory(BuiltInCategory bic, bool checkIfIsSupported = true) {
        if (checkIfIsSupported && !IsCategorySupported(bic))
            return false;
        // Binds to the private one-argument overload rather than recursing, because C# prefers the
        // candidate that needs no default parameter filled in.
        return IsFamilyBasedCategory(bic);
    }
    
    private static bool IsFamilyBasedCategory(BuiltInCategory bic) {
        return bic == BuiltInCategory.OST_StructuralFraming ||
                bic == BuiltInCategory.OST_GenericModel ||
                bic == BuiltInCategory.OST_StructuralColumns ||
                bic == BuiltInCategory.OST_StructuralConnections ||
                bic == BuiltInCategory.OST_MechanicalEquipment;
    }
    
    public static bool IsAvailableSearchingCategory(BuiltInCategory bic) {
        return bic == BuiltInCategory.OST_ElectricalFixtures ||
                bic == BuiltInCategory.OST_LightingFixtures ||
                bic == BuiltInCategory.OST_PlumbingFixtures ||
                bic == BuiltInCategory.OST_ConduitFitting ||
                bic == BuiltInCategory.OST_StructuralConnections;
    }

    /// <summary>
    /// The name is resolved through both name maps first. For example, "Pipes" gives
    /// OST_PipeCurves, which gives OST_PipeFitting. An unknown name or a non-MEP host gives
    /// INVALID.
    /// </summary>
    public static BuiltInCategory GetFittingCategoryFromMepCategory(string hostCatagory) {
        var bicHost = GetBuiltInCategoryFromName(hostCatagory);
        if (MepHostToAvailableMepFittings.ContainsKey(bicHost))
            return MepHostToAvailableMepFittings[bicHost];
        return BuiltInCategory.INVALID;
    }

    public static bool IsValidFittingPartType(PartType partType) {
        return ValidFittingsPartTypes.Contains(partType);
    }

    public static bool IsSuppordedDetail(BuiltInCategory bic) {
        if (DetailCategoryToNameMap.ContainsKey(bic))
            return true;
        return false;
    }

    /// <summary>
    /// Null or deleted elements are rejected before their category is read.
    /// </summary>
    public static bool IsSuppordedDetail(Element detail) {
        if (detail != null && detail.IsValidObject)
            return IsSuppordedDetail(detail.Category.GetBuiltInCategory() );
        return false;
    }
    
    /// <summary>
    /// The category test runs first; parts and roofs then face extra checks on top of it.
    /// </summary>
    public static bool IsCategorySupported(Element host) {
        if (host != null && host.IsValidObject) {
            var isSupported = IsCategorySupported(host.Category.GetBuiltInCategory() );
            if (host.IsElementOfCategory(BuiltInCategory.OST_Parts) )
                isSupported = isSupported && IsPartSupportedForDetails(host);
            if (host is RoofBase rb)
                isSupported = IsRoofSupportedForDetailsHost(host as RoofBase, isSupported);
            return isSupported;
        }
        return false;
    }
    
    public static bool IsRoofSupportedForDetailsHost(RoofBase host, bool isSupported) {
        // The roof qualifies only when GetTopOrBottomFaces(true) reports at most one face.
        isSupported = isSupported && host.GetTopOrBottomFaces(true).Size <= 1;
        return isSupported;
    }
    
    /// <summary>
    /// A linear scan in which the first matching value wins: captions first, then folder names.
    /// This lets either the displayed caption or the fixed English name resolve. A name found in
    /// neither map yields INVALID.
    /// </summary>
    public static BuiltInCategory GetBuiltInCategoryFromName(string name) {
        foreach (var item in HostCategoryToNameMapFull)
            if (item.Value == name)
                return item.Key;
        foreach (var item in HostCategoryToDefaultPathFolderNameMapFull)
            if (item.Value == name)
                return item.Key;
        return BuiltInCategory.INVALID;
    }

    /// <summary>
    /// Unmapped categories yield an empty string rather than throwing.
    /// </summary>
    public static string GetCategoryNameFromBuiltInCategory(BuiltInCategory bic) {
        return HostCategoryToDefaultPathFolderNameMapFull.ContainsKey(bic)
                ? HostCategoryToDefaultPathFolderNameMapFull[bic]
                : string.Empty;
    }

    public static string GetCategoryLocalizedNameFromBuiltInCategory(BuiltInCategory bic) {
        return HostCategoryToNameMapFull.ContainsKey(bic)
                ? HostCategoryToNameMapFull[bic]
                : string.Empty;
    }

    /// <summary>
    /// An unresolvable name returns false without touching the element. A part passes only if it
    /// matches and its host also qualifies.
    /// </summary>
    public static bool IsElementCategoryMatchingCategoryName(Element element, string categoryName) {
        var bic = GetBuiltInCategoryFromName(categoryName);
        if (bic != BuiltInCategory.INVALID) {
            var result = element.IsElementOfCategory(bic);
            if (result && element.IsElementOfCategory(BuiltInCategory.OST_Parts) )
                result = IsPartSupportedForDetails(element);
            return result;
        }
        return false;
    }

    public static bool IsPartSupportedForDetails(Element element) {
        // Only parts hosted by a qualifying wall, a floor or a roof are accepted; any other host
        // returns false.
        var partHost = (element as Part).GetPartsHost();
        if (partHost is Wall)
            return IsWallSupportedForDetails(partHost as Wall);
        return partHost is Floor || partHost is RoofBase;
    }

    /// <summary>
    /// Requires a basic wall kind and a recalculated location curve that is a straight Line. A null
    /// wall returns false.
    /// </summary>
    public static bool IsWallSupportedForDetails(Wall wall) {
        if (wall != null && 
            wall.WallType.Kind == WallKind.Basic && 
            wall.GetLocationCurveCurveRecalculated() is Line)
            return true;
        return false;
    }

    public static bool IsCategorySupported(BuiltInCategory bic) {
        // Always checks the full list for the current tool type, never the short list.
        return GetSmartDetailBasedToolSupportedHostCategories(false).Contains(bic);
    }

    /// <summary>
    /// The same supported set, exposed as enum values cast to long.
    /// </summary>
    public static HashSet<long> GetAllowedHostCategoryHashSet() {
        return GetSmartDetailBasedToolSupportedHostCategories(false).Select(x => (long)x).ToHashSetExt();
    }
    
}
