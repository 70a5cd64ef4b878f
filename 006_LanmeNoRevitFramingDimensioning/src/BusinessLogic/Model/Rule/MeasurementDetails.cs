using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// One dimension group of a view's details; its preview image is kept in memory only.
    /// </summary>
    public class MeasurementDetails : MeasurementDetailsBase
    {
        [XmlIgnore]
        public string ImagePath { get; set; }
    }
}
