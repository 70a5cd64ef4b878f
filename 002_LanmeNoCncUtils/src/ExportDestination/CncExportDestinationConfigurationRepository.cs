/*
 * Stores export destination configurations and guarantees that at least one exists. The
 * constructor is private, so instances come only from GetRepository. GetRepository initialises the
 * base repository and, if nothing was loaded, writes a default configuration and reloads.
 * GetPathToConfigs places the configurations in the application data and tool folder and creates
 * that folder when it is missing.
 */
using System.Linq;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.CncUtils.ExportDestination;

public class CncExportDestinationConfigurationRepository : GenericRepository<CncExportDestinationConfiguration>
{
    CncExportDestinationConfigurationRepository()
        : base(false)
    {
    }

    private void CheckIfAnyAvailable()
    {
        if (!Configurations.Any())
        {
            var configuration = new CncExportDestinationConfiguration();

            // A new configuration starts with an empty Items list, so this branch always runs here
            // and adds one entry that points at the application data and tool folder.
            if (configuration.Items == null || configuration.Items.Count != 1)
            {
                configuration.Items = new System.Collections.Generic.List<Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel>()
                    {
                        new MultiSelectItemWithBrowseCommandModel()
                        {
                            Item = ApplicationData.GetApplicationDataAndToolFolder(),
                            DisplayName = string.Empty
                        }
                    };
            }

            // With no name given, Persist writes the fixed default file, and the reload that
            // follows lets the repository see it.
            configuration.Persist();

            ReLoad();
        }
    }

    public static CncExportDestinationConfigurationRepository GetRepository()
    {
        var rep = new CncExportDestinationConfigurationRepository();

        rep.Init();

        rep.CheckIfAnyAvailable();

        return rep;
    }

    public override string GetPath()
    {
        return GetPathToConfigs();
    }
    public static string GetPathToConfigs()
    {
        var folder = ApplicationData.GetApplicationDataAndToolFolder();

        // Failures to create the folder are ignored, and the path is returned either way.
        try
        {
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
        }
        catch
        {

        }

        return folder;
    }
}
