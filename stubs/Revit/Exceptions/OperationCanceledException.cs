// Stands in for Revit's Autodesk.Revit.Exceptions.OperationCanceledException.
namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : InvalidOperationException
    {
        public OperationCanceledException() { }

        public OperationCanceledException(string message) : base(message) { }
    }
}
