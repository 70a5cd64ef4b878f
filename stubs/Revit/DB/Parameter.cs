// Stands in for Revit's Autodesk.Revit.DB.Parameter: a value of one storage type held by an element.
// Built as the stand-in's callers need: new Parameter(definition, storageType) and Element.AddParameter.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        public Parameter(Definition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
        }

        public Definition Definition { get; }

        public Element Element { get; internal set; }

        public StorageType StorageType { get; }

        /// <summary>
        /// IsReadOnly and UserModifiable can be set here, but Revit only lets them be read.
        /// </summary>
        public bool IsReadOnly { get; set; }

        public bool UserModifiable { get; set; } = true;

        public bool HasValue => _value != null;

        public bool IsShared => Definition is ExternalDefinition || (Definition as InternalDefinition)?.SharedGuid != null;

        public Guid GUID => Definition is ExternalDefinition e ? e.GUID
            : (Definition as InternalDefinition)?.SharedGuid ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is not shared.");

        /// <summary>
        /// For an external definition the id here is invalid, whereas in Revit a shared parameter
        /// carries its shared parameter element's id.
        /// </summary>
        public ElementId Id => (Definition as InternalDefinition)?.Id ?? ElementId.InvalidElementId;

        public double AsDouble() => _value is double d ? d : 0.0;

        public int AsInteger() => _value is int i ? i : 0;

        public string AsString() => StorageType == StorageType.String ? _value as string : null;

        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>The value as text; the stand-in formats numbers plainly (no unit symbol, no project units).</summary>
        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double: return HasValue ? AsDouble().ToString(CultureInfo.CurrentCulture) : null;
                case StorageType.Integer: return HasValue ? AsInteger().ToString(CultureInfo.CurrentCulture) : null;
                case StorageType.String: return AsString();
                case StorageType.ElementId:
                    ElementId id = AsElementId();
                    return id == ElementId.InvalidElementId ? null : Element?.Document?.GetElement(id)?.Name ?? id.ToString();
                default: return null;
            }
        }

        public bool Set(double value) => Store(StorageType.Double, value);

        public bool Set(int value) => Store(StorageType.Integer, value);

        public bool Set(string value) => Store(StorageType.String, value);

        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        /// <summary>Parses the text as a plain number in internal units (the stand-in knows no unit symbols).</summary>
        public bool SetValueString(string valueString)
        {
            if (StorageType == StorageType.Double && double.TryParse(valueString, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) return Set(d);
            if (StorageType == StorageType.Integer && int.TryParse(valueString, out int i)) return Set(i);
            if (StorageType == StorageType.String) return Set(valueString);
            return false;
        }

        public bool ClearValue()
        {
            _value = null;
            return true;
        }

        public ForgeTypeId GetUnitTypeId() => UnitTypeId;

        /// <summary>Stand-in only: the unit the value is shown in (GetUnitTypeId).</summary>
        public ForgeTypeId UnitTypeId { get; set; } = new ForgeTypeId(string.Empty);

        internal Parameter Copy() => new Parameter(Definition, StorageType) { _value = _value, IsReadOnly = IsReadOnly, UserModifiable = UserModifiable, UnitTypeId = UnitTypeId };

        private bool Store(StorageType type, object value)
        {
            if (IsReadOnly) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            if (StorageType != type) return false;
            _value = value;
            return true;
        }
    }
}
