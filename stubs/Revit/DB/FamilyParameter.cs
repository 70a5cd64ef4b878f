// Stands in for Revit's Autodesk.Revit.DB.FamilyParameter: a parameter of a family document.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyParameter
    {
        internal FamilyParameter(InternalDefinition definition, bool isInstance)
        {
            InternalDefinition = definition;
            IsInstance = isInstance;
            StorageType = StorageType.Double;
        }

        /// <summary>Revit types it as the base Definition; a family's own parameters have an internal definition.</summary>
        public Definition Definition => InternalDefinition;

        internal InternalDefinition InternalDefinition { get; }

        public bool IsInstance { get; }

        public StorageType StorageType { get; set; }

        public string Formula { get; set; }

        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);

        public bool IsShared => InternalDefinition.SharedGuid != null;

        public System.Guid GUID => InternalDefinition.SharedGuid ?? System.Guid.Empty;

        internal string Description { get; set; }

        internal List<Parameter> AssociatedParameters { get; } = new List<Parameter>();

        public ParameterSet AssociatedParametersSet => new ParameterSet(AssociatedParameters);

        /// <summary>Stand-in only: the unit the value is shown in (GetUnitTypeId).</summary>
        public ForgeTypeId UnitTypeId { get; set; } = new ForgeTypeId(string.Empty);

        public ForgeTypeId GetUnitTypeId() => UnitTypeId;
    }
}
