// Stands in for Revit's Autodesk.Revit.DB.FailureDefinitionId: a failure kind, identified by its Guid.
using System;

namespace Autodesk.Revit.DB
{
    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b) => a?.Guid == b?.Guid;

        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) => !(a == b);

        public override bool Equals(object obj) => obj is FailureDefinitionId other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();
    }
}
