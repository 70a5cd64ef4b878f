/*
 * Small carriers that pair a distance with the item it was measured to, so candidates can be
 * sorted and the closest picked. Only the side of DistanceAndMeasure can change after
 * construction. DistanceAndGrid holds a grid plane, and DistanceAndItem holds any item, as the
 * level search uses it.
 */
using LanmeNo.ElementUtils.GridUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class DistanceAndMeasure
    {
        public double Distance { get; }

        public ElementWithFaceMeasure Measure { get; }

        /// <summary>
        /// The side the dimension goes on, which is the opposite of the search side when the
        /// element spans the host center.
        /// </summary>
        public MeasureSide SimpleSide { get; set; }

        public DistanceAndMeasure(double distance, ElementWithFaceMeasure measure, MeasureSide simpleSide)
        {
            Distance = distance;
            Measure = measure;
            SimpleSide = simpleSide;
        }
    }

    public class DistanceAndGrid
    {
        public double Distance { get; }

        public GridPlane Measure { get; }

        public DistanceAndGrid(double distance, GridPlane measure)
        {
            Distance = distance;
            Measure = measure;
        }
    }

    public class DistanceAndItem<T>
    {
        public double Distance { get; }

        public T Measure { get; }

        public DistanceAndItem(double distance, T measure)
        {
            Distance = distance;
            Measure = measure;
        }
    }
}
