/*
 * Locates and seeds the folder of smart-dimension configuration XML files. GetRepository opens the
 * repository at GetPath. When that folder holds no XML files, it saves a default configuration
 * built from point-based rules, plus every configuration read from the component library's unit
 * folder. The path helpers combine the shared root folder with the configuration folder name.
 * LoadAvailableConfigurations turns the stored configurations into display items sorted by name,
 * with a localized "none" entry first.
 */
using LanmeNo.Common.Model;
using LanmeNo.Repository.Configuration;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;

public class SmartDimensionsInSmartAssembliesConfigurationRepository : SmartDimensionConfigurationRepository
{
    public SmartDimensionsInSmartAssembliesConfigurationRepository(string path, Document doc)
        : base(path, doc)
    {
    }

    public static SmartDimensionConfigurationRepository GetRepository(Document doc)
    {
        var fullPath = GetPath();

        var repo = GetRepository(doc, fullPath);

        // Directory.GetFiles searches only the top level, so XML files in subfolders do not
        // prevent seeding.
        if (!Directory.GetFiles(fullPath, "*.xml").Any())
        {
            try
            {
                var defConfig = new OnlyPointBasedRulesMeasureConfigurationFactory().Create("Default Configuration");

                repo.Save(defConfig);

                var spectraRoot = ConfigAppDomain.GetComponentLibaryPath();

                var spectraUnit = ConfigAppDomain.GetComponentLibraryUnitType();

                // Configurations are read from a separate repository rooted in the component
                // library and copied one by one into the local repository.
                var allConfigsSpectraFolder = new SmartDimensionConfigurationRepository(
                    Path.Combine(spectraRoot, spectraUnit, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME),
                    doc).Get();

                foreach (var config in allConfigsSpectraFolder)
                    repo.Save(config);
            }
            catch
            {
                //no need to care if something fails, on deeper access the exception is handled
            }
        }

        return repo;
    }

    /// <summary>
    /// Adds CONF_PREFIX as a third path segment; GetPathWithoutMetricImperialPrefix stops at the
    /// configuration folder.
    /// </summary>
    public static string GetPath()
    {
        return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME, GLOBAL_PARAMETERS.CONF_PREFIX);
    }

    public static string GetPathWithoutMetricImperialPrefix()
    {
        return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
    }

    public static string GetSmartDimnsionsInSmartAssembliesAppSettingsPath()
    {
        return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(),
            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME, "Settings");
    }

    public static List<DisplayModel<ConfigurationNameAndGuid>> LoadAvailableConfigurations()
    {
        // Goes through GetRepository, so listing the configurations can also seed the folder. Each
        // item uses the configuration ID string as its key.
        var allConfigs = SmartDimensionsInSmartAssembliesConfigurationRepository.GetRepository(GLOBAL_SETTINGS.DocumentStatic).Get()
            .Select(x => new DisplayModel<ConfigurationNameAndGuid>(
                x.ID.ToString(),
                x.Name,
                new ConfigurationNameAndGuid { ConfigurationName = x.Name, GUID = x.ID.ToString() }))
            .OrderBy(x => x.Name)
            .ToList();

        // Inserted after sorting, at index 0, so the "none" entry with key "-1" always appears
        // first.
        allConfigs.Insert(0, new DisplayModel<ConfigurationNameAndGuid>(
            "-1",
            Ac.Mui.Localization.GetString("cNone"),
            ConfigurationNameAndGuid.GetNone(Ac.Mui.Localization.GetString("cNone"))));

        return allConfigs;
    }
}
