/*
 * Finds assembly instances in a document by assembly type name and picks the main one among them,
 * either by a boolean global parameter or by whether it owns any assembly views. Lookups that
 * throw are swallowed and yield an empty list or false.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    public static class FramingAssemblyManagerUtils
    {

        public static List<AssemblyInstance> GetAllAssemblyInstancesOfSameType(AssemblyInstance assemblie)
        {
            if (assemblie != null)
            {
                return GetAllAssemblyInstancesOfType(assemblie.Document, assemblie.AssemblyTypeName);
            }
            // A null assembly gives an empty list rather than null.
            return new();
        }

        public static List<AssemblyInstance> GetAllAssemblyInstancesOfType(Document doc, string assemblyTypeName)
        {
            List<AssemblyInstance> result = new();
            try
            {
                // String equality here is ordinal and case-sensitive, so names that differ only in
                // case count as different types.
                return doc.GetElements<AssemblyInstance>().FindAll(x => x.AssemblyTypeName == assemblyTypeName).ToList();
            }
            catch { }
            return result;
        }

        public static AssemblyInstance GetMainAssemblie(List<AssemblyInstance> assemblies)
        {
            // Returns the first flagged instance in list order, or null if none is flagged.
            return assemblies.FirstOrDefault(x => x.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY));
        }

        public static AssemblyInstance GetMainAssemblieByOwningViews(IEnumerable<AssemblyInstance> assemblies)
        {
            return assemblies.FirstOrDefault(x => x.GetAllAssemblyViews().Count > 0);
        }

        public static bool IsMainAssemblieByOwningViews(AssemblyInstance assemblie)
        {
            try
            {
                if (assemblie != null)
                {
                    return assemblie.GetAllAssemblyViews().Count > 0;
                }
            }
            catch { }
            return false;
        }
    }
}
