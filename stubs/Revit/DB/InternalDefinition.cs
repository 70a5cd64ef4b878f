// Stands in for Revit's Autodesk.Revit.DB.InternalDefinition: the definition of a parameter held in a document.
using System.Linq;
using System.Collections.Generic;
using System;

namespace Autodesk.Revit.DB
{
    public class InternalDefinition : Definition
    {
        private static long _nextId = 500000;

        public InternalDefinition(string name, ForgeTypeId dataType, BuiltInParameter builtInParameter = BuiltInParameter.INVALID)
            : base(name, dataType)
        {
            BuiltInParameter = builtInParameter;
            Id = builtInParameter != BuiltInParameter.INVALID ? new ElementId(builtInParameter) : new ElementId(++_nextId);
        }

        public BuiltInParameter BuiltInParameter { get; }

        public ElementId Id { get; }

        public bool VariesAcrossGroups { get; set; }

        /// <summary>Stand-in only: the GUID when the parameter is a shared one bound in the document.</summary>
        public Guid? SharedGuid { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>Lets the parameter's value vary between group instances; answers the group members whose value changed (none in the stand-in).</summary>
        public ICollection<ElementId> SetAllowVaryBetweenGroups(Document document, bool allowVaryBetweenGroups)
        {
            VariesAcrossGroups = allowVaryBetweenGroups;
            return new List<ElementId>();
        }
    }
}
