/*
 * A region of a host face between the main split lines (ridges, openings). It is split further
 * into side panels, keeps the settings that split it, and whether its created panels are to be
 * made again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.SplitExtentions.Persistance;

namespace LanmeNo.SplitExtentions.Models
{
    public class MainPanel : PanelBase
    {
        public List<SidePanel> SidePanels { get; set; } = new List<SidePanel>();

        public HostLayoutSplitSettings AppliedSettings { get; set; }

        public bool RecreatePanels { get; set; }

        /// <summary>
        /// A main panel over the profile, on the face of the host side; null without a profile.
        /// With makeCurvesGoToRightAndTop the profile's curves are first turned to run right and
        /// up (callers that do it themselves pass false).
        /// </summary>
        public static MainPanel CreateFromProfile(Document doc, FaceInfo faceI, string hostGuid, string hostSideGuid, ProfileByVectors profile, bool makeCurvesGoToRightAndTop = true)
        {
            if (profile == null || profile.ContourLoop == null || profile.ContourLoop.Count == 0)
                return null;
            if (makeCurvesGoToRightAndTop)
                ProfileByVectorsAnalyzer.MakeCurvesGoToRightAndTop(profile);
            return new MainPanel
            {
                HostGuid = hostGuid,
                HostSideGuid = hostSideGuid,
                PanelProfileCurvesModel = profile
            };
        }

        /// <summary>
        /// Once the panel is split, its side panels carry the layout curves: the panel's own
        /// layout curves are handed back in oldLayoutCurves and replaced by those of the side
        /// panels.
        /// </summary>
        public void ReplaceLayoutCurvesBySidePanels(List<SidePanel> sidePanels, ref List<string> oldLayoutCurves)
        {
            oldLayoutCurves ??= new List<string>();
            oldLayoutCurves.AddRange(LayoutCurveGuids);
            LayoutCurveGuids = sidePanels == null ? new List<string>() : sidePanels.SelectMany(sp => sp.LayoutCurveGuids).Distinct().ToList();
        }
    }
}
