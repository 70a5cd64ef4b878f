// Stands in for Revit's Autodesk.Revit.DB.ParameterValueProvider: finds the parameter a rule tests, by its id.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ParameterValueProvider
    {
        public ParameterValueProvider(ElementId parameter) { Parameter = parameter; }

        public ElementId Parameter { get; }

        internal Autodesk.Revit.DB.Parameter Find(Element element) => element.GetOrderedParameters().FirstOrDefault(p => p.Id == Parameter);
    }
}
