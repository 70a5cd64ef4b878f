/*
 * Builds a per-folder configuration repository and migrates it for the given configuration type
 * before any caller sees it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public static class SmartDetailsConfigurationRepositoryFactory
{
    public static SmartDetailsConfigurationRepository Get(string path, Document doc,
        SmartDetailsConfigurationType configType)
    {
        var repo = new SmartDetailsConfigurationRepository(path, doc);
        // Migration runs on the freshly loaded repository, so callers always receive migrated
        // contents.
        SmartDetailsRepositoryMigrator.Migrate(repo, configType, doc);
        return repo;
    }
}
