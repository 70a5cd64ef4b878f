/*
 * Copies a workshop AssemblyInfo record onto an assembly instance and writes its creation date to
 * the ASSEMBLY_CREATED parameter of both the assembly and its main element.
 */
using Ac;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using System.Globalization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public static class SmartAssembliesChangeTypeUtils
    {
        public static void SetAssemblyInfo(AssemblyInfo assemblyInfo, AssemblyInstance ass)
        {
            assemblyInfo.Persist(ass);
            // The date is formatted with the current culture, so the same date can produce
            // different text on machines with different regional settings, such as day-first or
            // month-first order.
            ParameterUtilsAc.SetParameterValue(ass, GLOBAL_SETTINGS.ASSEMBLY_CREATED,
                assemblyInfo.DateOfCreation.ToString(CultureInfo.CurrentCulture));

            // When the assembly has no main element, only the assembly itself receives the date.
            var main = AssemblyUtils.GetMainElementOfAssembly(ass);
            if (main != null)
                ParameterUtilsAc.SetParameterValue(main, GLOBAL_SETTINGS.ASSEMBLY_CREATED, assemblyInfo.DateOfCreation.ToString(CultureInfo.CurrentCulture));
        }
    }
}
