/*
 * A panel split off a main panel, the unit that becomes an element of its own (a roof or floor).
 * It keeps the main panel it came from, the face reference it lies on, the openings inside it
 * and the unique id of the element created for it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.SplitExtentions.Models
{
    public class SidePanel : PanelBase
    {
        public string MainPanelGuid { get; set; }

        public string CreatedElementGUID { get; set; }

        /// <summary>The stable representation of the reference of the face the panel lies on.</summary>
        public string FaceReference { get; set; }

        [XmlIgnore]
        public List<HostOpening> Openings { get; set; } = new List<HostOpening>();

        /// <summary>One side panel covering the whole main panel, with the openings inside or across it.</summary>
        public static SidePanel CreateFromMainPanel(MainPanel mainPanel, List<HostOpening> openings, Document doc, Reference faceReference)
        {
            if (mainPanel?.PanelProfileCurvesModel == null)
                return null;
            SidePanel sp = Create(doc, faceReference, mainPanel.HostGuid, mainPanel.HostSideGuid, mainPanel, mainPanel.PanelProfileCurvesModel);
            sp.LayoutCurveGuids = mainPanel.LayoutCurveGuids.ToList();
            if (openings != null && openings.Count > 0)
            {
                var inner = ProfileByVectorsAnalyzer.FindInnerOpenings(sp.PanelProfileCurvesModel, openings) ?? new List<HostOpening>();
                var crossing = ProfileByVectorsAnalyzer.FindIntersectingHostOpenings(sp.PanelProfileCurvesModel, openings) ?? new List<HostOpening>();
                sp.Openings = inner.Concat(crossing.Where(o => !inner.Contains(o))).ToList();
            }
            return sp;
        }

        /// <summary>A side panel of the main panel over one piece of its profile; null without a profile.</summary>
        public static SidePanel CreateFromProfileAndMainPanel(Document doc, FaceInfo faceI, string hostGuid, string hostSideGuid, MainPanel mainPanel, ProfileByVectors profile)
        {
            if (profile == null || profile.ContourLoop == null || profile.ContourLoop.Count == 0)
                return null;
            return Create(doc, faceI?.R, hostGuid, hostSideGuid, mainPanel, profile);
        }

        private static SidePanel Create(Document doc, Reference faceReference, string hostGuid, string hostSideGuid, MainPanel mainPanel, ProfileByVectors profile)
        {
            return new SidePanel
            {
                HostGuid = hostGuid,
                HostSideGuid = hostSideGuid,
                MainPanelGuid = mainPanel?.GUID,
                PanelProfileCurvesModel = profile,
                FaceReference = doc != null && faceReference != null ? faceReference.ConvertToStableRepresentation(doc) : null
            };
        }
    }
}
