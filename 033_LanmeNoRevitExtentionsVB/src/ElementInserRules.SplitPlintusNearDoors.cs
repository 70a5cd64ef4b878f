/*
 * Three insertion rules that each walk the related elements and add what they place to an
 * InsertedElementData. InsetElementsSplit cuts straight duct, pipe, cable tray and conduit runs at
 * points spaced by the layout rule and puts a union fitting of the chosen type at each cut, each
 * cut in its own subtransaction; it then reconnects the run ends and any side branches.
 * InsetElementsPlintus_new hands each room to MyBid.AddPlintus with an elevation and a negated
 * offset converted to internal units. InsetElementsNearDoors_new places one instance beside each
 * door on the room side of its wall, then sets its phase and elevation and flips it to face into
 * the room.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.Common;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Global;
using LanmeNo.MepUtils;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using LayoutRule = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule;
using Justification = LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Runs only where the fitting symbol's category matches the curve's category: duct fitting
        /// with duct, pipe fitting with pipe, cable tray fitting with cable tray, conduit fitting
        /// with conduit. Any other pairing skips the row. Each row has its own try, so one failing
        /// run does not stop the others.
        /// </summary>
        private void InsetElementsSplit(UIApplication uiApp, RuleParameterSet oRuleParameterSet, FamilySymbol oFamilySymbol, InsertedElementData oElementSet)
        {
            var oDocument = uiApp.ActiveUIDocument.Document;
            new ParameterChanger(this._relatedElements1, true);

            var oFloorOfset = oRuleParameterSet.GetValueDouble("Offset", 0);
            var oFloorElevation = oRuleParameterSet.GetValueDouble("Elevation", 0);
            var dLayoutDirecton = oRuleParameterSet.GetValueDouble("LayoutDirection", 0);

            var m_SEExtension = oRuleParameterSet.GetValueDouble("SEExtension", 0);

            var sLayoutRule = oRuleParameterSet.GetValueString("LayoutRule");
            var sLayoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");

            var sJustification = oRuleParameterSet.GetValueString("Justification");
            // DistByLength reads a spacing length; DistByLayoutCount reads a count and sets
            // LMeasureToMax. Other layout rules leave both at zero. Parsing happens before the
            // loop, so a non-numeric value throws to the caller.
            var oLayoutRule = (LayoutRule)Conversions.ToInteger(sLayoutRule);
            var eJustification = (Justification)Conversions.ToInteger(sJustification);

            var LayoutRuleValue = 0.0;
            var oLayoutCount = 0;
            var LMeasureToMax = false;
            switch (oLayoutRule)
            {
                case LayoutRule.DistByLength:
                    LayoutRuleValue = Conversions.ToDouble(sLayoutRuleValue);

                    break;
                case LayoutRule.DistByLayoutCount:
                    oLayoutCount = Conversions.ToInteger(sLayoutRuleValue);
                    LMeasureToMax = true;

                    break;
            }

            var oSEExtensionDouble = m_SEExtension;
            var oLayoutDirectonDouble = m_SEExtension;
            // Lengths are converted from document units to internal units once. The SEExtension
            // value feeds both the extension and the offset argument later passed to
            // GetPointsOnLineByRuleParameters.
            var oSEExtensioFTDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oSEExtensionDouble, uiApp.ActiveUIDocument.Document);
            var oLayoutDirectonFTDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oLayoutDirectonDouble, uiApp.ActiveUIDocument.Document);
            var oLayoutRuleValueFeetDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(LayoutRuleValue, uiApp.ActiveUIDocument.Document);
            var oFloorElevationFeetDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oFloorElevation, uiApp.ActiveUIDocument.Document);
            var oFloorOffsetFeetDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oFloorOfset, uiApp.ActiveUIDocument.Document);


            foreach (DataRow row in this._relatedElements1.Rows)
            {
                try
                {
                    var oElement = (Element)row["ElementObject"];
                    var IsValid = false;
                    if (oFamilySymbol.Category.Id.IntOrLong() == BuiltInCategory.OST_DuctFitting.IntOrLong() && oElement.Category.Id.IntOrLong() == BuiltInCategory.OST_DuctCurves.IntOrLong())
                    {
                        IsValid = true;
                    }

                    if (oFamilySymbol.Category.Id.IntOrLong() == BuiltInCategory.OST_PipeFitting.IntOrLong() && oElement.Category.Id.IntOrLong() == BuiltInCategory.OST_PipeCurves.IntOrLong())
                    {
                        IsValid = true;
                    }

                    if (oFamilySymbol.Category.Id.IntOrLong() == BuiltInCategory.OST_CableTrayFitting.IntOrLong() && oElement.Category.Id.IntOrLong() == BuiltInCategory.OST_CableTray.IntOrLong())
                    {
                        IsValid = true;
                    }

                    if (oFamilySymbol.Category.Id.IntOrLong() == BuiltInCategory.OST_ConduitFitting.IntOrLong() && oElement.Category.Id.IntOrLong() == BuiltInCategory.OST_Conduit.IntOrLong())
                    {
                        IsValid = true;
                    }

                    if (!IsValid)
                        continue;

                    var info = new ElementInfo(oElement, true);
                    info.SetLevelObjectByName();
                    var defaultOffsetParam = info.LevelObject;

                    var diam = ParameterUtilsAc.GetParameterValue(oElement, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                    if (diam is null)
                    {
                        diam = ParameterUtilsAc.GetParameterValue(oElement, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
                    }

                    if (diam != null)
                    {
                        Conversions.ToDouble(diam);
                    }

                    if (!DocumentUtils.IsActiveUIDocument(uiApp, oElement.Document)) continue;
                    if (oElement.Location == null) continue;
                    // Only elements with a LocationCurve whose recalculated curve is a straight
                    // line are split. The curve is cloned and its two end points are kept so the
                    // run can be reconnected after all cuts.
                    if (!(oElement.Location is LocationCurve)) continue;
                    var locationCurve = oElement.GetLocationCurveCurveRecalculated().Clone();
                    if (!(locationCurve is Autodesk.Revit.DB.Line)) continue;
                    var vertical = ((Autodesk.Revit.DB.Line)locationCurve).IsLineVertical();
                    XYZ connectPointInf = LanmeNo.Geometry.CurveUtils.GetEndPoint(locationCurve, 0);
                    var connectPointSup = LanmeNo.Geometry.CurveUtils.GetEndPoint(locationCurve, 1);
                    var dir = (LanmeNo.Geometry.CurveUtils.GetEndPoint(locationCurve, 1) - LanmeNo.Geometry.CurveUtils.GetEndPoint(locationCurve, 0)).Normalize();
                    // dirh is the horizontal perpendicular of the run and shifts each cut point
                    // sideways by the Offset parameter. For a run along (1,0,0) it is (0,-1,0).
                    var dirh = dir.CrossProduct(new XYZ(0, 0, 1)).Normalize();

                    var distanceStart = 0.0;
                    var distanceEnd = 0.0;
                    var pointsOnLine = GetPointsOnLineByRuleParameters(oElement, locationCurve, oSEExtensioFTDouble, oLayoutDirectonFTDouble, LMeasureToMax, oLayoutCount, oLayoutRuleValueFeetDouble, eJustification, ref distanceStart, ref distanceEnd);
                    if (pointsOnLine == null) continue;

                    // Points are ordered by distance from the start end, so the cuts proceed along
                    // the run from that end.
                    var test = pointsOnLine
                        .Select(c => new { item = c, d = c.DistanceTo(connectPointInf) }).OrderBy(c => c.d).Select(c => c.item).ToList();
                    var oRemovedListPoints = new List<Element>();
                    // Branch elements attached along the run are found. Cut points within 0.0001
                    // of any of their face points are dropped, the branches are disconnected, and
                    // the run is recorded so the branches can later be reconnected to the split
                    // pieces.
                    var sideConnectors = ((MEPCurve)oElement).GetMepCurvesSideElementsWithInCurveConnectorType();
                    if (!sideConnectors.IsNullOrEmptyIList())
                    {
                        test.RemoveAll(c => sideConnectors.SelectMany(c2 => c2.GetElementFacePoints()).Any(c2 => c.DistanceTo(c2) < 0.0001));
                        foreach (var element in sideConnectors)
                        {
                            element.Disconect();
                        }
                        oRemovedListPoints.Add(oElement);
                    }

                    foreach (var insertPoint in test)
                    {
                        var combinedPoint = insertPoint + dirh * oFloorOffsetFeetDouble;

                        FamilyInstance newElement = null;
                        Element newCurveElement = null;

                        List<Connector> con = null;

                        DocumentRefreshUtils.RegenerateDocument(oDocument);

                        con = null;
                        // Each cut has its own subtransaction: the element is split at the point,
                        // and if exactly two connectors meet there, they are joined with a union
                        // fitting oriented along the run.
                        var subtransa = new SubTransaction(oDocument);
                        subtransa.Start();

                        try
                        {
                            var unionRejected = false;
                            newCurveElement = oElement.SplitElement(combinedPoint);
                            if (oElement != null && newCurveElement != null)
                                if (!sideConnectors.IsNullOrEmptyIList())
                                {
                                    oRemovedListPoints.Add(newCurveElement);
                                }

                            DocumentRefreshUtils.RegenerateDocument(oDocument);
                            var conectors = oDocument.GetConnectorsAtPoint(combinedPoint);
                            if (conectors != null)
                                if (conectors.Count == 2)
                                {
                                    newElement = FittingUtils.NewUnionFitting(oDocument, conectors[0], conectors[1], dir);
                                    DocumentRefreshUtils.RegenerateDocument(oDocument);
                                    // A union rejected by CheckUnionConnectors is discarded and
                                    // its subtransaction is not committed. An exception rolls the
                                    // subtransaction back.
                                    if (!MepCurveUtils.CheckUnionConnectors(ref newElement, (MEPCurve)oElement, ref con))
                                    {
                                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                                        newElement = null;
                                        unionRejected = true;
                                    }
                                    else if (newElement != null)
                                    {
                                        // An accepted union is switched to the requested fitting
                                        // type and moved by a zero vector before regeneration.
                                        ElementInfoUtils.ChangeTypeId(ref newElement, oFamilySymbol.Id);
                                        ElementTransformUtils.MoveElement(oDocument, newElement.Id, XYZ.Zero);
                                        DocumentRefreshUtils.RegenerateDocument(oDocument);
                                    }
                                }

                            if (!unionRejected)
                                subtransa.Commit();
                        }
                        catch (Exception ex)
                        {
                            subtransa.RollBack();
                        }

                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                        // Only a placed fitting is recorded, together with the connectors returned
                        // by CheckUnionConnectors. The next cut then works on the element returned
                        // by SplitElement. When no fitting was placed, oElement stays unchanged
                        // for the next point.
                        if (newElement != null)
                        {
                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            oElementSet.AddItem(oElement, newElement).Connectors = con;
                            try
                            {
                                oElement = newCurveElement;
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }

                            // Category connection uses the original cloned line, not the current
                            // piece.
                            ProceedConnect2Category(ref newElement, oRuleParameterSet, locationCurve);
                        }
                    }

                    // After every point is processed, connections are re-made at the run's
                    // original two end points. The detached branches are then reconnected to the
                    // run and its split pieces.
                    ConnectorUtils.ConnectAtPoint(oDocument, connectPointInf);
                    ConnectorUtils.ConnectAtPoint(oDocument, connectPointSup);
                    if (!oRemovedListPoints.IsNullOrEmptyIList() && !sideConnectors.IsNullOrEmptyIList())
                    {
                        ConnectorConnectedToElementConnector.Reconnect(sideConnectors, oRemovedListPoints);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Elevation and offset are read once, and the offset is negated, so an Offset of 20
        /// becomes -20 before conversion. Rows whose object is not a SpatialElement fail the cast
        /// and are skipped, as are rooms outside the active document, which is checked through
        /// _uiApp.
        /// </summary>
        private void InsetElementsPlintus_new(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, RuleParameterSet oRuleParameterSet)
        {
            var oPlintuElevation = oRuleParameterSet.GetValueDouble("Elevation", 0);
            var oPlintuOffset = 0 - oRuleParameterSet.GetValueDouble("Offset", 0);

            foreach (DataRow row in this._relatedElements1.Rows)
            {
                try
                {
                    var spatialElement = (SpatialElement)row["ElementObject"];
                    if (!DocumentUtils.IsActiveUIDocument(this._uiApp, spatialElement.Document))
                        continue;
                    // Both lengths are converted from document units to internal units for each
                    // row before the call.
                    MyBid.AddPlintus(uiApp, spatialElement, oFamilySymbol, UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oPlintuElevation, uiApp.ActiveUIDocument.Document), UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oPlintuOffset, uiApp.ActiveUIDocument.Document), oElementSet, oRuleParameterSet);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Places one instance next to each door in the related rows. Nothing runs when the family
        /// symbol is not in the active document (a message is shown instead), or when GetRows
        /// returns null or throws.
        /// </summary>
        private void InsetElementsNearDoors_new(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, RuleParameterSet oRuleParameterSet)
        {
            // 50 mm in internal units, used as a margin when checking that the placement point
            // stays on the room boundary segment.
            var fiftyMilliMeters = 50.0.DUT_MILLIMETERS_ToApi();
            List<DataRow> _rows = null;

            try
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                _rows = GetRows();
                if (_rows == null)
                    return;
            }
            catch (Exception ex)
            {
                return;
            }

            for (var i = 0; i <= _rows.Count - 1; i++)
            {
                try
                {
                    var row = _rows[i];
                    var element = GetElement(uiApp, row, false);

                    if ((element is null)) continue;
                    // Elements that are not family instances fail this cast and are skipped
                    // through the catch. Only doors continue, and the door's host is taken as a
                    // wall.
                    var fInst = (FamilyInstance)element;
                    if (fInst.Category.Id.IntOrLong() != BuiltInCategory.OST_Doors.IntOrLong()) continue;
                    var wall = (Wall)fInst.Host;
                    var elementLocationPoint = LanmeNo.Geometry.LocationUtils.GetLocationPointPoint(fInst);
                    var elementSpatialElement = LanmeNo.ElementExtentions.ElementInfoCS.GetSpatialElement(new LanmeNo.ElementExtentions.ElementInfoCS((Element)fInst, true), false);
                    if (elementSpatialElement == null) continue;
                    FamilyInstance familyInstance = null;
                    var oOffSet = oRuleParameterSet.GetValueDouble("Offset", 0);
                    oOffSet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oOffSet, uiApp.ActiveUIDocument.Document);
                    var eWidth = 0.0;
                    var eHeigt = 0.0;
                    // Door width and height come from RoomWalls; only the width is used, to step
                    // from the door centre past its side.
                    LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(fInst, ref eWidth, ref eHeigt);
                    XYZ dirhandle = null;
                    // The boundary segment of the door's room that lies along the host wall;
                    // without one, the door is skipped.
                    var oCurveAtBoundary = LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryLineFull(elementSpatialElement, wall);

                    if (oCurveAtBoundary == null) continue;
                    var oLocBP = new XYZ(LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 0).X, LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 0).Y, LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 0).Z);
                    var oLocIP = new XYZ(LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 1).X, LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 1).Y, LanmeNo.Geometry.CurveUtils.GetEndPoint(oCurveAtBoundary, 1).Z);

                    var direction = (oLocIP - oLocBP).Normalize();
                    dirhandle = fInst.HandOrientation.Normalize() * -1;

                    // The placement point starts at the door location and moves against the hand
                    // orientation by half the width plus the offset. With a width of 3 and an
                    // offset of 0.5 in internal units, it lies 2 units from the door centre.
                    var evalPoint0 = elementLocationPoint + dirhandle * (eWidth / 2 + oOffSet);
                    var auxiPoint1 = LanmeNo.Geometry.ProjectionUtils.GetPointProjected(oCurveAtBoundary, elementLocationPoint);

                    var orient1 = LanmeNo.ElementUtils.HostUtils.GetFamilyHostingBehavior(oFamilySymbol);
                    // Placement happens only when the door's projection onto the boundary lies in
                    // the room and the point 50 mm further out is still within the bounds of the
                    // boundary segment.
                    if (LanmeNo.ElementUtils.SpatialElementUtils.IsPointInSpatialElement(elementSpatialElement, auxiPoint1, true))
                        if (LanmeNo.Geometry.PointUtils.IsPointInBoundLimits(evalPoint0 + dirhandle * fiftyMilliMeters, oCurveAtBoundary))
                        {
                            // Face-hosted symbols go through InsetElementFace with the elevation
                            // in internal units. Other symbols are created hosted on the wall at
                            // the room's level, and their elevation is set afterwards.
                            if (orient1 == FamilyHostingBehavior.Face)
                            {
                                var oElevation = oRuleParameterSet.GetValueDouble("Elevation", 0);
                                oElevation = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(oElevation, uiApp.ActiveUIDocument.Document);
                                InsetElementFace(uiApp, oFamilySymbol, wall, evalPoint0, elementSpatialElement, oElevation, oCurveAtBoundary, ref familyInstance);
                            }
                            else
                            {
                                familyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, evalPoint0, oFamilySymbol, wall, LanmeNo.ElementUtils.LevelUtils.Level(elementSpatialElement), StructuralType.NonStructural);
                            }

                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }

                    if (!(familyInstance is null))
                    {
                        try
                        {
                            // The new instance takes the door's created phase; a failure here is
                            // ignored and placement continues.
                            var phase = LanmeNo.ElementUtils.PhaseUtils.GetPhase(fInst);
                            familyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
                        }
                        catch (Exception ex2)
                        {
                        }


                        LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                        oElementSet.AddItem(fInst, familyInstance);
                        // For symbols that are not face-hosted, a double elevation parameter is
                        // set from the rule's Elevation, converted using that parameter's own unit
                        // type.
                        if (orient1 != FamilyHostingBehavior.Face)
                        {
                            var p = familyInstance.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
                            if (p != null)
                                if (p.StorageType == StorageType.Double)
                                {
                                    var oElevation = oRuleParameterSet.GetValueDouble("Elevation", 0);
                                    oElevation = oElevation.Parameter_DUT_ToApi(p);
                                    p.Set(oElevation);
                                }
                        }

                        LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                        // Wall-hosted instances are passed to FlipIfNeeded together with the wall
                        // width.
                        if (orient1 == FamilyHostingBehavior.Wall)
                            FlipIfNeeded(familyInstance, elementSpatialElement, wall.Width);

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex2)
                        {
                        }

                        // Final orientation check: a point 1 internal unit along the facing must
                        // lie inside the room. If it does not, both facing and hand are flipped so
                        // the instance faces into the room.
                        elementLocationPoint = LanmeNo.Geometry.LocationUtils.GetLocationPointPoint(familyInstance);
                        var pointChecker = elementLocationPoint + familyInstance.FacingOrientation * 1;
                        if (!LanmeNo.ElementUtils.SpatialElementUtils.IsPointInSpatialElement(elementSpatialElement, pointChecker, true))
                        {
                            familyInstance.flipFacing();
                            familyInstance.flipHand();
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex2)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
