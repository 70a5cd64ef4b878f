/*
 * Describes how a structural member meets a hub point: its direction away from the hub, its angles
 * to a main member and which of its ends lies there. CollectDirectionAndAngleInformation is the
 * main path. For each other member it caches the location curve in the shared id-to-curve
 * dictionary. It then builds one record when an end lies within 0.001 of the hub, or two opposite
 * records when the member runs past the hub, and measures each against the main record. That main
 * record must already have Beam and VectorFromHubNormalized set. GetDepth gives the depth used to
 * offset a cut against a chord.
 */
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.SortAndCope.Classes
{
    public class IntersectionInfo
    {
        public bool Intersects;
        public bool Perpendicular;
        public bool Connects;
        public bool isMainBeam;
        public bool StartPoint;
        public bool EndPoint;
        public double AngleWithBasisZ;
        public AngleGroup AngleGroup;
        public FamilyInstance Beam;
        public bool isChord = false;
        public bool IsVertical = false;
        public XYZ VectorFromHub = null;
        public XYZ VectorFromHubNormalized = null;
        /// <summary>
        /// IntersectionAngle is the raw on-plane angle from the main member, and RealAngle is its
        /// RecalculateAngle form. VerticalCutAngle, set only for non-chords that end at the hub, is
        /// folded to at most π/2.
        /// </summary>
        public double IntersectionAngle;
        public double RealAngle;
        public double VerticalCutAngle;
		public Curve LocationCurve;

		/// <summary>
		/// Picks the end nearer the hub, and equal distances count as EndToEnd. With zeroTolerance
		/// the nearer end must lie on the hub, otherwise the result is None. Any exception also
		/// yields None.
		/// </summary>
		public static LineConection GetPointConnectionTypeFromPoint(XYZ hubPoint, Curve webLC, bool zeroTolerance = false)
		{
			try
			{
				XYZ endPoint = CurveUtils.GetEndPoint(webLC, 0);
				XYZ endPoint2 = CurveUtils.GetEndPoint(webLC, 1);
				double startDistance = endPoint.DistanceTo(hubPoint);
				double endDistance = endPoint2.DistanceTo(hubPoint);
				if (startDistance < endDistance)
				{
					if (zeroTolerance && !startDistance.IsDoublesEqual(0.0))
					{
						return LineConection.None;
					}

					return LineConection.StartToStart;
				}
				if (zeroTolerance && !endDistance.IsDoublesEqual(0.0))
				{
					return LineConection.None;
				}

				return LineConection.EndToEnd;
			}
			catch
			{
			}
			return LineConection.None;
		}

		/// <summary>
		/// Points the vector from the end nearer the hub to the far end: start (0,0,0), end (3,0,0)
		/// and hub (0.5,0,0) give (3,0,0) with StartPoint true. Only one flag is set; the other
		/// keeps its earlier value. A null record is replaced and returned through ref.
		/// </summary>
		public static void GetVectorByHubPoint(XYZ hubPoint, Curve webLC, ref IntersectionInfo iI, XYZ planeNormal, bool checkForStartsFromHub)
		{
			if (iI == null)
			{
				iI = new IntersectionInfo();
			}
			iI.VectorFromHub = null;
			iI.VectorFromHubNormalized = null;
			XYZ endPoint = CurveUtils.GetEndPoint(webLC, 0);
			XYZ endPoint2 = CurveUtils.GetEndPoint(webLC, 1);
			double startDistance = endPoint.DistanceTo(hubPoint);
			double endDistance = endPoint2.DistanceTo(hubPoint);
			if (startDistance < endDistance)
			{
				iI.VectorFromHub = endPoint2 - endPoint;
				iI.StartPoint = true;
			}
			else
			{
				iI.VectorFromHub = endPoint - endPoint2;
				iI.EndPoint = true;
			}
            // Stored before the early return, so a rejected member still carries its curve.
            iI.LocationCurve = webLC;
			// If both ends lie more than 0.001 from the hub, the member is rejected: VectorFromHub
			// is cleared and the normalized vector stays null.
			if (checkForStartsFromHub && startDistance > 0.001 && endDistance > 0.001)
			{
				iI.VectorFromHub = null;
				return;
			}
			iI.VectorFromHubNormalized = iI.VectorFromHub.Normalize();
		}

		public static void CollectDirectionAndAngleInformation(XYZ planeNormal, XYZ hubPoint, IntersectionInfo mainBeamInfo, List<FamilyInstance> otherBeams, bool otherBeamsAreChords, ref Dictionary<long, Curve> memeberIdCurveDic, bool verticalWebConnection, ref List<IntersectionInfo> neighbourBeams, ref List<IntersectionInfo> neighbourBeamsByCategory)
		{
			foreach (FamilyInstance otherBeam in otherBeams)
			{
				// Skips members without a location curve, and skips the main member itself.
				if (AddMissingLocationLine(otherBeam, ref memeberIdCurveDic) && mainBeamInfo.Beam.Id.IntOrLong() != otherBeam.Id.IntOrLong())
				{
					IntersectionInfo intersectionInfo = new IntersectionInfo();
					intersectionInfo.Beam = otherBeam;
					intersectionInfo.isChord = otherBeamsAreChords;
					// GetVectorFromHub returns false when an end touches the hub, so this branch
					// handles members that start or end there.
					if (!GetVectorFromHub(ref intersectionInfo, hubPoint, memeberIdCurveDic[otherBeam.Id.IntOrLong()]))
					{
						intersectionInfo.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, intersectionInfo.VectorFromHubNormalized);
						intersectionInfo.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(intersectionInfo.VectorFromHubNormalized, planeNormal);
						intersectionInfo.RealAngle = AngleUtils.RecalculateAngle(intersectionInfo.IntersectionAngle);
						if (!otherBeamsAreChords & verticalWebConnection)
						{
							// Depends only on the main member's direction, so every neighbour in
							// one call gets the same vertical cut angle.
							double angleToVertical = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(XYZ.BasisZ, planeNormal);
							intersectionInfo.VerticalCutAngle = AngleUtils.RecalculateAngle(angleToVertical);
							if (intersectionInfo.VerticalCutAngle > 1.5707963267948966)
							{
								intersectionInfo.VerticalCutAngle = Math.PI - intersectionInfo.VerticalCutAngle;
							}
						}
						neighbourBeams.Add(intersectionInfo);
						neighbourBeamsByCategory.Add(intersectionInfo);
					}
					else
					{
						// The member passes the hub without ending there, so it is entered twice,
						// once per direction along its curve. VerticalCutAngle stays at zero for
						// both records.
						IntersectionInfo intersectionInfo2 = new IntersectionInfo();
						intersectionInfo2.Beam = otherBeam;
						intersectionInfo2.isChord = otherBeamsAreChords;
						GetVectorsByBeamCurve(ref intersectionInfo, ref intersectionInfo2, memeberIdCurveDic[otherBeam.Id.IntOrLong()]);
						intersectionInfo.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, intersectionInfo.VectorFromHubNormalized);
						intersectionInfo.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(intersectionInfo.VectorFromHubNormalized, planeNormal);
						intersectionInfo.RealAngle = AngleUtils.RecalculateAngle(intersectionInfo.IntersectionAngle);
						neighbourBeams.Add(intersectionInfo);
						neighbourBeamsByCategory.Add(intersectionInfo);
						intersectionInfo2.Perpendicular = VectorUtils.IsVectorsPerpendicular(mainBeamInfo.VectorFromHubNormalized, intersectionInfo2.VectorFromHubNormalized);
						intersectionInfo2.IntersectionAngle = mainBeamInfo.VectorFromHubNormalized.AngleOnPlaneTo(intersectionInfo2.VectorFromHubNormalized, planeNormal);
						intersectionInfo2.RealAngle = AngleUtils.RecalculateAngle(intersectionInfo2.IntersectionAngle);
						neighbourBeams.Add(intersectionInfo2);
						neighbourBeamsByCategory.Add(intersectionInfo2);
					}
				}
			}
		}

		/// <summary>
		/// Returns true, leaving the record untouched, when no end lies within 0.001 of the hub.
		/// False means a vector was written.
		/// </summary>
		internal static bool GetVectorFromHub(ref IntersectionInfo chordInfo, XYZ hubPoint, Curve curve)
        {
            var result = true;
			XYZ vectorFromHubIfConnects = GetVectorFromHubIfConnects(hubPoint, curve);
			if (vectorFromHubIfConnects != null)
			{
				chordInfo.VectorFromHub = vectorFromHubIfConnects;
				chordInfo.VectorFromHubNormalized = chordInfo.VectorFromHub.Normalize();
				result = false;
			}

            return result;
		}

		/// <summary>
		/// The start point is tested first, so a curve with both ends on the hub points from start
		/// to end. Returns null when neither end is within 0.001.
		/// </summary>
		public static XYZ GetVectorFromHubIfConnects(XYZ hubP, Curve lC)
		{
			XYZ result = null;
			XYZ endPoint = CurveUtils.GetEndPoint(lC, 0);
			XYZ endPoint2 = CurveUtils.GetEndPoint(lC, 1);
			if (endPoint.DistanceTo(hubP) < 0.001)
			{
				result = endPoint2 - endPoint;
			}
			else if (endPoint2.DistanceTo(hubP) < 0.001)
			{
				result = endPoint - endPoint2;
			}
			return result;
		}

		/// <summary>
		/// Gives the two records opposite directions along the curve; the second is the negation of
		/// the first.
		/// </summary>
		internal static void GetVectorsByBeamCurve(ref IntersectionInfo chordInfo, ref IntersectionInfo chordInfo1, Curve curve)
		{
			XYZ vectorOfCurve = VectorUtils.GetVectorOfCurve(curve);
			chordInfo.VectorFromHub = vectorOfCurve;
			chordInfo.VectorFromHubNormalized = chordInfo.VectorFromHub.Normalize();
			chordInfo1.VectorFromHub = -vectorOfCurve;
			chordInfo1.VectorFromHubNormalized = chordInfo1.VectorFromHub.Normalize();
		}

		/// <summary>
		/// True when the curve was already cached or could be added, and false when the member has
		/// no location curve. Cached curves are never replaced.
		/// </summary>
		public static bool AddMissingLocationLine(FamilyInstance web, ref Dictionary<long, Curve> memeberIdCurveDic)
		{
			bool result = true;
			if (!memeberIdCurveDic.ContainsKey(web.Id.IntOrLong()))
			{
				Curve locationCurveCurve = web.GetLocationCurveCurve();
				if (locationCurveCurve != null)
				{
					memeberIdCurveDic[web.Id.IntOrLong()] = locationCurveCurve;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		/// <summary>
		/// Starts from half the beam height h, and non-chords return h. For a top chord with "TCH
		/// Ax" value a, the result is h + a·h (h = 0.2, a = 0.5 gives 0.3), or −h + a·h + f with a
		/// flange value f. Other chords use h − a·h or −h − a·h + f. An exception from GetBeamH
		/// propagates, while later errors return the value reached so far.
		/// </summary>
		internal static double GetDepth(Truss truss, IntersectionInfo mainInfo, IntersectionInfo info)
		{
			double depth = info.Beam.Symbol.GetBeamH() / 2.0;
			try
			{
				if (info.isChord)
				{
					// The flange parameter name is read from the main member's type but looked up
					// on this member's type.
					string flangeParameterName = ExtractChordFlangeParameterName(mainInfo.Beam.Symbol);
					Parameter flangeParameter = null;
					double flangeValue = 0.0;
					if (!string.IsNullOrWhiteSpace(flangeParameterName))
					{
						flangeParameter = info.Beam.Symbol.GetParameter(flangeParameterName);
						if (flangeParameter != null)
						{
							flangeValue = flangeParameter.AsDouble();
						}
					}
					// Every member type other than TopChord takes the bottom-chord formula.
					if (truss.GetTrussMemberInfo(info.Beam.Id).memberTypeKey == TrussMemberType.TopChord)
					{
						Parameter axParameter = info.Beam.Symbol.GetParameter("TCH Ax");
						if (axParameter != null)
						{
							if (flangeParameter != null)
							{
								depth = 0.0 - depth + axParameter.AsDouble() * depth + flangeValue;
							}
							else
							{
								depth += axParameter.AsDouble() * depth;
							}
						}
					}
					else
					{
						Parameter axParameter = info.Beam.Symbol.GetParameter("BCH Ax");
						if (axParameter != null)
						{
							if (flangeParameter != null)
							{
								depth = 0.0 - depth - axParameter.AsDouble() * depth + flangeValue;
							}
							else
							{
								depth -= axParameter.AsDouble() * depth;
							}
						}
					}
				}
			}
			catch
			{
			}
			return depth;
		}

		/// <summary>
		/// Returns an empty string unless "Connect to Chord Flange" is 1 and "Chord Flange
		/// Parameter" exists. Read errors also give an empty string.
		/// </summary>
		private static string ExtractChordFlangeParameterName(FamilySymbol familySymbol)
		{
			string result = string.Empty;
			try
			{
				Parameter parameter = familySymbol.GetParameter("Connect to Chord Flange");
				if (parameter != null && parameter.AsInteger() == 1)
				{
					Parameter parameter2 = familySymbol.GetParameter("Chord Flange Parameter");
					if (parameter2 != null)
					{
						result = parameter2.AsString();
					}
				}
			}
			catch
			{
			}
			return result;
		}
    }
}
