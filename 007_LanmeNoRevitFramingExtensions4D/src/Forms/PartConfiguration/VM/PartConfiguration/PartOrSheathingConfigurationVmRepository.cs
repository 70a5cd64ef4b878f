/*
 * Loads and saves part or sheathing split configurations of one type T, picks the settings file by
 * T and makes sure at least one configuration exists. GetRepository builds the repository, then
 * writes and reloads a predefined default when none is found. It then fills each configuration
 * with data from the open model: the division profile choices, the profile types behind the stored
 * profiles, and opening settings carried over from obsolete per-layer fields. The base
 * repository's read hook runs the same fill, and GetConfiguration resolves a layer's configuration
 * by GUID first and by name second.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    using System.Collections.Generic;
    using System.Linq;
    using LanmeNo.CollectionExtensions;
    using LanmeNo.Repository.Common;
    using LanmeNo.Repository.Configuration;
    using LanmeNo.Repository.Repositories.Implementations;
    using Autodesk.Revit.DB;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
    using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
    using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Ac.Mui;
    using LanmeNo.Revit.FramingExtensions4D;
    using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

    /// <summary>
    /// T must be creatable with new() so a default can be built, and persistable so it can be
    /// written back. Only PartConfigurationVM and SheathingConfigurationVM get a file path and
    /// extra handling here.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T> : GenericRepository<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {       
        public PartOrSheathingConfigurationVmRepository() : base(true)
        {
        }

        /// <summary>
        /// Picks the settings file by the exact closed type T. Any other T gets null.
        /// </summary>
        public override string GetPath()
        {
            if (typeof(T) == typeof(PartConfigurationVM))
            {
                return GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
            }

            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                return GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
            }
          

            return null;
        }

        /// <summary>
        /// After GetRepository, the repository is never empty. When nothing was read, the default
        /// is written and ReLoad is called so that Configurations contains it. When configurations
        /// exist, nothing is written.
        /// </summary>
        private void CheckIfAnyAvailable()
        {
            if (!this.Configurations.Any())
            {
                GetDefaultConfig().Persist("");
                ReLoad();
            }
        }

        /// <summary>
        /// Every call builds a new object with the same fixed GUID and name, so the written default
        /// always has the same identity and is flagged as predefined.
        /// </summary>
        private static T GetDefaultConfig()
        {
            var config = new T();

            config.ConfigurationName = "Default Configuration";
            config.GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063";
            config.IsPedefinedConfig = true;

            AddDefaultOpeningsSettings(config);

            return config;
        }

        /// <summary>
        /// Seeds one width band with ToWidth 16.4042 for every opening kind, so a new default
        /// starts with a band instead of an empty list. Each band is a separate instance, so a
        /// later edit to one opening kind does not change another.
        /// </summary>
        private static void AddDefaultOpeningsSettings(T defaultConfig)
        {
            if (defaultConfig is SheathingConfigurationVM sheathingConfigurationVm)
            {
                // Sheathing openings are kept as keyed collections per side and layer. Every entry
                // in each of the four collections (outer first and second, inner first and second)
                // gets one band; a collection with no entries gets none.
                foreach (var openingModelLayerSettings in sheathingConfigurationVm.AdditionalOpeningOffsets.OuterSheathing.FirstLayerOpenings.Values)
                {
                    var newOpeningWidthSettings = new OpeningWidthSettings()
                    {
                        ToWidth = 16.4042
                    };

                    openingModelLayerSettings.OpeningLayerSettings.Add(newOpeningWidthSettings);
                }

                foreach (var openingModelLayerSettings in sheathingConfigurationVm.AdditionalOpeningOffsets.OuterSheathing.SecondLayerOpenings.Values)
                {
                    var newOpeningWidthSettings = new OpeningWidthSettings()
                    {
                        ToWidth = 16.4042
                    };

                    openingModelLayerSettings.OpeningLayerSettings.Add(newOpeningWidthSettings);
                }

                foreach (var openingModelLayerSettings in sheathingConfigurationVm.AdditionalOpeningOffsets.InnerSheathing.FirstLayerOpenings.Values)
                {
                    var newOpeningWidthSettings = new OpeningWidthSettings()
                    {
                        ToWidth = 16.4042
                    };

                    openingModelLayerSettings.OpeningLayerSettings.Add(newOpeningWidthSettings);
                }

                foreach (var openingModelLayerSettings in sheathingConfigurationVm.AdditionalOpeningOffsets.InnerSheathing.SecondLayerOpenings.Values)
                {
                    var newOpeningWidthSettings = new OpeningWidthSettings()
                    {
                        ToWidth = 16.4042
                    };

                    openingModelLayerSettings.OpeningLayerSettings.Add(newOpeningWidthSettings);
                }
            }
            else
            {
                // For parts, OpeningsSettings is replaced with a new
                // PanelingAdditionalOpeningOffset before any band is added. The default therefore
                // holds exactly the three bands added here, one each for Window, Door and Opening.
                if (defaultConfig is PartConfigurationVM partConfigurationVm)
                {
                    partConfigurationVm.OpeningsSettings = new PanelingAdditionalOpeningOffset();
                    var newOpeningWidthSettingsWindow = new OpeningWidthSettings()
                    { ToWidth = 16.4042 };

                    partConfigurationVm.OpeningsSettings.Window.OpeningLayerSettings.Add(newOpeningWidthSettingsWindow);

                    var newOpeningWidthSettingsDoor = new OpeningWidthSettings()
                    { ToWidth = 16.4042 };

                    partConfigurationVm.OpeningsSettings.Door.OpeningLayerSettings.Add(newOpeningWidthSettingsDoor);

                    var newOpeningWidthSettingsOpening = new OpeningWidthSettings()
                    { ToWidth = 16.4042 };

                    partConfigurationVm.OpeningsSettings.Opening.OpeningLayerSettings.Add(newOpeningWidthSettingsOpening);
                }
            }
        }

        /// <summary>
        /// Order matters: the default must exist before the fill, otherwise an empty settings file
        /// would leave nothing to fill. For PartConfigurationVM the fill runs here explicitly over
        /// the loaded configurations, including a reloaded default.
        /// </summary>
        public static PartOrSheathingConfigurationVmRepository<T> GetRepository()
        {
            var repo = new PartOrSheathingConfigurationVmRepository<T>();

            repo.CheckIfAnyAvailable();

            if (typeof(T) == typeof(PartConfigurationVM))
            {
                FilllConfigurationsDataAfterReadFromDisk(repo.Configurations);
            }

            return repo;
        }

        /// <summary>
        /// Reads the division profile symbols from the static document once and gives the resulting
        /// option list to every configuration. An exception while collecting the profiles ends the
        /// fill silently. Each FillNeededData call catches its own exceptions, so one failing
        /// configuration does not stop the rest.
        /// </summary>
        public static void FilllConfigurationsDataAfterReadFromDisk(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
            try
            {
                var divisionProfileTypes = PartSplitCalculationUtils.GetAvailableDivisionProfiles(GLOBAL_SETTINGS.DocumentStatic);
                var availableDivisionProfiles = divisionProfileTypes.Select(x => new SerializedType(x)).ToList();

                // A None entry with TypeUID "-1" is appended after the model's profiles. The list
                // therefore always offers at least this one choice, even when the model has no
                // division profiles.
                availableDivisionProfiles.Add(
                    new SerializedType()
                    {
                        TypeName = Localization.GetString("globalListItemNone", "-- None --"),
                        TypeUID = "-1"
                    });

                // Dispatches on the runtime type of each item to the matching FillNeededData
                // overload; items of any other type are skipped.
                configurations.ForEachExt(x =>
                    {
                        if (x.Item is PartConfigurationVM hasSplitPartERConfig)
                        {
                            FillNeededData(availableDivisionProfiles, divisionProfileTypes, hasSplitPartERConfig);
                        }

                        if (x.Item is SheathingConfigurationVM sheathingConfig)
                        {
                            FillNeededData(availableDivisionProfiles, divisionProfileTypes, sheathingConfig);
                        }
                    });
            }
            catch
            {
                
            }
        }
        
        /// <summary>
        /// A part configuration has one layout. It receives the profile list, then its horizontal
        /// and vertical profiles go with the model's symbols to FindAndSetType. Type info is then
        /// refreshed from the document, and obsolete opening offsets are migrated last.
        /// </summary>
        private static void FillNeededData(List<SerializedType> availableDivisionProfiles,
            List<FamilySymbol> divisionProfileTypes, PartConfigurationVM config)
        {
            try
            {
                
                // The first-sheet option follows GLOBAL_SETTINGS.OPEN_ALL_TREE, while the vertical
                // split options are always shown for parts.
                config.SheatingLayoutSettings.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.VerticalSplitOptionsVisible = true;
                config.SheatingLayoutSettings.AvailableDivisionProfiles = availableDivisionProfiles;

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.HorizontalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.VerticalDivisionProfile,
                    divisionProfileTypes);

                config.SheatingLayoutSettings.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);

                // If any step above throws, the remaining steps, including this migration, are
                // skipped for this configuration only.
                config.MigrateObsoleteOpeningOffsetsSettings();
            }
            catch
            {
                
            }
        }
        
        
        /// <summary>
        /// Does the same fill as for parts, repeated for the four sheathing layers (inner and
        /// outer, first and second). Unlike parts, both the first-sheet and the vertical split
        /// options follow GLOBAL_SETTINGS.OPEN_ALL_TREE here.
        /// </summary>
        public static void FillNeededData(List<SerializedType> availableDivisionProfiles, List<FamilySymbol> divisionProfileTypes, SheathingConfigurationVM config)
        {
            try
            {
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.VerticalSplitOptionsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.VerticalSplitOptionsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.VerticalSplitOptionsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.VerticalSplitOptionsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.AvailableDivisionProfiles = availableDivisionProfiles;
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.AvailableDivisionProfiles = availableDivisionProfiles;

                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.AvailableDivisionProfiles = availableDivisionProfiles;
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.AvailableDivisionProfiles = availableDivisionProfiles;

                //InnerSheathing
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.FirstLayer.HorizontalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.FirstLayer.VerticalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.SecondLayer.HorizontalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.SecondLayer.VerticalDivisionProfile,
                    divisionProfileTypes);

                //OuterSheathing
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.FirstLayer.HorizontalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.FirstLayer.VerticalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.SecondLayer.HorizontalDivisionProfile,
                    divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.SecondLayer.VerticalDivisionProfile,
                    divisionProfileTypes);

                // Type info is refreshed only after both profiles of every layer have gone through
                // FindAndSetType.
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);

                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                
                // Migration runs last; if an earlier step throws, it is skipped for this
                // configuration.
                MigrateObsoleteSheathingOpeningsOffsetSettings(config);
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Carries the obsolete per-layer split settings into the per-opening offsets. Each layer's
        /// minimal width, horizontal split flag and vertical split type are read once and passed to
        /// the Window, Door and Opening entries of the same side and layer. A null width becomes 0,
        /// a null flag becomes false, and an unset split type becomes its default value.
        /// </summary>
        private static void MigrateObsoleteSheathingOpeningsOffsetSettings(SheathingConfigurationVM config)
        {
            // The suffixes map to layers: no suffix is inner first, 2 is inner second, 3 is outer
            // first and 4 is outer second.
            var minimalWidthOfOpeningForSplit = config.SheatingLayoutSettings.InnerSheathing.FirstLayer.MinimalWidthOfOpeningForSplit;
           
            var minimalWidthOfOpeningForSplit2 = config.SheatingLayoutSettings.InnerSheathing.SecondLayer.MinimalWidthOfOpeningForSplit;
         
            var minimalWidthOfOpeningForSplit3 = config.SheatingLayoutSettings.OuterSheathing.FirstLayer.MinimalWidthOfOpeningForSplit;
        
            var minimalWidthOfOpeningForSplit4 = config.SheatingLayoutSettings.OuterSheathing.SecondLayer.MinimalWidthOfOpeningForSplit;

            var haorizontaDoorOrWindowSpliton = config.SheatingLayoutSettings.InnerSheathing.FirstLayer.HorizontalSplitOnOpeningSide;
            var haorizontaDoorOrWindowSpliton2 = config.SheatingLayoutSettings.InnerSheathing.SecondLayer.HorizontalSplitOnOpeningSide;
            var haorizontaDoorOrWindowSpliton3 = config.SheatingLayoutSettings.OuterSheathing.FirstLayer.HorizontalSplitOnOpeningSide;
            var haorizontaDoorOrWindowSpliton4 = config.SheatingLayoutSettings.OuterSheathing.SecondLayer.HorizontalSplitOnOpeningSide;
            
            var splitOpeningType = config.SheatingLayoutSettings.InnerSheathing.FirstLayer.SplitVerticallyNearOpeningType;
            var splitOpeningType2 = config.SheatingLayoutSettings.InnerSheathing.SecondLayer.SplitVerticallyNearOpeningType;
            var splitOpeningType3 = config.SheatingLayoutSettings.OuterSheathing.FirstLayer.SplitVerticallyNearOpeningType;
            var splitOpeningType4 = config.SheatingLayoutSettings.OuterSheathing.SecondLayer.SplitVerticallyNearOpeningType;
            
            // Example: an inner first layer with a null width, a split flag of true and no split
            // type passes 0, true and the default type to the Window, Door and Opening first-layer
            // entries alike.
            config.AdditionalOpeningOffsets.InnerSheathing.Window.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit ?? 0,
                haorizontaDoorOrWindowSpliton ?? false, splitOpeningType.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.InnerSheathing.Door.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit ?? 0,
                haorizontaDoorOrWindowSpliton ?? false,splitOpeningType.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.InnerSheathing.Opening.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit ?? 0,
                haorizontaDoorOrWindowSpliton ?? false,splitOpeningType.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.InnerSheathing.Window.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit2 ?? 0,
                    haorizontaDoorOrWindowSpliton2 ?? false, splitOpeningType2.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.InnerSheathing.Door.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit2 ?? 0,
                haorizontaDoorOrWindowSpliton2 ?? false,splitOpeningType2.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.InnerSheathing.Opening.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit2 ?? 0,
                haorizontaDoorOrWindowSpliton2 ?? false,splitOpeningType2.GetValueOrDefault());
            
            // The outer side follows the same pattern, using the values with suffix 3 for its
            // first layer and suffix 4 for its second.
            config.AdditionalOpeningOffsets.OuterSheathing.Window.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit3 ?? 0,
                haorizontaDoorOrWindowSpliton3 ?? false,splitOpeningType3.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit3 ?? 0,
                haorizontaDoorOrWindowSpliton3 ?? false,splitOpeningType3.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.OuterSheathing.Opening.FirstLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit3 ?? 0,
                haorizontaDoorOrWindowSpliton3 ?? false,splitOpeningType3.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.OuterSheathing.Window.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit4 ?? 0,
                    haorizontaDoorOrWindowSpliton4 ?? false, splitOpeningType4.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.OuterSheathing.Door.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit4 ?? 0,
                haorizontaDoorOrWindowSpliton4 ?? false,splitOpeningType4.GetValueOrDefault());
            
            config.AdditionalOpeningOffsets.OuterSheathing.Opening.SecondLayer.AddObsoleteOpeningOffsets(minimalWidthOfOpeningForSplit4 ?? 0,
                haorizontaDoorOrWindowSpliton4 ?? false,splitOpeningType4.GetValueOrDefault());
        }

        /// <summary>
        /// The base repository calls this hook with the configurations it read. Each one is filled,
        /// and the same sequence is returned, so configurations read through the base also carry
        /// the model data.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            FilllConfigurationsDataAfterReadFromDisk(configs);
            return configs;
        }

        /// <summary>
        /// Resolves the configuration a layer points to. A set GUID takes priority, and the name of
        /// the matching configuration is written back into layerConfigVm. If no configuration has
        /// that GUID, First throws, the inner catch swallows it, and the stored name is used
        /// unchanged. An empty name returns null, and so does any error in the name lookup.
        /// </summary>
        public T GetConfiguration(HostObjectLayerConfigVM layerConfigVm)
        {
            try
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(layerConfigVm.SheathingConfigurationGUID))
                    {
                        layerConfigVm.SheathingConfigurationName = this.Configurations.First(x =>
                            x.Item.GUID == layerConfigVm.SheathingConfigurationGUID)?.Item.ConfigurationName;
                    }
                }
                catch
                {
                   
                }           

                if(string.IsNullOrEmpty(layerConfigVm.SheathingConfigurationName))
                {
                    // T is a class, so default(T) is null.
                    return default(T);
                }

                return base.GetConfiguration(layerConfigVm.SheathingConfigurationName);
            }
            catch
            {
                
            }

            return default(T);
        }
    }
}
