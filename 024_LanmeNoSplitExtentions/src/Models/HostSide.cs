/*
 * The record of one split face (host side) of a host: the face's guid, how it was split and the
 * side panels made from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.SplitExtentions.Enums;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostSide
    {
        public string Guid { get; set; }

        public SplitType SplitType { get; set; }

        public List<SidePanel> SidePanels { get; set; } = new List<SidePanel>();

        /// <summary>The unique ids of the elements created for the side panels.</summary>
        [XmlIgnore]
        public IEnumerable<string> AllCreatedPanelsGuids => SidePanels.Where(sp => !string.IsNullOrEmpty(sp.CreatedElementGUID)).Select(sp => sp.CreatedElementGUID);

        /// <summary>True when an element created for one of the side panels is still in the document.</summary>
        public bool ContainsAnyCreatedPanel(Document doc)
        {
            return doc != null && SidePanels.Any(sp => !string.IsNullOrEmpty(sp.CreatedElementGUID) && doc.GetElement(sp.CreatedElementGUID) != null);
        }
    }
}
