/*
 * A host (roof or floor) being split into panels: its face model, its stored split record, the
 * main panels made so far and the layout curves already drawn on its faces. Create builds it
 * from the host and reads what was stored for it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostSplitM
    {
        public DocumentContainer DocH { get; set; }

        public HostM HostModel { get; set; }

        public HostInfo HostInfoPersistance { get; set; }

        public LayoutCurvePersistanceSchema CurvePersistanceSchema { get; set; }

        public string Guid => HostModel?.Guid;

        /// <summary>Curves inside the faces (supports and the like) that split panels further.</summary>
        public List<Curve> AdditionalInnerSplitCurves { get; set; } = new List<Curve>();

        public List<MainPanel> MainPanels { get; set; } = new List<MainPanel>();

        /// <summary>The layout curves stored on elements of the document for the host's faces.</summary>
        public List<LayoutCurve> LayoutCurves { get; set; } = new List<LayoutCurve>();

        /// <summary>The models of the hosts the user actually picked on the way to this one.</summary>
        public List<HostSplitM> SelectedHostInUiWhichLeadedToFormingThisObject { get; set; }

        /// <summary>
        /// The split model of the host, or null when the host's face model can't be built.
        /// With init the host's openings are read onto its faces and its stored record is read
        /// (or a new one begun; update always begins a new one). With fillLayoutCurves the
        /// layout curves of its faces are read.
        /// </summary>
        public static HostSplitM Create(DocumentContainer docH, HostObject host, FaceInfo pf, HostInfoPersistanceSchema persistenceSchema, LayoutCurvePersistanceSchema curvePersistanceSchema,
            Transform tLinked = null, LayerType layerPosition = LayerType.Top, bool update = false, bool init = true, bool fillLayoutCurves = true)
        {
            HostM hostM = HostM.Create(docH, host, pf, tLinked);
            if (hostM == null)
                return null;
            hostM.Layer = layerPosition;
            HostSplitM m = new HostSplitM { DocH = docH, HostModel = hostM, CurvePersistanceSchema = curvePersistanceSchema };
            if (init)
            {
                hostM.ExtractInsertedOpeningElements(tLinked);
                hostM.HostAllFaces.ForEach(f => f.AnalyzeOpenings(hostM.Openings));
                m.HostInfoPersistance = (update ? null : persistenceSchema?.GetInfo(docH.Doc, host.UniqueId)) ?? new HostInfo { HostGuid = host.UniqueId, Layer = layerPosition };
                m.HostInfoPersistance.Schema = persistenceSchema;
            }
            if (fillLayoutCurves && curvePersistanceSchema != null)
            {
                List<string> faceGuids = hostM.HostAllFaces.Select(f => f.Guid).ToList();
                m.LayoutCurves = new FilteredElementCollector(docH.Doc).WhereElementIsNotElementType().ToElements()
                    .Where(curvePersistanceSchema.HasHostInfo)
                    .Select(e => LayoutCurve.GetLayoutCurveInfoFromElement(e, curvePersistanceSchema))
                    .Where(lc => lc != null && lc.HostSideGuids.Any(faceGuids.Contains))
                    .ToList();
            }
            return m;
        }

        /// <summary>Puts the main panel in place of the one with that guid (or adds it).</summary>
        public void ReplaceMainPanel(string mainPanelGuid, MainPanel mainPanel)
        {
            int index = MainPanels.FindIndex(x => x.GUID == mainPanelGuid);
            if (index >= 0)
                MainPanels[index] = mainPanel;
            else
                MainPanels.Add(mainPanel);
        }

        /// <summary>
        /// The given layout curves no longer belong to the main panel: its guid leaves their
        /// records, on the elements as well.
        /// </summary>
        public void CleanLayoutCurvesFromMainPanelGuid(List<string> layoutCurveGuids, string mainPanelGuid)
        {
            foreach (LayoutCurve lc in LayoutCurves.Where(x => layoutCurveGuids.Contains(x.ElementGuid)))
            {
                if (lc.MainPanelGuids.RemoveAll(x => x == mainPanelGuid) > 0)
                {
                    Element e = DocH.Doc.GetElement(lc.ElementGuid);
                    if (e != null)
                        CurvePersistanceSchema?.SaveInfo(e, lc);
                }
            }
        }
    }
}
