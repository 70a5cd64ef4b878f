/*
 * Pairs a group of same-type assembly instances with the instance chosen as its main one. The
 * selector constructor finds the same-type instances itself and lets a selector, or the
 * overridable default when none is given, pick the main. It falls back to the input when the
 * selector returns nothing. The list constructor makes the input the main instance without looking
 * anything up.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public class MainAssemblyAndCopies : MainAssemblyBase
    {
        private readonly AssemblyInstance _inputAssemblie;


        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, Func<List<AssemblyInstance>, AssemblyInstance> getMainAssemblie)
        {
            getMainAssemblie ??= GetMainAssemblie;
            _inputAssemblie = inputAssembly;
            var copies = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(_inputAssemblie);
            var main = getMainAssemblie(copies);
            // When the selector returns null, the input becomes the main instance, so IsValid can
            // then fail only if the input itself is null.
            main ??= inputAssembly;
            Init(main, copies);
        }


        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, List<AssemblyInstance> assembliesOfSameType)
        {
            _inputAssemblie = inputAssembly;
            Init(inputAssembly, assembliesOfSameType);
        }

        /// <summary>
        /// Runs from the constructor when no selector is passed, so an override executes before any
        /// subclass constructor body has run.
        /// </summary>
        public virtual AssemblyInstance GetMainAssemblie(List<AssemblyInstance> assembliesOfSameType)
        {
            return FramingAssemblyManagerUtils.GetMainAssemblie(assembliesOfSameType);
        }

        public bool IsValid()
        {
            return MainAssemblie != null;
        }
    }
}
