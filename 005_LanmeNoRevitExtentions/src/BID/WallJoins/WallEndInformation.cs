using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.BID.WallJoins
{
    /// <summary>
    /// What was done to one end of a wall when its joint was opened: where the end stood before
    /// (OrgPoint; none for the side of a wall that a T joint meets), whether it was shortened
    /// (made joinable with a gap) or lengthened, the gap and the wall ends it was joined to.
    /// Kept as XML in the wall's joins information (WallJoinsPersistance).
    /// </summary>
    public class WallEndInformation
    {
        public WallEndType EndType;
        public bool Shortened;
        public bool Lengthened;
        public double GapDistance;
        public double[] OrgPoint;
        public List<IdWallEndType> JoinsTo = new List<IdWallEndType>();

        public WallEndInformation() { }

        public WallEndInformation(XYZ orgPoint, WallEndType endType, bool isMadeJoineable, bool isMadeExtended, double gapDistance)
        {
            SetOrgPoint(orgPoint);
            EndType = endType;
            Shortened = isMadeJoineable;
            Lengthened = isMadeExtended;
            GapDistance = gapDistance;
        }

        public void SetOrgPoint(XYZ point)
        {
            OrgPoint = point == null ? null : new[] { point.X, point.Y, point.Z };
        }

        [XmlIgnore]
        public XYZ OrgXYZ => OrgPoint == null ? null : new XYZ(OrgPoint[0], OrgPoint[1], OrgPoint[2]);

        /// <summary>Records a wall end this end was joined to, once.</summary>
        public void AddJoiningWall(IdWallEndType joined)
        {
            if (!JoinsTo.Any(x => x.IdValue == joined.IdValue && x.EndType == joined.EndType))
            {
                JoinsTo.Add(joined);
            }
        }

        /// <summary>Puts the wall's end back where it stood before the joint was opened.</summary>
        public void RestoreOriginal(ElementId wallId, UIApplication uiApp, WallEndType endType)
        {
            Wall wall = WallUtilities.GetWall(wallId, uiApp.ActiveUIDocument.Document);
            if (wall == null || OrgPoint == null || !WallUtilities.IsWallEndValid(endType))
            {
                return;
            }
            LocationCurve lc = wall.GetLocationCurve();
            Curve restored = CurveUtils.PushCurveEndToPoint(lc.Curve, (int)endType, OrgXYZ, wall.Document);
            if (restored != null)
            {
                lc.Curve = restored;
            }
        }

        /// <summary>This end was shortened and so was a wall end it was joined to.</summary>
        public bool IsShorthenedAndConnectingShorthenedToo(Document doc)
        {
            if (!Shortened)
            {
                return false;
            }
            foreach (IdWallEndType joined in JoinsTo)
            {
                Wall wall = joined.GetWall(doc);
                WallEnds info = wall == null ? null : WallJoinsPersistance.GetWallJoinInformation(wall);
                if (info?.wallEnds != null && info.wallEnds.TryGetValue(joined.EndType, out WallEndInformation other) && other != null && other.Shortened)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
