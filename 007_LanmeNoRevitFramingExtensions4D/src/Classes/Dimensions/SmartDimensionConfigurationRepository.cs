/*
 * Manages a folder of measure-rule configurations for smart dimensioning and upgrades each
 * configuration as it is loaded. GetRepository points the repository at a folder and creates the
 * folder if needed. When that folder has no .xml files, it copies every configuration from the
 * component library folder for the active unit type into it. AfterDeserialize changes each loaded
 * MeasureConfiguration in place: it refreshes dimension types against the document, migrates
 * built-in filters, adds or converts the rebar rule, turns off measure joining for grid and level
 * rules, and folds hosted point-based rules into the Face group. GetDefaultConfiguration and
 * GetPath build on GetRepository and the path helpers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<MeasureConfiguration>
    {
        private static readonly string _defaultConfigurationName = "Default Configuration";
        private readonly Document _doc;

        /// <summary>
        /// Created in the constructor from the same Document, and used only by AfterDeserialize.
        /// </summary>
        private readonly MeasureConfigurationRefreshDimensionTypesHelper _refreshConfigurationHelper;

        public List<MeasureConfiguration> AllMeasureRuleConfigs;


        /// <summary>
        /// The path is wrapped in a QuickProvider for the base class. The document and helper are
        /// set after the base constructor has run.
        /// </summary>
        public SmartDimensionConfigurationRepository(string path, Document doc) :
            base(new QuickProvider<string>(path))
        {
            _doc = doc;
            _refreshConfigurationHelper = new MeasureConfigurationRefreshDimensionTypesHelper(_doc);
        }

        /// <summary>
        /// Uses GetPath, so the folder includes the CONF_PREFIX subfolder.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc)
        {
            var path = GetPath();
            return GetRepository(doc, path);
        }

        /// <summary>
        /// The repository is returned even when creating or seeding the folder throws, because both
        /// try blocks swallow every exception.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc, string path)
        {
            var newRepository = new SmartDimensionConfigurationRepository(path, doc);

            try
            {
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);

                // Seeding happens only when the folder has no top-level .xml file, so a folder
                // with even one configuration is left alone.
                if (!Directory.GetFiles(path, "*.xml").Any())
                {
                    var woodFramingCltAppLocation = ConfigAppDomain.GetComponentLibaryPath();
                    var unitTypeCurrentlyActive = ConfigAppDomain.GetComponentLibraryUnitType();

                    var guidelinesConfRepo =
                        new SmartDimensionConfigurationRepository(Path.Combine(woodFramingCltAppLocation,
                            unitTypeCurrentlyActive,
                            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME), doc);
                    // If a Save fails partway, the configurations saved before it stay in the
                    // target folder and the rest are skipped.
                    try
                    {
                        foreach (var dimensionRuleConfig in guidelinesConfRepo.Get())
                            newRepository.Save(dimensionRuleConfig);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return newRepository;
        }

        /// <summary>
        /// Returns true only when the folder exists and directly contains at least one .xml file;
        /// subfolders are not searched.
        /// </summary>
        public static bool HasConfigurations(string path)
        {
            if (!Directory.Exists(path))
            {
                return false;
            }

            if (!Directory.GetFiles(path, "*.xml").Any())
            {
                return false;
            }

            return true;
        }

        public static string GetPath()
        {
            return GetPathToFrameDimensioningNewConfigurationsMainFolder(true);
        }

        /// <summary>
        /// Building the repository can seed the folder as a side effect. The method first tries the
        /// configuration named by _defaultConfigurationName; any exception from that lookup is
        /// ignored. It then falls back to the first configuration, and returns null when there are
        /// none.
        /// </summary>
        public static MeasureConfiguration GetDefaultConfiguration(Document doc)
        {
            MeasureConfiguration defaultConfig = null;
            var repo = SmartDimensionConfigurationRepository.GetRepository(doc);

            try
            {
                defaultConfig = repo.Get(_defaultConfigurationName).Value;
            }
            catch
            {
            }

            if (defaultConfig == null)
                defaultConfig = repo.Get().FirstOrDefault();

            return defaultConfig;
        }

        /// <summary>
        /// A call with no arguments binds to this overload, not to the optional-parameter one, and
        /// yields the folder without the CONF_PREFIX segment.
        /// </summary>
        public static string GetPathToFrameDimensioningNewConfigurationsMainFolder()
        {
            return GetPathToFrameDimensioningNewConfigurationsMainFolder(false);
        }

        /// <summary>
        /// Example: with no wood-framing CLT, the path is commonTool\Shop Drawing
        /// Configurations\SDIM_CONFS_FOLDER_NAME, plus CONF_PREFIX when the flag is true. Under
        /// wood-framing CLT the application folder is empty, and Path.Combine skips empty segments.
        /// In the truss case, the base switches to the non-changing common tool folder.
        /// </summary>
        public static string GetPathToFrameDimensioningNewConfigurationsMainFolder(bool appendMetricIperial = false)
        {
            var windowsCapabilitiesAppLocation = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();
            var applicationFolder = "Shop Drawing Configurations";
            if (ConfigAppDomain.IsWoodFramingClt())
            {
                if (GLOBAL_PARAMETERS.IsTruss)
                    windowsCapabilitiesAppLocation = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolderNotChanging();
                applicationFolder = "";
            }


            if (appendMetricIperial)
                return Path.Combine(windowsCapabilitiesAppLocation, applicationFolder, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME,
                    GLOBAL_PARAMETERS.CONF_PREFIX);

            return Path.Combine(windowsCapabilitiesAppLocation, applicationFolder, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
        }

        /// <summary>
        /// Objects that are not a MeasureConfiguration pass through untouched. The steps run in a
        /// fixed order, and each one mutates dConfig in place.
        /// </summary>
        protected override void AfterDeserialize<T>(T config)
        {
            if (config != null)
            {
                var dConfig = config as MeasureConfiguration;
                if (dConfig != null)
                {
                    _refreshConfigurationHelper?.Refresh(dConfig, _doc);

                    DimensionBuiltinFiltersMigrator.Migrate(dConfig);

                    AddRebarRuleIfMissing(dConfig);
                    DisableLevelsAndGridsJoining(dConfig);
                    CombineFaceAndHostPointBasedRulesToNewFaceBased(dConfig);
                }
            }
        }

        /// <summary>
        /// Every rule whose category is Grids or Levels gets JoinMeasures = false. An exception
        /// stops the loop, and the rules already changed keep the change.
        /// </summary>
        private void DisableLevelsAndGridsJoining(MeasureConfiguration conf)
        {
            try
            {
                conf.GetRules()
                    .Where(r =>
                        r.Category.IsCategoryOneOf(BuiltInCategory.OST_Grids,
                            BuiltInCategory.OST_Levels)).ForEachExt(r =>
                    {
                        r.CommonDetails.JoinMeasures = false;
                    });
            }
            catch
            {
            }
        }

        /// <summary>
        /// If no rule has the Rebar category, a factory rebar rule is appended. If exactly one
        /// rebar rule exists and it is not a RebarMeasureRule, that rule is replaced. With two or
        /// more rebar rules, nothing is changed.
        /// </summary>
        private static void AddRebarRuleIfMissing(MeasureConfiguration conf)
        {
            try
            {
                if (conf.Rules.All(x => x.Category != (long)BuiltInCategory.OST_Rebar))
                {
                    var rebarRule = DefaultMeasureConfigurationFactory.GetRebarRule(DefaultMeasureConfigurationFactory
                        .GetRebarAvailableViews());
                    conf.Rules.Add(rebarRule);
                }


                if (conf.Rules.Count(x => x.Category == (long)BuiltInCategory.OST_Rebar) == 1)
                {
                    var e = conf.Rules.First(x => x.Category == (long)BuiltInCategory.OST_Rebar);
                    if (!(e is RebarMeasureRule))
                        try
                        {
                            var nEr =
                                DefaultMeasureConfigurationFactory.GetRebarRule(DefaultMeasureConfigurationFactory
                                    .GetRebarAvailableViews());

                            ReflectionUtils.CopyBaseClassValuesToDerivedClass(e, nEr);

                            // Inserting at the old index pushes e one place down, so removing e
                            // afterwards leaves nEr at e's original position.
                            var indx = conf.Rules.IndexOf(e);
                            conf.Rules.Insert(indx, nEr);
                            conf.Rules.Remove(e);
                            // Example: with four or more measure details where [3] is
                            // East_Elevation, entry [3] becomes a new MeasureDetails whose only
                            // set property is West_Elevation.
                            if (nEr.MeasureDetails.Length > 3 && nEr.MeasureDetails[3].ViewType ==
                                ElementViewType.East_Elevation)
                                nEr.MeasureDetails[3] = new MeasureDetails
                                { ViewType = ElementViewType.West_Elevation };
                        }
                        catch
                        {
                        }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// FindAll returns a separate list, so removing the hosted rules from conf.Rules does not
        /// empty hostPointBasedRules. Nothing changes when no rule is hosted point-based.
        /// </summary>
        private static void CombineFaceAndHostPointBasedRulesToNewFaceBased(MeasureConfiguration conf)
        {
            try
            {
                var hostPointBasedRules = conf.Rules.FindAll(r => r.IsHostedPointBaseDetails());
                if (hostPointBasedRules.Any())
                {
                    // This runs before the hosted rules join the Face group, so only rules already
                    // in that group get AllPoints.
                    conf.Rules.FindAll(r => r.GroupId == (int)ChainingPointsType.Face).ForEachExt(r =>
                    {
                        r.CommonDetails.FilterElementsConfig.FaceOrHostBasedFilter =
                            PointFaceOrHostBasedFilter.AllPoints;
                    });

                    conf.Rules.RemoveAll(r => r.IsHostedPointBaseDetails());

                    hostPointBasedRules.ForEachExt(r => r.GroupId = (int)ChainingPointsType.Face);

                    hostPointBasedRules.ForEachExt(r =>
                    {
                        r.CommonDetails.FilterElementsConfig.FaceOrHostBasedFilter =
                            PointFaceOrHostBasedFilter.OnlyHosted;
                    });

                    // Hosted rules without any measure are dropped. The rest are appended at the
                    // end of conf.Rules as Face rules limited to hosted points.
                    hostPointBasedRules.RemoveAll(x => !x.HasAnyMeasure());

                    conf.Rules.AddRange(hostPointBasedRules);
                }
            }
            catch
            {
            }
        }
    }
}
