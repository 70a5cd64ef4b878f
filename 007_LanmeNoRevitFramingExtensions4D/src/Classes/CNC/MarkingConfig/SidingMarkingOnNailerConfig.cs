/*
 * Whether sidings are marked on the nailers they are fixed to; off until the configuration turns
 * it on.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class SidingMarkingOnNailerConfig
    {
        public bool DoMarking { get; set; }

        /// <summary>The filters of the sidings and of the nailers, as the marking window's tabs edit them.</summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> SidingFilteringVM { get; set; }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> NailerFilteringVM { get; set; }

        public static SidingMarkingOnNailerConfig InitDefault() => new SidingMarkingOnNailerConfig();
    }
}
