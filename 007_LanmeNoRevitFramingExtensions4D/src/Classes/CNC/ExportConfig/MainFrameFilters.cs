/*
 * The filters of the main frame's nailing in an advanced configuration: which rotated plates are
 * nailed, and to which studs.
 * The filters the export builds from the rules are not stored; while none is built, every member passes.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MainFrameFilters
    {
        public FilteringRules RotatedPlatesNailingFilterRules { get; set; }

        public FilteringRules RotatedPlatesStudsNailingFilterRules { get; set; }

        /// <summary>The rules above as their tabs edit them; read back into the rules when the configuration is saved.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesNailingFiltersVm { get; set; }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> RotatedPlatesStudsNailingFiltersVm { get; set; }

        [XmlIgnore]
        public IFilter<Element> RotatedPlatesNailingFilter { get; set; }

        [XmlIgnore]
        public IFilter<Element> RotatedPlatesStudsNailingFilter { get; set; }
    }
}
