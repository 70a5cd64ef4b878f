/*
 * Records a parameter together with the category ids it applies to and whether it belongs to the
 * element type rather than the instance; all values are set only at construction.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ParameterWithCategories
    {
        public ParameterWithCategories(HashSet<long> categories, Parameter parameter, bool isTypeParameter)
        {
            Categories = categories;
            Parameter = parameter;
            IsTypeParameter = isTypeParameter;
        }

        public HashSet<long> Categories { get; private set; }
        public Parameter Parameter { get; private set; }
        public bool IsTypeParameter { get; private set; }
    }
}
