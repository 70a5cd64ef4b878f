/*
 * Builds a map from each marking UI category to the parameters that naming rules may draw on, then
 * writes default choices from that map into every rule group of a marking configuration.
 * FillMarkingConfigNamingParts is the entry point. It builds the map once through
 * CollectNamingPartsByCategories, caches it on the instance, and hands it to
 * AssignNamingPartParamInfo. MaterialsProvider gathers the parameters of given Revit built-in
 * categories, keeps text parameters, two specific built-in ids and ElementId parameters whose
 * value is a Material, and sorts them. Each public step catches its own exceptions, so a failure
 * leaves the configuration or the map partly filled instead of propagating.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.BimCore.Services.ElementIdProviders;
using LanmeNo.BimCore.Services.Parameters;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using StringList = System.Collections.Generic.List<string>;
using LanmeNo.Common.Filtering.Implementations;

namespace LanmeNo.CncWood.BuisnessLogic.Providers
{
  /// <summary>
  /// Holds the document and a lazily built parameter map, so repeated fills on one instance query
  /// the model only once.
  /// </summary>
  public class MarkingConfigNamingPartsFiller
  {
    /// <summary>
    /// Document wrapper passed to every collector; it is never replaced after construction.
    /// </summary>
    private DocumentContainer _docH;
    /// <summary>
    /// Null until the first successful fill, then reused as is, so this instance does not see model
    /// changes made after that first call.
    /// </summary>
    private Dictionary<MarkingUiCategory, List<IParamInfo>> _namingPartsByCategories;
    public MarkingConfigNamingPartsFiller( DocumentContainer docH)
    {
      _docH = docH;
    }

    /// <summary>
    /// Mutates the given configuration in place and returns nothing; all exceptions are swallowed
    /// here, so a caller cannot tell whether any rule was filled.
    /// </summary>
    public void FillMarkingConfigNamingParts( MarkingConfigVM markingConfig )
    {
      try
      {
        // Collection runs only on the first call; later calls go straight to assignment with the
        // cached map.
        if (_namingPartsByCategories == null)
        {
          _namingPartsByCategories = CollectNamingPartsByCategories();
        }
        // The collector returns a dictionary even when it stops partway, so this mainly guards
        // against a null cache; missing categories are handled by the per-category checks further
        // down.
        if (_namingPartsByCategories != null)
        {
          AssignNamingPartParamInfo(markingConfig, _namingPartsByCategories);
        }
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Each rule is replaced by the value NamingRuleByParameter.AssignNamingPartParamInfo returns
    /// for the current rule, the category's parameter list, a list of parameter key strings and,
    /// for some rules, a list of short names and a false flag. Only the frame group is created when
    /// missing; the other groups must already exist, otherwise the first access throws, the catch
    /// swallows it and every later group stays untouched.
    /// </summary>
    public void AssignNamingPartParamInfo(MarkingConfigVM markingConfig, Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategories)
    {
      try
      {
        // Frame rules get a default configuration when absent so the four frame assignments below
        // have an object to write into.
        if (markingConfig.FrameMarkingRules == null)
        {
          markingConfig.FrameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();
        }

        // The null-conditional together with == true makes a null map behave the same as a missing
        // key, so the group is skipped.
        if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.CncFramingManufacturingParts) == true)
        {
          // Frame, mark and component rules receive the same two parameter keys and no name list.
          markingConfig.FrameMarkingRules.FrameNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.FrameNamingRule, namingPartsByCategories[MarkingUiCategory.CncFramingManufacturingParts], new StringList {"DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.FrameMarkingRules.MarkNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.MarkNamingRule, namingPartsByCategories[MarkingUiCategory.CncFramingManufacturingParts], new StringList { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.FrameMarkingRules.ComponentNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.ComponentNamingRule, namingPartsByCategories[MarkingUiCategory.CncFramingManufacturingParts], new StringList { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          // The material rule passes null in place of the key list and supplies only the name
          // "material".
          markingConfig.FrameMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncFramingManufacturingParts], null, new StringList { "material" });
        }

        // Plates, studs and siding all read the same list, which was gathered from structural
        // framing and columns, and each rule kind gets identical arguments across the three
        // groups.
        if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.CncPartsManufacturingParts) == true)
        {

          // Mark label and position mark are the only plate rules that pass the extra false flag,
          // always together with the "FM SortMark" key and name.
          markingConfig.PlatesMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

          markingConfig.PlatesMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new StringList { "material" });

          // MemberTypeId and MemberType receive the same four keys, in the same order.
          markingConfig.PlatesMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.PlatesMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          // Species is filled from a single type-level key with no name list.
          markingConfig.PlatesMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MemberMaterialSpeciesNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "ALL_MODEL_TYPE_COMMENTS-Type--1--1010105" });

          markingConfig.PlatesMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.PositionMarkNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);



          // Studs repeat the plate arguments exactly; a change to one group's defaults must be
          // made in all three groups to keep them aligned.
          markingConfig.StudsMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

          markingConfig.StudsMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new StringList { "material" });

          markingConfig.StudsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.StudsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.StudsMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MemberMaterialSpeciesNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "ALL_MODEL_TYPE_COMMENTS-Type--1--1010105" });

          markingConfig.StudsMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.PositionMarkNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);



          // Siding likewise mirrors the plate and stud arguments line for line.
          markingConfig.SidingMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

          markingConfig.SidingMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new StringList { "material" });

          markingConfig.SidingMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.SidingMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });

          markingConfig.SidingMarkingRules.MemberMaterialSpeciesNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.MemberMaterialSpeciesNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "ALL_MODEL_TYPE_COMMENTS-Type--1--1010105" });

          markingConfig.SidingMarkingRules.PositionMarkNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SidingMarkingRules.PositionMarkNamingRule, namingPartsByCategories[MarkingUiCategory.CncPartsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

        }


        // CLT panels get only a mark label default; their other rules are left as they were.
        if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.CncCltManufacturingParts) == true)
        {
          markingConfig.CltPanelsMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.CltPanelsMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncCltManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);
        }

        // Sheathing uses the list collected from Parts, so its material rule points to an
        // instance-level key rather than the type-level key used for plates.
        if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.CncSheathingManufacturingParts) == true)
        {
          markingConfig.SheathingMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SheathingMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncSheathingManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

          markingConfig.SheathingMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SheathingMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncSheathingManufacturingParts], new StringList { "DPART_MATERIAL_ID_PARAM-Instance--1--1001127" }, new StringList { "material" });

          // For sheathing, MemberTypeId gets only the first three of the four keys used elsewhere.
          markingConfig.SheathingMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.SheathingMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.CncSheathingManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203" });
        }
        // Wooden details read the list gathered from structural connection profiles; MemberTypeId
        // gets three keys while MemberType gets four, and no species or position-mark rule is set.
        if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.CncWoodenDetailsManufacturingParts) == true)
        {
          markingConfig.WoodenDetailsMarkingRules.MarkLabelNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MarkLabelNamingRule, namingPartsByCategories[MarkingUiCategory.CncWoodenDetailsManufacturingParts], new StringList { "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" }, new StringList { "FM SortMark" }, false);

          markingConfig.WoodenDetailsMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.CncWoodenDetailsManufacturingParts], new StringList { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new StringList { "material" });

          markingConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.CncWoodenDetailsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203" });

          markingConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.CncWoodenDetailsManufacturingParts], new StringList { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" });
        }
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Adds the categories in a fixed order inside one try block. If one collector throws, the
    /// entries added before it remain and the later ones are missing: for example, a failure while
    /// collecting framing parameters returns a map holding only the frame entry. A collector that
    /// returns null stores a null list under its key.
    /// </summary>
    public Dictionary<MarkingUiCategory, List<IParamInfo>> CollectNamingPartsByCategories(  )
    {
      Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategories = new Dictionary<MarkingUiCategory, List<IParamInfo>>();

      try
      {
        // Frame entries come from NamingPartsProvider, unlike the other categories, which use
        // MaterialsProvider.
        namingPartsByCategories.Add(MarkingUiCategory.CncFramingManufacturingParts, NamingPartsProvider.CollectFramesTextParameters(_docH));

        // Kept in a local variable so the Physical case can rewrite its material entries before
        // the list is added to the map.
        List<IParamInfo> parameters = MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(_docH);
        // Only for the Physical saw type do material parameters of framing and columns take their
        // value from the description instead.
        if (Core.SawType == LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Physical)
        {
          SetGetDescriptionFromMaterialParameters(parameters);
        }

        namingPartsByCategories.Add( MarkingUiCategory.CncPartsManufacturingParts, parameters );


        // CLT and sheathing each call the Parts collector separately, so each entry gets its own
        // list built by its own query.
        namingPartsByCategories.Add(MarkingUiCategory.CncCltManufacturingParts, MaterialsProvider.CollectPartsTextAndMaterialParameters(_docH));

        namingPartsByCategories.Add(MarkingUiCategory.CncWoodenDetailsManufacturingParts, MaterialsProvider.CollectStructuralDetailsTextAndMaterialParameters(_docH));


        namingPartsByCategories.Add(MarkingUiCategory.CncSheathingManufacturingParts, MaterialsProvider.CollectPartsTextAndMaterialParameters(_docH));
        
      }
      catch (Exception)
      {

      }

      return namingPartsByCategories;
    }

    /// <summary>
    /// Changes each matching IParamInfo in place, so the change is visible through the list already
    /// stored in the map. A null list or a failing material check ends the loop silently, and items
    /// after that point keep their original provider.
    /// </summary>
    private void SetGetDescriptionFromMaterialParameters(List<IParamInfo> parameters)
    {
      try
      {
        foreach (IParamInfo param in parameters)
        {
          if (MaterialsProvider.IsElementMaterial(param))
          {
            // The new provider reads the element's built-in description parameter as a string,
            // which takes the place of the material value this parameter would otherwise supply.
            param.UnderlingElementParameterProvider = new StringByParamValueProvider(new ParameterByBuiltInProvider(BuiltInParameter.ALL_MODEL_DESCRIPTION));
          }
        }
      }
      catch (Exception)
      {

      }
    }


    
  }


  /// <summary>
  /// Static helpers that choose the Revit categories for each kind of part and share one collector
  /// that filters and sorts the results.
  /// </summary>
  public class MaterialsProvider
  {
    /// <summary>
    /// Structural framing and columns are queried together and return one merged, sorted list.
    /// </summary>
    public static List<IParamInfo> CollectStructuralFramingTextAndMaterialParameters(DocumentContainer docH)
    {
      List<BuiltInCategory> cats = new List<BuiltInCategory>()
        {
          BuiltInCategory.OST_StructuralFraming,
          BuiltInCategory.OST_Columns,
        };

      List<IParamInfo> result = CollectTextAndMaterialParameters(docH, cats);

      return result;
    }

    /// <summary>
    /// Covers the structural connection profile category alone.
    /// </summary>
    public static List<IParamInfo> CollectStructuralDetailsTextAndMaterialParameters(DocumentContainer docH)
    {
      List<BuiltInCategory> cats = new List<BuiltInCategory>()
        {
          BuiltInCategory.OST_StructConnectionProfiles,
        };

      List<IParamInfo> result = CollectTextAndMaterialParameters(docH, cats);

      return result;
    }

    /// <summary>
    /// Covers the Parts category; it is used for both CLT panels and sheathing.
    /// </summary>
    public static List<IParamInfo> CollectPartsTextAndMaterialParameters(DocumentContainer docH)
    {
      List<BuiltInCategory> cats = new List<BuiltInCategory>()
        {
          BuiltInCategory.OST_Parts,
        };

      List<IParamInfo> result = CollectTextAndMaterialParameters( docH, cats);

      return result;
    }

    /// <summary>
    /// Returns null when the provider yields nothing; otherwise it returns a new filtered and
    /// sorted list built fresh on each call.
    /// </summary>
    public static List<IParamInfo> CollectTextAndMaterialParameters(DocumentContainer docH, List<BuiltInCategory> cats)
    {
      List<IParamInfo> result = null;

      var filterProvider = new CategoryNotTypeElementsFilterProvider();
      // The provider gets the document, the category filter provider, an empty element filter,
      // null and false, and then receives the category list through Provide.
      var paramInfosProvider = new ParamInfosByCategoriesProvider(docH, filterProvider, new EmptyFilter<Element>(), null, false);
      var paramInfos = paramInfosProvider.Provide(cats);

      // This null passes through the wrapper methods unchanged and ends up stored as a null list
      // in the map.
      if (paramInfos == null)
      {
        return result;
      }

      // Keeps text-typed parameters, the two built-in ids compared below, and ElementId parameters
      // that IsElementMaterial accepts. The storage type check comes first in the last condition,
      // so the material lookup runs only for ElementId parameters.
      result = paramInfos.Where(x => x.Type == SpecTypeId.String.Text ||
      x.BiP == (BuiltInParameter)(-1002100) ||
      x.BiP == (BuiltInParameter)(-1140362) ||

      (x.ParamStorageType == StorageType.ElementId && IsElementMaterial(x)))

        .OrderBy(x => (int)x.Source)
        .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
        .ToList();

      return result;
    }

    /// <summary>
    /// Used both while filtering and in the Physical description swap. It returns false on any
    /// exception, so an unreadable parameter counts as not a material.
    /// </summary>
    public static bool IsElementMaterial(IParamInfo paramInfo)
    {
      bool result = false;

      try
      {
        // Reads the value through the indexer lookup shown and accepts it only when the result is
        // a Revit Material instance; a null result fails the type test and gives false.
        if (paramInfo[paramInfo.P.Element] is Material)
        {
          result = true;
        }
      }
      catch (Exception)
      {

      }

      return result;
    }
  }
}
