// Stands in for Revit's Autodesk.Revit.DB.DefinitionFile: a shared parameter file's groups.
namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        public DefinitionFile(string filename) { Filename = filename; }

        public string Filename { get; }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }
}
