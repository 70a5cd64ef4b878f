// Stands in for Revit's Autodesk.Revit.Exceptions.ArgumentsInconsistentException: arguments that cannot go together.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException() { }

        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
