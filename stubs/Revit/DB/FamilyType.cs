// Stands in for Revit's Autodesk.Revit.DB.FamilyType: a type of a family document and its parameter values.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyType
    {
        private readonly Dictionary<FamilyParameter, object> _values = new Dictionary<FamilyParameter, object>();

        internal FamilyType(string name) { Name = name; }

        public string Name { get; }

        public bool HasValue(FamilyParameter familyParameter) => _values.ContainsKey(familyParameter);

        public double? AsDouble(FamilyParameter familyParameter) => _values.TryGetValue(familyParameter, out object v) && v is double d ? d : (double?)null;

        public int? AsInteger(FamilyParameter familyParameter) => _values.TryGetValue(familyParameter, out object v) && v is int i ? i : (int?)null;

        public string AsString(FamilyParameter familyParameter) => _values.TryGetValue(familyParameter, out object v) ? v as string : null;

        public ElementId AsElementId(FamilyParameter familyParameter) => _values.TryGetValue(familyParameter, out object v) ? v as ElementId : null;

        /// <summary>
        /// Gives the stored value's ToString, unlike Revit, which formats the value with the
        /// parameter's units.
        /// </summary>
        public string AsValueString(FamilyParameter familyParameter) => _values.TryGetValue(familyParameter, out object v) ? v?.ToString() : null;

        internal void SetValue(FamilyParameter familyParameter, object value) => _values[familyParameter] = value;
    }
}
