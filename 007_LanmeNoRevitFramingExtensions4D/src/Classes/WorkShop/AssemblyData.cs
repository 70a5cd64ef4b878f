using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>The assembly a workshop view is made for, as the view set-up needs it (its name for the view names).</summary>
    public class AssemblyData
    {
        public AssemblyData(AssemblyInstance assembly)
        {
            Assembly = assembly;
            AssemblyName = assembly?.AssemblyTypeName ?? "";
        }

        public AssemblyInstance Assembly { get; }

        public string AssemblyName { get; }
    }
}
