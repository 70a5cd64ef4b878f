// Stands in for Revit's Autodesk.Revit.DB.FailureMessageAccessor: one failure posted in a transaction, with its kind and severity.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _id;
        private readonly FailureSeverity _severity;

        private readonly List<ElementId> _failingElementIds;

        public FailureMessageAccessor(FailureDefinitionId id, FailureSeverity severity, IEnumerable<ElementId> failingElementIds = null)
        {
            _id = id;
            _severity = severity;
            _failingElementIds = failingElementIds == null ? new List<ElementId>() : new List<ElementId>(failingElementIds);
        }

        /// <summary>The elements the failure is posted for.</summary>
        public ICollection<ElementId> GetFailingElementIds() => _failingElementIds.ToArray();

        public FailureDefinitionId GetFailureDefinitionId() => _id;

        public FailureSeverity GetSeverity() => _severity;
    }
}
