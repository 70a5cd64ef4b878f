// Stands in for Revit's Autodesk.Revit.DB.FailuresAccessor: the failures a preprocessor sees; warnings can be deleted, errors resolved.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages;
        private readonly Dictionary<FailureMessageAccessor, List<FailureResolutionType>> _attempted = new Dictionary<FailureMessageAccessor, List<FailureResolutionType>>();

        private readonly string _transactionName;

        public FailuresAccessor(IEnumerable<FailureMessageAccessor> messages, string transactionName = "")
        {
            _messages = messages.ToList();
            _transactionName = transactionName;
        }

        /// <summary>The name of the transaction whose failures these are.</summary>
        public string GetTransactionName() => _transactionName;

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();

        public IList<FailureResolutionType> GetAttemptedResolutionTypes(FailureMessageAccessor failure) =>
            _attempted.TryGetValue(failure, out var types) ? types.ToList() : new List<FailureResolutionType>();

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() == FailureSeverity.Warning)
                _messages.Remove(failure);
        }

        /// <summary>Resolves the failure with its default resolution: it leaves the list and the attempt is recorded.</summary>
        public void ResolveFailure(FailureMessageAccessor failure)
        {
            if (!_attempted.TryGetValue(failure, out var types))
                _attempted[failure] = types = new List<FailureResolutionType>();
            types.Add(FailureResolutionType.Default);
            _messages.Remove(failure);
        }

        private FailureHandlingOptions _failureHandlingOptions = new FailureHandlingOptions();

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureHandlingOptions = options;

        /// <summary>Stand-in: the transaction keeps no undo record, but its failures may always end it by rolling back.</summary>
        public bool CanRollBackPendingTransaction() => true;
    }
}
