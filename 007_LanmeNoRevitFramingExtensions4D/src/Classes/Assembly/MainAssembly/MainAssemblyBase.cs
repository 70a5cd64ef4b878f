/*
 * Holds a main assembly instance together with the list of all assembly instances of its type, and
 * exposes both through settable properties. The constructors fill them through Init, either from a
 * caller's list or by looking up the instances that share the main one's type. The parameterless
 * constructor leaves both null so that a subclass can call Init later.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public class MainAssemblyBase
    {
        private AssemblyInstance _mainAssemblie;
        /// <summary>
        /// Protected so subclasses can read it; it stays null until Init runs, and nothing here
        /// checks that it contains the main instance.
        /// </summary>
        protected List<AssemblyInstance> _allAssembliesOfMainType;

        public MainAssemblyBase()
        {
        }

        public MainAssemblyBase(AssemblyInstance mainAssembly)
        {
            Init(mainAssembly, FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(mainAssembly));
        }

        public MainAssemblyBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType)
        {
            Init(mainAssemblie, allAssembliesOfSameType);
        }


        public AssemblyInstance MainAssemblie
        {
            get => _mainAssemblie;
            set => _mainAssemblie = value;
        }

        public List<AssemblyInstance> AllAssembliesOfMainType
        {
            get => _allAssembliesOfMainType;
            set => _allAssembliesOfMainType = value;
        }

        /// <summary>
        /// Stores the references as given without copying the list, so later changes to the
        /// caller's list show through AllAssembliesOfMainType.
        /// </summary>
        protected void Init(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType)
        {
            _mainAssemblie = mainAssemblie;
            _allAssembliesOfMainType = allAssembliesOfSameType;
        }
    }
}
