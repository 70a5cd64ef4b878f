// Stands in for Revit's Autodesk.Revit.DB.FamilyParameter: a parameter of a family document.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyParameter
    {
        internal FamilyParameter(InternalDefinition definition, bool isInstance)
        {
            Definition = definition;
            IsInstance = isInstance;
            StorageType = StorageType.Double;
        }

        public InternalDefinition Definition { get; }

        public bool IsInstance { get; }

        public StorageType StorageType { get; set; }

        public string Formula { get; set; }

        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);

        public bool IsShared => Definition.SharedGuid != null;

        public System.Guid GUID => Definition.SharedGuid ?? System.Guid.Empty;

        internal string Description { get; set; }

        internal List<Parameter> AssociatedParameters { get; } = new List<Parameter>();

        public ParameterSet AssociatedParametersSet => new ParameterSet(AssociatedParameters);

        public ForgeTypeId GetUnitTypeId() => new ForgeTypeId(string.Empty);
    }
}
