/*
 * A project material as a host type's layer link keeps it: its id, name and unique id, compared by
 * unique id like any other stored element.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Frame.Layers
{
    public class PersistableMaterial : PersistableElement
    {
        public PersistableMaterial()
        {
        }

        public PersistableMaterial(Material material) : base(material)
        {
        }
    }
}
