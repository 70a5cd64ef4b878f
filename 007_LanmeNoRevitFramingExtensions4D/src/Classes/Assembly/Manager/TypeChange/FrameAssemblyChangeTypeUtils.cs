/*
 * Writes a frame assembly configuration record onto an assembly instance by calling the record's
 * own Perist method.
 */
using Ac;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public static class FrameAssemblyChangeTypeUtils
    {
        public static void SetAssemblyInfo(Persistance.FrameAssemblyInfo assemblyInfo, AssemblyInstance ass)
        {
            assemblyInfo.Perist(ass);
        }
    }
}
