/*
 * Places family instances along room boundary segments and turns them to line up with a related
 * element. InsetElements2RoomLine spaces points along one wall segment and sends each point to a
 * host-type helper. One of these is InsetElementPoint: it finds the side of the wall that lies in
 * the room, creates the instance inside a sub-transaction, aims it the way the related instance
 * faces, writes the elevation and hands it to CheckIfInBoundery. Other methods intersect a line
 * with a related element's geometry to find a face and point, and rotate instances toward a
 * related element's facing or line direction. Document.Regenerate is called after edits, with its
 * exceptions ignored, so later reads of location and orientation see the changes.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using LanmeNo;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Utilities;
using LanmeNo.Revit.UnitUtilities;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Built by casting a negative integer to BuiltInParameter. Here it is used only by
        /// InsetElementPoint to write the elevation value onto each newly created instance.
        /// </summary>
        private const BuiltInParameter ReportedElevationParameter = (BuiltInParameter)(-1001364);

        /// <summary>
        /// Returns true only when stepping delta along the reversed vector lands in spatialElement
        /// and stepping along the vector does not. For example, with location (10,0,0), vector
        /// (1,0,0) and delta 0.5, it tests (10.5,0,0) first and then (9.5,0,0). It returns false if
        /// neither point is in spatialElement or if anything throws.
        /// </summary>
        private static bool NeedFlip(FamilyInstance FamilyInstance, XYZ vector, double delta, SpatialElement spatialElement)
        {
            bool returnValue;

            try
            {
                XYZ xyzOriginal = ((LocationPoint)FamilyInstance.Location).Point;
                Document document = FamilyInstance.Document;
                XYZ xyzToTest = xyzOriginal + vector * delta;
                // Both probes use the instance's phase, so a room belonging to another phase does
                // not count as a match.
                Phase phase = ElementUtils.PhaseUtils.GetPhase(FamilyInstance);
                SpatialElement spatialElementTest = ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint
                                                        (FamilyInstance.Document,
                                                         phase,
                                                         xyzToTest,
                                                         false);

                // Rooms are compared by UniqueId, not by reference, so a room found again at the
                // probe point still matches.
                if (spatialElementTest != null && spatialElementTest.UniqueId == spatialElement.UniqueId)
                {
                    returnValue = false;
                }
                else
                {
                    xyzToTest = xyzOriginal + vector * delta * -1;
                    spatialElementTest = ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint
                                                     (FamilyInstance.Document,
                                                      phase,
                                                      xyzToTest,
                                                      false);

                    if (spatialElementTest != null && spatialElementTest.UniqueId == spatialElement.UniqueId)
                    {
                        returnValue = true;
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
            }

            return returnValue;
        }
        /// <summary>
        /// Creates a non-hosted instance offset + 0.1 into the room from the wall line. The result
        /// is returned through oFamilyInstance. It stays unset when the projection fails, when
        /// neither side of the wall is inside room, or when the sub-transaction does not start.
        /// </summary>
        private void InsetElementPoint(UIApplication uiApp,
                                       FamilySymbol oFamilySymbol, XYZ insertionPoint, FamilyInstance relatedFamilyInstance,
                                       Wall wall,
                                       SpatialElement room,
                                       Line line,
                                       double offset, double elevation,
                                       ref FamilyInstance oFamilyInstance
                                      )
        {
            // Projects the layout point onto the boundary line. A null projection means nothing is
            // placed.
            XYZ pointProjected = ProjectionUtils.GetPointProjected(line, insertionPoint);
            if (pointProjected != null)
            {
                SpatialElement room_aux = null;
                XYZ directionNormalized = wall.Orientation.Normalize();
                // The extra 0.1 keeps the probe inside the room when offset is zero. For example,
                // offset 0.5 probes 0.6 from the line along the wall orientation.
                XYZ pointToTest_ = pointProjected + directionNormalized * (offset + 0.1);
                Phase phase = ElementUtils.PhaseUtils.GetPhase(relatedFamilyInstance);
                SpatialElement room_aux_Test = ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint
                    (uiApp.ActiveUIDocument.Document,
                        phase,
                     pointToTest_,
                     false);
                if (room_aux_Test != null && room_aux_Test.UniqueId == room.UniqueId)
                {
                    room_aux = room_aux_Test;
                }
                else
                {
                    // Probes the opposite side of the wall. If this also misses the room, room_aux
                    // stays null and the flipped point is never used.
                    directionNormalized = wall.Orientation.Normalize() * -1;
                    pointToTest_ = pointProjected + directionNormalized * (offset + 0.1);
                    room_aux_Test = ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint
                        (uiApp.ActiveUIDocument.Document,
                            phase,
                         pointToTest_,
                         false);
                    if (room_aux_Test != null && room_aux_Test.UniqueId == room.UniqueId)
                    {
                        room_aux = room_aux_Test;
                    }
                }

                if (room_aux != null)
                {
                    // The sub-transaction groups the creation, rotation and parameter write so the
                    // catch below can undo them together. It is passed on to CheckIfInBoundery
                    // instead of being committed here.
                    SubTransaction sub = new SubTransaction(uiApp.ActiveUIDocument.Document);
                    if (sub.Start() == TransactionStatus.Started)
                    {
                        try
                        {
                        // The instance goes at the probe point, not at the projected point, so it
                        // sits the probe distance inside the room, on the level of room.
                        oFamilyInstance = ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance
                            (uiApp.ActiveUIDocument.Document,
                                pointToTest_,
                             oFamilySymbol,
                             ElementUtils.LevelUtils.Level(room),
                             StructuralType.NonStructural);

                        try
                        {
                            // Regenerates so the new instance's Location and FacingOrientation are
                            // current before they are read below.
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception e)
                        {
                        }

                        XYZ location = ((LocationPoint)oFamilyInstance.Location).Point;
                        XYZ z = new XYZ(0, 0, 1);
                        // A vertical axis through the new location, 10 units up, used to rotate
                        // the instance in plan.
                        Line line_aux = LanmeNo.Geometry.LineUtils.NewLineBound
                            (location,
                             new XYZ(location.X, location.Y, location.Z + 10));
                        XYZ faceFamilyNormalized = oFamilyInstance.FacingOrientation.Normalize();
                        XYZ faceRelatedNormalized = relatedFamilyInstance.FacingOrientation.Normalize();

                        // A related instance facing straight up or down (within 0.001 rad) has no
                        // usable direction in plan. An angle measured around Z would then be
                        // meaningless, so the wall orientation is used instead.
                        bool facesUp = Math.Abs(faceRelatedNormalized.AngleTo(z)) < 0.001;
                        bool facesDown = Math.Abs(Math.PI - faceRelatedNormalized.AngleTo(z)) < 0.001;
                        if (facesUp==true | facesDown==true)
                        {
                            faceRelatedNormalized = wall.Orientation.Normalize();
                        }
                        // Counterclockwise angle around +Z from the new facing to the target
                        // facing. For example, facing (1,0,0) and target (0,1,0) gives π/2, and
                        // rotating by that about the upward axis aligns the two.
                        double angle = faceFamilyNormalized.AngleOnPlaneTo(faceRelatedNormalized, z);
                        ElementUtils.TransformationUtils.RotateElement
                            (oFamilyInstance,
                             line_aux,
                             angle,
                             true);

                        ElementUtils.ParameterUtilsAc.SetParameterValue
                            (oFamilyInstance,
                             ReportedElevationParameter, elevation);

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception e)
                        {
                        }

                        CheckIfInBoundery(uiApp,
                                          ref sub,
                                          ref oFamilyInstance,
                                          line);
                        }
                        catch (Exception)
                        {
                            // Any failure after Start rolls back everything this sub-transaction
                            // did, then rethrows to the caller.
                            SubTransactionUtilities.RollBack(sub);
                            throw;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Places instances along one boundary segment of room, choosing the insertion helper from
        /// hostType. Each created instance is passed to SetParameterChanger. startDistance or
        /// endDistance is rewritten through its ref parameter for the caller.
        /// </summary>
        private void InsetElements2RoomLine(UIApplication uiApp,
                                            ElementExtentions.StorageClasses.InsertedElementData oElementSet,
                                            BoundarySegment boundarySegment,
                                            ref double startDistance, ref double endDistance,
                                            double distance, double elevation, double offset,
                                            Extentions.InsertElements.InsertElements.Justification _justification,
                                            Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection,
                                            Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType,
                                            FamilySymbol oFamilySymbol,
                                            SpatialElement room,
                                            FamilyInstance relatedFamilyInstance,
                                            ref ParameterChanger oParameterChanger
                                           )
        {
            // Rooms without a location point are skipped entirely.
            XYZ point = LanmeNo.Geometry.LocationUtils.GetLocationPointPoint(room);
            if (point != null)
            {
                bool enabled = false;
                int extraNumber = 0;
                List<XYZ> pointList = null;
                FamilyInstance oFamilyInstance = null;
                Curve rulesLine = boundarySegment.GetCurve();
                // Only segments bounded by a Wall are used. Any other bounding element returns
                // with no placement.
                Wall wall = ElementUtils.CollectorUtils.GetElement(room.Document, boundarySegment.ElementId) as Wall;
                if (wall == null)
                {
                    return;
                }
                double roomLineDistance2Start = 0;
                double extraLenght = 0;
                Extentions.InsertElements.InsertElements.SEExtensionOption extensionOption = Extentions.InsertElements.InsertElements.SEExtensionOption.None;

                // Extension is disabled (enabled false, extraNumber 0). The call also reports
                // roomLineDistance2Start and extraLenght, which are used below.
                pointList = GetPointsOnLine_new(
                    rulesLine, startDistance, endDistance, enabled, extraNumber, distance, _justification,
                    ref roomLineDistance2Start, ref extraLenght, ref extensionOption);
                // The remaining distance is written to the end when laying out end to start,
                // otherwise to the start. The caller receives the new value through the ref
                // argument.
                if (_layoutDirection == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.EndToStart)
                {
                    endDistance = roomLineDistance2Start - extraLenght;
                }
                else
                {
                    startDistance = roomLineDistance2Start - extraLenght;
                }

                foreach (XYZ item in pointList)
                {
                    try
                    {
                        // Reset on each point so an instance from the previous point is never
                        // reused. With an unknown hostType, SetParameterChanger receives null.
                        oFamilyInstance = null;
                        switch (hostType)
                        {
                            case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.CeilingFace:
                                // Every case casts the segment curve to Line. A non-line segment
                                // throws here, and the catch below drops that point.
                                InsetElementFace(uiApp, oFamilySymbol, wall,
                                                 item, room, elevation, (Line)rulesLine, ref oFamilyInstance);

                                break;

                            case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.WallFace:
                                InsetElementWall(uiApp, oFamilySymbol, wall,
                                                      item, point, elevation, (Line)rulesLine, ElementUtils.LevelUtils.Level(room), ref oFamilyInstance, room);
                                break;

                            case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.IndependentPoint:
                                InsetElementPoint(uiApp, oFamilySymbol,
                                                  item, relatedFamilyInstance, wall, room, (Line)rulesLine, offset, elevation,
                                                  ref oFamilyInstance);
                                break;

                            case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.IndependentCeiling:
                                InsetElementCeiling(uiApp, oFamilySymbol,
                                                         item, relatedFamilyInstance, wall, room, (Line)rulesLine, offset, elevation,
                                                         ref oFamilyInstance);
                                break;
                        }

                        // Runs only when insertion did not throw. An exception skips parameter
                        // handling for this point only, and the loop goes on.
                        SetParameterChanger(ref oFamilyInstance,
                                                 ref relatedFamilyInstance,
                                                 ref oElementSet,
                                                 ref oParameterChanger,
                                                 hostType, offset);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Returns a started sub-transaction, or null when Modless is set or when creating it
        /// throws, so callers must allow for null. The result of Start is not checked.
        /// </summary>
        private SubTransaction StartSubTransaction(Document document)
        {
            SubTransaction returnValue;
            try
            {
                if (Modless)
                {
                    returnValue = null;
                }
                else
                {
                    SubTransaction sub = new SubTransaction(document);
                    sub.Start();
                    returnValue = sub;
                }
            }
            catch (Exception ex)
            {
                returnValue = null;
            }

            return returnValue;
        }
        /// <summary>
        /// Turns a point-based instance to match relatedElement. Against a FamilyInstance it
        /// compares facing orientations. Against an element located on a straight line it compares
        /// the instance's hand orientation with the line direction. For any other related element
        /// it does not rotate. The document is regenerated at the end in every case.
        /// </summary>
        private void Rotate(UIApplication uiApp,
                            Element relatedElement, FamilyInstance familyInstance,
                            double angle = 0, bool calibrateVertical = false)
        {
            try
            {
                bool hasDirection = false;
                if (familyInstance == null)
                {
                    return;
                }

                LocationPoint locationPoint = null;
                if (familyInstance.Location is LocationPoint)
                {
                    locationPoint = (LocationPoint)familyInstance.Location;
                }
                else
                {
                    return;
                }

                XYZ point_found = locationPoint.Point;
                XYZ originalPoint = new XYZ(point_found.X, point_found.Y, point_found.Z);
                XYZ z = new XYZ(0, 0, 1);
                XYZ xyzGlobalFaceRelated = null;
                XYZ xyzGlobalFaceFamily = familyInstance.FacingOrientation.Normalize();

                // A related FamilyInstance is tested first, so its facing is used even if its
                // location is a curve.
                if (relatedElement is FamilyInstance)
                {
                    xyzGlobalFaceRelated = ((FamilyInstance)relatedElement).FacingOrientation.Normalize();
                    hasDirection = true;
                }
                else if (relatedElement.Location != null && relatedElement.Location is LocationCurve)
                {
                    LocationCurve locationCurve = (LocationCurve)relatedElement.Location;
                    if (locationCurve.Curve is Line)
                    {
                        Line curve_found = (Line)locationCurve.Curve;

                        // For line-based related elements the hand orientation is compared with
                        // the vector from the line's start point to its end point.
                        xyzGlobalFaceFamily = familyInstance.HandOrientation.Normalize();
                        xyzGlobalFaceRelated = (CurveUtils.GetEndPoint(curve_found, 1) - 
                                                       CurveUtils.GetEndPoint(curve_found, 0)).Normalize();

                        hasDirection = true;
                    }
                }

                if (hasDirection)
                {
                    // A caller-given angle above 0.001 is applied as is, and the computed
                    // alignment is skipped.
                    if (angle > 0.001)
                    {
                        // The axis points downward, so a positive angle turns the instance
                        // clockwise when seen from above.
                        Line line_aux = LineUtils.NewLineBound(point_found,
                                                       new XYZ(point_found.X, point_found.Y, point_found.Z - 10));
                        TransformationUtils.RotateElement(familyInstance,
                                                    line_aux, angle, true);
                    }
                    else
                    {
                        // Angle around +Z from the related direction to the family direction, in
                        // the range 0 to 2π. Rotating by it about the downward axis undoes it. For
                        // example, related (1,0,0) and family (0,1,0) give π/2, and the rotation
                        // brings the family back to (1,0,0).
                        double angle_ = xyzGlobalFaceRelated.AngleOnPlaneTo(xyzGlobalFaceFamily, z);

                        if (angle_ > 0.001)
                        {
                            Line line_aux = LineUtils.NewLineBound(point_found,
                                                           new XYZ(point_found.X, point_found.Y, point_found.Z - 10));
                            TransformationUtils.RotateElement(familyInstance,
                                                              line_aux,
                                                              angle_,
                                                              true);

                            if (calibrateVertical)
                            {
                                //---------------------------calibro la vertical por si está alterada

                                xyzGlobalFaceFamily = familyInstance.HandOrientation.Normalize();
                                // If the hand is already parallel or antiparallel to the related
                                // direction, no tilt correction is needed.
                                double angleB = xyzGlobalFaceRelated.AngleTo(xyzGlobalFaceFamily);
                                if ((angleB < 0.001) | (Math.Abs(angleB - Math.PI) < 0.001))
                                {
                                }
                                else
                                {
                                    // The correction axis is perpendicular to both vectors. The
                                    // axis runs toward minus xyzC, so the angle measured about
                                    // xyzC turns the hand back onto the related direction.
                                    XYZ xyzC = xyzGlobalFaceRelated.CrossProduct(xyzGlobalFaceFamily).Normalize();
                                    line_aux = LineUtils.NewLineBound(point_found,
                                                                   point_found - xyzC * 10);
                                    angle_ = xyzGlobalFaceRelated.AngleOnPlaneTo(xyzGlobalFaceFamily, xyzC);
                                    TransformationUtils.RotateElement(familyInstance,
                                                                      line_aux, angle_, true);
                                }

                                //Recoloco el punto
                                XYZ currentPoint = ((LocationPoint)familyInstance.Location).Point;
                                // Rotating about axes through the location can shift the insertion
                                // point, so the instance is moved back when it drifted more than
                                // 0.001.
                                if (originalPoint.DistanceTo(currentPoint)>0.001)
                                {
                                    try
                                    {
                                        XYZ vector = originalPoint - currentPoint;
                                        TransformationUtils.MoveElement(familyInstance, vector, true);
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { System.Diagnostics.Trace.WriteLine(ex); }

            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception e)
            {
            }

        }
        /// <summary>
        /// Finds a face of relatedElement crossed by an unbounded line through point, then places
        /// oFamilySymbol there. Unhosted symbols get a free instance and face-hosted symbols are
        /// hosted on that face. The chosen face comes back in oSelectedFace. The method returns
        /// null when no face or point is chosen, when the hosting behavior is any other kind, or
        /// when anything throws.
        /// </summary>
        private FamilyInstance InsetElementPointFace(UIApplication uiApp,
                                                     Element relatedElement,
                                                     FamilySymbol oFamilySymbol,
                                                     XYZ point,
                                                     bool top,
                                                     ref Face oSelectedFace,
                                                     XYZ lineVector = null
                                                    )
        {
            Transform tWithOrigin = default;

            FamilyInstance returnValue;

            try
            {
                if (lineVector == null)
                {
                    // With no direction given, the probe line is vertical.
                    lineVector = new XYZ(0, 0, 1);
                }

                Line line = LanmeNo.Geometry.LineUtils.NewLineUnbound(point, lineVector);

                List<Face> faceList = null;
                List<XYZ> pointList = IntersectionUtils.FindIntersectionsMethodEPP(line,
                                    relatedElement,
                                    ref faceList, 
                                    ref tWithOrigin,
                                    null);

                ElementGeometryType relatedElementType = GeometryObjectUtils.GetElementGeometryType(relatedElement);
                List<Face> faceList2 = null;
                if (relatedElementType == ElementGeometryType.FamilyInstanceNoTwoMasterFace)
                {
                    XYZ tWihoutOrigin = TransformUtils.GetInstanceTransformOrigin(relatedElement);
                    
                    // For this geometry type, the faces are also searched in the instance's local
                    // coordinates. The point is mapped by the inverse instance transform and a
                    // vertical line is used there, whatever lineVector is.
                    IntersectionUtils.GetIntersectionsGeometryInstanceLocal(
                            LanmeNo.Geometry.LineUtils.NewLineUnbound(TransformUtils.GetInstanceTransform(relatedElement).Inverse.OfPoint(point), new XYZ(0, 0, 1)),
                            relatedElement,ref faceList2);
                }
               

                oSelectedFace = null;
                XYZ selectedXYZ = null;
                // top, together with both face lists, decides which intersection is used. The
                // chosen face and point come back through the ref arguments.
                GetSelectedFaceData(pointList,
                                    top,
                                    relatedElementType,
                                    ref faceList2,
                                    ref faceList,
                                    ref oSelectedFace,
                                    ref selectedXYZ);
                if (oSelectedFace == null | selectedXYZ == null)
                {
                    returnValue = null;
                }
                else
                {
                    XYZ zeroPoint_aux = new XYZ(0, 0, 0);
                    FamilyInstance oFamilyInstance = null;

                    FamilyHostingBehavior oHostingBehaviour = ElementUtils.HostUtils.GetFamilyHostingBehavior(oFamilySymbol);
                    if (oHostingBehaviour == FamilyHostingBehavior.None)
                    {
                        oFamilyInstance = ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance
                            (uiApp.ActiveUIDocument.Document,
                             selectedXYZ,
                             oFamilySymbol,
                             StructuralType.NonStructural);
                    }
                    else if (oHostingBehaviour == FamilyHostingBehavior.Face)
                    {
                        oFamilyInstance = InsetElementFace(uiApp,
                                                               selectedXYZ,
                                                               zeroPoint_aux,
                                                               oSelectedFace, oFamilySymbol);
                    }

                    try
                    {
                        // Regenerates so callers reading the returned instance see its placed
                        // geometry.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception e)
                    {
                    }

                    returnValue = oFamilyInstance;
                }
            }
            catch (Exception ex)
            {
                returnValue = null;
            }

            return returnValue;
        }
        /// <summary>
        /// Returns the first intersection, and the face at the same index, of relatedElement with a
        /// bounded line. The line runs from point for 999 units against lineVector. For example,
        /// point (0,0,10) with lineVector (0,0,1) gives an end point of (0,0,-989). Both outputs
        /// are null when nothing is hit.
        /// </summary>
        private void GetInsertionData(UIApplication uiApp,
                         Element relatedElement, XYZ point,
                         XYZ lineVector, ref XYZ oSelectedPoint,
                         ref Face oSelectedFace)
        {
            XYZ lineVector_bottom = point + (lineVector * 999 * -1);
            Line line = LanmeNo.Geometry.LineUtils.NewLineBound(point, lineVector_bottom);
            List<Face> faceList = null;
            Transform tWithOrigin = default;
            List<XYZ> pointList = IntersectionUtils.FindIntersectionsMethodEPP(line,
                                relatedElement,
                                    ref faceList,
                                    ref tWithOrigin,
                                    null);

            ElementGeometryType relatedElementType = GeometryObjectUtils.GetElementGeometryType(relatedElement);
            List<Face> faceList2 = null;
            // The local-coordinate face list is filled here but not used by this method's result.
            if (relatedElementType == ElementGeometryType.FamilyInstanceNoTwoMasterFace)
            {
                XYZ tWihoutOrigin = TransformUtils.GetInstanceTransformOrigin(relatedElement);

                IntersectionUtils.GetIntersectionsGeometryInstanceLocal(
                        LanmeNo.Geometry.LineUtils.NewLineUnbound(TransformUtils.GetInstanceTransform(relatedElement).Inverse.OfPoint(point), new XYZ(0, 0, 1)),
                        relatedElement, ref faceList2);
            }

            oSelectedFace = null;
            oSelectedPoint = null;
            if (pointList.Count > 0)
            {
                // This relies on faceList being in the same order as pointList.
                oSelectedFace = faceList[0];
                oSelectedPoint = pointList[0];
            }
        }

        /// <summary>
        /// Rotates an instance about a given axis inside its own sub-transaction and then
        /// regenerates. If something throws while the sub-transaction is still started, it is
        /// committed instead of rolled back, so changes made so far are kept.
        /// </summary>
        private void Rotate(UIApplication uiApp, FamilyInstance oFamilyInstance,
                                 XYZ p, double angle, Line axis)
        {
            SubTransaction sub = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                sub.Start();
                TransformationUtils.RotateElement(oFamilyInstance,
                                            axis, angle, true);
                sub.Commit();

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception e)
                {
                }
            }
            catch (Exception ex)
            {
                if (sub.GetStatus() == TransactionStatus.Started)
                {
                    sub.Commit();
                }
            }
        }
        /// <summary>
        /// Records the new instance against relatedElement and rotates it so its hand orientation
        /// follows the related element's line. It can also copy parameters through
        /// oParameterChanger. relatedElement's location curve is cast to Line, so the related
        /// element must be line-based.
        /// </summary>
        private void ProceedFaceFamilyInstance(UIApplication uiApp,
                                               Element relatedElement, 
                                               FamilyInstance oFamilyInstance, 
                                               ElementExtentions.StorageClasses.InsertedElementData oElementSet,
                                               ParameterChanger oParameterChanger,
                                               bool rewriteParameters)
        {
            if (oFamilyInstance != null)
            {
                oElementSet.AddItem(relatedElement, oFamilyInstance);
                XYZ crossProductOfline = VectorUtils.GetVectorOfCurveByToPositiveDirection((Line)LocationUtils.GetLocationCurveCurve(relatedElement));
                XYZ position = VectorUtils.GetFamilyInstanceCrossProduct(oFamilyInstance);
                // Angle from the line direction to the hand orientation, measured around the
                // vector from GetFamilyInstanceCrossProduct.
                double angle = crossProductOfline.AngleOnPlaneTo(oFamilyInstance.HandOrientation, position);

                try
                {
                    bool isType = false;
                    // A double parameter of angle type with this name, found on the instance or
                    // its type, holds a rotation already built into the family. It is taken off so
                    // that part is not corrected. For example, π/2 measured minus π/6 stored
                    // leaves π/3.
                    Parameter parameter_InstanceOrType = ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(oFamilyInstance, HangersManager.FamilyRotated_ParameterName, ref isType);
                    if ((parameter_InstanceOrType != null) && (parameter_InstanceOrType.StorageType == StorageType.Double) && (parameter_InstanceOrType.Definition.GetDataType() == SpecTypeId.Angle))
                    {
                        angle = angle - parameter_InstanceOrType.AsDouble();
                    }
                }
                catch (Exception ex)
                {
                }
                UnitsFromApiConversionExtensionMethods.DUT_DEGREES_AND_MINUTES_FromApi(angle);

                if (Math.Abs(angle) > 0.001)
                {
                    // The axis is reversed, so rotating by the measured angle turns the hand back
                    // toward the line direction.
                    XYZ p = position * -1;
                    Line axis = LanmeNo.Geometry.LineUtils.NewLineUnbound(LocationUtils.GetLocationPointPoint(oFamilyInstance), p);
                    TransformationUtils.RotateElement(oFamilyInstance, axis, angle, true);
                }


                // Parameter copying is optional. When it runs, the base-class flag records that
                // related-element parameters were changed.
                if (rewriteParameters)
                {
                    oParameterChanger.Change(relatedElement, oFamilyInstance, true);
                    base._relatedElementsParametersChanged = true;
                }
            }
        }
    }
}
