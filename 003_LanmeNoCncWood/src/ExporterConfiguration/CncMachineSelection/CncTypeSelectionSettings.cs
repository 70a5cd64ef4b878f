/*
 * Holds the stored CNC machine choice and builds the XML file repository for it in the application
 * data folder.
 */
#region

using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection;

public class CncTypeSelectionSettings
{
    public CncSelectedMachine CncMachineSettings { get; set; }

    public CncTypeSelectionSettings()
    {
        // Creating the machine settings here keeps CncMachineSettings non-null on every new
        // instance.
        CncMachineSettings = new CncSelectedMachine();
    }

    public static IRepository<CncTypeSelectionSettings> ConstructRepository()
    {
        return XmlFileRepository<CncTypeSelectionSettings>
            .Create(AppDomainUtils.ApplicationData.GetFileName("CncMachineSelectionSettings.xml"))
            .SetDefaultProvider(new DefaultSettingsFactory());
    }
}
