/*
 * Frame-specific replacer: after the base post-change step, it copies the main assembly's stored
 * frame configuration onto every instance in the list. Because FrameAssemblyManager passes the
 * full list, the main instance receives its own configuration again.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public class FrameAssemblyRelacer : AssemblyReplacer
    {
        public FrameAssemblyRelacer(AssemblyInstance mainAssemblie, Transaction tr) : base(mainAssemblie, tr)
        {
        }

        public override void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            base.PostChangeType(asseembliesWithSameTypeAsMain);
            SetAsseblyInfo(_mainAssemblie, asseembliesWithSameTypeAsMain);
        }

        public static void SetAsseblyInfo(AssemblyInstance main,
            List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            try
            {
                var assemblyConfigInfoOfMainAssemblie = Persistance.FrameAssemblyInfoExtensions.Get(main);
                // If the main instance has no configuration, the copies are left untouched. Any
                // error is swallowed, so a failure part way through silently skips the remaining
                // instances.
                if (assemblyConfigInfoOfMainAssemblie.AssemblyConfiguration != null)
                {
                    foreach (var assemblieReplaced in asseembliesWithSameTypeAsMain)
                    {
                        FrameAssemblyChangeTypeUtils.SetAssemblyInfo(assemblyConfigInfoOfMainAssemblie, assemblieReplaced);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
