/*
 * Replacer for smart assemblies that also keeps makeshift detail views tied to an assembly across
 * a type change. The document's makeshift views are grouped by host once, when the replacer is
 * built. PreChangeGetFreeViews picks the views that belong to an assembly, and
 * PostChangeSetFreeViews stamps each of them with the assembly's UniqueId, so the two must be
 * called as a pair around each change. PostChangeType also copies the main instance's workshop
 * AssemblyInfo to every listed instance.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public class SmartAssembliesAssemblyReplacer : AssemblyReplacer
    {
        /// <summary>
        /// A snapshot taken in the constructor; views created afterwards are not in it.
        /// </summary>
        private Dictionary<string, List<ViewSection>> _groupedMakeshiftViews;
        private List<View> _assemblyFreeViews;

        public SmartAssembliesAssemblyReplacer(AssemblyInstance mainAssemblie, Transaction tr) : base(mainAssemblie, tr)
        {
            _groupedMakeshiftViews = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(mainAssemblie.Document);
        }

        public override void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            base.PostChangeType(asseembliesWithSameTypeAsMain);
            var mainAssemblyAssembyInfo = WorkShop.ExtendedData.AssemblyInfo.Get(_mainAssemblie);
            // If the main instance has no AssemblyInfo, the copies are left as they are.
            if (mainAssemblyAssembyInfo != null)
            {
                foreach (var ass in asseembliesWithSameTypeAsMain)
                {
                    SmartAssembliesChangeTypeUtils.SetAssemblyInfo(mainAssemblyAssembyInfo, ass);
                }
            }
        }


        public void PreChangeGetFreeViews(AssemblyInstance assembly)
        {
            _assemblyFreeViews = DetailViewMakeshiftAssemblyUtils.GetHostViews(_groupedMakeshiftViews, assembly);
        }

        public void PostChangeSetFreeViews(AssemblyInstance assembly)
        {
            try
            {
                if (_assemblyFreeViews != null)
                    foreach (var view in _assemblyFreeViews)
                    {
                        // The UniqueId of the instance passed in is written, so this must be the
                        // instance that exists after the type change.
                        new MakeshiftAssemblyIdentity(assembly.UniqueId).PersistOn(view);
                    }
            }
            catch
            {
            }
            finally
            {
                // Reset even after an error, so a later call without a fresh PreChangeGetFreeViews
                // stamps no views.
                _assemblyFreeViews = new List<View>();
            }
        }
    }
}
