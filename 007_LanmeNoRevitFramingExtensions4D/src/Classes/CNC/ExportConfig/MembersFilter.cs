/*
 * A filter of frame members kept in an export configuration: the stored rules, and the filter the
 * exporter builds from them over the properties it offers (not stored). Until it is built every
 * member passes.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MembersFilter
    {
        public FilteringRules FilterRules { get; set; }

        /// <summary>FilterRules as its tab edits them; read back into the rules when the configuration is saved.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilterRulesVm { get; set; }

        [XmlIgnore]
        public IFilter<Element> Filter { get; set; } = new EmptyFilter<Element>();
    }
}
