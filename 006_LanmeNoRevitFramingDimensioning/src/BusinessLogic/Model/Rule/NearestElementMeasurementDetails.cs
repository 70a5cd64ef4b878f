/*
 * Holds the saved settings for dimensioning to the nearest element: which categories to search,
 * how far to search, which view type and sides to use, and whether to add text notes. ImagePath is
 * kept only in memory.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class NearestElementMeasurementDetails : MeasurementDetailsBase
    {
        public MeasureSide NearestMeasureSide { get; set; }

        public List<BuiltInCategory> SearchForNearCategories { get; set; } = new List<BuiltInCategory>();

        /// <summary>
        /// XmlSerializer writes public fields such as this one just as it writes the properties.
        /// </summary>
        public ElementViewType MeasureElementViewType = ElementViewType.Horizontal;

        public ElementViewType SearchForNearestViewType = ElementViewType.Horizontal;

        public double SearchingDistance { get; set; } = 1;

        public SearchForNearestSide MeasureNearestSide;

        public SearchForNearestDirection SearchForForNearestSide;

        public bool CreateTextNotes { get; set; }

       /// <summary>
       /// Left out of the XML, so it is null after loading until preview paths are assigned again.
       /// </summary>
       [XmlIgnore]
        public string ImagePath { get; set; }

        public NearestElementMeasurementDetails()
        {
            VerticalDimensionSide = HorizontalDirection.LeftByMeasure;
            HorizontalDimensionSide = VerticalDirection.TopByMeasure;
            NearestMeasureSide = MeasureSide.Left;
        }
    }
}
