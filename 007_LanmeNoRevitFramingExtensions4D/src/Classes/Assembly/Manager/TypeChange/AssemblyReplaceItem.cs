/*
 * Keeps the location state an assembly had when it was chosen for deletion and replacement, so
 * that AssemblyReplacer can put the replacing copy back at that place.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public class AssemblyReplaceItem
    {
        private AssemblyInstanceLocationState _orgLocationInfo;

        public AssemblyReplaceItem(AssemblyInstance assembly)
        {
            _orgLocationInfo = new AssemblyInstanceLocationState(assembly);
        }

        public AssemblyInstanceLocationState OrgLocationInfo
        {
            get => _orgLocationInfo;
            set => _orgLocationInfo = value;
        }
    }
}
