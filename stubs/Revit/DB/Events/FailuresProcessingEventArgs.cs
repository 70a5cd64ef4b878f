// Stands in for Revit's Autodesk.Revit.DB.Events.FailuresProcessingEventArgs: the failures of a transaction being ended, and the handler's decision.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor _failuresAccessor;

        public FailuresProcessingEventArgs(FailuresAccessor failuresAccessor)
        {
            _failuresAccessor = failuresAccessor;
        }

        public FailureProcessingResult ProcessingResult { get; private set; } = FailureProcessingResult.Continue;

        public FailuresAccessor GetFailuresAccessor() => _failuresAccessor;

        public void SetProcessingResult(FailureProcessingResult result) => ProcessingResult = result;

        public FailureProcessingResult GetProcessingResult() => ProcessingResult;
    }
}
