/*
 * Builds a FrameAnalyzerConfiguration for machining export, starting from either an element or an
 * export configuration. The constructor loads the export and advanced configuration lists once
 * from the active configurations location. When a repository reports no configurations, it creates
 * and persists a default entry. Provide(Element) reads a configuration name from the element's
 * instance or type parameter, looks it up in that list and passes the match to
 * Provide(ExportConfiguration). That method loads the marking and advanced settings and builds
 * only the filters the current machine type needs. The machine type is read from the static
 * Core.SawType at every check, so it must be set before Provide is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CncUtils.BuisnessLogic.Providers;
using LanmeNo.CncWood.Utils;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// The configuration lists are loaded once, in the constructor. The available-filter lists
    /// start as null and are collected lazily on the first Provide call that needs them. After that
    /// they are reused by later calls on the same instance instead of being collected again.
    /// </summary>
    public class FrameAnalyzerConfigProviderByElement
    {
        #region Fields and properties

        /// <summary>
        /// Path to config files
        /// </summary>
        string _pathToConfigs;

        /// <summary>
        /// Path to advanced configs
        /// </summary>
        string _pathToAdvancedConfigs;

        /// <summary>
        /// Active document
        /// </summary>
        DocumentContainer _docH;

        /// <summary>
        /// List of field names, containing name of configuration from list
        /// </summary>
        List<string> _configurarionParameterNames;

        /// <summary>
        /// Export configurations list repository
        /// </summary>
        ExportConfigRepository _exportConfigurationRepository;

        /// <summary>
        /// Advanced config repository
        /// </summary>
        AdvancedConfigRepository _advancedConfigRepository;

        /// <summary>
        /// Export configurations
        /// </summary>
        List<ExportConfiguration> _exportConfigs;

        /// <summary>
        /// Advanced CNC configurations
        /// </summary>
        List<AdvancedConfigVM> _advancedConfigs;

        /// <summary>
        /// List of filters for element params rules
        /// </summary>
        List<IFilterBy<Element, Parameter, object>> _availableFilters;

        /// <summary>
        /// List of filters for cltPanels params rules
        /// </summary>
        List<IFilterBy<Element, Parameter, object>> _availableCltPanelsFilters;

        /// <summary>
        /// List of filters for part params rules
        /// </summary>
        List<IFilterBy<Element, Parameter, object>> _availablepartsFilters;

        /// <summary>
        /// List of filters for detail params rules
        /// </summary>
        List<IFilterBy<Element, Parameter, object>> _availableDetailsFilters;

        /// <summary>
        /// Provides marking naming parts
        /// </summary>
        MarkingConfigNamingPartsFiller _markingConfigNamingPartsFiller;

        /// <summary>
        /// Provides file naming parts
        /// </summary>
        FileNamingPartsFiller _fileNamingPartsFiller;
        #endregion
        /// <summary>
        /// Initialize new instance of <see cref="FrameAnalyzerConfigProviderByElement"/>
        /// </summary>
        /// <param name="configurarionParameterNames">List of field names, containing name of configuration from list</param>
        public FrameAnalyzerConfigProviderByElement(DocumentContainer docH, List<string> configurarionParameterNames)
        {
            _docH = docH;
            _configurarionParameterNames = configurarionParameterNames;
            // A null or empty list of parameter names falls back to the two built-in names. They
            // are tried through GetParameter_InstanceOrType when an element is read.
            if (_configurarionParameterNames.IsNullOrEmptyIList())
                _configurarionParameterNames = new List<string> { "CNC Export Configuration", "CNC Configuration" };
            _markingConfigNamingPartsFiller = new MarkingConfigNamingPartsFiller(_docH);
            _fileNamingPartsFiller = new FileNamingPartsFiller(_docH);
            //Repositoryies init
            _pathToConfigs = Core.GetActiveConfigurationsLocation();
            _exportConfigurationRepository = new ExportConfigRepository(_pathToConfigs);
            _exportConfigs = _exportConfigurationRepository.GetConfigBaseInfo(false);

            // If Configurations is null, the null-conditional makes the comparison null == 0,
            // which is false, so no default is added. A default is created only when the
            // repository returns an empty sequence.
            if (_exportConfigurationRepository.Configurations?.Count() == 0)
            {
                // The default is persisted and also added to the in-memory list, so an element
                // whose parameter holds "Default Configuration" can be matched in Provide(Element)
                // without reloading.
                var defaultConfig = new ExportConfiguration { IsPredefinedConfig = true, ConfigurationName = "Default Configuration" };
                defaultConfig.Persist("Default Configuration");
                _exportConfigs.Add(defaultConfig);
            }
            // Advanced configurations live in a "CNC Configurations" subfolder of the active
            // configurations location. Provide(ExportConfiguration) combines the same path again
            // when it loads the linked advanced configuration.
            _pathToAdvancedConfigs = Path.Combine(_pathToConfigs, "CNC Configurations");
            _advancedConfigRepository = new AdvancedConfigRepository(_pathToAdvancedConfigs);
            _advancedConfigs = _advancedConfigRepository.GetConfigBaseInfo();
            if (_advancedConfigRepository.Configurations?.Count() == 0)
            {
                // When no advanced configuration exists, a placeholder named "-- Select
                // Configuration --" is persisted and added to the list.
                var defaultConfig = new AdvancedConfigVM { ConfigurationName = "-- Select Configuration --" };
                defaultConfig.Persist("SelectConfiguration", _pathToConfigs);
                _advancedConfigs.Add(defaultConfig);
            }
        }

        /// <summary>
        /// Tries to provide <see cref="FrameAnalyzerConfiguration"/> by element
        /// </summary>
        /// <param name="element">Element whose configuration parameter names the <see cref="ExportConfiguration"/> to use</param>
        /// <returns><see cref="FrameAnalyzerConfiguration"/> or <see cref="null"/> if error</returns>
        public FrameAnalyzerConfiguration Provide(Element element)
        {
            FrameAnalyzerConfiguration fAC = null;
            try
            {
                // The value falls back to an empty string when the parameter cannot be read as
                // text, so an element without any of the named parameters yields a blank name.
                var configName = (element.GetParameter_InstanceOrType(_configurarionParameterNames)).GetParameterValueAsStringNotNullable("");
                // A blank or whitespace name leaves fAC null. The lookup uses exact,
                // case-sensitive string equality. If no configuration matches, Find returns null,
                // and the overload below returns null for a null argument. Any exception is
                // swallowed, and the method also returns null.
                if (!string.IsNullOrWhiteSpace(configName))
                    fAC = Provide(_exportConfigs.Find(x => x.ConfigurationName == configName));
            }
            catch
            {

            }
            return fAC;
        }

        /// <summary>
        /// Tries to provide <see cref="FrameAnalyzerConfiguration"/> by <see cref="ExportConfiguration"/>
        /// </summary>
        /// <param name="exportConfig">Export configuration from which we are extracting FrameAnalyzerConfiguration</param>
        /// <returns><see cref="FrameAnalyzerConfiguration"/> or <see cref="null"/> if error</returns>
        public FrameAnalyzerConfiguration Provide(ExportConfiguration exportConfig)
        {
            // A null exportConfig returns null, and so does any exception, so a partly filled
            // configuration is never returned.
            FrameAnalyzerConfiguration fAC = null;
            try
            {
                if (exportConfig != null)
                {
                    // The configuration returned by ManageConfigBySaw replaces the argument. The
                    // rest of the method, including the linked advanced configuration name, reads
                    // from that returned object.
                    exportConfig = ExportConfiguration.ManageConfigBySaw(exportConfig);
                    exportConfig.DocH = _docH;
                    fAC = new FrameAnalyzerConfiguration(_docH, false);
                    fAC.ExportConfig = exportConfig;
                    // The marking configuration is loaded from the directory derived from the
                    // export configuration's name, so marking settings are tied to the selected
                    // export configuration.
                    fAC.MarkingConfig = MarkingConfigRepository.GetDefaultConfigStatic(exportConfig.GetDirectoryByConfigName());
                    // Marking naming parts are filled only for pin-hole, pin-hole BDL, joist and
                    // angle-marking machines.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachineBDL ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Joist ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ExportAngleMarking)
                    {
                        _markingConfigNamingPartsFiller.FillMarkingConfigNamingParts(fAC.MarkingConfig);
                    }
                    // File naming parts and the split-by parameter are resolved for the same
                    // machine group plus the FiberCUT sheathing machine. The stored parameter GUID
                    // is turned into parameter info through the file naming filler.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ExportAngleMarking ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachineBDL ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Joist ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiberCUTSheathingMachine)

                    {
                        fAC.ExportConfig.FileNamingConfigByParams.FileNamingByParams = _fileNamingPartsFiller.FillFileNamingParts(fAC.ExportConfig.FileNamingConfigByParams.FileNamingByParams);
                        fAC.ExportConfig.FileNamingConfigByParams.SplitByParamInfo = _fileNamingPartsFiller.FindSplitByParameter(fAC.ExportConfig.FileNamingConfigByParams.SplitByParameterGuid);
                    }

                    // Only the pin-hole BDL machine splits assembly bundles by a parameter, so
                    // only that type resolves the bundle split parameter.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachineBDL)
                    {
                        fAC.ExportConfig.AssemblyStationConfig.SplitBundlesByParamInfo = _fileNamingPartsFiller.FindSplitByParameter(fAC.ExportConfig.AssemblyStationConfig.SplitBundlesByParameterGuid);
                    }

                    // The advanced configuration is chosen by the name linked in the export
                    // configuration. When LinkedAdvancedConfig is null, a null name is passed on.
                    fAC.AdvancedConfig = AdvancedConfigRepository.GetDefaultConfigStatic(Path.Combine(Core.GetActiveConfigurationsLocation(), "CNC Configurations"), exportConfig.LinkedAdvancedConfig?.SelectedConfigurationName);

                    // If MarkingConfig or FilterRules is null, the null-conditional chain yields
                    // null, the negation stays null, and ?? false turns it into false. The element
                    // filter is built only when a rule list is present and IsNullOrEmptyIList
                    // reports false for it.
                    if (!fAC.MarkingConfig?.FilterRules?.Filters.IsNullOrEmptyIList() ?? false)
                    {
                        // The element filter list is collected once and shared with the siding,
                        // nailing and secondary framing filters built further down.
                        if (_availableFilters == null)
                        {
                            _availableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);
                        }
                        fAC.FrameElementsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.MarkingConfig.FilterRules, _availableFilters);
                    }
                    // CLT panel filters apply only to the five-axis and Hundeger machines and use
                    // their own lazily collected filter list.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiveAxisMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HundegerMachine)
                    {
                        if (!fAC.MarkingConfig?.FilterCltPanelsRules?.Filters.IsNullOrEmptyIList() ?? false)
                        {
                            if (_availableCltPanelsFilters == null)
                            {
                                _availableCltPanelsFilters = FiltersProvider.CollectFrameCltPanelsAvailableFilters(_docH, true);
                            }
                            fAC.FrameCltPanelsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.MarkingConfig.FilterCltPanelsRules, _availableCltPanelsFilters);
                        }
                    }

                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiveAxisMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HundegerMachine)
                    {
                        // Part filters use the same guard pattern. The cached part filter list is
                        // reused later for the sheathing nailing part filters.
                        if (!fAC.MarkingConfig?.FilterPartsRules?.Filters.IsNullOrEmptyIList() ?? false)
                        {
                            if (_availablepartsFilters == null)
                            {
                                _availablepartsFilters = FiltersProvider.CollectFramePartAvailableFilters(_docH);
                            }
                            fAC.FramePartFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.MarkingConfig.FilterPartsRules, _availablepartsFilters);
                        }
                    }

                    // The detail filter is built for the sheathing, joist, nailing, pin-hole and
                    // angle-marking machine types.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.SheathingMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Joist ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiberCUTSheathingMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.NailingMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PinHoleMachineBDL ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Joist ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.ExportAngleMarking)
                    {
                        if (!fAC.MarkingConfig?.FilterDetailsRules?.Filters.IsNullOrEmptyIList() ?? false)
                        {
                            if (_availableDetailsFilters == null)
                            {
                                _availableDetailsFilters = FiltersProvider.CollectFrameDetailsAvailableFilters(_docH);
                            }
                            fAC.FrameDetailsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.MarkingConfig.FilterDetailsRules, _availableDetailsFilters);
                        }
                    }

                    // Siding, nailing and secondary framing filters are prepared only for the
                    // Hundeger, five-axis, nailing and FiberCUT machines, and only when an
                    // advanced configuration was found.
                    if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.HundegerMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiveAxisMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.NailingMachine ||
                        Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.FiberCUTSheathingMachine)
                    {
                        if (fAC.AdvancedConfig != null)
                        {
                            // A missing or empty siding nailing list is replaced with one new
                            // default entry. After this step the list holds at least one setting,
                            // so the loops below always have work to do.
                            if (fAC.AdvancedConfig.SidingNailingSettings.IsNullOrEmptyIList())
                                fAC.AdvancedConfig.SidingNailingSettings = new List<SidingNailingConfig> { SidingNailingConfig.InitNew() };
                            // Element filters may not have been collected yet if the marking
                            // configuration had no element rules, so they are collected here on
                            // demand.
                            if (_availableFilters == null)
                            {
                                _availableFilters = FiltersProvider.CollectFrameElementAvailableFilters(_docH, true);
                            }

                            if (!fAC.AdvancedConfig.SidingNailingSettings.IsNullOrEmptyIList())
                            {
                                // The nailing and siding filter lists stay parallel by index,
                                // because each siding nailing setting adds exactly one entry to
                                // each. Missing rules add an EmptyFilter. For example, with three
                                // settings where the second has no SidingFilterRules,
                                // SidingElementsFiltering[1] is an EmptyFilter while
                                // NailingElementsFiltering[1] is still built from rules.
                                fAC.NailingElementsFiltering = new List<IFilter<Element>>();
                                fAC.SidingElementsFiltering = new List<IFilter<Element>>();
                                foreach (var sidingNailingConfig in fAC.AdvancedConfig.SidingNailingSettings)
                                {
                                    if (sidingNailingConfig.FilterRules != null)
                                        fAC.NailingElementsFiltering.Add(FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(sidingNailingConfig.FilterRules, _availableFilters.Select(x => x).ToList()));
                                    else
                                        fAC.NailingElementsFiltering.Add(new EmptyFilter<Element>());

                                    if (sidingNailingConfig.SidingFilterRules != null)
                                        fAC.SidingElementsFiltering.Add(FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(sidingNailingConfig.SidingFilterRules, _availableFilters.Select(x => x).ToList()));
                                    else
                                        fAC.SidingElementsFiltering.Add(new EmptyFilter<Element>());
                                }
                            }

                            // Secondary framing filters are built only when the machine type
                            // reports that the additional frames node is available. A missing
                            // secondary framing configuration is first replaced with a new one.
                            if (Core.SawType.AdditionalFramesTreeNodeVisibleAvailable())
                            {
                                if (fAC.AdvancedConfig.SecondaryFramingConfig == null)
                                    fAC.AdvancedConfig.SecondaryFramingConfig = SecondaryFramingConfiguration.InitNew();

                                foreach (var secondaryFramingConfiguration in fAC.AdvancedConfig.SecondaryFramingConfig.Configurations)
                                {
                                    // Stud and frame filters are compiled from their stored rules
                                    // into the Filter property of each secondary framing entry. An
                                    // entry without rules keeps its existing Filter.
                                    if (secondaryFramingConfiguration.StudsFilter.FilterRules != null)
                                        secondaryFramingConfiguration.StudsFilter.Filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(secondaryFramingConfiguration.StudsFilter.FilterRules, _availableFilters.Select(x => x).ToList());

                                    if (secondaryFramingConfiguration.FrameFilter.FilterRules != null)
                                        secondaryFramingConfiguration.FrameFilter.Filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(secondaryFramingConfiguration.FrameFilter.FilterRules, _availableFilters.Select(x => x).ToList());
                                }
                            }
                            // The element filter list is handed to a nailing settings object only
                            // when at least one of its items offsets nailing lines by nailers. If
                            // the settings object is null, the null-conditional skips the lookup
                            // and the comparison is false.
                            if (fAC.AdvancedConfig.SheatingInteriorNailingSettings?.ConfigItems.Find(x => x.NailingOffsetType == Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing.NailingLineOffsetType.ByNailers) != null)
                            {
                                fAC.AdvancedConfig.SheatingInteriorNailingSettings.AvailableNailersFilters = _availableFilters.Select(x => x).ToList();
                            }
                            if (fAC.AdvancedConfig.SheatingExteriorNailingSettings?.ConfigItems.Find(x => x.NailingOffsetType == Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing.NailingLineOffsetType.ByNailers) != null)
                            {
                                fAC.AdvancedConfig.SheatingExteriorNailingSettings.AvailableNailersFilters = _availableFilters.Select(x => x).ToList();
                            }
                            // A missing interior or exterior nailing settings object is skipped
                            // here. The part filter list is collected only if at least
                            // one of them has part rules.
                            if (fAC.AdvancedConfig.SheatingInteriorNailingSettings?.PartsFilterRules != null || fAC.AdvancedConfig.SheatingExteriorNailingSettings?.PartsFilterRules != null)
                            {
                                if (_availablepartsFilters == null)
                                {
                                    _availablepartsFilters = FiltersProvider.CollectFramePartAvailableFilters(_docH);
                                }
                                if (fAC.AdvancedConfig.SheatingInteriorNailingSettings?.PartsFilterRules != null)
                                {
                                    fAC.AdvancedConfig.SheatingInteriorNailingSettings.NailingPartsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.AdvancedConfig.SheatingInteriorNailingSettings.PartsFilterRules, _availablepartsFilters.Select(x => x).ToList());

                                }
                                if (fAC.AdvancedConfig.SheatingExteriorNailingSettings?.PartsFilterRules != null)
                                {
                                    fAC.AdvancedConfig.SheatingExteriorNailingSettings.NailingPartsFiltering = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(fAC.AdvancedConfig.SheatingExteriorNailingSettings.PartsFilterRules, _availablepartsFilters.Select(x => x).ToList());
                                }
                            }
                            // Each siding nailing setting gets a default layout when it has none.
                            // The same setting objects are then added to
                            // SidingNailingLayoutSettings, so that list shares its objects with
                            // AdvancedConfig.SidingNailingSettings.
                            if (!fAC.AdvancedConfig.SidingNailingSettings.IsNullOrEmptyIList())
                            {
                                fAC.SidingNailingLayoutSettings = new List<SidingNailingConfig>();
                                foreach (var sidingNailingConfig in fAC.AdvancedConfig.SidingNailingSettings)
                                {
                                    if (sidingNailingConfig.LayoutSetting == null)
                                        sidingNailingConfig.LayoutSetting = SidingNailingConfig.CreateDefaultLayout();
                                    fAC.SidingNailingLayoutSettings.Add(sidingNailingConfig);
                                }
                            }
                        }
                    }
                    // The advanced and marking configurations are adjusted for the saw only at
                    // this point. All the filters above were therefore built from the rules as
                    // they were loaded.
                    if (fAC.AdvancedConfig != null)
                        fAC.AdvancedConfig = ExportConfiguration.ManageConfigBySaw(fAC.AdvancedConfig);
                    if (fAC.MarkingConfig != null)
                        fAC.MarkingConfig = ExportConfiguration.ManageConfigBySaw(fAC.MarkingConfig);
                }
            }
            catch
            {
                fAC = null;
            }
            return fAC;
        }
    }
}
