/*
 * Builds MainAssemblyAndCopies groups from a list of assembly instances, one group per assembly
 * type name, and picks each group's main instance with a selector. Group uses
 * GetMainAssemblieByOwningViews, and the framing variant uses the global framing callback. The SA
 * entry point calls Group only when its mode setting is on; otherwise it wraps each instance alone
 * as its own main.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public static class MainAssemblyAndCopiesUtils
    {
        /// <summary>
        /// Example: with the mode off, three instances of one type give three single-member groups,
        /// each its own main; with it on, they give one group.
        /// </summary>
        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesSA(List<AssemblyInstance> assemblies)
        {
            List<MainAssemblyAndCopies> list = new List<MainAssemblyAndCopies>();
            if(GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE)
            {
                list = Group(assemblies);
            } else
            {
                foreach(var a in assemblies)
                {
                    list.Add(new MainAssemblyAndCopies(a, new List<AssemblyInstance> { a }));
                }
                
            }

            return list;
        }


        public static List<MainAssemblyAndCopies> Group(List<AssemblyInstance> assemblies)
        {
            var list = new List<MainAssemblyAndCopies>();
            try
            {
                // Instances named A, A, B give two groups. Only the first instance of each group
                // is passed on, and the constructor looks up the full set of same-type instances
                // itself, so later group members do not shape the result.
                var groupedElements = assemblies.GroupBy(x => x.AssemblyTypeName);
                foreach (var group in groupedElements)
                {
                    var mainAss =
                        new MainAssemblyAndCopies(group.FirstOrDefault(),
                            FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    list.Add(mainAss);
                }
            }
            catch
            {
                throw;
            }

            return list;
        }


        /// <summary>
        /// Works like Group except that each type's main instance comes from
        /// GLOBAL_SETTINGS.FramingMainAssemblyCallback. If that callback is null, the constructor
        /// falls back to its virtual GetMainAssemblie.
        /// </summary>
        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesFraming(List<AssemblyInstance> assemblies)
        {
            var list = new List<MainAssemblyAndCopies>();
            try
            {
                var groupedElements = assemblies.GroupBy(x => x.AssemblyTypeName);
                foreach (var group in groupedElements)
                {
                    var mainAss =
                        new MainAssemblyAndCopies(group.FirstOrDefault(),
                           GLOBAL_SETTINGS.FramingMainAssemblyCallback);
                    list.Add(mainAss);
                }
            }
            catch
            {
                throw;
            }

            return list;
        }
    }
}
