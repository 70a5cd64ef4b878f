/*
 * Assembly view configuration repository built from a given library path and document, always
 * passing false as the base constructor's third argument.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyViewConfigRepositoryFromLibrary: AssemblyViewConfigRepository
    {
        public AssemblyViewConfigRepositoryFromLibrary(Document doc, string path) : base(path, doc, false)
        {

        }
    }
}
