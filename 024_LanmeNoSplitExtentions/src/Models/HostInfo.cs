/*
 * The stored record of a split host: the host's unique id, the layer that was split and a record
 * for each split face (host side) with its side panels. It is kept by the schema it was read
 * with (or made for), and SaveInfo writes it back there.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Persistance.Schemas;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostInfo
    {
        public string HostGuid { get; set; }

        public LayerType Layer { get; set; } = LayerType.Top;

        public List<HostSide> HostSides { get; set; } = new List<HostSide>();

        [XmlIgnore]
        public HostInfoPersistanceSchema Schema { get; set; }

        /// <summary>
        /// Adds the main panel's side panels to the record of the face, made when the face has
        /// none yet. With clearHostSide the side panels recorded for the face before are dropped
        /// first (their elements were removed for an update).
        /// </summary>
        public void AddSidePanelForHostSide(HostFaceM hostFace, SplitType splitType, MainPanel mainPanel, bool clearHostSide = false)
        {
            if (hostFace == null || mainPanel == null)
                return;
            HostSide side = HostSides.Find(x => x.Guid == hostFace.Guid);
            if (side == null)
            {
                side = new HostSide { Guid = hostFace.Guid };
                HostSides.Add(side);
            }
            side.SplitType = splitType;
            if (clearHostSide)
                side.SidePanels.Clear();
            if (mainPanel.SidePanels != null)
                side.SidePanels.AddRange(mainPanel.SidePanels);
        }

        /// <summary>Writes the record, for the host and layer given, into the document through its schema.</summary>
        public void SaveInfo(Document doc, string hostGuid, LayerType layer)
        {
            HostGuid = hostGuid;
            Layer = layer;
            Schema?.SaveInfo(doc, this);
        }
    }
}
