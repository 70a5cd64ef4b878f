// Stands in for Revit's Autodesk.Revit.Exceptions.ArgumentNullException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException() { }

        public ArgumentNullException(string message) : base(message) { }
    }
}
