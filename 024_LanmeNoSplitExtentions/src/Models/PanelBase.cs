/*
 * What main and side panels share: their own guid, the host and host side (face) they lie on,
 * their profile on that face, the layout curves drawn for them and what split them off.
 * The profile is geometry of the current session and is not stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.SplitExtentions.Enums;

namespace LanmeNo.SplitExtentions.Models
{
    public abstract class PanelBase
    {
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public string HostGuid { get; set; }

        public string HostSideGuid { get; set; }

        [XmlIgnore]
        public ProfileByVectors PanelProfileCurvesModel { get; set; }

        /// <summary>Unique ids of the layout curve elements drawn for this panel.</summary>
        public List<string> LayoutCurveGuids { get; set; } = new List<string>();

        /// <summary>What produced the split lines that bound this panel.</summary>
        public List<SplitBy> SplitByTypes { get; set; } = new List<SplitBy>();

        /// <summary>
        /// Keeps, from the split points, the kinds of those whose split line lies on this panel's
        /// contour (its middle on a contour curve).
        /// </summary>
        public void SetSplitByType(List<LayoutSplitPoint> layoutPoints)
        {
            if (layoutPoints == null || PanelProfileCurvesModel?.ContourLoop == null)
                return;
            SplitByTypes = layoutPoints
                .Where(lp => lp?.L != null && PanelProfileCurvesModel.ContourLoop.Any(c => c.IsPointOnCurve(CurveUtils.GetMiddlePointOfCurve(lp.L))))
                .Select(lp => lp.SplitBy)
                .Distinct()
                .ToList();
        }
    }
}
