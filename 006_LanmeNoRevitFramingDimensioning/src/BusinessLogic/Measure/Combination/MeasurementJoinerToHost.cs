/*
 * Extends every measurement of a measurement info with the overall horizontal measure of a host
 * element. The host is found from the first measurable that is a family instance hosted by a model
 * element. Its measure is built from the host's outside faces, with revolved faces skipped, using
 * the first measurement's order direction as right and its direction as up. Infos with diagonal
 * tags, no measurements or no host are left untouched.
 */
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementJoinerToHost
    {
        private readonly View _view;

        public MeasurementJoinerToHost(View view)
        {
            _view = view;
        }

        public void JoinToHost(MeasurementInfo measurementInfo)
        {
            // Any measurement tagged as a diagonal causes the whole info to be skipped.
            if (measurementInfo?.Measurements?.Any(m => m.Tag == "DiagonalTotalInTab"
                || m.Tag == "DiagonalAcross") == true)
                return;

            var firstMeasurement = measurementInfo.Measurements.FirstOrDefault();

            if (firstMeasurement == null)
                return;

            var rightDirection = firstMeasurement.OrderDirection;

            var upDirection = firstMeasurement.Direction;

            // GetHost runs lazily until the first non-null host, so only one host is built and
            // used.
            var host = measurementInfo.Measurables
                .Select(e => GetHost(e, rightDirection, upDirection))
                .Where(e => e != null)
                .FirstOrDefault();

            if (host == null)
                return;
            
            // The same host measure object is added to every measurement.
            var hostMeasure = host.GetHorizontalTotal();

            foreach (var m in measurementInfo.Measurements)
            {
                m.Add(hostMeasure);
            }
        }

        private ElementWithFaceMeasure GetHost(ElementWithFaceMeasure elementMeasure,
           XYZ rightDirection,
           XYZ upDirection)
        {
            // Only family instances can have a host here; other elements yield null.
            if (!(elementMeasure.Element.Instance is FamilyInstance instance))
                return null;

            // A host whose category is not a model category is rejected.
            if (instance.Host == null ||
                instance.Host.Category?.CategoryType != CategoryType.Model)
                return null;

            // The faces lambda ignores its argument and always parses the instance's host in the
            // stored view.
            var elementMeasureFactoryHelper =
                new ElementMeasureFactoryHelper(
                    new ElementOrLinkedElement(instance.Host, _view.Document),
                    e => InnerFacesParser.OutsideFaces(instance.Host, _view)
                    .Where(f => !(f.Face is RevolvedFace))
                    .ToList(),
                    rightDirection,
                    upDirection,
                    _view.Document,
                    _view);

            return new ElementMeasureFactory().Create(elementMeasureFactoryHelper);
        }
    }
}
