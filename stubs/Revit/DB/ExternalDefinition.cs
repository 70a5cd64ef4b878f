// Stands in for Revit's Autodesk.Revit.DB.ExternalDefinition: a shared parameter's definition from a shared parameter file.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, ForgeTypeId dataType, Guid guid) : base(name, dataType)
        {
            GUID = guid;
        }

        public Guid GUID { get; }

        public string Description { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public bool UserModifiable { get; set; } = true;

        public DefinitionGroup OwnerGroup { get; internal set; }
    }
}
