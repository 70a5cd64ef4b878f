using System;
using LanmeNo.Common.DTO;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// A workshop (shop drawing) configuration as kept in its XML file: its name and id, and the
    /// assembly views it makes.
    /// </summary>
    [Serializable]
    public class DefaultWorkShopmanager : IWorkShopmanager
    {
        public string ConfigurationName { get; set; } = "";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public AssemblyViewConfig AssemblyViewsConfig { get; set; } = new AssemblyViewConfig();

        /// <summary>The configuration's id and name, as an assembly records the configuration it was made by.</summary>
        public EntryGuidAndName GetConfigurationData()
        {
            return new EntryGuidAndName { Guid = GUID, Name = ConfigurationName };
        }
    }
}
