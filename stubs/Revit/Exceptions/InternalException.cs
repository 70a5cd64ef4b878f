// Stands in for Revit's Autodesk.Revit.Exceptions.InternalException.
namespace Autodesk.Revit.Exceptions
{
    public class InternalException : ApplicationException
    {
        public InternalException() { }

        public InternalException(string message) : base(message) { }
    }
}
