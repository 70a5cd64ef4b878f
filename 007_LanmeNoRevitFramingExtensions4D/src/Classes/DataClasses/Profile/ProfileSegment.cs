/*
 * One segment of a frame's top or bottom profile (the base of the top and bottom plate segments):
 * its profile curve and the beams built on it, the nodes it runs between, its pitch and the slope
 * of the roof it follows, and the cut, flange and lengthening data filled while plates are built.
 * As with the horizontal frame segments, only the identity, curve, pitch and split data are
 * stored; the rest is XmlIgnore and filled on each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    [Serializable]
    public class ProfileSegment : AdditionalSettingsBase, IProfileCurve
    {
        public string UID { get; set; }

        public string LeftNodeUID { get; set; }

        public string RightNodeUID { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>
        ///     The segment before an opening cut it: its plates may run on through the opening.
        /// </summary>
        public ProfileSegment UnCutSegment { get; set; }

        public bool PlaceUncutSegment { get; set; }

        /// <summary>
        ///     Angle of the segment in the frame's plane, as the profile calculators measure it.
        /// </summary>
        public double Pitch { get; set; }

        public double PitchOnZPlane { get; set; }

        /// <summary>
        ///     Slope of the roof face the segment follows, about the frame's left-to-right axis.
        /// </summary>
        public double RoofSlope { get; set; }

        public double Length { get; set; }

        public SegmentSplits Splits { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public VJoinData VJoinData = new VJoinData();

        [System.Xml.Serialization.XmlIgnore]
        public LengthenPlatesNearSideCutOpening SideCutOpeningConnection = new LengthenPlatesNearSideCutOpening();

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen LeftLengthen;

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen RightLengthen;

        [System.Xml.Serialization.XmlIgnore]
        public EndLengthen CurveFacePlane;

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEndLeft;

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEndRight;

        [System.Xml.Serialization.XmlIgnore]
        public bool IsTConnectionStart;

        [System.Xml.Serialization.XmlIgnore]
        public bool IsTConnectionEnd;

        [System.Xml.Serialization.XmlIgnore]
        public double StartFlange;

        [System.Xml.Serialization.XmlIgnore]
        public double EndFlange;

        [System.Xml.Serialization.XmlIgnore]
        public StartFlangeType StartFlangeType;

        [System.Xml.Serialization.XmlIgnore]
        public StartFlangeType EndFlangeType;

        [System.Xml.Serialization.XmlIgnore]
        public bool StartIsCuttedByOpening;

        [System.Xml.Serialization.XmlIgnore]
        public bool EndIsCuttedByOpening;

        [System.Xml.Serialization.XmlIgnore]
        public double StartIsCuttedFlange;

        [System.Xml.Serialization.XmlIgnore]
        public double EndIsCuttedByFlange;

        [System.Xml.Serialization.XmlIgnore]
        public double SlopeP0;

        [System.Xml.Serialization.XmlIgnore]
        public double SlopeP1;

        [System.Xml.Serialization.XmlIgnore]
        public double SlopeP0onZPlane;

        [System.Xml.Serialization.XmlIgnore]
        public double SlopeP1onZPlane;

        [System.Xml.Serialization.XmlIgnore]
        public double StartEndAngle;

        [System.Xml.Serialization.XmlIgnore]
        public double LengthenAnalyticalLines0;

        [System.Xml.Serialization.XmlIgnore]
        public double LengthenAnalyticalLines1;

        /// <summary>
        ///     Live Revit elements cannot be stored as XML, so joins are kept only for the current run.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnStart { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance JoinsToOnEnd { get; set; }

        public ProfileSegment()
        {
        }

        public ProfileSegment(Curve curve, int number, FrameSide side) : this()
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Takes over the calculated data of the needed segment while keeping this segment's identity (UID) and
        /// the members placed on it; the nodes it lies between are taken over only when canChangeProfileNodes.
        ///     Takes the needed segment's geometry and calculated data (as the profile calculators found them) while
        ///     keeping this segment's identity, beams, splits and settings; the nodes it runs between are taken only
        ///     when they may change.
        /// </summary>
        public void UpdateInfo(ProfileSegment needed, bool canChangeProfileNodes)
        {
            if (needed == null || ReferenceEquals(needed, this))
            {
                return;
            }

            if (ProfileCurve == null)
            {
                ProfileCurve = new ProfileCurve(needed.ProfileCurve?.GetCurve());
            }
            else
            {
                ProfileCurve.SetCurve(needed.ProfileCurve?.GetCurve());
            }

            if (canChangeProfileNodes)
            {
                LeftNodeUID = needed.LeftNodeUID;
                RightNodeUID = needed.RightNodeUID;
            }

            Number = needed.Number;
            Side = needed.Side;
            if (ProfileCurve == null)
            {
                ProfileCurve = needed.ProfileCurve;
            }
            else
            {
                ProfileCurve.SetCurve(needed.ProfileCurve?.GetCurve());
            }

            if (UnCutSegment != null && needed.UnCutSegment != null)
            {
                UnCutSegment.UpdateInfo(needed.UnCutSegment, canChangeProfileNodes);
            }
            else
            {
                UnCutSegment = needed.UnCutSegment;
            }

            UnCutSegment = needed.UnCutSegment;
            PlaceUncutSegment = needed.PlaceUncutSegment;
            Pitch = needed.Pitch;
            PitchOnZPlane = needed.PitchOnZPlane;
            RoofSlope = needed.RoofSlope;
            Length = needed.Length;
            Splits = needed.Splits;
            VJoinData = needed.VJoinData;
            SideCutOpeningConnection = needed.SideCutOpeningConnection;
            LeftLengthen = needed.LeftLengthen;
            RightLengthen = needed.RightLengthen;
            CurveFacePlane = needed.CurveFacePlane;
            IsEndLeft = needed.IsEndLeft;
            IsEndRight = needed.IsEndRight;
            IsTConnectionStart = needed.IsTConnectionStart;
            IsTConnectionEnd = needed.IsTConnectionEnd;
            StartFlange = needed.StartFlange;
            EndFlange = needed.EndFlange;
            StartFlangeType = needed.StartFlangeType;
            EndFlangeType = needed.EndFlangeType;
            StartIsCuttedByOpening = needed.StartIsCuttedByOpening;
            EndIsCuttedByOpening = needed.EndIsCuttedByOpening;
            StartIsCuttedFlange = needed.StartIsCuttedFlange;
            EndIsCuttedByFlange = needed.EndIsCuttedByFlange;
            SlopeP0 = needed.SlopeP0;
            SlopeP1 = needed.SlopeP1;
            SlopeP0onZPlane = needed.SlopeP0onZPlane;
            SlopeP1onZPlane = needed.SlopeP1onZPlane;
            StartEndAngle = needed.StartEndAngle;
            LengthenAnalyticalLines0 = needed.LengthenAnalyticalLines0;
            LengthenAnalyticalLines1 = needed.LengthenAnalyticalLines1;
            JoinsToOnStart = needed.JoinsToOnStart;
            JoinsToOnEnd = needed.JoinsToOnEnd;
            Settings = needed.Settings;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                return ProfileCurve.GetAllBeams(doc, true);
            }

            return new List<FamilyInstance>();
        }

        public void RemoveAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                ProfileCurve.RemoveAllBeams(doc);
            }
        }

        /// <summary>
        ///     Whether the segment's curve runs along the given direction (or against it).
        /// </summary>
        public bool IsParallel(XYZ direction)
        {
            var curve = ProfileCurve?.GetCurve();
            return curve is Line && curve.GetVectorOfCurve().IsParallel(direction);
        }

        /// <summary>
        ///     The segment's pitch measured on its curve against the frame's horizontal: the angle of its
        ///     direction (read from end to start when inverse) above the plane normal to bottom-to-top.
        /// </summary>
        public double GetRealPitch(bool isInverse, XYZ frameBottomToTopDirection)
        {
            var curve = ProfileCurve?.GetCurve();
            if (curve == null || frameBottomToTopDirection == null)
            {
                return Pitch;
            }

            var direction = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            if (direction.IsZeroLength())
            {
                return Pitch;
            }

            if (isInverse)
            {
                direction = direction.Negate();
            }

            return Math.PI / 2 - direction.AngleTo(frameBottomToTopDirection);
        }

        /// <summary>
        ///     A segment whose pitch is a right angle either way stands perpendicular to the frame's horizontal.
        /// </summary>
        public static bool CurrentPitchIsPerpendicular(double pitch)
        {
            return DoubleUtilities.IsDoublesEqual(Math.Abs(pitch), Math.PI / 2);
        }

        /// <summary>
        ///     For a segment of a top cover or bottom pad, the top or bottom plate segment it lies on: the one
        ///     nearest to this segment's middle.
        /// </summary>
        public ProfileSegment GetAssociatedTopBottomPlateSegmentFromPadOrCover(TotalFrame frame, StudType plateType)
        {
            var curve = ProfileCurve?.GetCurve();
            if (frame == null || curve == null)
            {
                return null;
            }

            var plates = plateType == StudType.TopCover ? frame.GetTopPlateSegments() : frame.GetBottomPlateSegments(false);
            var middle = curve.Evaluate(0.5, true);
            return plates.Where(x => x?.ProfileCurve?.GetCurve() != null)
                .OrderBy(x => x.ProfileCurve.GetCurve().Distance(middle))
                .FirstOrDefault();
        }
    }
}
