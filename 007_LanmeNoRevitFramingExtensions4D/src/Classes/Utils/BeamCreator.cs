/*
 * Creates the framing members of a frame and writes the parameters their families read: what each end
 * connects to and how it is cut (flanges, slopes, mitres, lengthening), the member's row and group numbers,
 * rotation, side, build-in-place and link flags, and whether Revit may join its ends. Written from its
 * callers. Parameter names that GLOBAL_PARAMETERS names are taken from there; the others are inferred from
 * the method names (see PARAM_*), as nothing else in the parts names them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static partial class BeamCreator
    {
        public const string PARAM_HOST_UID = "Frame Host";
        public const string PARAM_OPENING_UID = "Opening";
        public const string PARAM_ROTATED_180 = "Rotated 180";
        public const string PARAM_ROTATED_90 = "Rotated 90";
        public const string PARAM_ROW_NUMBER = "Row Number";
        public const string PARAM_GROUP_NUMBER = "Group Number";
        public const string PARAM_START_OFFSET = "Start Offset";
        public const string PARAM_END_OFFSET = "End Offset";
        public const string PARAM_START_CUT_OFFSET = "Start Cut Offset";
        public const string PARAM_END_CUT_OFFSET = "End Cut Offset";
        public const string PARAM_LINK_TO_CONNECTED_WALL = "Link to Connected Wall";
        public const string PARAM_USAGE = "Usage";
        public const string PARAM_LAYER_WIDTH = "Layer Width";
        public const string PARAM_TOP_FLANGE = "Top Flange";
        public const string PARAM_BOTTOM_FLANGE = "Bottom Flange";
        public const string PARAM_START_RIM_SLOPE = "Start Rim Slope";
        public const string PARAM_END_RIM_SLOPE = "End Rim Slope";
        public const string PARAM_FM_START_NUMBER = "FM Start Number";
        public const string PARAM_FM_END_NUMBER = "FM End Number";
        public const string PARAM_START_SPLIT = "Start Split";
        public const string PARAM_END_SPLIT = "End Split";
        public const string PARAM_START_ROTATE_BY_SLOPE = "Start Rotate by Slope";
        public const string PARAM_END_ROTATE_BY_SLOPE = "End Rotate by Slope";
        public const string PARAM_START_MITER = "Start Miter";
        public const string PARAM_END_MITER = "End Miter";
        public const string PARAM_ANGLE = "Angle";
        public const string PARAM_START_SLOPE_B = "Start Slope B";
        public const string PARAM_ANALYTICAL_MODEL = "Enable Analytical Model";
        public const string PARAM_END_SLOPE_B = "End Slope B";

        /// <summary>
        /// Copy the rotation of custom-join items onto the beams' 180-degree parameter (a tools setting).
        /// </summary>
        public static bool SetRotate180ParameterFromCustomJoins { get; set; }

        /// <summary>
        /// Measure start and end slopes on the frame's plane also for members rotated by the slope (a tools setting).
        /// </summary>
        public static bool AlwaysGetSlopeOnFramePlane { get; set; }

        #region Create

        /// <summary>
        /// A beam of the symbol along the curve on the level, tagged with its host (and opening); its Z
        /// justification follows the frame's. Unless createOnly, the common parameters are set too, and Revit's
        /// joins at its ends are disallowed when asked.
        /// </summary>
        public static FamilyInstance CreateBeam(TotalFrame.CreateBeamSettings settings, string hostUid, Document doc, FamilySymbol fs, Level level, Curve curve,
            bool disallowJoins = false, bool createOnly = false, string openingUid = "", bool isUse3dPoints = false)
        {
            if (fs == null || curve == null) return null;
            if (!fs.IsActive) fs.Activate();
            var beam = doc.Create.NewFamilyInstance(curve, fs, level, StructuralType.Beam);
            SetString(beam, PARAM_HOST_UID, hostUid ?? "");
            if (!string.IsNullOrEmpty(openingUid)) SetString(beam, PARAM_OPENING_UID, openingUid);
            if (disallowJoins) DisallowJoins(beam);
            if (!createOnly) SetCenterAndOtherCommonParameters(beam, settings);
            return beam;
        }

        /// <summary>
        /// The beam's Z justification (centre unless the frame says otherwise) and its facing from left to right.
        /// </summary>
        public static void SetCenterAndOtherCommonParameters(this Element beam, TotalFrame.CreateBeamSettings settings, bool moveToWallTopDist = false, bool? rotate180 = null)
        {
            if (beam == null || settings == null) return;
            beam.get_Parameter(BuiltInParameter.Z_JUSTIFICATION)?.Set((int)settings.ZJusztification);
            if (rotate180.HasValue) SetIsRotated180(beam as FamilyInstance, rotate180.Value);
            else if (settings.RotateFacingLeftToRight) SetIsRotated180(beam as FamilyInstance, false);
        }

        public static void SetReferenceLevel(Element beam, Level level)
        {
            if (beam == null || level == null) return;
            beam.get_Parameter(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM)?.Set(level.Id);
        }

        public static void SetSectionRotationParameter(Element beam, double angle, TotalFrame.CreateBeamSettings settings)
        {
            beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)?.Set(angle);
        }

        /// <summary>The member's section stands unturned: its section rotation is set to 0.</summary>
        public static void Set0DegreeRotationForBeam(this Element beam, TotalFrame.CreateBeamSettings settings)
        {
            SetSectionRotationParameter(beam, 0, settings);
        }

        /// <summary>The brace is inserted at neither side: both its insert parameters are cleared (set again by the side logic).</summary>
        public static void ResetBraceInsertLeftRightParameter(this FamilyInstance brace)
        {
            if (brace == null) return;
            brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
            brace.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
        }

        public static double GetSectionRotation(FamilyInstance beam) =>
            beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)?.AsDouble() ?? 0;

        /// <summary>
        /// Horizontal members of a sloped floor or roof are turned about their axis by the host's slope.
        /// </summary>
        public static void FixSlopedFloorHorizontalsSectionRotationParameter(TotalFrame frame, Document doc, bool reset, string tag)
        {
            var slope = reset ? 0 : frame.CommonWallFrameInfo.FrameHostSlope;
            foreach (var beam in frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc))
            {
                if (!IsBeamLocked(beam)) SetSectionRotationParameter(beam, slope, frame.GetCreateBeamData());
            }
        }

        public static void FixFloorRoofSectionRotationParameter(AdditionalElementCreateData createData, FamilyInstance beam, TotalFrame.CreateBeamSettings settings, TotalFrame frame)
        {
            SetSectionRotationParameter(beam, frame.CommonWallFrameInfo.FrameHostSlope, settings);
        }

        #endregion

        #region Locks and joins

        /// <summary>
        /// A member the user pinned is left as it is by every update.
        /// </summary>
        public static bool IsBeamLocked(this Element beam) => beam != null && beam.IsValidObject && beam.Pinned;

        public static void DisallowJoins(this FamilyInstance beam)
        {
            DisallowJoin(beam, 0);
            DisallowJoin(beam, 1);
        }

        public static void AllowJoins(FamilyInstance beam)
        {
            if (beam == null) return;
            StructuralFramingUtils.AllowJoinAtEnd(beam, 0);
            StructuralFramingUtils.AllowJoinAtEnd(beam, 1);
        }

        public static void DisallowJoin(FamilyInstance beam, int end)
        {
            if (beam != null) StructuralFramingUtils.DisallowJoinAtEnd(beam, end);
        }

        /// <summary>
        /// Joins are taken away while a member is rotated, so Revit does not pull its ends along.
        /// </summary>
        public static void DisallowJoinsRotate(FamilyInstance beam) => DisallowJoins(beam);

        public static void AllowJoinsRotate(FamilyInstance beam) => AllowJoins(beam);

        /// <summary>
        /// The end meets the joining member in a mitre (or not).
        /// </summary>
        public static void MiterAtEnd(FamilyInstance beam, int end, bool miter)
        {
            SetBool(beam, end == 0 ? PARAM_START_MITER : PARAM_END_MITER, miter);
        }

        public static void MitterByParameter(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileSegment segment, TotalFrame frame, bool isCornerRidge)
        {
            if (beam == null || segment == null) return;
            MiterAtEnd(beam, 0, isCornerRidge && segment.IsEndLeft);
            MiterAtEnd(beam, 1, isCornerRidge && segment.IsEndRight);
        }

        #endregion

        #region Ends

        /// <summary>
        /// Records the member the start connects to, and, as asked, takes over its slope and marks the start as
        /// lying on the frame's left or right side.
        /// </summary>
        public static void SetStartData(Element beam, FamilyInstance connectsTo, bool apply = true, bool copySlope = false, bool setLeftRightParameters = false,
            bool isLeft = false, bool isRight = false, bool ignoreJoinSelectionAbility = false, bool beamIsNotTrimmer = false)
        {
            SetEndConnection(beam, connectsTo, true, apply, copySlope, setLeftRightParameters, isLeft, isRight);
        }

        public static void SetEndData(Element beam, FamilyInstance connectsTo, bool apply = true, bool copySlope = false, bool setLeftRightParameters = false,
            bool isLeft = false, bool isRight = false, bool ignoreJoinSelectionAbility = false, bool beamIsNotTrimmer = false)
        {
            SetEndConnection(beam, connectsTo, false, apply, copySlope, setLeftRightParameters, isLeft, isRight);
        }

        public static void SetBottomData(FamilyInstance beam, FamilyInstance connectsTo) => SetStartData(beam, connectsTo);

        public static void SetTopData(FamilyInstance beam, FamilyInstance connectsTo) => SetEndData(beam, connectsTo);

        private static void SetEndConnection(Element beam, FamilyInstance connectsTo, bool start, bool apply, bool copySlope, bool setLeftRight, bool isLeft, bool isRight)
        {
            if (beam == null || !apply) return;
            SetString(beam, start ? GLOBAL_PARAMETERS.START : GLOBAL_PARAMETERS.END, connectsTo?.UniqueId ?? "");
            if (copySlope && connectsTo != null)
            {
                var slope = connectsTo.GetParameterValueAsDoubleNotNullable(start ? GLOBAL_PARAMETERS.SLOPE_END : GLOBAL_PARAMETERS.SLOPE_START);
                beam.SetParameterValue(start ? GLOBAL_PARAMETERS.SLOPE_START : GLOBAL_PARAMETERS.SLOPE_END, slope);
            }
            if (setLeftRight)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, isLeft ? 1 : 0);
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, isRight ? 1 : 0);
            }
        }

        public static void SetStartFlange(FamilyInstance beam, double flange, bool keepIfLocked = true) => SetDouble(beam, GLOBAL_PARAMETERS.START_FLANGE, flange);

        public static double GetStartFlange(this FamilyInstance beam) => beam?.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.START_FLANGE) ?? 0;

        public static double GetEndFlange(this FamilyInstance beam) => beam?.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.END_FLANGE) ?? 0;

        public static void SetEndFlange(FamilyInstance beam, double flange, bool keepIfLocked = true) => SetDouble(beam, GLOBAL_PARAMETERS.END_FLANGE, flange);

        public static void SetTopFlange(this Element beam, double flange) => SetDouble(beam, PARAM_TOP_FLANGE, flange);

        public static void SetBottomFlange(this Element beam, double flange) => SetDouble(beam, PARAM_BOTTOM_FLANGE, flange);

        /// <summary>
        /// The end (start) of a trimmer against the member on it, or cleared without one: its flange is that member's
        /// reach towards it, its offset the reach of that member's type, its cut offset that member's cut offset, and
        /// its extension pulls it back by the cut offset to that member's face.
        /// </summary>
        public static void SetEndTF(this Element beam, FamilyInstance onEnd) => SetDouble(beam, GLOBAL_PARAMETERS.END_FLANGE, GetFlange(onEnd, beam.GetLocationCurveLine()?.Direction ?? XYZ.BasisZ));

        public static void SetStartTF(this Element beam, FamilyInstance onStart) => SetDouble(beam, GLOBAL_PARAMETERS.START_FLANGE, GetFlange(onStart, beam.GetLocationCurveLine()?.Direction ?? XYZ.BasisZ));

        public static void SetEndOffset(this Element beam, FamilyInstance onEnd) => SetDouble(beam, PARAM_END_OFFSET, onEnd?.Symbol.GetFaceOffset() ?? 0);

        public static void SetStartOffset(this Element beam, FamilyInstance onStart) => SetDouble(beam, PARAM_START_OFFSET, onStart?.Symbol.GetFaceOffset() ?? 0);

        public static void SetEndCutOffset(this Element beam, FamilyInstance onEnd) => SetDouble(beam, PARAM_END_CUT_OFFSET, onEnd?.GetCutOffset() ?? 0);

        public static void SetStartCutOffset(this Element beam, FamilyInstance onStart) => SetDouble(beam, PARAM_START_CUT_OFFSET, onStart?.GetCutOffset() ?? 0);

        public static void SetEndExtension(this Element beam, FamilyInstance onEnd) => (beam as FamilyInstance)?.SetEndExtension(-(onEnd?.GetCutOffset() ?? 0));

        public static void SetStartExtension(this Element beam, FamilyInstance onStart) => (beam as FamilyInstance)?.SetStartExtension(-(onStart?.GetCutOffset() ?? 0));

        /// <summary>
        /// How far a member reaches past its axis towards the direction: half its width when its width runs that
        /// way, else half its height.
        /// </summary>
        public static double GetFlange(FamilyInstance beam, XYZ direction)
        {
            if (beam == null) return 0;
            var widthAxis = beam.HandOrientation ?? XYZ.BasisX;
            return widthAxis.IsParallel(direction) ? beam.GetB() / 2 : beam.GetH() / 2;
        }

        /// <summary>
        /// The reach of a member of the symbol in front of its insertion line: half its width.
        /// </summary>
        public static double GetFaceOffset(this FamilySymbol symbol) => symbol == null ? 0 : symbol.GetB() / 2;

        public static void SetExtended(FamilyInstance beam, bool extended)
        {
            SetExtended(beam, 0, extended);
            SetExtended(beam, 1, extended);
        }

        public static void SetExtended(FamilyInstance beam, int end, bool extended) =>
            SetBool(beam, end == 0 ? GLOBAL_PARAMETERS.ExtendStart : GLOBAL_PARAMETERS.ExtendEnd, extended);

        public static bool IsBeamEndLengthenedToExtend(FamilyInstance beam, int end) =>
            beam != null && beam.GetParameterValueAsBooleanNotNullable(end == 0 ? GLOBAL_PARAMETERS.ExtendStart : GLOBAL_PARAMETERS.ExtendEnd);

        /// <summary>
        /// How far the member's start or end reaches past its location line along the direction (Revit's end
        /// extensions); the other member, when given, is not read.
        /// </summary>
        public static double GetStartEndExtension(FamilyInstance beam, XYZ direction, FamilyInstance other)
        {
            if (beam?.GetLocationCurve()?.Curve is not Curve c) return 0;
            var startIsAlong = (c.GetEndPoint(0) - c.GetEndPoint(1)).DotProduct(direction) > 0;
            var p = beam.get_Parameter(startIsAlong ? BuiltInParameter.START_EXTENSION : BuiltInParameter.END_EXTENSION);
            return p?.AsDouble() ?? 0;
        }

        public static void SetLengthenParameters(FamilyInstance beam, double lengthenStart, double lengthenEnd)
        {
            SetDouble(beam, GLOBAL_PARAMETERS.BRACE_LENGTHEN_START, lengthenStart);
            SetDouble(beam, GLOBAL_PARAMETERS.BRACE_LENGTHEN_END, lengthenEnd);
        }

        public static void SetStartOffset(FamilyInstance beam, double offset) => SetDouble(beam, PARAM_START_OFFSET, offset);

        public static void SetBeamStartIsSplited(this Element beam) => SetBool(beam, PARAM_START_SPLIT, true);

        public static void SetBeamEndIsSplited(this Element beam) => SetBool(beam, PARAM_END_SPLIT, true);

        public static void NullifyInsertLeftRightParameters(Element beam)
        {
            SetDouble(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, 0);
            SetDouble(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, 0);
        }

        /// <summary>
        /// Whether the member lies against the other's width side (B) along the direction, i.e. the other's
        /// width axis runs along it.
        /// </summary>
        public static bool IsConnectingToBSide(FamilyInstance beam, XYZ direction, XYZ normal)
        {
            return beam?.HandOrientation != null && !beam.HandOrientation.IsParallel(normal);
        }

        /// <summary>
        /// Whether the member meets the other on the other's height side (H): their width axes cross.
        /// </summary>
        public static bool IsConnectingToHSide(FamilyInstance beam, Element other)
        {
            if (beam?.HandOrientation == null || other is not FamilyInstance fi || fi.HandOrientation == null) return false;
            return !beam.HandOrientation.IsParallel(fi.HandOrientation);
        }

        /// <summary>
        /// The bottom plate member of the frame under the point (the one whose location line passes nearest to it).
        /// </summary>
        public static Element GetConnectsToBeamOnBottom(Document doc, TotalFrame frame, XYZ point, ProfileSegment segment)
        {
            return frame.GetAllBottomPlateBeams(doc)
                .Select(b => new { Beam = b, Curve = b.GetLocationCurve()?.Curve })
                .Where(x => x.Curve != null)
                .OrderBy(x => x.Curve.Distance(point))
                .Select(x => (Element)x.Beam).FirstOrDefault();
        }

        #endregion

        #region Slopes

        /// <summary>
        /// The slope of a member running along the vector, against the frame's left-to-right direction, on the
        /// frame's plane (radians); a member rotated by the slope has none unless AlwaysGetSlopeOnFramePlane.
        /// </summary>
        public static double GetSlope(XYZ vector, FrameVectorBase fv, bool rotateBySlope = false)
        {
            if (vector == null || fv == null) return 0;
            if (rotateBySlope && !AlwaysGetSlopeOnFramePlane) return 0;
            var v = vector.Normalize();
            if (v.DotProduct(fv.LeftToRight) < 0) v = v.Negate();
            var angle = fv.LeftToRight.AngleOnPlaneTo(v, fv.Normal);
            return angle > Math.PI ? angle - 2 * Math.PI : angle;
        }

        public static double GetSlope(this FamilyInstance beam, FrameVectorBase fv, bool rotateBySlope = false) =>
            GetSlope(beam?.GetLocationCurve()?.Curve?.GetVectorOfCurve(), fv, rotateBySlope);

        /// <summary>
        /// The slope of the vector against the needed direction, about the axis across both and the bottom-to-top
        /// direction; its slope on the Z plane comes out too.
        /// </summary>
        public static double GetSlope(XYZ vector, XYZ neededDirection, XYZ bottomToTop, bool rotateBySlope, out double angleOnZPlane)
        {
            angleOnZPlane = GetSlopeOnZPlaneFromPerpendicularV1(vector, neededDirection);
            if (rotateBySlope && !AlwaysGetSlopeOnFramePlane) return 0;
            var normal = neededDirection.CrossProduct(bottomToTop);
            if (normal.IsZeroLength()) return 0;
            var v = vector.DotProduct(neededDirection) < 0 ? vector.Negate() : vector;
            var angle = neededDirection.AngleOnPlaneTo(v, normal.Normalize());
            return angle > Math.PI ? angle - 2 * Math.PI : angle;
        }

        /// <summary>
        /// The angle of the vector against the needed direction seen from above (on the Z plane).
        /// </summary>
        public static double GetSlopeOnZPlaneFromPerpendicularV1(XYZ vector, XYZ neededDirection)
        {
            var a = new XYZ(vector.X, vector.Y, 0);
            var b = new XYZ(neededDirection.X, neededDirection.Y, 0);
            if (a.IsZeroLength() || b.IsZeroLength()) return 0;
            var angle = b.AngleOnPlaneTo(a, XYZ.BasisZ);
            return angle > Math.PI ? angle - 2 * Math.PI : angle;
        }

        /// <summary>
        /// The angle between the vector and the ground (the frame's plane cut by a horizontal plane); upright when
        /// asked for the complementary angle.
        /// </summary>
        public static double GetAnglePerpendicularyWithGround(FrameVectorBase fv, XYZ vector, bool fromVertical)
        {
            if (vector == null) return 0;
            var angleToVertical = vector.Normalize().AngleTo(XYZ.BasisZ);
            if (angleToVertical > Math.PI / 2) angleToVertical = Math.PI - angleToVertical;
            return fromVertical ? angleToVertical : Math.PI / 2 - angleToVertical;
        }

        public static double GetAnglePerpendicularyWithGround(TotalFrame frame, FamilyInstance beam) =>
            GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, beam?.GetLocationCurve()?.Curve?.GetVectorOfCurve(), true);

        /// <summary>
        /// The angle at which a member along the vector meets a face with the normal, measured in the plane across
        /// the member's height (the perpendicular given).
        /// </summary>
        public static double GetSlopeToFaceOnHPlane(XYZ vector, XYZ faceNormal, XYZ perpendicular)
        {
            if (vector == null || faceNormal == null || perpendicular == null) return 0;
            var n = faceNormal - perpendicular * faceNormal.DotProduct(perpendicular);
            if (n.IsZeroLength()) return 0;
            var angle = vector.Normalize().AngleOnPlaneTo(n.Normalize(), perpendicular);
            angle = angle % Math.PI;
            return angle - Math.PI / 2;
        }

        public static void SetStartSlopeCuttingElementInBPlane(FamilyInstance beam, double slope) => SetDouble(beam, PARAM_START_SLOPE_B, slope);

        public static void SetEndSlopeCuttingElementInBPlane(FamilyInstance beam, double slope) => SetDouble(beam, PARAM_END_SLOPE_B, slope);

        public static void SetBottomSlope(Element beam, double slope) => SetDouble(beam, GLOBAL_PARAMETERS.SLOPE_START, slope);

        public static void SetTopSlope(Element beam, double slope) => SetDouble(beam, GLOBAL_PARAMETERS.SLOPE_END, slope);

        /// <summary>
        /// Squares the top (bottom) end of a member with nothing to take a slope from. setTCA is not read: every caller passes false.
        /// </summary>
        public static void SetTopSlope(this Element beam, bool setTCA) => SetTopSlope(beam, 0.0);

        public static void SetBottomSlope(this Element beam, bool setTCA) => SetBottomSlope(beam, 0.0);

        /// <summary>
        /// The slope at the bottom (top) from the profile curve the end stands on.
        /// </summary>
        public static void SetBottomSlope(Element beam, XYZ profileVector, FrameVectors fv, bool rotateBySlope, bool negate)
        {
            var slope = GetSlope(profileVector, fv, rotateBySlope);
            SetBottomSlope(beam, negate ? -slope : slope);
        }

        public static void SetTopSlope(Element beam, XYZ profileVector, FrameVectors fv, bool rotateBySlope, bool negate)
        {
            var slope = GetSlope(profileVector, fv, rotateBySlope);
            SetTopSlope(beam, negate ? -slope : slope);
        }

        /// <summary>
        /// The bottom (top) slope of a member taken from the member it stands on (hangs from).
        /// </summary>
        public static void SetBottomSlopeFromElementOnBottom(Element beam, Element onBottom, TotalFrame frame, FrameVectorBase fv, bool rotateBySlope = false, bool withMinusSign = false)
        {
            if (onBottom is not FamilyInstance fi) return;
            var slope = GetSlope(fi, fv, rotateBySlope);
            SetBottomSlope(beam, withMinusSign ? -slope : slope);
        }

        public static void SetTopSlopeFromElementOnTop(Element beam, Element onTop, TotalFrame frame, FrameVectorBase fv, bool rotateBySlope = false, bool withMinusSign = false)
        {
            if (onTop is not FamilyInstance fi) return;
            var slope = GetSlope(fi, fv, rotateBySlope);
            SetTopSlope(beam, withMinusSign ? -slope : slope);
        }

        public static void SetStartRimSlope(FamilyInstance beam, double angle) => SetDouble(beam, PARAM_START_RIM_SLOPE, angle);

        public static void SetEndRimSlope(FamilyInstance beam, double angle) => SetDouble(beam, PARAM_END_RIM_SLOPE, angle);

        public static void SetSlopeAngleStart(FamilyInstance beam, double angle) => SetDouble(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, angle);

        public static void SetSlopeAngleEnd(FamilyInstance beam, double angle) => SetDouble(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, angle);

        /// <summary>
        /// Both end angles of a member along the frame's plane, from its own slope.
        /// </summary>
        public static void SetSlope(FamilyInstance beam, FrameDatumPlane datumPlane)
        {
            var slope = GetSlope(beam, datumPlane);
            SetSlopeAngleStart(beam, slope);
            SetSlopeAngleEnd(beam, slope);
        }

        public static void SetAngle(FamilyInstance beam, double angle, bool isBottom) => SetDouble(beam, PARAM_ANGLE, angle);

        public static void SetAngleParametersNoggngs(FamilyInstance beam, HorizontalFrameSegment segment, FramingBeam splitFramingBeam)
        {
            if (segment == null) return;
            SetBottomSlope(beam, segment.Angles.StartAngle);
            SetTopSlope(beam, segment.Angles.EndAngle);
            SetDouble(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane, segment.Angles.StartAngleOnZPlane);
        }

        public static bool IsStartRotateBySlope(this FamilyInstance beam) => beam != null && beam.GetParameterValueAsBooleanNotNullable(PARAM_START_ROTATE_BY_SLOPE);

        public static bool IsEndRotateBySlope(this FamilyInstance beam) => beam != null && beam.GetParameterValueAsBooleanNotNullable(PARAM_END_ROTATE_BY_SLOPE);

        /// <summary>
        /// A distance across a sloped segment measured vertically when the member is not rotated by the slope:
        /// the distance over the cosine of the segment's pitch.
        /// </summary>
        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double distance)
        {
            if (rotateBySlope || segment == null) return distance;
            var cos = Math.Abs(Math.Cos(segment.Pitch));
            return DoubleUtilities.IsDoublesEqual(cos, 0) ? distance : distance / cos;
        }

        /// <summary>
        /// The roof slope a member of a sloped host carries (the host's slope), and its ends' extension.
        /// </summary>
        public static void SetRoofSlope(this Element beam, VerticalFrameSegment segment, TotalFrame frame, ExtendEndsData extendEnds, bool setSlopeFromBottom = true,
            bool setSlopeFromTop = true, Curve bottomCurve = null, Curve topCurve = null, bool rotate = false, bool finalUpdate = false, bool reverseAxesIfSlope = false,
            bool includeRoundingRoofSlopes = false)
        {
            SetRoofSlope(beam, frame, extendEnds, setSlopeFromBottom, null, setSlopeFromTop, null, bottomCurve, topCurve, rotate, finalUpdate, reverseAxesIfSlope);
            if (includeRoundingRoofSlopes && beam?.LookupParameter(GLOBAL_PARAMETERS.ROOF_SLOPE) is Parameter p)
            {
                p.Set(Math.Round(p.AsDouble(), 6));
            }
        }

        public static void SetRoofSlope(Element beam, TotalFrame frame, ExtendEndsData extendEnds, bool setSlopeFromBottom, string bottomSegmentUid, bool setSlopeFromTop,
            string topSegmentUid, Curve bottomCurve = null, Curve topCurve = null, bool rotate = false, bool finalUpdate = false, bool reverseAxesIfSlope = false)
        {
            if (beam == null || frame == null) return;
            var slope = frame.CommonWallFrameInfo.FrameHostSlope;
            SetDouble(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, reverseAxesIfSlope ? -slope : slope);
            if (extendEnds != null && beam is FamilyInstance fi)
            {
                SetExtended(fi, 0, extendEnds.ExtendStart != ExtendEndType.NoExtend);
                SetExtended(fi, 1, extendEnds.ExtendEnd != ExtendEndType.NoExtend);
            }
        }

        public static void SetAttachedRoofSlope(FamilyInstance beam, ProfileSegment segment, TotalFrame frame)
        {
            if (segment == null) return;
            SetDouble(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, segment.RoofSlope);
        }

        #endregion

        #region Marks and flags

        /// <summary>Flips the member's facing, where its family lets it.</summary>
        public static void FlipFacing(this FamilyInstance beam)
        {
            if (beam != null && beam.CanFlipFacing) beam.flipFacing();
        }

        public static void SetIsRotated180(FamilyInstance beam, bool rotated) => SetBool(beam, PARAM_ROTATED_180, rotated);

        /// <summary>
        /// A member whose family stands rotated by 90 degrees by default is marked so when it is not to be rotated.
        /// </summary>
        public static void SetIsRotatedWhenByDefaultElementIsRotated90(FamilyInstance beam, bool rotate90) => SetBool(beam, PARAM_ROTATED_90, rotate90);

        public static void SetRotatedParameters(CustomJoinItemAnalyzed item, FamilyInstance beam)
        {
            SetIsRotatedWhenByDefaultElementIsRotated90(beam, item?.Item?.JoinItemDefinition?.Rotate90 == true);
        }

        /// <summary>
        /// A custom-join member is turned by 180 degrees when its item says so and the tools settings copy it.
        /// </summary>
        public static void SetRotatedParametersSpecialCase180(this Element beam, CustomJoinItemAnalyzed item)
        {
            if (beam is not FamilyInstance fi) return;
            SetRotatedParameters(item, fi);
            if (SetRotate180ParameterFromCustomJoins) SetIsRotated180(fi, item?.Item?.JoinItemDefinition?.Rotate90 == true);
        }

        public static void SetRowNumber(this Element beam, int rowNumber) => SetInt(beam, PARAM_ROW_NUMBER, rowNumber);

        public static void SetGroupNumber(Element beam, int groupNumber) => SetInt(beam, PARAM_GROUP_NUMBER, groupNumber);

        public static void SetCurentLayerWidth(FamilyInstance beam, double width) => SetDouble(beam, PARAM_LAYER_WIDTH, width);

        public static void SetSide(FamilyInstance beam, BraceAddPossiton possition) => SetInt(beam, GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, (int)possition);

        public static void SetTopBottomPlate(FamilyInstance beam, bool isTopBottomPlate, TotalFrame frame, ProfileSegment segment) =>
            SetBool(beam, GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, isTopBottomPlate);

        public static void SetAnalyticalModelParameter(FamilyInstance beam, bool enabled) =>
            SetBool(beam, PARAM_ANALYTICAL_MODEL, enabled);

        public static void SetAdditionalParameters(HorizontalFrameSegment segment, FamilyInstance beam)
        {
            if (segment == null) return;
            SetRowNumber(beam, segment.RowNumber);
            SetStartOffset(beam, segment.startOffset);
        }

        /// <summary>
        /// Whether the start (end) of the member carries the frame module mark of the plate segment it meets, and
        /// that segment's number.
        /// </summary>
        public static void SetFmStart(FamilyInstance beam, bool isFm, TotalFrame frame, ProfileSegment segment) => SetBool(beam, GLOBAL_PARAMETERS.FM_START, isFm);

        public static void SetFmEnd(FamilyInstance beam, bool isFm, TotalFrame frame, ProfileSegment segment) => SetBool(beam, GLOBAL_PARAMETERS.FM_END, isFm);

        public static void SetFmStartNumber(FamilyInstance beam, TotalFrame frame, ProfileSegment segment) => SetInt(beam, PARAM_FM_START_NUMBER, segment?.Number ?? 0);

        public static void SetFmEndNumber(FamilyInstance beam, TotalFrame frame, ProfileSegment segment) => SetInt(beam, PARAM_FM_END_NUMBER, segment?.Number ?? 0);

        public static void SetBuildInPlace(this Element element, bool buildInPlace) => SetBool(element, GLOBAL_PARAMETERS.BUILD_IN_PLACE, buildInPlace);

        public static bool IsBuildInPlace(this Element element) => element != null && element.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.BUILD_IN_PLACE);

        public static void SetLinkToConnectedWall(FamilyInstance beam, bool link) => SetBool(beam, PARAM_LINK_TO_CONNECTED_WALL, link);

        public static bool IsLinkToConnectedWall(Element element) => element != null && element.GetParameterValueAsBooleanNotNullable(PARAM_LINK_TO_CONNECTED_WALL);

        /// <summary>
        /// What the member is used as in the frame (its usage parameter's text: "Stud", "Plate", ...).
        /// </summary>
        public static string GetBeamUsage(Element element) => element?.GetParameterValueString(PARAM_USAGE) ?? "";

        public static bool IsStudForFormulas(Element element) => GetBeamUsage(element).IndexOf("Stud", StringComparison.OrdinalIgnoreCase) >= 0;

        public static bool IsPlateForFormulas(Element element) =>
            GetBeamUsage(element).IndexOf("Plate", StringComparison.OrdinalIgnoreCase) >= 0 || element.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE);

        #endregion

        private static void SetDouble(Element beam, string name, double value)
        {
            if (beam != null && beam.IsValidObject) beam.SetParameterValue(name, value);
        }

        private static void SetInt(Element beam, string name, int value)
        {
            if (beam != null && beam.IsValidObject) beam.SetParameterValue(name, value);
        }

        private static void SetString(Element beam, string name, string value)
        {
            if (beam != null && beam.IsValidObject) beam.LookupParameter(name)?.Set(value);
        }

        private static void SetBool(Element beam, string name, bool value) => SetInt(beam, name, value ? 1 : 0);
    }
}
