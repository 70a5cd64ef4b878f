/*
 * Turns Revit framing instances into CNC members, finds which other members meet a given one and
 * how, and adds wall-member data measured from solid geometry.
 * ExtractLocationCurvesForTrussMembers builds the member list. GetIntersectingMembers then scans
 * that list against one analyzed member and makes a new CNCElement for each meeting point,
 * carrying the connection type, force vector and slope from CncConnectionUtils. WallFrameElement
 * extends a member with bevel angles read from instance parameters. It also holds start and end
 * points found from the element's farthest solid points, projected onto its location line and
 * cached on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using System.Xml.Serialization;
using System.Reflection;
using Color = System.Windows.Media.Color;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.LoggingUtility;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Two tuples are equal when their strings match exactly and their doubles are equal under
    /// DoubleUtilities.IsDoublesEqual; the same reference is always equal, and a null equals only
    /// null.
    /// </summary>
    public class TupleDoubleStringComparer : IEqualityComparer<Tuple<double, string>>
    {
        public bool Equals(Tuple<double, string> x, Tuple<double, string> y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null) return false;
            return x.Item2 == y.Item2 && DoubleUtilities.IsDoublesEqual(x.Item1, y.Item1);
        }

        public int GetHashCode(Tuple<double, string> obj) => obj?.Item2?.GetHashCode() ?? 0;
    }

    public static class CncElementUtils
    {
        /// <summary>
        /// Wraps each non-null instance with CNCElement.Create and gives every result the same
        /// cncElementType; instances for which Create returns null are dropped. Any exception
        /// reaches the caller. postAction runs on the built list and may replace it.
        /// </summary>
        public static List<CNCElement> ExtractLocationCurvesForTrussMembers(
            List<FamilyInstance> members, CNCElementType cncElementType,
            Func<List<CNCElement>, List<CNCElement>> postAction = null)
        {
            List<CNCElement> ret = new List<CNCElement>();
            foreach (FamilyInstance e in members)
            {
                if (e != null)
                {
                    var location = CNCElement.Create(e);
                    if (location != null)
                    {
                        location.MemberType = cncElementType;
                        ret.Add(location);
                    }
                }
            }
            if (postAction != null)
            {
                ret = postAction(ret);
            }
            return ret;
        }
        /// <summary>
        /// Returns one new CNCElement for each other member whose curve meets analyzedMemeber. Each
        /// carries the host's ParentElement but the other member's instance, type, curve and tag,
        /// with the meeting point as its location. Returns an empty list when nothing meets and
        /// null when any step throws, so callers must handle both.
        /// </summary>
        public static List<CNCElement> GetIntersectingMembers(CNCElement analyzedMemeber,
            List<CNCElement> allMembers, CncType cncExportType, XYZ studBasis, bool includeIntersectionsWithSameDistance = true,
            bool includeEndToEndOnSameLine = false)
        {
            try
            {
                List<CNCElement> ret = new List<CNCElement>();
                XYZ analyzedBegin = CurveUtils.GetEndPoint(analyzedMemeber.CurveOfInstance, 0);
                XYZ analyzedEnd = CurveUtils.GetEndPoint(analyzedMemeber.CurveOfInstance, 1);
                // Members with no curve or no instance are skipped, and so is the analyzed member
                // itself, matched by element Id.
                foreach (CNCElement member in allMembers)
                {
                    if (member != null)
                    {
                        if (member.CurveOfInstance != null)
                        {
                            if (member.InstanceElement != null)
                            {
                                if (member.InstanceElement.Id != analyzedMemeber.InstanceElement.Id)
                                {
                                    // IsIntersectionAllowed returns true for every pair of types,
                                    // so this test admits every member whatever
                                    // includeEndToEndOnSameLine is.
                                    if (includeEndToEndOnSameLine || IsIntersectionAllowed(member.MemberType, analyzedMemeber.MemberType))
                                    {
                                        XYZ mBegin = CurveUtils.GetEndPoint(member.CurveOfInstance, 0);
                                        XYZ mEnd = CurveUtils.GetEndPoint(member.CurveOfInstance, 1);
                                        // True when an end of either curve lies on the other curve
                                        // within 0.001 internal units, for example a member whose
                                        // end touches the middle of the host.
                                        bool endMidleConnection =
                                            analyzedMemeber.CurveOfInstance.IsOnCurve(mBegin, 0.001) ||
                                            analyzedMemeber.CurveOfInstance.IsOnCurve(mEnd, 0.001) ||
                                            member.CurveOfInstance.IsOnCurve(analyzedBegin, 0.001) ||
                                            member.CurveOfInstance.IsOnCurve(analyzedEnd, 0.001);

                                        // Set only for Mesh members that meet the host without any
                                        // end lying on the other curve.
                                        bool isIntersectingMiddleWithMiddle = false;
                                        if (!endMidleConnection)
                                        {
                                            if (member.MemberType == CNCElementType.Mesh)
                                            {
                                                isIntersectingMiddleWithMiddle = true;
                                            }
                                        }

                                        #region Get the intersection point
                                        // Takes the first point where the bounded curves
                                        // intersect. When there is none but an end touches, two
                                        // straight lines are retried as infinite lines. Curved
                                        // members get no fallback and are then skipped.
                                        XYZ intersection = IntersectionUtils.GetIntersectPointFirst(analyzedMemeber.CurveOfInstance, member.CurveOfInstance);
                                        if (intersection == null)
                                        {
                                            if (endMidleConnection)
                                            {
                                                //try with infinite lines
                                                if (analyzedMemeber.CurveOfInstance is Line && member.CurveOfInstance is Line)
                                                {
                                                    intersection = IntersectionUtils.GetLinesIntersectionPoint(
                                                    analyzedMemeber.CurveOfInstance as Line, member.CurveOfInstance as Line, 4);
                                                }
                                            }
                                        }
                                        #endregion
                                        if (intersection != null)
                                        {
                                            // With includeIntersectionsWithSameDistance false, a
                                            // member is dropped when an earlier result's
                                            // PointOfInstance lies within 0.001 of this
                                            // intersection. The order of allMembers therefore
                                            // decides which of several members meeting at one
                                            // point is kept.
                                            if (includeIntersectionsWithSameDistance || !ret.Any(x => x.PointOfInstance.DistanceTo(intersection) < 0.001))
                                            {
                                                CNCElement findItRetVal = new CNCElement(analyzedMemeber.ParentElement,
                                                    member.InstanceElement, member.MemberType,
                                                    member.CurveOfInstance, intersection, CncCommand.NONE, "", member.Tag);
                                                // CncConnectionUtils classifies the pair and reports
                                                // the force vector and which ends take part; the
                                                // lines below copy these outputs onto the result.
                                                findItRetVal.TypeOfConnection = CncConnectionUtils.GetConnectionType(analyzedMemeber, member, out XYZ forceVector, 
                                                    out bool isIntersectingEndWithOther, out bool hostMemberConnectsWithEndPoint,
                                                    out bool thisIntersectingMemberConnectsWithEndPoint,
                                                    cncExportType, studBasis, includeEndToEndOnSameLine);
                                                findItRetVal.VectorFromConnection = forceVector;
                                                findItRetVal.IsIntersectingEndWithOther = isIntersectingEndWithOther;
                                                findItRetVal.IsItersectingMidleWithMiddle = isIntersectingMiddleWithMiddle;
                                                findItRetVal.ThisIntersectingMemberConnectsWithEndPoint = thisIntersectingMemberConnectsWithEndPoint;
                                                findItRetVal.HostMemberConnectsWithEndPoint = hostMemberConnectsWithEndPoint;
                                                // Slope is the angle GetRealAngle gives between the
                                                // begin-to-end directions of the host and the
                                                // member.
                                                findItRetVal.Slope = AngleUtils.GetRealAngle(VectorUtils.GetVector(analyzedBegin, analyzedEnd), 
                                                    VectorUtils.GetVector(mBegin, mEnd));
                                                ret.Add(findItRetVal);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return ret;
            }
            catch
            {
            }
            return null;
        }

        public static bool IsIntersectionAllowed(CNCElementType first, CNCElementType second)
        {
            return true;
        }
    }

    /// <summary>
    /// Wall-framing member: a CNCElement with a Wall parent, bevel and cut angles, and end points
    /// derived from its solids.
    /// </summary>
    public partial class WallFrameElement : CNCElement
    {
        public bool Analyzed { get; set; }

        public Wall parent;
        /// <summary>
        /// The setter also sets ParentElement so the two stay in step; writing the public parent
        /// field directly skips that.
        /// </summary>
        public Wall Parent { get => parent; set { parent = value; ParentElement = value; } }

        [XmlIgnore]
        private Document _doc => InstanceElement.Document;

        [XmlIgnore]
        public double FM_Cut_Bevel_Start
        {
            get
            {
                try
                {
                    var fs = InstanceElement.Symbol;
                    if (fs != null)
                    {
                        return InstanceElement.GetParameterValueAsDoubleNotNullable("FM Cut Bevel_Start");
                    }
                }
                catch
                {
                }
                return Math.PI/2;
            }
        }
        /// <summary>
        /// Same fallback as FM_Cut_Bevel_Start, reading the end parameter instead.
        /// </summary>
        [XmlIgnore]
        public double FM_Cut_Bevel_End
        {
            get
            {
                try
                {
                    var fs = InstanceElement.Symbol;
                    if (fs != null)
                    {
                        return InstanceElement.GetParameterValueAsDoubleNotNullable("FM Cut Bevel_End");
                    }
                }
                catch
                {
                }
                return Math.PI/2;
            }
        }
        
        /// <summary>
        /// The calculated and cut angles are plain stored values that default to π/2; nothing here
        /// reads them from the Revit element or writes them back.
        /// </summary>
        private double _calculated_Cut_Bevel_Start = Math.PI/2;
        [XmlIgnore]
        public double Calculated_Cut_Bevel_Start { get => _calculated_Cut_Bevel_Start; set => _calculated_Cut_Bevel_Start = value; }
        
        private double _calculated_Cut_Bevel_End = Math.PI / 2;
        [XmlIgnore]
        public double Calculated_Cut_Bevel_End { get => _calculated_Cut_Bevel_End; set => _calculated_Cut_Bevel_End = value; }

        private double _cut_Angle_Start = Math.PI / 2;
        [XmlIgnore]
        public double Cut_Angle_Start { get => _cut_Angle_Start; set => _cut_Angle_Start = value; }

        private double _cut_Angle_End = Math.PI / 2;
        [XmlIgnore]
        public double Cut_Angle_End { get => _cut_Angle_End; set => _cut_Angle_End = value; }

        /// <summary>
        /// Distance between the two solid points farthest apart along the location-line direction,
        /// recomputed on every access; falls back to CuttingLenght when either point is missing.
        /// Unlike LocationLineBySolids it does not project the points. Raw points (0,0,0) and
        /// (10,0.5,0) on a member running along X give about 10.012 here, but the projected line is
        /// 10 long.
        /// </summary>
        public double Length_by_Solids
        {
            get
            {
                XYZ start = null;
                XYZ end = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(InstanceElement, InstanceElement.GetVectorOfElementLocationLine(), out start, out end);
                if (start != null && end != null)
                {
                    return start.DistanceTo(end);
                }
                return CuttingLenght;
            }
        }
        [XmlIgnore]
        private Line _locationLineBySolids;

        /// <summary>
        /// Built once from the projected solid points and then cached. It is never reset, so later
        /// geometry changes do not show up in it.
        /// </summary>
        public Line LocationLineBySolids 
        {
            get
            {
                CalculateStartEndPointsBySolidsIfNull();
                if(_locationLineBySolids == null)
                {
                    _locationLineBySolids = LineUtils.NewLine(_start_P_by_Solids, _end_P_by_Solids);
                }
                return _locationLineBySolids;
            }
        }

        private XYZ _start_P_by_Solids;
        [XmlIgnore]
        public XYZ Start_P_by_Solids { get { CalculateStartEndPointsBySolidsIfNull(); return _start_P_by_Solids; } }

        private XYZ _end_P_by_Solids;
        [XmlIgnore]
        public XYZ End_P_by_Solids { get { CalculateStartEndPointsBySolidsIfNull(); return _end_P_by_Solids; } }

        public WallFrameElement() { }

        /// <summary>
        /// Copies member's fields (CopyFieldsFrom). When member is a plain CNCElement, the fields
        /// only WallFrameElement declares keep their initial values, such as π/2.
        /// </summary>
        public WallFrameElement(CNCElement member)
        {
            CopyFieldsFrom(member);
        }

        /// <summary>
        /// Runs only while either cached point is null. A member with no solid extremes, or no
        /// straight location line, recomputes on every access and keeps returning null.
        /// </summary>
        private void CalculateStartEndPointsBySolidsIfNull()
        {
            if (_start_P_by_Solids is null || _end_P_by_Solids is null)
            {
                XYZ _startPointAll = null;
                XYZ _endPointAll = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(InstanceElement, InstanceElement.GetVectorOfElementLocationLine(), out _startPointAll, out _endPointAll);
                if (_startPointAll != null && _endPointAll != null)
                {
                    Line locationCurve = InstanceElement.GetLocationCurveLine();
                    if (locationCurve != null)
                    {
                        // The farthest solid points are dropped at right angles onto the location
                        // line extended without bounds, so both results lie on the member's axis
                        // even when the solid reaches past the line's ends.
                        locationCurve = LineUtils.MakeLineUnbound(locationCurve);
                        _start_P_by_Solids = ProjectionUtils.GetPointProjectedWith90Deg(locationCurve, _startPointAll);
                        _end_P_by_Solids = ProjectionUtils.GetPointProjectedWith90Deg(locationCurve, _endPointAll);
                    }
                }
            }
        }

        [XmlIgnore]
        public XYZ LoctionLineDirection => LocationLineBySolids.GetVectorOfCurve();

        public override string ToString()
        {
            return CrownName;
        }

        /// <summary>
        /// True when the instance has any coping element or any solid cutting it.
        /// </summary>
        public bool IsElementCutted => 
            !InstanceElement.GetCopingIds().IsNullOrEmpty() || !SolidSolidCutUtils.GetCuttingSolids(InstanceElement).IsNullOrEmpty();
    }

}
