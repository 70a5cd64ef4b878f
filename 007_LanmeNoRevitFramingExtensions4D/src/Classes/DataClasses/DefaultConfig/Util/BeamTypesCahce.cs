/*
 * The framing types of a document, by the structural material of their family, that the
 * configuration pages offer as beam types: a type row lists those of the tool's material that pass
 * the configuration's type filter and, where one is given, the family name filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

public class BeamTypesCahce
{
    public BeamTypesCahce()
    {
    }

    public BeamTypesCahce(IEnumerable<FamilySymbol> symbols)
    {
        foreach (FamilySymbol symbol in symbols)
        {
            StructuralMaterialType material = symbol.Family?.StructuralMaterialType ?? StructuralMaterialType.Undefined;
            if (!TypeUniqueIdToSymbolDataMapp.TryGetValue(material, out var types))
                TypeUniqueIdToSymbolDataMapp[material] = types = new Dictionary<string, FamilySymbol>();
            types[symbol.UniqueId] = symbol;
            TypeUniqueIdToSymbolDataMap[symbol.UniqueId] = symbol;
        }
    }

    /// <summary>The types by the structural material of their family, each by its unique id.</summary>
    public Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbol>> TypeUniqueIdToSymbolDataMapp { get; } = new();

    /// <summary>All the types, by unique id.</summary>
    public Dictionary<string, FamilySymbol> TypeUniqueIdToSymbolDataMap { get; } = new();

    /// <summary>The type filter the last list was filled with.</summary>
    public TypesFilter LastSeenTypesFilter { get; set; }

    /// <summary>The parameters of the types, one for each name, which a type filter can test.</summary>
    public List<Parameter> GetAllTypeParameters() =>
        TypeUniqueIdToSymbolDataMap.Values.SelectMany(x => x.GetOrderedParameters())
            .Where(x => x.Definition != null)
            .GroupBy(x => x.Definition.Name)
            .Select(x => x.First())
            .ToList();

    /// <summary>Offers the types as the row's choices: the key is the type's unique id, shown as "Family : Type".</summary>
    public void FillBeamTypes(StructuralMaterialType materialClass, TypesFilter typesFilter, ConfigurationType ct, RuleParameterExtended rule,
        List<string> familyNameFilter, bool useTypeFilterStrict = false, bool brace = false, bool allowMetalAndWoodPlusFilter = false)
    {
        var keyValues = new List<LanmeNo.ElementExtentions.StorageClasses.KeyValue>();
        foreach (FamilySymbol symbol in GetTypes(materialClass, typesFilter, familyNameFilter, useTypeFilterStrict, allowMetalAndWoodPlusFilter))
            keyValues.Add(new LanmeNo.ElementExtentions.StorageClasses.KeyValue(symbol.UniqueId, symbol.FamilyName + " : " + symbol.Name));
        rule.KeyValues = keyValues;
    }

    /// <summary>Offers the types in the row's type picker (made if the row has none).</summary>
    public void FillBeamTypesWithFamilySymbols(StructuralMaterialType materialClass, TypesFilter typesFilter, ConfigurationType ct, RuleParameterExtended rule,
        List<string> familyNameFilter, bool useTypeFilterStrict = false, bool brace = false, bool allowMetalAndWoodPlusFilter = false)
    {
        rule.ComboBoxRevitVMDataContext ??= new ComboBoxRevitVM();
        var items = rule.ComboBoxRevitVMDataContext.Items;
        items.Clear();
        foreach (FamilySymbol symbol in GetTypes(materialClass, typesFilter, familyNameFilter, useTypeFilterStrict, allowMetalAndWoodPlusFilter))
            items.Add(new ComboBoxRevitItemModel(symbol.UniqueId, symbol.Name, symbol.FamilyName));
        rule.ComboBoxRevitVMDataContext.SetSelectedItem(rule.ValueString);
    }

    /// <summary>
    /// The types of the material (of wood and steel both, when allowed), which pass the type filter
    /// (the plain one only while type filtering is on), whose family names contain one of the family
    /// name filter's; where no family matches, a filter that is not strict lets all of them pass.
    /// Sorted by family and type name.
    /// </summary>
    private List<FamilySymbol> GetTypes(StructuralMaterialType materialClass, TypesFilter typesFilter, List<string> familyNameFilter,
        bool useTypeFilterStrict, bool allowMetalAndWoodPlusFilter)
    {
        LastSeenTypesFilter = typesFilter;
        var materials = new List<StructuralMaterialType> { materialClass };
        if (allowMetalAndWoodPlusFilter)
            materials.AddRange(new[] { StructuralMaterialType.Wood, StructuralMaterialType.Steel });
        IEnumerable<FamilySymbol> types = materials.Distinct()
            .Where(TypeUniqueIdToSymbolDataMapp.ContainsKey)
            .SelectMany(x => TypeUniqueIdToSymbolDataMapp[x].Values);

        if (typesFilter != null && (GLOBAL_SETTINGS.ActivateTypesFilter || typesFilter is TypesFilterWithAdditionalFilter))
        {
            var filter = TypesFilterInstance.GetTypesFilterInstance(typesFilter, types.FirstOrDefault()?.Document);
            types = types.Where(filter.AllowElement);
        }

        var list = types.ToList();
        if (familyNameFilter != null && familyNameFilter.Any(x => !string.IsNullOrWhiteSpace(x)))
        {
            var byFamily = list.Where(x => familyNameFilter.Any(f => !string.IsNullOrWhiteSpace(f) && (x.FamilyName ?? string.Empty).Contains(f))).ToList();
            if (byFamily.Any() || useTypeFilterStrict)
                list = byFamily;
        }

        return list.OrderBy(x => x.FamilyName).ThenBy(x => x.Name).ToList();
    }
}
