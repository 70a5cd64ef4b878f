// Stands in for Revit's Autodesk.Revit.Attributes.RegenerationAttribute: when Revit regenerates the model for a command.
namespace Autodesk.Revit.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class RegenerationAttribute : System.Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }

        public RegenerationOption Option { get; }
    }
}
