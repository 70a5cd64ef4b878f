// Stands in for Revit's Autodesk.Revit.DB.FamilyManager: the parameters and types of a family document.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FamilyManager
    {
        private readonly List<FamilyParameter> _parameters = new List<FamilyParameter>();
        private readonly List<FamilyType> _types = new List<FamilyType>();

        public FamilyParameterSet Parameters => new FamilyParameterSet(_parameters);

        public FamilyTypeSet Types => new FamilyTypeSet(_types);

        public FamilyType CurrentType { get; set; }

        public IList<FamilyParameter> GetParameters() => _parameters.ToList();

        public FamilyParameter get_Parameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        /// <summary>
        /// Adds the parameter without checking its name, unlike Revit, which throws when the family
        /// already has a parameter of that name.
        /// </summary>
        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            FamilyParameter parameter = new FamilyParameter(new InternalDefinition(parameterName, specTypeId) { GroupTypeId = groupTypeId }, isInstance);
            _parameters.Add(parameter);
            return parameter;
        }

        public FamilyParameter AddParameter(ExternalDefinition definition, ForgeTypeId groupTypeId, bool isInstance)
        {
            FamilyParameter parameter = new FamilyParameter(new InternalDefinition(definition.Name, definition.GetDataType()) { GroupTypeId = groupTypeId, SharedGuid = definition.GUID }, isInstance);
            _parameters.Add(parameter);
            return parameter;
        }

        public void RemoveParameter(FamilyParameter familyParameter) => _parameters.Remove(familyParameter);

        public FamilyType NewType(string typeName)
        {
            FamilyType type = new FamilyType(typeName);
            _types.Add(type);
            CurrentType = type;
            return type;
        }

        public void DeleteCurrentType()
        {
            _types.Remove(CurrentType);
            CurrentType = _types.FirstOrDefault();
        }

        public void Set(FamilyParameter familyParameter, double value) => CurrentType?.SetValue(familyParameter, value);

        public void Set(FamilyParameter familyParameter, int value) => CurrentType?.SetValue(familyParameter, value);

        public void Set(FamilyParameter familyParameter, string value) => CurrentType?.SetValue(familyParameter, value);

        public void Set(FamilyParameter familyParameter, ElementId value) => CurrentType?.SetValue(familyParameter, value);

        /// <summary>
        /// Stores the text itself as the value, unlike Revit, which parses it into a number by the
        /// parameter's units.
        /// </summary>
        public void SetValueString(FamilyParameter familyParameter, string value) => CurrentType?.SetValue(familyParameter, value);

        public void SetFormula(FamilyParameter familyParameter, string formula) => familyParameter.Formula = formula;

        public void SetDescription(FamilyParameter familyParameter, string description) => familyParameter.Description = description;

        /// <summary>The stand-in records the association on the family parameter.</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter) =>
            familyParameter?.AssociatedParameters.Add(elementParameter);

        public FamilyParameter get_Parameter(BuiltInParameter builtInParameter) =>
            _parameters.FirstOrDefault(p => builtInParameter != BuiltInParameter.INVALID && p.InternalDefinition.BuiltInParameter == builtInParameter);

        public FamilyParameter get_Parameter(Definition definition) => _parameters.FirstOrDefault(p => p.Definition.Name == definition?.Name);

        public FamilyParameter get_Parameter(System.Guid guid) => _parameters.FirstOrDefault(p => p.InternalDefinition.SharedGuid == guid);
    }
}
