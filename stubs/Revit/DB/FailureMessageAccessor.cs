// Stands in for Revit's Autodesk.Revit.DB.FailureMessageAccessor: one failure posted in a transaction, with its kind and severity.
namespace Autodesk.Revit.DB
{
    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _id;
        private readonly FailureSeverity _severity;

        public FailureMessageAccessor(FailureDefinitionId id, FailureSeverity severity)
        {
            _id = id;
            _severity = severity;
        }

        public FailureDefinitionId GetFailureDefinitionId() => _id;

        public FailureSeverity GetSeverity() => _severity;
    }
}
