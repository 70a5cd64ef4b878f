using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Sends a measurement to whichever of two side points is nearer to it across its line, so
    /// each dimension goes to the side of the element it lies on.
    /// </summary>
    public class SideProviderByCenter : IMeasurementSideProvider
    {
        private readonly XYZ _first;
        private readonly XYZ _last;

        public SideProviderByCenter(XYZ first, XYZ last)
        {
            _first = first;
            _last = last;
        }

        public XYZ Provide(Measurement measurement)
        {
            var center = measurement.Center;
            if (center == null || _first == null || _last == null)
            {
                return _first ?? _last;
            }

            var axis = (_last - _first).Normalize();
            var position = (center - _first).DotProduct(axis);
            return position <= _first.DistanceTo(_last) / 2 ? _first : _last;
        }
    }
}
