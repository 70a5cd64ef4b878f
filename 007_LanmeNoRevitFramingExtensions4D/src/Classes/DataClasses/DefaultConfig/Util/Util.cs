/*
 * Holds a dictionary removal helper and static helpers that set up default beam type options.
 * Material class data comes from a MaterialClassAndTypesCahce holder obtained through
 * CacheManager. InitMaterialClassTypes goes through the cached holder, while
 * ResetThenInitMaterialClassTypes drops it first. The resulting BeamTypesCahce is then passed to
 * the Fill methods, which either forward to it or read its material keys into a
 * RuleParameterExtended.
 */
using Autodesk.Revit.DB.Structure;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.ElementExtentions.StorageClasses;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

public static class DictionaryExt
{
    /// <summary>
    /// Keys are copied with ToArray before filtering, so removing entries does not modify the
    /// collection being enumerated. The predicate sees each key with its current value. Example:
    /// {a:1, b:2, c:3} with the predicate v &gt; 1 removes b and c, leaving {a:1}.
    /// </summary>
    public static void RemoveAll<K, V>(this IDictionary<K, V> dict, Func<K, V, bool> predicate)
    {
        foreach (var key in dict.Keys.ToArray().Where(key => predicate(key, dict[key])))
            dict.Remove(key);
    }

}

public static class DefaultSettingsUtilities
{
    
    /// <summary>
    /// Asks CacheManager for the shared holder, supplying a factory for a new one. The holder
    /// decides from doc and onlyLineBased what to return.
    /// </summary>
    public static BeamTypesCahce InitMaterialClassTypes(Document doc, bool onlyLineBased = true)
    {

        var cahcheHolder = 
            CacheManager.Get<MaterialClassAndTypesCahce>(() => new MaterialClassAndTypesCahce());

        return  cahcheHolder.GetMaterialClassTypes(doc,onlyLineBased);

     
    }

    public static BeamTypesCahce ResetThenInitMaterialClassTypes(Document doc, bool onlyLineBased = true)
    {
        // Removing the cached holder first makes the following Get call use the factory, so the
        // result comes from a fresh holder rather than from state kept by earlier calls.
        CacheManager.Remove<MaterialClassAndTypesCahce>();

        var cahcheHolder =
            CacheManager.Get<MaterialClassAndTypesCahce>(() => new MaterialClassAndTypesCahce());

        return cahcheHolder.GetMaterialClassTypes(doc, onlyLineBased);
    }



    /// <summary>
    /// Fills beam types based on the material class, type filter and rules
    /// </summary>
    public static void FillBeamTypes(
        Document doc,
        TypesFilter typesFilter,
        BeamTypesCahce materialClassTypes,
        StructuralMaterialType materialClass,
        RuleParameterExtended ruleDefaultBeamType,
        List<string> familyNameFilter,
        ConfigurationType ct,
        bool useTypeFilterStrict = false,
        bool brace = false,
        bool allowMetalAndWoodPlusFilter = false)
    {
       
        // The argument order differs from this method's parameters: ct moves ahead of
        // ruleDefaultBeamType. Keep both lists in step when editing.
        materialClassTypes.FillBeamTypes(
            materialClass, 
            typesFilter,
            ct,
            ruleDefaultBeamType, 
            familyNameFilter, 
            useTypeFilterStrict, 
            brace,
            allowMetalAndWoodPlusFilter);
        
    }

    public static void FillBeamTypesWithFamilySymbols(
        Document doc,
        TypesFilter typesFilter,
        BeamTypesCahce materialClassTypes,
        StructuralMaterialType materialClass,
        RuleParameterExtended ruleDefaultBeamType,
        List<string> familyNameFilter,
        ConfigurationType ct,
        bool useTypeFilterStrict = false,
        bool brace = false,
        bool allowMetalAndWoodPlusFilter = false)
    {
      
        // Same forwarding and the same reordering of ct as in FillBeamTypes.
        materialClassTypes.FillBeamTypesWithFamilySymbols(
            materialClass,
            typesFilter,
            ct,
            ruleDefaultBeamType,
            familyNameFilter,
            useTypeFilterStrict,
            brace,
            allowMetalAndWoodPlusFilter);
      
    }



    public static void FillMaterialClass(RuleParameterExtended ruleMaterial,
        BeamTypesCahce materialClassTypes,
        StructuralMaterialType materialClass)
    {
        // An empty KeyValues makes First throw. That error, or any failure while adding options,
        // is swallowed here, and ValueString is then not set.
        try
        {
            // Each material type key becomes an option under its enum name. Undefined is always
            // skipped, and Steel is skipped while the wood tool is active. Example: keys
            // Undefined, Wood and Steel with the wood tool active add only Wood.
            foreach (StructuralMaterialType type in materialClassTypes.TypeUniqueIdToSymbolDataMapp.Keys)
                if (type != StructuralMaterialType.Undefined && (!GLOBAL_STATE.IsWoodTool() ||
                                                                 type != StructuralMaterialType.Steel))
                {
                    string v = Enum.GetName(typeof(StructuralMaterialType), type);
                    ruleMaterial.AddKeyValue(v, v, "");
                }

            // The else pairs with the inner if. When KeyValues is null nothing is selected;
            // otherwise the requested class is chosen if present, else the first key. Enum.GetName
            // and ToString give the same name for defined values, so the match works.
            if (ruleMaterial.KeyValues != null)
                if (ruleMaterial.KeyValues.Any(x => x.Key == materialClass.ToString()))
                    ruleMaterial.ValueString = materialClass.ToString();
                else
                    ruleMaterial.ValueString = ruleMaterial.KeyValues.First().Key;
        }
        catch (Exception)
        {
            // ignored
        }
    }

}
