/*
 * Works out, from the machine type in Core.SawType, which nodes, tabs, captions and controls the
 * marking-configuration UI shows. GetMarkingConfigUiSettings is the public entry point. It fills
 * one MarkingConfigUISettings step by step, asking private helpers for per-category member-tab
 * flags and for MarkingTabUISettings visibility sets, and files both under the same
 * MarkingUiCategory key. Every helper reads the same static Core.SawType, so the result follows
 * from that value, ExportConfiguration.ManageConfigBySaw and the defaults of the settings classes.
 * The CLT, sheathing and drilling-details builders start from the general elements set and then
 * collapse fields on it.
 */
using System.Windows;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace LanmeNo.CncWood.ExporterConfiguration.ElementMarking
{
    /// <summary>
    /// Stateless static helpers; nothing is cached, so each call recomputes the settings from the
    /// current Core.SawType.
    /// </summary>
    public class MarkingConfigurationVisibilitySettingsUtils
  {
    /// <summary>
    /// Builds the full UI description in a fixed order of node groups: frame naming, plates/studs
    /// (assemblies), CLT panels, sheathing, details, filters and nailers. Each group first sets its
    /// Add*Node flag and, only when that flag is true, adds a member-tab entry and a tab-visibility
    /// entry under its category key. For example, with Drilling the Assemblies, CltPanels and
    /// Details entries are added, while StructuralFraming, Sheathing and Nailers are not.
    /// </summary>
    public static MarkingConfigUISettings GetMarkingConfigUiSettings()
    {
      MarkingConfigUISettings settings = new MarkingConfigUISettings();
      // Copied through unchanged from the static export configuration; nothing else in this class
      // reads it.
      settings.ManageConfigBySaw = ExportConfiguration.ManageConfigBySaw;
      
      // Must run before the check on the next line, because it is what sets AddFrameNamingNode.
      // The frame node gets only a tab-visibility entry and no MemberMarkingTabs entry.
      settings = FillFrameNodeMarkingTabs(settings);
      if (settings.AddFrameNamingNode)
        settings.TabsUiSettings.Add(MarkingUiCategory.StructuralFraming, CreateFrameTabsUi());

      // The plates and studs flags use identical conditions, so both are true for every type
      // except the two LemmerPaulk models. This means the Assemblies entries are added for every
      // other machine.
      settings.AddPlatesMarkingNode = Core.SawType != CncType.LemmerPaulk330 &&
                                      Core.SawType != CncType.LemmerPaulkSC2;
      settings.AddStudsMarkingNode = Core.SawType != CncType.LemmerPaulk330 &&
                                     Core.SawType != CncType.LemmerPaulkSC2;
      // Plates and studs share the single Assemblies entry, so it is added once even when both
      // flags are true.
      if (settings.AddPlatesMarkingNode || settings.AddStudsMarkingNode)
      {
        settings.MemberMarkingTabs.Add(MarkingUiCategory.Assemblies, FillMemberMarkingTabs(MarkingUiCategory.Assemblies));
        settings.TabsUiSettings.Add(MarkingUiCategory.Assemblies, CreateGeneralElementsTabsUi());
      }

      // Drilling is the only type that gets both the CLT node and the plates/studs node.
      // LemmerPaulk330 and SC2 get CLT only.
      settings.AddCltPanelsMarkingNode = Core.SawType == CncType.LemmerPaulk330 ||
                                         Core.SawType == CncType.LemmerPaulkSC2 ||
                                         Core.SawType == CncType.Drilling;
      if (settings.AddCltPanelsMarkingNode)
      {
        settings.MemberMarkingTabs.Add(MarkingUiCategory.CltPanels, FillMemberMarkingTabs(MarkingUiCategory.CltPanels));
        settings.TabsUiSettings.Add(MarkingUiCategory.CltPanels, CreateCltTabsUi());
      }

      // Sheathing appears only for NailoHoltec, whose member tabs are built with the Sheathing
      // category, so none of the Assemblies-only flags apply to it.
      settings.AddSheathingNode = Core.SawType == CncType.NailoHoltec;
      if (settings.AddSheathingNode)
      {
        settings.MemberMarkingTabs.Add(MarkingUiCategory.Sheathing, FillMemberMarkingTabs(MarkingUiCategory.Sheathing));
        settings.TabsUiSettings.Add(MarkingUiCategory.Sheathing, CreateSheathingTabsUi());
      }

      // Four machine types get a Details node. Its tab visibility comes from CreateDetailsTabsUi,
      // which takes a separate path for Drilling.
      settings.AddDetailsNode = Core.SawType == CncType.WSMSL1_BF ||
                                Core.SawType == CncType.Drilling ||
                                Core.SawType == CncType.JPR_Xiton ||
                                Core.SawType == CncType.Jrp_Inwood;
      if (settings.AddDetailsNode)
      {
        settings.MemberMarkingTabs.Add(MarkingUiCategory.Details, FillMemberMarkingTabs(MarkingUiCategory.Details));
        settings.TabsUiSettings.Add(MarkingUiCategory.Details, CreateDetailsTabsUi());
      }

      // Nothing in this method sets AddFiltersNode, so the filtering tabs are filled only when the
      // flag is already true on the newly constructed settings object.
      if (settings.AddFiltersNode)
        settings = FillFilteringTabs(settings);

      // Nailers appear only for WSMKapp. That type also gets the Assemblies node, so both entries
      // exist side by side.
      settings.AddNailersNode = Core.SawType == CncType.WSMKapp;
      if (settings.AddNailersNode)
      {
        // The Nailers entry reuses the Assemblies rules for its member tabs. For WSMKapp, every
        // Assemblies-only flag in FillMemberMarkingTabs is false anyway, since none of them lists
        // WSMKapp.
        settings.MemberMarkingTabs.Add(
          MarkingUiCategory.Nailers,
          FillMemberMarkingTabs(MarkingUiCategory.Assemblies));
        // Overrides the member-marking tab that FillMemberMarkingTabs always switches on. It
        // relies on the entry just added under the Nailers key.
        settings.MemberMarkingTabs[MarkingUiCategory.Nailers].AddMemberMarkingTab = false;
        // Nailers reuse the details tab layout. WSMKapp is not Drilling, so this takes the freshly
        // initialised branch of CreateDetailsTabsUi.
        settings.TabsUiSettings.Add(MarkingUiCategory.Nailers, CreateDetailsTabsUi());
      }

      return settings;
    }

    /// <summary>
    /// Sets the three filtering-tab flags independently and returns the same settings object it was
    /// given. Drilling is the only type that turns on both the parts tab and the CLT panels tab;
    /// structural framing is shown for every type except the two LemmerPaulk models.
    /// </summary>
    private static MarkingConfigUISettings FillFilteringTabs(MarkingConfigUISettings settings)
    {
      settings.FilteringTabs.AddStructuralFramingTab = Core.SawType != CncType.LemmerPaulk330 &&
                                                       Core.SawType != CncType.LemmerPaulkSC2;
      settings.FilteringTabs.AddPartsTab = Core.SawType == CncType.CameronApple ||
                                           Core.SawType == CncType.WSMKapp ||
                                           Core.SawType == CncType.Drilling;
      settings.FilteringTabs.AddCltPanelsTab = Core.SawType == CncType.LemmerPaulk330 ||
                                               Core.SawType == CncType.LemmerPaulkSC2 ||
                                               Core.SawType == CncType.Drilling;
      return settings;
    }

    /// <summary>
    /// Frame naming exists only for BSC, WeinmannWTC and Combilift. The sub-tab flags and the
    /// caption are set only inside that case and otherwise keep their defaults.
    /// </summary>
    private static MarkingConfigUISettings FillFrameNodeMarkingTabs(MarkingConfigUISettings settings)
    {
      settings.AddFrameNamingNode = Core.SawType == CncType.BSC ||
                                    Core.SawType == CncType.WeinmannWTC ||
                                    Core.SawType == CncType.Combilift;
      if (settings.AddFrameNamingNode)
      {
        // Of the three frame types, WeinmannWTC is the only one without the bundle naming tab.
        settings.FrameMarkingTabs.AddBundleNamingTab = Core.SawType == CncType.BSC ||
                                                       Core.SawType == CncType.Combilift;
        settings.FrameMarkingTabs.AddComponentPanelNamingTab = Core.SawType == CncType.BSC ||
                                                               Core.SawType == CncType.WeinmannWTC ||
                                                               Core.SawType == CncType.Combilift;
        // Within this block, the only type that reaches the "Panel Name" branch is WeinmannWTC.
        // BSC and Combilift get "Component Name".
        settings.FrameMarkingTabs.ComponentPanelNamingTabCaption = Core.SawType == CncType.BSC ||
                                                                   Core.SawType == CncType.Combilift
          ? Ac.Mui.Localization.GetString("labelComponentName", "Component Name")
          : Ac.Mui.Localization.GetString("labelPanelName", "Panel Name");
      }

      return settings;
    }

    /// <summary>
    /// Builds a new MemberMarkingTabSettings for one category. Most flags depend only on the
    /// machine type. The flags that also test memberCategory are true only for Assemblies, so the
    /// same machine can show more tabs under Assemblies than under CltPanels, Sheathing or Details.
    /// </summary>
    private static MemberMarkingTabSettings FillMemberMarkingTabs(MarkingUiCategory memberCategory)
    {
      MemberMarkingTabSettings mt = new MemberMarkingTabSettings();
      // Selects naming by parameter for the mark on four machine types; on Drilling the position
      // mark also uses it further below.
      mt.UseNamingRuleByParameterForMark = Core.SawType == CncType.WeinmannWTC ||
                                           Core.SawType == CncType.BSC ||
                                           Core.SawType == CncType.Drilling ||
                                           Core.SawType == CncType.Combilift;

      // The common-settings tab is hidden for exactly the machines that use parameter-based
      // naming, plus PowerDsuLr, minus Drilling.
      mt.AddCommonSettingsTab = Core.SawType != CncType.PowerDsuLr &&
                                Core.SawType != CncType.BSC &&
                                Core.SawType != CncType.WeinmannWTC &&
                                Core.SawType != CncType.Combilift;
      // Always true here; callers that do not want it, such as the Nailers node, switch it off
      // afterwards.
      mt.AddMemberMarkingTab = true;
      // The caption is set unconditionally, whereas the optional tabs below get a caption only
      // when their flag is on and otherwise keep the default.
      mt.MemberMarkTabCaption = GetMarkingTabCaption();

      mt.AddMaterialTab = Core.SawType == CncType.BSC ||
                          Core.SawType == CncType.WeinmannWTC ||
                          Core.SawType == CncType.Drilling ||
                          Core.SawType == CncType.Combilift;
      // Captions are fetched only for tabs that will be shown.
      if (mt.AddMaterialTab)
        mt.MaterialTabCaption = GetMaterialTabCaption();

      mt.AddMemberTypeNameTab = Core.SawType == CncType.BSC ||
                                Core.SawType == CncType.WeinmannWTC ||
                                Core.SawType == CncType.Combilift;
      if (mt.AddMemberTypeNameTab)
        mt.MemberTypeNameTabCaption = GetMemberTypeNameTabCaption();

      mt.AddMemberTypeIdNameTab = Core.SawType == CncType.BSC ||
                                  Core.SawType == CncType.WeinmannWTC ||
                                  Core.SawType == CncType.NailoHoltec ||
                                  Core.SawType == CncType.Combilift;
      if (mt.AddMemberTypeIdNameTab)
        mt.MemberTypeIdNameTabCaption = GetMemberTypeIdNameTabCaption();

      mt.AddMaterialSpeciesNameTab = Core.SawType == CncType.WeinmannWTC;

      // Position-mark printing is offered only on the Assemblies category, and only for the five
      // listed types.
      mt.AddPrintElementPositionMakingTab = memberCategory == MarkingUiCategory.Assemblies &&
                                            (
                                              Core.SawType == CncType.NailoHoltec ||
                                              Core.SawType == CncType.WSMSL1_BF ||
                                              Core.SawType == CncType.Drilling ||
                                              Core.SawType == CncType.JPR_Xiton ||
                                              Core.SawType == CncType.Jrp_Inwood);
      mt.UseNamingRuleByParameterForPositionMark = Core.SawType == CncType.Drilling;
      // Annotation, module marking and the three Jrp_Inwood tabs below all require the Assemblies
      // category. Under Assemblies, JPR_Xiton gets annotation and module marking, while Jrp_Inwood
      // gets those plus element number, group and assembly number.
      mt.AddAnnotationTab = memberCategory == MarkingUiCategory.Assemblies &&
                            (Core.SawType == CncType.JPR_Xiton ||
                             Core.SawType == CncType.Jrp_Inwood);
      mt.AddModuleMarkingTab = memberCategory == MarkingUiCategory.Assemblies &&
                               (Core.SawType == CncType.JPR_Xiton ||
                                Core.SawType == CncType.Jrp_Inwood);
      mt.AddTypeNameTypeIdForSpida = Core.SawType == CncType.NailoHoltec;

      mt.AddElementNumberTab = memberCategory == MarkingUiCategory.Assemblies &&
                               Core.SawType == CncType.Jrp_Inwood;

      mt.AddGroupTab = memberCategory == MarkingUiCategory.Assemblies &&
                       Core.SawType == CncType.Jrp_Inwood;

      mt.AddAssemblyNumberTab = memberCategory == MarkingUiCategory.Assemblies &&
                                Core.SawType == CncType.Jrp_Inwood;
      return mt;
    }

    /// <summary>
    /// WeinmannWTC shows "Label", Combilift shows "Part ID", and every other type falls through to
    /// "Mark".
    /// </summary>
    private static string GetMarkingTabCaption()
    {
      switch (Core.SawType)
      {
        case CncType.WeinmannWTC:
          return Ac.Mui.Localization.GetString("labelLabel", "Label");
        case CncType.Combilift:
          return Ac.Mui.Localization.GetString("labelPartId", "Part ID");
        default:
          return Ac.Mui.Localization.GetString("labelMark", "Mark");
      }
    }

    /// <summary>
    /// The material, type-name and type-id caption helpers all follow the same pattern: Combilift
    /// gets its own wording and every other type gets the generic text.
    /// </summary>
    private static string GetMaterialTabCaption()
    {
      return Core.SawType == CncType.Combilift
        ? Ac.Mui.Localization.GetString("labelMaterialName", "Material Name")
        : Ac.Mui.Localization.GetString("labelMaterial", "Material");
    }

    private static string GetMemberTypeNameTabCaption()
    {
      return Core.SawType == CncType.Combilift
        ? Ac.Mui.Localization.GetString("labelPartTypeName", "Part Type Name")
        : Ac.Mui.Localization.GetString("labelTypeName", "Type Name");
    }

    private static string GetMemberTypeIdNameTabCaption()
    {
      return Core.SawType == CncType.Combilift
        ? Ac.Mui.Localization.GetString("labelFamilyTypeId", "FamilyTypeID")
        : Ac.Mui.Localization.GetString("labelTypeId", "Type ID");
    }

    /// <summary>
    /// The frame-naming tab hides every marking-text and position-marking control it sets; any
    /// property not listed keeps the MarkingTabUISettings default.
    /// </summary>
    private static MarkingTabUISettings CreateFrameTabsUi()
    {
      return new MarkingTabUISettings
      {
        PrintElementPositionMarkingVisible = Visibility.Collapsed,
        EnablePrintElementPositionMarkingVisible = Visibility.Collapsed,
        PrintElementPositionGroupVisible = Visibility.Collapsed,
        MarkingTextSettingsVisible = Visibility.Collapsed,
        MarkingTextSizeVisible = Visibility.Collapsed,
        MarkingTextPositionVisible = Visibility.Collapsed,
        PositionElementMarkingTextSettingsVisible = Visibility.Collapsed,
        PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed
      };
    }

    /// <summary>
    /// Drilling starts from the general elements set and collapses all position-marking controls.
    /// Every other type gets a fresh object, and its unlisted properties keep the class defaults
    /// rather than the general-set values.
    /// </summary>
    private static MarkingTabUISettings CreateDetailsTabsUi()
    {
      // Drilling keeps the general set's text settings, such as the height-of-text controls, while
      // losing every print-position option.
      if (Core.SawType == CncType.Drilling)
      {
        MarkingTabUISettings tabSettings = CreateGeneralElementsTabsUi();
        tabSettings.PrintElementPositionMarkingVisible = Visibility.Collapsed;
        tabSettings.EnablePrintElementPositionMarkingVisible = Visibility.Collapsed;
        tabSettings.PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed;
        tabSettings.PrintDetailPositionLinesVisible = Visibility.Collapsed;
        tabSettings.PrintElementPositionGroupVisible = Visibility.Collapsed;
        tabSettings.PrintElementPositionVisible = Visibility.Collapsed;
        tabSettings.IncludeRotatedPrintElementPositionVisible = Visibility.Collapsed;
        tabSettings.IncludeWithCutEndsPrintElementPositionVisible = Visibility.Collapsed;
        return tabSettings;
      }

      // For example, JPR_Xiton shows marking text settings and detail position lines, hides the
      // BTL yes/no control and leaves text size and position collapsed.
      return new MarkingTabUISettings
      {
        PrintElementPositionMarkingVisible = Visibility.Collapsed,
        EnablePrintElementPositionMarkingVisible = Visibility.Collapsed,
        PrintElementPositionGroupVisible = Visibility.Collapsed,
        MarkingTextSettingsVisible = Core.SawType == CncType.BSC ||
                                     Core.SawType == CncType.Combilift
          ? Visibility.Collapsed
          : Visibility.Visible,
        MarkingTextSizeVisible = Core.SawType == CncType.WSMSL1_BF ||
                                 Core.SawType == CncType.Drilling
          ? Visibility.Visible
          : Visibility.Collapsed,
        MarkingTextPositionVisible = Core.SawType == CncType.WSMSL1_BF ||
                                     Core.SawType == CncType.Drilling
          ? Visibility.Visible
          : Visibility.Collapsed,
        PositionElementMarkingTextSettingsVisible = Core.SawType == CncType.WSMSL1_BF ||
                                                    Core.SawType == CncType.Drilling ||
                                                    Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed,
        PrintDetailPositionLinesVisible = Core.SawType == CncType.JPR_Xiton ||
                                          Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        MarkingTextYesNoBtlVisible = Core.SawType == CncType.JPR_Xiton
          ? Visibility.Collapsed
          : Visibility.Visible
      };
    }

    /// <summary>
    /// CLT panels reuse the general elements set, then collapse all position-marking controls and
    /// the text position control. Text size and the height controls keep the general set's values.
    /// </summary>
    private static MarkingTabUISettings CreateCltTabsUi()
    {
      MarkingTabUISettings tabSettings = CreateGeneralElementsTabsUi();
      tabSettings.PrintElementPositionMarkingVisible = Visibility.Collapsed;
      tabSettings.EnablePrintElementPositionMarkingVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed;
      tabSettings.PrintDetailPositionLinesVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionGroupVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.IncludeRotatedPrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.IncludeWithCutEndsPrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.MarkingTextPositionVisible = Visibility.Collapsed;
      return tabSettings;
    }

    /// <summary>
    /// Sheathing uses the same collapses as the CLT set. In addition, it shows the part-mark
    /// printing control instead of the element-mark one.
    /// </summary>
    private static MarkingTabUISettings CreateSheathingTabsUi()
    {
      MarkingTabUISettings tabSettings = CreateGeneralElementsTabsUi();
      // Only this builder sets the part-mark and element-mark printing flags, so the other sets
      // keep the class defaults for both.
      tabSettings.PrintPartMarkMarkingVisible = Visibility.Visible;
      tabSettings.PrintElementMarkMarkingVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionMarkingVisible = Visibility.Collapsed;
      tabSettings.EnablePrintElementPositionMarkingVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionSideLayoutMarkingVisible = Visibility.Collapsed;
      tabSettings.PrintDetailPositionLinesVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionGroupVisible = Visibility.Collapsed;
      tabSettings.PrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.IncludeRotatedPrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.IncludeWithCutEndsPrintElementPositionVisible = Visibility.Collapsed;
      tabSettings.MarkingTextPositionVisible = Visibility.Collapsed;
      return tabSettings;
    }

    /// <summary>
    /// The base visibility set used directly for Assemblies and as the starting point for the CLT,
    /// sheathing and Drilling-details sets. Each property is decided from Core.SawType alone. For
    /// example, WSMSL1_BF shows text size, text position and side-layout marking, while BSC,
    /// WeinmannWTC and Combilift hide the marking text settings.
    /// </summary>
    private static MarkingTabUISettings CreateGeneralElementsTabsUi()
    {
      return new MarkingTabUISettings
      {
        EnablePrintElementPositionMarkingVisible = Visibility.Collapsed,
        MarkingTextSettingsVisible = Core.SawType == CncType.BSC ||
                                     Core.SawType == CncType.WeinmannWTC ||
                                     Core.SawType == CncType.Combilift
          ? Visibility.Collapsed
          : Visibility.Visible,
        MarkingTextSizeVisible = Core.SawType == CncType.WSMSL1_BF ? Visibility.Visible : Visibility.Collapsed,
        MarkingTextPositionVisible = Core.SawType == CncType.WSMSL1_BF
          ? Visibility.Visible
          : Visibility.Collapsed,
        PositionElementMarkingTextSettingsVisible = Core.SawType == CncType.NailoHoltec ||
                                                    Core.SawType == CncType.WSMSL1_BF ||
                                                    Core.SawType == CncType.Drilling ||
                                                    Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        PositionElementMarkingTextSizeVisible = Core.SawType == CncType.WSMSL1_BF
          ? Visibility.Visible
          : Visibility.Collapsed,
        PrintElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.WSMSL1_BF
          ? Visibility.Visible
          : Visibility.Collapsed,
        MoveOverlappingPositionMarksVisible = Core.SawType == CncType.JPR_Xiton ||
                                              Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        ProjectLeftElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.JPR_Xiton ||
                                                             Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        ProjectRightElementPositionSideLayoutMarkingVisible = Core.SawType == CncType.JPR_Xiton ||
                                                              Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        PrintElementPositionGroupVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
        PrintElementPositionVisible = IsPrintElementPositionVisible() ? Visibility.Visible : Visibility.Collapsed,
        IncludeRotatedPrintElementPositionVisible = IsPrintElementPositionVisible()
          ? Visibility.Visible
          : Visibility.Collapsed,
        IncludeWithCutEndsPrintElementPositionVisible = IsPrintElementPositionVisible()
          ? Visibility.Visible
          : Visibility.Collapsed,
        MarkingTextYesNoBtlVisible = Core.SawType == CncType.Jrp_Inwood
          ? Visibility.Visible
          : Visibility.Collapsed,
        MarkingTextVerticalBtlVisible = Core.SawType == CncType.Jrp_Inwood ||
                                        Core.SawType == CncType.JPR_Xiton
          ? Visibility.Visible
          : Visibility.Collapsed,
        MarkingTextHorizontalBtlVisible = Core.SawType == CncType.Jrp_Inwood ||
                                          Core.SawType == CncType.JPR_Xiton
          ? Visibility.Visible
          : Visibility.Collapsed,
        ElementMarkingTextCrossMeasOffsetVisible = Core.SawType == CncType.Jrp_Inwood ||
                                                   Core.SawType == CncType.JPR_Xiton
          ? Visibility.Visible
          : Visibility.Collapsed,
        ElementMarkingHeightOfTextVisible = Core.SawType == CncType.NailoHoltec ||
                                            Core.SawType == CncType.Jrp_Inwood ||
                                            Core.SawType == CncType.JPR_Xiton ||
                                            Core.SawType == CncType.Drilling
          ? Visibility.Visible
          : Visibility.Collapsed,
        PositionElementMarkingHeightOfTextVisible = 
        Core.SawType == CncType.NailoHoltec ||
        Core.SawType == CncType.Jrp_Inwood ||
        Core.SawType == CncType.JPR_Xiton ||
        Core.SawType == CncType.Drilling
          ? Visibility.Visible
          : Visibility.Collapsed
      };
    }

    /// <summary>
    /// Returns true for the eleven listed machine types; in this class the two LemmerPaulk models
    /// are the only types shown to be excluded. The general set uses it for the four print-position
    /// controls.
    /// </summary>
    private static bool IsPrintElementPositionVisible()
    {
      return Core.SawType == CncType.WSMKapp ||
             Core.SawType == CncType.CameronApple ||
             Core.SawType == CncType.WSMSL1_BF ||
             Core.SawType == CncType.Drilling ||
             Core.SawType == CncType.PowerDsuLr ||
             Core.SawType == CncType.Jrp_Inwood ||
             Core.SawType == CncType.JPR_Xiton ||
             Core.SawType == CncType.BSC ||
             Core.SawType == CncType.WeinmannWTC ||
             Core.SawType == CncType.NailoHoltec ||
             Core.SawType == CncType.Combilift;
    }
  }
}
