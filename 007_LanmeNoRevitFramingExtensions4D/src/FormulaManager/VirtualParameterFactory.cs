/*
 * Gives the persister of a beam's virtual parameters.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public static class VirtualParameterFactory
    {
        public static IPersistVirtualParameter Create() => new VirtualParameterPersister();
    }
}
