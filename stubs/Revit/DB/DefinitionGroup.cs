// Stands in for Revit's Autodesk.Revit.DB.DefinitionGroup: a named group of a shared parameter file.
namespace Autodesk.Revit.DB
{
    public class DefinitionGroup
    {
        public DefinitionGroup(string name)
        {
            Name = name;
            Definitions = new Definitions(this);
        }

        public string Name { get; }

        public Definitions Definitions { get; }

        internal DefinitionFile File { get; set; }
    }
}
