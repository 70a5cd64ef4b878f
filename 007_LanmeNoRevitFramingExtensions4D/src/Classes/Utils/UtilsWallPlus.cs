/*
 * Helpers for Revit framing members. They move a beam onto a new location curve while keeping its
 * end-extension state, join setting and type consistent. They also nudge or rotate instances so
 * their facing matches a direction, and keep a profile curve's list of framing beams at a required
 * count. AssignLocationCurve is the main path: it calls ChangeTypeIfNeeded, which uses
 * ChangeTypeId, and may call Refresh. GLOBAL_SETTINGS flags, and for refreshes and rotation
 * whether GLOBAL_STATE reports the steel tool, decide which steps run. Most methods swallow
 * exceptions, so a failed step leaves the element as the last successful step left it.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using Element = Autodesk.Revit.DB.Element;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class UtilsWallPlus
    {
        /// <summary>
        /// Extension method. When the element already lies on the curve, the geometry is not
        /// touched, but the join setting and the type change are still applied. Every exception is
        /// swallowed.
        /// </summary>
        public static void AssignLocationCurve(this Element element, Curve curve, FamilySymbol fs, FramingBeamsManager fBeamMngr = null, bool disallowJoins = false)
        {
            try
            {
                if (LocationUtils.IsLocationCurveEqualToCurve(element, curve) == false)
                {
                    // Both flags start as true. For a family instance whose ends were never read,
                    // because the setting disables it, there is no extension utility, or the read
                    // throws, both ends are set to extended after the move.
                    bool extended1 = true, extended2 = true;

                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;

                        if (GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED == false)
                        {
                            if (fi.ExtensionUtility != null)
                            {
                                try
                                {
                                    extended1 = fi.ExtensionUtility.get_Extended(0);
                                    extended2 = fi.ExtensionUtility.get_Extended(1);

                                    // Extension is switched off before the curve changes. It is
                                    // restored only if the curve was actually changed.
                                    BeamCreator.SetExtended(fi, false);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }

                    // The chosen join permission is applied before the curve is moved.
                    if (disallowJoins == true)
                    {
                        BeamCreator.DisallowJoins(element as FamilyInstance);
                    }
                    else
                    {
                        BeamCreator.AllowJoins(element as FamilyInstance);
                    }

                    // Returns true only when the curve was changed. The document is then
                    // regenerated, so the instance reflects the new geometry before joins and
                    // extension flags are set again.
                    if (LocationUtils.SetLocationCurveCurveIfCurvesDiffers(element, curve))
                    {
                        DocumentRefreshUtils.RegenerateDocument(element.Document);

                        try
                        {
                            if (element is FamilyInstance)
                            {
                                FamilyInstance fi = element as FamilyInstance;

                                try
                                {
                                    // Joins are allowed again after regeneration. When
                                    // TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE is set, the curve is
                                    // also assigned a second time with joins in place.
                                    if (disallowJoins == false)
                                    {
                                        BeamCreator.AllowJoins(element as FamilyInstance);

                                        if (GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE)
                                        {
                                            LocationUtils.SetLocationCurveCurveIfCurvesDiffers(element, curve);
                                        }
                                    }
                                }
                                catch
                                {

                                }

                                // Restores the extension state read before the move, end 0 first
                                // and then end 1.
                                BeamCreator.SetExtended(fi, 0, extended1);
                                BeamCreator.SetExtended(fi, 1, extended2);
                            }

                            if (GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE)
                            {
                                Refresh(element);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (disallowJoins == true)
                {
                    BeamCreator.DisallowJoins(element as FamilyInstance);
                }
                else
                {
                    BeamCreator.AllowJoins(element as FamilyInstance);
                }

                // The type change runs on every path, whether or not the curve changed.
                ChangeTypeIfNeeded(element, fs);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Changes the element to fs while checking the facing flip state before and after the
        /// change. If the two differ, the element goes back to its old type, is unflipped if
        /// needed, and is changed to fs again. A null fs, or an element already of that type, is
        /// left alone.
        /// </summary>
        private static void ChangeTypeIfNeeded(Element element, FamilySymbol fs)
        {
            if (fs == null)
            {
                return;
            }

            try
            {
                var currentTypeId = element.GetTypeId();
                if (currentTypeId != fs.Id)
                {
                    bool isFlippedFacing = CommonTypeInfoBase.IsFlippedFacing(element as FamilyInstance);
                    ChangeTypeId(element, fs);

                    // Sometimes change of type does strange things with Facing
                    // For example: when facing was flipped before, and then type is changed, facing does not get a chance to update
                    // So facing becomes **|| - WRONG
                    if (isFlippedFacing != CommonTypeInfoBase.IsFlippedFacing(element as FamilyInstance))
                    {
                        ChangeTypeId(element, element.Document.GetElement(currentTypeId) as FamilySymbol);
                        BeamUtils.UnFlipFacingIfNeeded(element as FamilyInstance);
                        ChangeTypeId(element, fs);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Changes the type only when it differs from fs. A null fs does nothing, and any failure
        /// is swallowed.
        /// </summary>
        private static void ChangeTypeId(Element element, FamilySymbol fs)
        {
            if (fs == null)
            {
                return;
            }

            try
            {
                if (element.GetTypeId() != fs.Id)
                {
                    var nid = element.ChangeTypeId(fs.Id);

                    if (nid != ElementId.InvalidElementId)
                    {
                        element = CollectorUtils.GetElement(element.Document, nid) as Element;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Skipped entirely when OPTIMIZATION_DISABLE_REFRESH is set. Otherwise, ordinary elements
        /// go through MoveElementToRefresh, and under the steel tool the element gets the
        /// facing-direction nudge instead.
        /// </summary>
        public static void Refresh(Element element)
        {
            if (GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_REFRESH == false)
            {
                if (GLOBAL_STATE.IsSteelTool() == false)
                {
                    TransformationUtils.MoveElementToRefresh(element);
                }
                else
                {
                    RefreshSteelElement(element);
                }
            }
        }
        /// <summary>
        /// Moves the element a tiny step along its facing direction and then straight back, for
        /// zero net displacement. The step is 0.0000001 in Revit internal units. It fails quietly
        /// if the element is not a family instance.
        /// </summary>
        public static void RefreshSteelElement(Element element)
        {
            try
            {
                TransformationUtils.MoveElement(element, (element as FamilyInstance).FacingOrientation * 0.0000001, false);
                TransformationUtils.MoveElement(element, (element as FamilyInstance).FacingOrientation.Negate() * 0.0000001, false);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Same back-and-forth move as RefreshSteelElement, but with a 0.01 step. Both rotation
        /// helpers call it under the steel tool after turning a member.
        /// </summary>
        public static void RefreshSteelElementRotate(Element element)
        {
            try
            {
                TransformationUtils.MoveElement(element, (element as FamilyInstance).FacingOrientation * 0.01000000000, false);
                TransformationUtils.MoveElement(element, (element as FamilyInstance).FacingOrientation.Negate() * 0.01000000000, false);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Turns a family instance so that, in plan, its facing points along direction, or its
        /// reversed facing does when rotate180FacingLeftToRight is false. It runs only when
        /// DBG_ROTATE_BEAMS is on. Joins are disallowed for the rotation and allowed again
        /// afterwards, and unlike RotateBeamY, exceptions are not caught here.
        /// </summary>
        public static void RotateBeam(Element el, XYZ direction, bool rotate180FacingLeftToRight)
        {
            if (GLOBAL_SETTINGS.DBG_ROTATE_BEAMS && el != null && el is FamilyInstance)
            {
                FamilyInstance fi = el as FamilyInstance;

                BeamCreator.DisallowJoinsRotate(fi);

                if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                {
                    DocumentRefreshUtils.RegenerateDocument(fi.Document);
                }

                double angle = 0;

                // AngleOnPlaneTo measures counterclockwise about Z, from 0 up to 2π. For example,
                // facing (1,0,0) to direction (0,-1,0) gives 3π/2. When the flag is false, the
                // next assignment replaces this value.
                angle = fi.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);

                if (rotate180FacingLeftToRight == false)
                {
                    angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                }

                // An angle under 0.001 radians, or equal to a full turn, counts as already
                // aligned, and both rotations are skipped.
                if (angle > 0.001 && DoubleUtilities.IsDoublesEqual(angle, 2 * Math.PI) == false)
                {
                    Line line = LocationUtils.GetLocationCurveCurve(fi) as Line;

                    // The first attempt rotates the element about its own location line.
                    ElementTransformUtils.RotateElement(fi.Document, el.Id, line, angle);

                    if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                    {
                        DocumentRefreshUtils.RegenerateDocument(fi.Document);
                    }

                    // Recomputed after the first rotation. If the facing still misses the
                    // direction, the element is turned about a vertical axis through the start
                    // point of its location curve.
                    angle = fi.FacingOrientation.AngleOnPlaneTo(direction, XYZ.BasisZ);

                    if (rotate180FacingLeftToRight == false)
                    {
                        angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(direction, XYZ.BasisZ);
                    }

                    if (angle > 0.001 && DoubleUtilities.IsDoublesEqual(angle, 2 * Math.PI) == false)
                    {
                        line = LineUtils
                            .NewLineUnbound(CurveUtils.GetEndPoint(
                                LocationUtils.GetLocationCurveCurve(fi), 0), XYZ.BasisZ) as Line;

                        ElementTransformUtils.RotateElement(fi.Document, el.Id, line, angle);

                        if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                        {
                            DocumentRefreshUtils.RegenerateDocument(fi.Document);
                        }
                    }
                }

                BeamCreator.AllowJoinsRotate(fi);


                if (GLOBAL_STATE.IsSteelTool())
                {
                    RefreshSteelElementRotate(fi);
                }

            }
        }
        /// <summary>
        /// Collects the ids of the non-null instances in list order. A null list yields an empty
        /// list, because the exception is swallowed.
        /// </summary>
        public static List<ElementId> GetIds(List<FamilyInstance> createdElements)
        {
            List<ElementId> objectIds = new List<ElementId>();

            try
            {
                foreach (FamilyInstance el in createdElements)
                {
                    if (el != null)
                    {
                        objectIds.Add(el.Id);
                    }
                }
            }
            catch
            {

            }

            return objectIds;
        }
        /// <summary>
        /// Turns el so that, in plan, its facing lines up with rotateDirection, or its reversed
        /// facing does when rotate180 is true. With no direction given, the wall normal is used,
        /// reversed when rotate180FacingLeftToRight is false. Joins are not touched, there is no
        /// DBG_ROTATE_BEAMS gate, and every exception is swallowed.
        /// </summary>
        public static void RotateBeamY(bool rotate180FacingLeftToRight, Wall wall, Element el, bool rotate180 = false, XYZ rotateDirection = null)
        {
            try
            {
                if (el != null && el is FamilyInstance)
                {
                    FamilyInstance fi = el as FamilyInstance;

                    if (rotateDirection == null)
                    {
                        rotateDirection = VectorUtils.GetWallNormal(wall, false);

                        if (rotate180FacingLeftToRight == false)
                        {
                            rotateDirection = rotateDirection.Negate();
                        }
                    }

                    if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                    {
                        DocumentRefreshUtils.RegenerateDocument(fi.Document);
                    }

                    double angle = 0;

                    if (rotate180 == false)
                    {
                        angle = fi.FacingOrientation.AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                    }
                    else
                    {
                        angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                    }

                    // This first test checks only the 0.001 radian threshold. The second test,
                    // after the rotation about the beam axis, also treats a full turn as aligned
                    // before turning the element about a vertical axis through the curve's start
                    // point.
                    if (angle > 0.001)
                    {
                        Line line = LocationUtils.GetLocationCurveCurve(fi) as Line;

                        ElementTransformUtils.RotateElement(el.Document, el.Id, line, angle);

                        if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                        {
                            DocumentRefreshUtils.RegenerateDocument(fi.Document);
                        }

                        if (rotate180 == false)
                        {
                            angle = fi.FacingOrientation.AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                        }
                        else
                        {
                            angle = fi.FacingOrientation.Negate().AngleOnPlaneTo(rotateDirection, XYZ.BasisZ);
                        }

                        if (angle > 0.001 && DoubleUtilities.IsDoublesEqual(angle, 2 * Math.PI) == false)
                        {
                            line = LineUtils
                                .NewLineUnbound(CurveUtils.GetEndPoint(
                                    LocationUtils.GetLocationCurveCurve(fi), 0), XYZ.BasisZ) as Line;

                            ElementTransformUtils.RotateElement(fi.Document, fi.Id, line, angle);

                            if (CommonTypeInfoBase.RegenerateDocumentBeforeAfterRotate)
                            {
                                DocumentRefreshUtils.RegenerateDocument(fi.Document);
                            }
                        }
                    }
                    // Runs whether or not any rotation happened.
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        RefreshSteelElementRotate(fi);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing for a null segment, otherwise forwards the segment's ProfileCurve.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(this IProfileCurve segment, int neededCount, Document doc)
        {
            if (segment != null)
            {
                RemoveAddSegmentFramingBeams(segment.ProfileCurve, neededCount, doc);
            }
        }

        /// <summary>
        /// Resizes the segment's framing-beam list to neededCount, creating the list first if it is
        /// null. Extra beams are removed from the document with RemoveAll and then dropped from the
        /// list, and missing ones are added through the manager. For example, 5 beams with
        /// neededCount 3 removes indices 3 and 4, and 1 beam with neededCount 3 calls
        /// AddEmptyFramingBeam twice. neededCount must not be negative, or indexing would start
        /// below zero.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(this ProfileCurve segmentProfileCurve, int neededCount, Document doc)
        {
            if (segmentProfileCurve.FramingBeamsMngr.FramingBeams == null)
            {
                segmentProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
            }

            var framingBeams = segmentProfileCurve.FramingBeamsMngr.FramingBeams;

            if (framingBeams.Count > neededCount)
            {
                for (int i = neededCount; i < framingBeams.Count; i++)
                {
                    framingBeams[i].RemoveAll(doc);
                }

                framingBeams.RemoveRange(neededCount, framingBeams.Count - neededCount);
            }
            else if (framingBeams.Count < neededCount)
            {
                // The start index is fixed at the starting count, so the loop runs neededCount
                // minus that count times, whatever AddEmptyFramingBeam does to the list.
                for (int i = framingBeams.Count; i < neededCount; i++)
                {
                    segmentProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
                }
            }
        }

        /// <summary>
        /// Returns which end of the curve, 0 or 1, is nearer to point, and a tie returns 0. For
        /// example, ends at (0,0,0) and (10,0,0) with point (7,0,0) give distances 7 and 3, so the
        /// result is 1.
        /// </summary>
        public static int GetLocationCurveEndFromPoint(Curve locationCurve, XYZ point)
        {
            var dst1 = CurveUtils.GetEndPoint(locationCurve, 0).DistanceTo(point);
            var dst2 = CurveUtils.GetEndPoint(locationCurve, 1).DistanceTo(point);

            return dst2 < dst1 ? 1 : 0;
        }

    }
}
