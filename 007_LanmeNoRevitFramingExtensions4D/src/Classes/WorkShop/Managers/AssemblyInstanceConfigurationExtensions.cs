using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public static class AssemblyInstanceConfigurationExtensions
    {
        /// <summary>
        /// The configuration the assembly is made by (GetAssemblyConfiguration) with the document's
        /// dimensioning configurations; null when the assembly has none.
        /// </summary>
        public static AssemblyInstanceConfiguration GetInstanceConfiguration(this AssemblyInstance assembly)
        {
            var configuration = assembly.GetAssemblyConfiguration();
            return configuration == null
                ? null
                : new AssemblyInstanceConfiguration(configuration, assembly.Document.GetAllDimensioningConfigsFull());
        }
    }
}
