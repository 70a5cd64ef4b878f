/*
 * The repository the modify window works on when one part's split is changed: it reads no folder;
 * it starts with the part's own configuration (its sheathing or its paneling configuration,
 * whichever is of type T) and is then given the list to show. Its default is the first
 * configuration, the part's own. OnDeserializedFillNeededData gives a configuration read back from
 * the part the same model data the folder repository gives the configurations it reads.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    using System.Collections.Generic;
    using LanmeNo.Repository.Common;
    using LanmeNo.Repository.Configuration;
    using LanmeNo.Repository.Repositories.Implementations;

    public class ModifySingePartOrSheathingConfigurationVmRepository<T> : GenericRepository<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public ModifySingePartOrSheathingConfigurationVmRepository(PartOrSheathingConfiguration partOrSheathingConfiguration) : base(false)
        {
            var config = partOrSheathingConfiguration.SheathingConfiguration as T ?? partOrSheathingConfiguration.PanelingConfiguration as T;
            _configurations = new List<DeserializedObjectFromFile<T>> { new DeserializedObjectFromFile<T>(config, string.Empty) };
        }

        /// <summary>The folder of the configurations of type T, as for the folder repository.</summary>
        public override string GetPath() => new PartOrSheathingConfigurationVmRepository<T>().GetPath();

        public static void OnDeserializedFillNeededData(T config)
        {
            PartOrSheathingConfigurationVmRepository<T>.FilllConfigurationsDataAfterReadFromDisk(
                new List<DeserializedObjectFromFile<T>> { new DeserializedObjectFromFile<T>(config, string.Empty) });
        }
    }
}
