/*
 * One siding nailing rule of an advanced configuration: the filter of the members the sidings are
 * nailed to and the filter of the sidings, each rule told apart by its Guid (its tab can be
 * reordered by drag and drop).
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SidingNailingConfig
    {
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();

        /// <summary>The filter of the members the sidings are nailed to.</summary>
        public FilteringRules FilterRules { get; set; }

        /// <summary>The filter of the sidings nailed.</summary>
        public FilteringRules SidingFilterRules { get; set; }

        /// <summary>FilterRules as its tab edits them; read back into the rules when the configuration is saved.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM { get; set; }

        public static SidingNailingConfig InitNew() => new SidingNailingConfig();
    }
}
