/*
 * Names the joint where two framing members meet, from their location curves. The stud-like
 * member (a stud or web, or any member that is not a plate or chord) gives the first part of the
 * name and the plate-like one the second: SBE/STE when the stud meets with its bottom or top end
 * (lower or higher along studBasis), SM when with its middle; PE/PSE/PEE when the plate meets with
 * an end (its start or end point), PM with its middle. The last letter is the plate's side: L when
 * the stud lies on the side the plate's FacingOrientation points to (the open side of its section,
 * the location line running along the web), N when on the other. Two studs or two plates meeting
 * end to end on one line give EESS or EEPP, two plates meeting end to end at an angle PE_PE; where
 * only one of two like members ends at the joint, that one is taken as the plate.
 * A member counts as meeting with an end when the meeting point lies within the other member's
 * width (b) of that end.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public static class CncConnectionUtils
    {
        private const double MinEndTolerance = 0.001;

        /// <summary>
        /// forceVector points from the meeting point into member, towards its farther end.
        /// hostMemberConnectsWithEndPoint and thisIntersectingMemberConnectsWithEndPoint tell
        /// whether host and member meet with an end; isIntersectingEndWithOther whether member's
        /// end meets the body of host. Members that do not meet, or like members meeting end to end
        /// on one line while includeEndToEndOnSameLine is false, give INVALID.
        /// </summary>
        public static CncConnectionType GetConnectionType(CNCElement host, CNCElement member, out XYZ forceVector,
            out bool isIntersectingEndWithOther, out bool hostMemberConnectsWithEndPoint,
            out bool thisIntersectingMemberConnectsWithEndPoint, CncType cncExportType, XYZ studBasis,
            bool includeEndToEndOnSameLine)
        {
            forceVector = null;
            isIntersectingEndWithOther = hostMemberConnectsWithEndPoint = thisIntersectingMemberConnectsWithEndPoint = false;
            var point = MeetingPoint(host.CurveOfInstance, member.CurveOfInstance);
            if (point == null)
                return CncConnectionType.INVALID;

            int hostEnd = EndAt(host, point, Width(member));
            int memberEnd = EndAt(member, point, Width(host));
            hostMemberConnectsWithEndPoint = hostEnd >= 0;
            thisIntersectingMemberConnectsWithEndPoint = memberEnd >= 0;
            isIntersectingEndWithOther = memberEnd >= 0 && hostEnd < 0;
            forceVector = FarEnd(member.CurveOfInstance, point).Subtract(point).Normalize();

            bool hostIsPlate = CNCElementTypeUtils.IsPlate(host.MemberType);
            bool memberIsPlate = CNCElementTypeUtils.IsPlate(member.MemberType);
            if (hostIsPlate == memberIsPlate)
            {
                if (hostEnd >= 0 && memberEnd >= 0)
                {
                    if (IsOnOneLine(host.CurveOfInstance, member.CurveOfInstance))
                        return !includeEndToEndOnSameLine ? CncConnectionType.INVALID
                            : hostIsPlate ? CncConnectionType.EEPP : CncConnectionType.EESS;
                    return hostIsPlate ? CncConnectionType.PE_PE : CncConnectionType.INVALID;
                }
                // Of two like members the one ending at the joint is the plate, so its end is named.
                if (hostEnd >= 0)
                    return Classify(member, -1, host, hostEnd, point, studBasis);
                return Classify(host, hostEnd, member, memberEnd, point, studBasis);
            }

            return hostIsPlate
                ? Classify(member, memberEnd, host, hostEnd, point, studBasis)
                : Classify(host, hostEnd, member, memberEnd, point, studBasis);
        }

        /// <summary>
        /// Logs lie one on another, so their axes cross only in plan: pointOfConnection is where
        /// cuttingLog's axis crosses log's axis seen from above, on log's axis when pointOnLogAxis
        /// is set and on cuttingLog's otherwise. A cutting log level with log and meeting it at an
        /// end cuts that end off (LOG_CTS at log's start, LOG_CTE at its end). Otherwise log is
        /// notched on its top (T) or bottom (B) side, whichever faces cuttingLog: a full cut (F)
        /// when the two overlap by more than half log's height, a half cut (H) otherwise. Logs that
        /// do not cross in plan, or do not overlap in height, give INVALID.
        /// </summary>
        public static CncConnectionType GetConnectionTypeForLogs(CNCElement log, CNCElement cuttingLog,
            ref XYZ pointOfConnection, bool pointOnLogAxis)
        {
            var logCurve = log.CurveOfInstance;
            var cuttingCurve = cuttingLog.CurveOfInstance;
            var inPlan = MeetingPoint(Flatten(logCurve), Flatten(cuttingCurve));
            if (inPlan == null)
                return CncConnectionType.INVALID;

            var onLog = PointAbove(logCurve, inPlan);
            var onCutting = PointAbove(cuttingCurve, inPlan);
            double height = Math.Max(Height(log), MinEndTolerance);
            double dz = onCutting.Z - onLog.Z;
            if (Math.Abs(dz) >= height)
                return CncConnectionType.INVALID;

            pointOfConnection = pointOnLogAxis ? onLog : onCutting;
            int logEnd = EndAt(log, onLog, Width(cuttingLog));
            if (Math.Abs(dz) < MinEndTolerance && logEnd >= 0)
                return logEnd == 0 ? CncConnectionType.LOG_CTS : CncConnectionType.LOG_CTE;

            bool full = height - Math.Abs(dz) > height / 2;
            if (dz >= 0)
                return full ? CncConnectionType.LOG_FCT : CncConnectionType.LOG_HCT;
            return full ? CncConnectionType.LOG_FCB : CncConnectionType.LOG_HCB;
        }

        /// <summary>
        /// Of two plates, member is taken as the stud when it alone ends at the joint; when both
        /// or neither end there, the one with the lower element id is.
        /// </summary>
        public static bool IsFirstStud(CNCElement member, CNCElement connectedMember)
        {
            bool memberEnds = connectedMember.HostMemberConnectsWithEndPoint;
            bool connectedEnds = connectedMember.ThisIntersectingMemberConnectsWithEndPoint;
            if (memberEnds != connectedEnds)
                return memberEnds;
            return member.InstanceElement.Id.Value < connectedMember.InstanceElement.Id.Value;
        }

        private static CncConnectionType Classify(CNCElement stud, int studEnd, CNCElement plate, int plateEnd,
            XYZ point, XYZ studBasis)
        {
            bool open = IsOnOpenSide(plate, stud, point);
            string name;
            if (studEnd >= 0)
            {
                var other = stud.CurveOfInstance.GetEndPoint(1 - studEnd);
                var up = studBasis ?? XYZ.BasisZ;
                string studPart = point.DotProduct(up) <= other.DotProduct(up) ? "SBE" : "STE";
                name = studPart + (plateEnd >= 0 ? "_PE" : "_PM");
            }
            else
            {
                string platePart = plateEnd < 0 ? "M" : plateEnd == 0 ? "SE" : "EE";
                name = "SM_" + (CNCElementTypeUtils.IsPlate(plate.MemberType) ? "P" : "S") + platePart;
            }

            return (CncConnectionType)Enum.Parse(typeof(CncConnectionType), name + (open ? "L" : "N"));
        }

        private static bool IsOnOpenSide(CNCElement plate, CNCElement stud, XYZ point)
        {
            var facing = plate.InstanceElement?.FacingOrientation;
            if (facing == null)
                return true;
            return FarEnd(stud.CurveOfInstance, point).Subtract(point).DotProduct(facing) >= 0;
        }

        /// <summary>
        /// The index of member's end lying within tolerance of point, or -1.
        /// </summary>
        private static int EndAt(CNCElement member, XYZ point, double tolerance)
        {
            tolerance = Math.Max(tolerance, MinEndTolerance);
            for (int i = 0; i < 2; i++)
            {
                if (member.CurveOfInstance.GetEndPoint(i).DistanceTo(point) <= tolerance)
                    return i;
            }
            return -1;
        }

        private static XYZ FarEnd(Curve curve, XYZ point)
        {
            var p0 = curve.GetEndPoint(0);
            var p1 = curve.GetEndPoint(1);
            return p0.DistanceTo(point) >= p1.DistanceTo(point) ? p0 : p1;
        }

        /// <summary>
        /// The point where the two curves meet: where they intersect, else where the infinite
        /// lines through them cross, provided that point lies on both curves or within
        /// MinEndTolerance of them.
        /// </summary>
        private static XYZ MeetingPoint(Curve first, Curve second)
        {
            if (first == null || second == null)
                return null;
            if (first.Intersect(second, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null && results.Size > 0)
                return results.get_Item(0).XYZPoint;
            if (first is Line a && second is Line b)
            {
                var da = a.Direction;
                var db = b.Direction;
                var n = da.CrossProduct(db);
                if (n.GetLength() < 1e-9)
                    return null;
                var w = b.Origin.Subtract(a.Origin);
                double t = w.CrossProduct(db).DotProduct(n) / n.DotProduct(n);
                var p = a.Origin.Add(da.Multiply(t));
                if (a.Distance(p) <= MinEndTolerance * 10 && b.Distance(p) <= MinEndTolerance * 10)
                    return p;
            }
            return null;
        }

        private static bool IsOnOneLine(Curve first, Curve second)
        {
            if (!(first is Line a) || !(second is Line b))
                return false;
            if (a.Direction.CrossProduct(b.Direction).GetLength() > 1e-6)
                return false;
            var between = b.GetEndPoint(0).Subtract(a.GetEndPoint(0));
            return between.CrossProduct(a.Direction).GetLength() <= MinEndTolerance;
        }

        private static Curve Flatten(Curve curve)
        {
            var p0 = curve.GetEndPoint(0);
            var p1 = curve.GetEndPoint(1);
            return Line.CreateBound(new XYZ(p0.X, p0.Y, 0), new XYZ(p1.X, p1.Y, 0));
        }

        /// <summary>
        /// The point of a straight curve that lies above or below planPoint.
        /// </summary>
        private static XYZ PointAbove(Curve curve, XYZ planPoint)
        {
            var p0 = curve.GetEndPoint(0);
            var p1 = curve.GetEndPoint(1);
            var flat = new XYZ(p1.X - p0.X, p1.Y - p0.Y, 0);
            double t = flat.DotProduct(new XYZ(planPoint.X - p0.X, planPoint.Y - p0.Y, 0)) / flat.DotProduct(flat);
            return p0.Add(p1.Subtract(p0).Multiply(t));
        }

        private static double Width(CNCElement member)
        {
            try { return member.b; } catch { return 0; }
        }

        private static double Height(CNCElement member)
        {
            try { return member.h; } catch { return 0; }
        }
    }
}
