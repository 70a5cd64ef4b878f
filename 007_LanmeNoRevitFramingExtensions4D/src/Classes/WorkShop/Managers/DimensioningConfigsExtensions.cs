using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>The dimensioning configurations assemblies of a document are dimensioned by.</summary>
    public static class DimensioningConfigsExtensions
    {
        /// <summary>Every dimensioning configuration of the configurations' folder, read from disk now, sorted by name.</summary>
        public static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFull(this Document doc)
        {
            return AssemblyWorkshopConfigRepository.GetRepository().GetConfigBaseInfo();
        }
    }
}
