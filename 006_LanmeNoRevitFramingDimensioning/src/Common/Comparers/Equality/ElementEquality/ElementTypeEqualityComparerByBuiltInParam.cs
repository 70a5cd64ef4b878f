using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;


namespace LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality
{
    public class ElementTypeEqualityComparerByBuiltInParam : CachedByValueEqualityComparer<Element, object>
    {
        private readonly BuiltInParameter _parameter;

        public ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter parameter)
        {
            _parameter = parameter;
        }

        protected override object GetId(Element item)
        {
            return item.Id.IntOrLong();
        }

        protected override object GetValue(Element item)
        {
            var objectType = item.GetObjectTypeAsElement();

            return objectType.GetParameterValue(_parameter);
        }
    }
}
