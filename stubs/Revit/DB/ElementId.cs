// Stands in for Revit's Autodesk.Revit.DB.ElementId (the Revit 2025+ form: a long value).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's ElementId, which also defines the &lt;, &lt;=, &gt; and &gt;= operators, this
    /// stub orders ids only through CompareTo.
    /// </summary>
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public static ElementId InvalidElementId => new ElementId(-1L);

        public ElementId(long id) { Value = id; }

        public ElementId(BuiltInCategory category) : this((long)category) { }

        public ElementId(BuiltInParameter parameter) : this((long)parameter) { }

        public long Value { get; }

        public bool Equals(ElementId other) => other is not null && other.Value == Value;

        public override bool Equals(object obj) => Equals(obj as ElementId);

        public override int GetHashCode() => Value.GetHashCode();

        public int CompareTo(ElementId other) => other is null ? 1 : Value.CompareTo(other.Value);

        public override string ToString() => Value.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }
}
