using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>The workshop configuration an assembly was made by.</summary>
    public static class AssemblyConfigurationExtensions
    {
        /// <summary>The configuration named in the assembly's framing-assembly data, else the project's default one.</summary>
        public static DefaultWorkShopmanager GetAssemblyConfiguration(this AssemblyInstance assembly)
        {
            if (assembly == null)
                return null;
            AssemblyViewConfigRepository repository = AssemblyViewConfigRepository.GetRepository(assembly.Document);
            string name = assembly.Get()?.AssemblyConfiguration?.Name;
            return (string.IsNullOrWhiteSpace(name) ? null : repository.GetConfiguration(name)) ?? repository.GetDefaultConfig()?.Item;
        }
    }
}
