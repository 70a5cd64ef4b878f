/*
 * Supplies CncTypeSelectionSettings through IFactory, building a fresh instance with its
 * parameterless constructor on each Construct call.
 */
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection
{
    public class DefaultSettingsFactory : IFactory<CncTypeSelectionSettings>
    {
        public CncTypeSelectionSettings Construct() => new CncTypeSelectionSettings();
    }
}
