using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The element groupings chosen for a rule or view: elements are dimensioned apart by each
    /// group selected.
    /// </summary>
    public class GroupingConfiguration
    {
        public List<SelectionDisplayModel> DimensionGroups { get; set; } = new List<SelectionDisplayModel>();

        /// <summary>Whether the grouping section stands open in the window, as the sections of CommonMeasureDetails do.</summary>
        public bool IsExpandedUI { get; set; } = true;

        [XmlIgnore]
        public string ImagePath { get; set; }
    }
}
