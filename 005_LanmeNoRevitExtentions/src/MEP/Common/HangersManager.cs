using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.MEP.Common.Peristance;

namespace LanmeNo.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// The names of the parameters a hanger family offers to the insert rules, and the
    /// re-attaching of a hanger to what it hangs from: the nearest element of the attached category
    /// straight above it ("V") or beside it, across its host ("H"), whose distance goes into the
    /// hanger's distance parameter.
    /// </summary>
    public class HangersManager
    {
        /// <summary>An angle parameter: the family is already turned by it.</summary>
        public const string FamilyRotated_ParameterName = "Family Rotated";

        /// <summary>A yes/no parameter: the family wants its work plane flipped.</summary>
        public const string FlipWorkPlaneParameterName = "Flip Work Plane";

        /// <summary>The slope of the deck the hanger hangs from.</summary>
        public const string DeckSlope_ParameterName = "Deck Slope";

        /// <summary>An angle parameter: the hanger's connection is turned by it.</summary>
        public const string ConnectionRotated_ParameterName = "Connection Rotated";

        /// <summary>The insert rule parameter holding how the hanger connects ("V" vertically, else horizontally).</summary>
        public const string ConnectionType_RuleParameterName = "ConnectionType";

        /// <summary>The insert rule parameter holding the category (id) a hanger connects to.</summary>
        public const string Connect2Category_RuleParameterName = "Connect2Category";

        /// <summary>The hanger's length parameter up to the deck (vertical connection).</summary>
        public const string DistanceToDeck_ParameterName = "Distance To Deck";

        /// <summary>The hanger's parameter holding its distance to the element it is attached to.</summary>
        public const string DistanceTo_ParameterName = "Distance To";

        /// <summary>The hanger's length parameter up to the wall (horizontal connection).</summary>
        public const string DistanceToWall_ParameterName = "Distance To Wall";

        public HangersManager()
        {
        }

        /// <summary>The hanger's document and the caller's open transaction are used; neither argument changes that.</summary>
        public HangersManager(Autodesk.Revit.UI.UIApplication uiApp, string transactionName)
        {
        }

        /// <summary>Stores on the inserted element the rule that inserted it, its host and the rule instance it belongs to.</summary>
        public static void AddRule(FamilyInstance inserted, Element host, RulesConfigurationItem rule, string ruleInstanceGUID)
        {
            InsertedElementInfo info = InsertedElementInfo.GetPersistedOrNew(inserted, ruleInstanceGUID);
            info.Rule = rule;
            info.HostInfo = host == null ? null : new InsertedElementHostInfo(host);
            info.PersistOn(inserted);
        }

        /// <summary>Records on the hanger the element it was attached to at the point met ("V" above it, else beside it).</summary>
        public static void AddNewAttachment(FamilyInstance hanger, LanmeNo.ElementUtils.StorageClasses.PointAndElement nearestPoint, string connectionType)
        {
            InsertedElementInfo info = InsertedElementInfo.GetPersistedOrNew(hanger, null);
            info.NewAttachment(hanger, nearestPoint?.Element, connectionType);
            info.PersistOn(hanger);
        }

        /// <summary>Records on the hanger the element it was attached to.</summary>
        public static void AddNewAttachment(FamilyInstance hanger, Element connectTo, string connectionType)
        {
            InsertedElementInfo info = InsertedElementInfo.GetPersistedOrNew(hanger, null);
            info.NewAttachment(hanger, connectTo, connectionType);
            info.PersistOn(hanger);
        }

        /// <summary>Attaches the hanger across its host to the element beside it: its wall distance is set and the attachment stored.</summary>
        public void ProceedHorizontal(FamilyInstance hanger, Element connectTo)
        {
            Element host = HostUtils.GetHost(hanger);
            Curve hostCurve = host?.Location is LocationCurve location ? location.Curve : null;
            AttachHanger(hanger, host, "H", Intersect(hanger, "H", hostCurve, new[] { connectTo }), true);
        }

        /// <summary>
        /// Where the hanger meets the element it was attached to (found in the hanger's document or
        /// its links): connectedTo is that element, the result the points met, nearest first.
        /// </summary>
        public List<Tuple<XYZ, Element>> GetIntersection(FamilyInstance hanger, AttachedToInfo attachment, Curve hostCurve, out Element connectedTo)
        {
            connectedTo = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(hanger.Document, attachment.UID);
            if (connectedTo == null)
            {
                return new List<Tuple<XYZ, Element>>();
            }
            return Intersect(hanger, attachment.ConnectionType, hostCurve, new[] { connectedTo });
        }

        /// <summary>
        /// Where the hanger meets the elements of the rule's connect-to category in its document,
        /// nearest first.
        /// </summary>
        public List<Tuple<XYZ, Element>> GetIntersectionsByRule(FamilyInstance hanger, RulesConfigurationItem rule)
        {
            string connectionType = rule?.RuleParameters?.GetRuleParameter(ConnectionType_RuleParameterName)?.ValueString;
            string category = rule?.RuleParameters?.GetRuleParameter(Connect2Category_RuleParameterName)?.ValueString;
            Element host = HostUtils.GetHost(hanger);
            Curve hostCurve = host?.Location is LocationCurve location ? location.Curve : null;
            if (string.IsNullOrEmpty(connectionType) || !long.TryParse(category, out long categoryId))
            {
                return new List<Tuple<XYZ, Element>>();
            }
            IEnumerable<Element> candidates = new FilteredElementCollector(hanger.Document).WhereElementIsNotElementType()
                .Where(e => e.Category != null && (categoryId == -1 || e.Category.Id.Value == categoryId) && e.Id != hanger.Id && (host == null || e.Id != host.Id));
            return Intersect(hanger, connectionType, hostCurve, candidates);
        }

        /// <summary>
        /// Sets the hanger's distance to the nearest point met (its deck distance for "V", its wall
        /// distance else) and records what it is attached to; with persist the record is stored on
        /// the hanger. Nothing happens when no point was met.
        /// </summary>
        public void AttachHanger(FamilyInstance hanger, Element host, string connectionType, List<Tuple<XYZ, Element>> pointsAndElements, bool persist)
        {
            Tuple<XYZ, Element> nearest = pointsAndElements?.FirstOrDefault();
            if (nearest == null || !(hanger.Location is LocationPoint location))
            {
                return;
            }
            string name = connectionType == "V" ? DistanceToDeck_ParameterName : DistanceToWall_ParameterName;
            ParameterUtilsAc.SetParameterValue(hanger, name, location.Point.DistanceTo(nearest.Item1));
            InsertedElementInfo info = InsertedElementInfo.GetPersisted(hanger) ?? new InsertedElementInfo();
            info.NewAttachment(hanger, nearest.Item2, connectionType);
            if (persist)
            {
                info.PersistOn(hanger);
            }
        }

        /// <summary>
        /// The points where the line from the hanger up ("V") or across the host curve in plan
        /// (else) enters the elements' bounding boxes, nearest first.
        /// </summary>
        private static List<Tuple<XYZ, Element>> Intersect(FamilyInstance hanger, string connectionType, Curve hostCurve, IEnumerable<Element> candidates)
        {
            var result = new List<Tuple<XYZ, Element>>();
            if (!(hanger.Location is LocationPoint location))
            {
                return result;
            }
            XYZ origin = location.Point;
            XYZ direction = XYZ.BasisZ;
            if (connectionType != "V" && hostCurve != null)
            {
                XYZ along = hostCurve.GetEndPoint(1) - hostCurve.GetEndPoint(0);
                direction = new XYZ(along.X, along.Y, 0).CrossProduct(XYZ.BasisZ).Normalize();
            }
            foreach (Element candidate in candidates)
            {
                BoundingBoxXYZ box = candidate.get_BoundingBox(null);
                if (box == null)
                {
                    continue;
                }
                // Up (or across) first; a hanger placed above its deck meets it behind itself.
                double? forward = RayToBox(origin, direction, box.Min, box.Max);
                double? backward = forward == null ? RayToBox(origin, direction.Negate(), box.Min, box.Max) : null;
                if (forward != null)
                {
                    result.Add(Tuple.Create(origin + direction * forward.Value, candidate));
                }
                else if (backward != null)
                {
                    result.Add(Tuple.Create(origin - direction * backward.Value, candidate));
                }
            }
            return result.OrderBy(r => r.Item1.DistanceTo(origin)).ToList();
        }

        /// <summary>The distance along the ray to where it enters the box; null when it misses it.</summary>
        private static double? RayToBox(XYZ origin, XYZ direction, XYZ min, XYZ max)
        {
            double near = 0, far = double.MaxValue;
            double[] o = { origin.X, origin.Y, origin.Z }, d = { direction.X, direction.Y, direction.Z };
            double[] lo = { min.X, min.Y, min.Z }, hi = { max.X, max.Y, max.Z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return null;
                    }
                    continue;
                }
                double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return null;
                }
            }
            return near;
        }

        /// <summary>
        /// The profile shape of a duct, pipe or cable tray (its connectors' shape; Invalid when they differ).
        /// A family instance answers by its connectors, or with fromType by its family type's.
        /// </summary>
        public static ConnectorProfileType GetShape(Element host, bool fromType)
        {
            if (host is MEPCurve mepCurve)
                return ConnectorUtils.GetShape(mepCurve);
            if (host is FamilyInstance fi)
                return fromType ? ConnectorUtils.GetShape(fi.Symbol) : ConnectorUtils.GetShape(fi);
            return ConnectorProfileType.Invalid;
        }
    }
}
