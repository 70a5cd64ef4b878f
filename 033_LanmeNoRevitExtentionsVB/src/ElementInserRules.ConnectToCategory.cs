/*
 * Places supports against nearby structure and works out where supports go along a drawn line, as
 * part of a partial class built on a shared insertion-rules base. ProceedConnect2Category casts a
 * ray from a placed instance, collects hits in the current and other loaded documents, and
 * attaches the instance to the nearest hit. It then writes the drop length, the horizontal offset
 * and the deck slope. GetPointsOnLineByRuleParameters chooses between crossing points from
 * GetPoints and evenly spaced points, reading settings from the shared _ruleParameterSet. Every
 * method swallows failures and returns a default: XYZ.Zero or null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Returns the vector from the instance's location to the nearest hit, or XYZ.Zero when a
        /// required rule parameter is missing, nothing is hit, or anything throws. The instance is
        /// changed in place: it gets an attachment, copied structural and construction parameters,
        /// a distance value and possibly a deck slope.
        /// </summary>
        private XYZ ProceedConnect2Category(ref FamilyInstance oFamilyInstance, RuleParameterSet oRuleParameterSet, Curve oCurve)
        {
            XYZ inseredPoint = XYZ.Zero;
            try
            {
                // The slope is copied and the document regenerated before any geometry is read, so
                // the location point used below already reflects the host's slope.
                CopySlopeFromHost(oFamilyInstance, HostUtils.GetHost(oFamilyInstance), oCurve);
                DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);

                var oDocumentContainer = new DocumentContainer(_uiApp, true, true);
                var connectionTypeParameter = oRuleParameterSet.GetRuleParameter("ConnectionType");
                if (connectionTypeParameter == null)
                {
                    return inseredPoint;
                }
                if (string.IsNullOrEmpty(connectionTypeParameter.ValueString))
                {
                    return inseredPoint;
                }

                //-------------------------------------------------
                var connectionDirectionParameter = oRuleParameterSet.GetRuleParameter("ConnectionDirection");
                if (connectionDirectionParameter == null)
                {
                    return inseredPoint;
                }

                var connectCategoryParameter = oRuleParameterSet.GetRuleParameter("Connect2Category");
                if (connectCategoryParameter == null)
                {
                    return inseredPoint;
                }
                // Computed before the category list because the "H" case below needs it to build a
                // horizontal direction.
                var baseVector = oCurve.GetVectorOfCurveByXY();
                var connect2CategoryId = Conversions.ToInteger(oRuleParameterSet.GetValueString("Connect2Category"));

                // Without the distance-to parameter there is nowhere to store the result, so the
                // method stops before any search runs.
                var targetDistanceAuParameter = GetDistanceToParameter(oFamilyInstance);
                if (targetDistanceAuParameter == null)
                {
                    return inseredPoint;
                }
                ParameterUtilsAc.GetParameter(oFamilyInstance, "Connection Rotation");
                var deckSlopeParameter = ParameterUtilsAc.GetParameter(oFamilyInstance, HangersManager.DeckSlope_ParameterName);

                var parameterFilterElementIdList = new List<BuiltInCategory>();
                // A value of -1 means every category the data table lists for this connection
                // type; the table's own "-1" row is skipped so it never becomes a category.
                if (connect2CategoryId == -1)
                {
                    var dataTable = InsertElementsControler.GetConnect2CategoryData(_uiApp.ActiveUIDocument.Document, connectionTypeParameter.ValueString);
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        if (!string.Equals(dataRow["Id"].ToString(), "-1", StringComparison.OrdinalIgnoreCase))
                        {
                            var builtInCategory = (BuiltInCategory)Conversions.ToLong(dataRow["Id"]);
                            parameterFilterElementIdList.Add(builtInCategory);
                        }
                    }
                }
                else
                {
                    parameterFilterElementIdList.Add((BuiltInCategory)connect2CategoryId);
                }

                var selfId = oFamilyInstance.UniqueId;
                var originalPoint = oFamilyInstance.GetLocationPointPoint();
                // Defaults to straight up. For "H" it becomes horizontal and perpendicular to the
                // line: with a line along (1,0,0), the cross product with (0,0,1) is (0,-1,0).
                var connectionDirectionVector = XYZ.BasisZ;

                if (string.Equals(connectionTypeParameter.ValueString, "H", StringComparison.Ordinal))
                {
                    connectionDirectionVector = VectorUtils.GetCrossProduct(baseVector, XYZ.BasisZ);
                }

                // This large default is the search reach when no limit is set. Entered values of
                // magnitude 0.001 or less count as unset, so 0.0005 keeps 999000.
                var intersectionMaximumDistance = 999000.0;
                try
                {
                    var submitMaxDist = oRuleParameterSet.GetValueDouble("IntersectionMaxDistance", 0.0);
                    if (Math.Abs(submitMaxDist) > 0.001)
                        intersectionMaximumDistance = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(submitMaxDist, _uiApp.ActiveUIDocument.Document);
                }
                catch (Exception ex)
                {
                    // Setting and then clearing the VB project error records nothing lasting, so a
                    // bad limit value leaves the default in place.
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                var directionString = oRuleParameterSet.GetValueString("ConnectionDirection");
                if (string.Equals(directionString, "B", StringComparison.Ordinal) ||
                    string.Equals(directionString, "L", StringComparison.Ordinal))
                {
                    // "B" and "L" search the opposite way: the reach becomes -999000, so the
                    // search end point lies behind the instance along the direction vector.
                    intersectionMaximumDistance *= -1.0;
                }

                var pointAndElementList = new List<PointAndElement>();
                foreach (var parameterFilterElementId in parameterFilterElementIdList)
                {
                    // Each loaded document has its own coordinates, so the point and direction are
                    // moved into that document's space before searching it.
                    foreach (var documentInfo in oDocumentContainer.AllDocumentsInfo)
                    {
                        var locationPoint = documentInfo.OfPointInInstance(originalPoint);
                        var directionVector = documentInfo.OfVectorInInstance(connectionDirectionVector);
                        var line = LineUtils.NewLineUnbound(locationPoint, directionVector);
                        // The collector is limited to the box between the start point and the far
                        // end of the reach, and lineBound is the same span as a bounded line.
                        var filteredElementCollector = documentInfo.Doc.GetFilteredElementCollectorByOutlinePointsVertical(locationPoint, locationPoint + directionVector * intersectionMaximumDistance);
                        var lineBound = LineUtils.NewLineBound(locationPoint, locationPoint + directionVector * intersectionMaximumDistance);
                        if (string.Equals(directionString, "A", StringComparison.Ordinal))
                        {
                            // "A" searches both ways: both the box and the bounded line run from
                            // one reach behind the point to one reach ahead.
                            filteredElementCollector = documentInfo.Doc.GetFilteredElementCollectorByOutlinePointsVertical(locationPoint + directionVector * intersectionMaximumDistance * -1.0, locationPoint + directionVector * intersectionMaximumDistance);
                            lineBound = LineUtils.NewLineBound(locationPoint + directionVector * intersectionMaximumDistance * -1.0, locationPoint + directionVector * intersectionMaximumDistance);
                        }
                        filteredElementCollector.OfCategory(parameterFilterElementId);
                        if (parameterFilterElementId == BuiltInCategory.OST_CLines)
                        {
                            // Reference planes are gathered by class rather than by category, so
                            // this collector replaces the category-filtered one.
                            filteredElementCollector = documentInfo.Doc.GetFilteredElementCollectorByClass(typeof(ReferencePlane));
                        }

                        foreach (Element currentElement in filteredElementCollector)
                        {
                            var belongsToSelf = false;
                            //可能有Host的Connection
                            List<Element> superComponents = null;
                            // If the element's super-component chain holds more than one entry and
                            // includes the instance being placed, the element is part of that
                            // instance and must not be hit.
                            currentElement.GetAllSuperComponents(ref superComponents);
                            if (superComponents != null && superComponents.Count > 1)
                            {
                                foreach (var conElement in superComponents)
                                {
                                    if (string.Equals(conElement.UniqueId, selfId, StringComparison.Ordinal))
                                    {
                                        belongsToSelf = true;
                                        break;
                                    }
                                }
                            }

                            if (belongsToSelf)
                            {
                                continue;
                            }

                            List<PointAndElement> intersections = null;
                            // The search first runs with the flag set to true and is repeated with
                            // it set to false only when that finds nothing.
                            PointAndElement.FindIntersectionsMethod(line, currentElement, ref intersections, true);
                            if (intersections.Count == 0)
                            {
                                PointAndElement.FindIntersectionsMethod(line, currentElement, ref intersections, false);
                            }

                            if (currentElement is ReferencePlane)
                            {
                                var referencePlane = (ReferencePlane)currentElement;
                                // Reference planes are also intersected with the bounded line
                                // directly, and the plane is stored as extra data so the slope
                                // step can read its normal.
                                var xyz2 = referencePlane.GetPlane().LinePlaneIntersection(lineBound);
                                if (xyz2 != null)
                                {
                                    if (intersections == null)
                                    {
                                        intersections = new List<PointAndElement>();
                                    }

                                    intersections.Add(new PointAndElement(xyz2, referencePlane, referencePlane.GetPlane()));
                                }
                            }

                            if (intersections == null)
                            {
                                continue;
                            }

                            foreach (var pointAndElement in intersections)
                            {
                                // Only hits for which the bounded search span yields a
                                // perpendicular projection are kept, which limits hits to the span
                                // set by the reach and direction.
                                if (lineBound.GetPointProjectedPerpendicular(pointAndElement.Point) == null)
                                {
                                    continue;
                                }
                                // Hit points are moved back to main-document coordinates so that
                                // hits from every document can be compared by distance.
                                var point = documentInfo.OfPointInMainDocument(pointAndElement.Point, false);
                                pointAndElementList.Add(new PointAndElement(point, pointAndElement.Element, pointAndElement.AdditionalData));
                            }
                        }
                    }
                }

                if (pointAndElementList.Count > 0)
                {
                    // The nearest hit is measured from the instance's original location, not from
                    // the line.
                    var nearestPoint = PointAndElement.GetNearestPoint(originalPoint, pointAndElementList);

                    HangersManager.AddNewAttachment(oFamilyInstance, nearestPoint, connectionTypeParameter.ValueString);

                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(nearestPoint.Element, oFamilyInstance, GroupTypeId.Structural, true, true);
                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(nearestPoint.Element, oFamilyInstance, GroupTypeId.Construction, true, true);

                    CutConnected(nearestPoint.Element, oFamilyInstance);

                    // The drop length is the gap between the hit and its projection onto the drawn
                    // curve. For a horizontal curve at Z=3 and a hit straight above at Z=5, the
                    // value set is 2.
                    XYZ rayPoint = oCurve.GetPointProjected(nearestPoint.Point);
                    var offsetValue = rayPoint.DistanceTo(nearestPoint.Point);
                    targetDistanceAuParameter.Set(offsetValue);
                    // The returned value is the offset from the instance to the hit, not the hit
                    // point itself.
                    inseredPoint = VectorUtils.GetVector(originalPoint, nearestPoint.Point);

                    // 计算水平杆件偏移量。
                    try
                    {
                        if (string.Equals(connectionTypeParameter.ValueString, "H", StringComparison.Ordinal))
                        {
                            // This runs in its own try block, so a failure here still leaves the
                            // attachment and the distance in place.
                            var hm = new MEP.Common.HangersManager(_uiApp, "InsertElements");
                            hm.ProceedHorizontal(oFamilyInstance, nearestPoint.Element);
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    // 计算  pipe connect 时的旋转
                    try
                    {
                        // Only non-"H" connections get a deck slope, and only when the family has
                        // the parameter.
                        if (deckSlopeParameter != null && !string.Equals(connectionTypeParameter.ValueString, "H", StringComparison.Ordinal))
                        {
                            var oPlanarFace = nearestPoint.AdditionalData as PlanarFace;
                            if (oPlanarFace != null)
                            {
                                var pointAndElementNormal = nearestPoint.AdditionalDataNormal;
                                // A face normal that is vertical within 0.001 means a flat deck,
                                // so the slope is 0.
                                if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, pointAndElementNormal, 0.001))
                                {
                                    // The angle is measured about the negated hand direction and
                                    // falls in 0 to 2π. Angles above 3π/2 are moved to the
                                    // negative side: 6.1 rad becomes 6.1 − 6.283 ≈ −0.183, while
                                    // 0.2 stays 0.2.
                                    var slopeAngle = XYZ.BasisZ.AngleOnPlaneTo(pointAndElementNormal, oFamilyInstance.HandOrientation * -1.0);
                                    if (Math.Abs(Math.PI * 2.0 - slopeAngle) < Math.PI / 2)
                                    {
                                        slopeAngle -= Math.PI * 2;
                                    }

                                    deckSlopeParameter.Set(slopeAngle);
                                }
                                else
                                {
                                    deckSlopeParameter.Set(0);
                                }
                            }
                            else if (nearestPoint.AdditionalData is Plane)
                            {
                                var pointAndElementNormal = nearestPoint.AdditionalDataNormal;
                                // Plane normals can point either way, so any normal with Z below
                                // 0.001 is flipped before measuring. A flipped downward normal
                                // then gives the same slope as the upward one.
                                if (pointAndElementNormal.Z < 0.001)
                                {
                                    pointAndElementNormal *= -1.0;
                                }

                                if (!VectorUtils.IsCollinearVectors(XYZ.BasisZ, pointAndElementNormal, 0.001))
                                {
                                    var slopeAngle = XYZ.BasisZ.AngleOnPlaneTo(pointAndElementNormal, oFamilyInstance.HandOrientation * -1.0);
                                    if (Math.Abs(Math.PI * 2.0 - slopeAngle) < Math.PI / 2)
                                    {
                                        slopeAngle -= Math.PI * 2;
                                    }

                                    deckSlopeParameter.Set(slopeAngle);
                                }
                                else
                                {
                                    deckSlopeParameter.Set(0);
                                }
                            }
                            else
                            {
                                // Hits on anything other than a planar face or a plane reset the
                                // slope to 0, so no earlier value is kept.
                                deckSlopeParameter.Set(0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }

                // Regenerates again so the parameter changes above are applied before the caller
                // reads the model.
                DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            return inseredPoint;
        }

        /// <summary>
        /// Returns every model line in the active document whose line style has the same id as the
        /// given style. Returns null rather than an empty list when none match.
        /// </summary>
        private List<ModelLine> GetModelLines(GraphicsStyle lineGraphicsStyle)
        {
            try
            {
                // The checked cast throws if the id does not fit in an int. The catch below
                // swallows that, so the method returns null.
                var id = checked((int)lineGraphicsStyle.Id.IntOrLong());
                var otherLines = new List<ModelLine>();
                var filteredElementCollector = _uiApp.ActiveUIDocument.Document.GetFilteredElementCollectorByClass(typeof(CurveElement));
                foreach (Element currentElement in filteredElementCollector)
                {
                    if (currentElement is ModelLine)
                    {
                        var modelLine = (ModelLine)currentElement;
                        if (modelLine.LineStyle != null && modelLine.LineStyle.Id.IntOrLong() == id)
                        {
                            otherLines.Add(modelLine);
                        }
                    }
                }

                if (otherLines.Count > 0)
                {
                    return otherLines;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Finds where other lines cross the given line in plan view and returns those crossing
        /// points on the given line itself, without duplicates. Returns null for a curve that is
        /// not a Line, when nothing crosses, or on error.
        /// </summary>
        private List<XYZ> GetPoints(Curve oCurve, List<Curve> lines)
        {
            if (!(oCurve is Line))
            {
                return null;
            }

            try
            {
                var pointList = new List<XYZ>();
                var startPoint = CurveUtils.GetEndPoint(oCurve, 0);
                var endPoint = CurveUtils.GetEndPoint(oCurve, 1);
                VectorUtils.GetVectorOfCurve(oCurve);
                // Both the given line and each other line are flattened to the lower of the two
                // end heights, so crossings are found in plan whatever their elevations.
                var z = startPoint.Z;
                if (endPoint.Z < z)
                    z = endPoint.Z;
                var point1 = new XYZ(startPoint.X, startPoint.Y, z);
                var point2 = new XYZ(endPoint.X, endPoint.Y, z);
                // Only bounded lines are intersected, so crossings beyond either line's ends are
                // not found.
                var line1 = LineUtils.NewLineBound(point1, point2);
                foreach (var line in lines)
                {
                    if (line != null && line is Line)
                    {
                        var tempStartPoint2 = CurveUtils.GetEndPoint(line, 0);
                        var tempEndPoint2 = CurveUtils.GetEndPoint(line, 1);
                        var point3 = new XYZ(tempStartPoint2.X, tempStartPoint2.Y, z);
                        var point4 = new XYZ(tempEndPoint2.X, tempEndPoint2.Y, z);
                        var line2 = LineUtils.NewLineBound(point3, point4);

                        var tempPoint = line1.GetCurvesIntersectionPoint(line2, null);
                        if (tempPoint != null)
                        {
                            // A vertical line through the plan crossing lifts the point back onto
                            // the real, possibly sloped line. From (0,0,10) to (10,0,12), a
                            // crossing at X=4 gives (4,0,10.8).
                            var line3 = LineUtils.NewLineUnbound(tempPoint, XYZ.BasisZ);
                            var orOnLine = oCurve.GetCurvesIntersectionPoint(line3, null);
                            if (orOnLine != null)
                            {
                                var varInserted = from c in pointList
                                                  let distance = c.DistanceTo(orOnLine)
                                                  select new
                                                  {
                                                      item = c,
                                                      dist = distance
                                                  };
                                var varInsertedFinal = from c in varInserted
                                                       where c.dist < 0.001
                                                       select c.item;
                                // A point within 0.001 of one already found is dropped, so lines
                                // that meet at the same spot add only one point.
                                if (varInsertedFinal.Count() == 0)
                                    pointList.Add(orOnLine);
                            }
                        }
                    }
                }

                if (pointList.Count > 0)
                {
                    return pointList;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Gives the insertion points along the curve. With no intersection category, or the value
        /// "-1", points are evenly spaced by count or distance. Otherwise they are the crossings
        /// with the related element's intersection curves.
        /// </summary>
        private List<XYZ> GetPointsOnLineByRuleParameters(Element relatedElement, Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, Justification _justification, [Optional][DefaultParameterValue(0.0)] ref double rest, [Optional][DefaultParameterValue(0.0)] ref double segmentLength)
        {
            try
            {
                var pointsOnLine = new List<XYZ>();
                var interCateRuleParameter = _ruleParameterSet.GetRuleParameter("IntersectionCategory");
                if (interCateRuleParameter == null || string.Equals(interCateRuleParameter.ValueString, "-1", StringComparison.OrdinalIgnoreCase))
                {
                    var tempRest = 0.0;
                    var tempSegmentLength = 0.0;
                    var seExtension = SEExtensionOption.NotSet;
                    // The extension value this call fills in is kept in a local; rest and segment
                    // length are passed back to the caller.
                    pointsOnLine = GetPointsOnLine_new(oCurve, startExtention, endExtention, fixNumber, number, distance, _justification, ref tempRest, ref tempSegmentLength, ref seExtension);
                    rest = tempRest;
                    segmentLength = tempSegmentLength;
                    return pointsOnLine;
                }
                var lines = GetIntersectionCurves(relatedElement);
                if (lines != null)
                {
                    // GetPoints may return null here (non-Line curve or no crossings), and that
                    // null is what the method returns.
                    pointsOnLine = GetPoints(oCurve, lines);
                }
                else
                {
                    try
                    {
                        var intersectionFamilyTypeParameter = _ruleParameterSet.GetRuleParameter("IntersectionFamilyType");
                        if (intersectionFamilyTypeParameter != null)
                        {
                            var familyTypeValue = Conversions.ToInteger(intersectionFamilyTypeParameter.ValueString);
                            // When no intersection curves were found but the intersection family
                            // type names an existing element, the method returns null and no
                            // spacing is used.
                            if (CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, familyTypeValue) != null)
                            {
                                return null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }

                    // This fallback runs when the family type is unset, cannot be parsed, or names
                    // no element in the document.
                    var tempRest = 0.0;
                    var tempSegmentLength = 0.0;
                    var seExtension = SEExtensionOption.NotSet;
                    pointsOnLine = GetPointsOnLine_new(oCurve, startExtention, endExtention, fixNumber, number, distance, _justification, ref tempRest, ref tempSegmentLength, ref seExtension);
                    rest = tempRest;
                    segmentLength = tempSegmentLength;
                }

                return pointsOnLine;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // Reached only when something above throws.
            return null;
        }
    }
}
