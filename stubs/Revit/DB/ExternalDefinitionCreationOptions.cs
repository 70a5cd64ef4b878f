// Stands in for Revit's Autodesk.Revit.DB.ExternalDefinitionCreationOptions.
namespace Autodesk.Revit.DB
{
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType)
        {
            Name = name;
            Type = dataType;
        }

        public string Name { get; set; }

        public ForgeTypeId Type { get; set; }

        public System.Guid? GUID { get; set; }

        public string Description { get; set; }

        public bool Visible { get; set; } = true;

        public bool UserModifiable { get; set; } = true;
    }
}
