/*
 * The stored record of a layout curve (a model curve or family instance drawn on a split host
 * face): whether it borders a region or a panel, the frame side it lies on and the host sides,
 * main panels and side panels it belongs to.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Persistance.Schemas;

namespace LanmeNo.SplitExtentions.Models
{
    public class LayoutCurve
    {
        /// <summary>Unique id of the element the record is stored on; set when it is read.</summary>
        [XmlIgnore]
        public string ElementGuid { get; set; }

        public LayoutCurveType CurveType { get; set; }

        public FrameSide Side { get; set; } = FrameSide.Undefined;

        public List<string> HostSideGuids { get; set; } = new List<string>();

        public List<string> MainPanelGuids { get; set; } = new List<string>();

        public List<string> SidePanelGuids { get; set; } = new List<string>();

        /// <summary>The record stored on the element, or null when it has none.</summary>
        public static LayoutCurve GetLayoutCurveInfoFromElement(Element element, LayoutCurvePersistanceSchema schema)
        {
            LayoutCurve info = schema.GetInfo(element);
            if (info != null)
                info.ElementGuid = element.UniqueId;
            return info;
        }
    }
}
