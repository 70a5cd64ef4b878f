/*
 * Places family instances relative to windows and rooms or other spatial elements in the active
 * Revit document: under a window on its host wall, at a room's location point, and along a room's
 * boundary segments starting from a window's wall. Rooms to process come from the rows of
 * _relatedElements1, read from their "ElementObject" column, or from GetRows. Each placed instance
 * is recorded against its source element in an InsertedElementData set, and ParameterChanger
 * copies related parameters onto it, setting _relatedElementsParametersChanged. The "Elevation"
 * rule parameter is converted from document length units to Revit's internal units before use.
 * Exceptions are caught per element, so one failure skips only that element and the batch
 * continues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities;
using Microsoft.VisualBasic.CompilerServices;
using LayoutRule = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule;

namespace LanmeNo.Revit.Extentions.VB
{
public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
{

    /// <summary>
    /// Places the symbol under a window or nested window-like generic model, hosted on the same
    /// wall at the window's location point and level. It copies the window's creation phase, sets
    /// the sill height from the "Elevation" rule value and orients the result toward the spatial
    /// element. The new instance is returned through familyInstance as soon as it is created, even
    /// if a later step fails. Every failure is swallowed, so the caller sees either no instance or
    /// a partly configured one.
    /// </summary>
    private void InsetUnderWindow2SpatialElement(UIApplication uiApp, FamilyInstance oWindows,
        FamilySymbol symbol, InsertedElementData oElementSet, RuleParameterSet oRuleParameterSet,
        [Optional] [DefaultParameterValue(null)]
        ref FamilyInstance familyInstance)
    {
        try
        {
            Wall oHostWall =null;
            LocationPoint oLocationPoint=null;
            // A generic model nested in another family takes its wall from the parent component's
            // host but keeps its own location point. If the host is not a Wall, the cast throws
            // and the outer catch ends the method with nothing created.
            if (oWindows.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel )
            {
                if (oWindows.SuperComponent != null)
                {
                    var oFamilyInstance = ((FamilyInstance)oWindows.SuperComponent);
                    if (oFamilyInstance != null)
                    {
                        oHostWall = (Wall)oFamilyInstance.Host; 
                        oLocationPoint = (LocationPoint)oWindows.Location ;
                    }
                }
            }
            if (oWindows.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
            {
                oHostWall = (Wall)oWindows.Host ;
                oLocationPoint = (LocationPoint)oWindows.Location;
            }
            // Without both a host wall and a point there is nowhere to place the instance, so the
            // window is skipped silently.
            if (oHostWall == null | oLocationPoint == null)
            {
                return;
            }
            bool HaveAnotherLink = false;
            List<SpatialElement> SpatialElements= null;
            SpatialElement SpatialElement = null;
            // When the point does not resolve to a single spatial element, placement still goes
            // ahead only when exactly two are found, meaning the wall separates two spaces. The
            // later flip then uses this flag instead of a per-room test.
            if ( !HaveSingleSpatialElementOnLocationPoint (oWindows, oHostWall .Orientation.Normalize (), oHostWall .Width , ref SpatialElement , ref  SpatialElements))
            {
                if (SpatialElements.Count == 2)
                {HaveAnotherLink = true;}
                else
                { return;}
            }
            familyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document,
                oLocationPoint.Point, symbol, oHostWall, oWindows.Level(),Autodesk.Revit.DB.Structure.StructuralType.NonStructural );
            try
            {
                // Regenerating after each change lets the next step read updated geometry and
                // parameters. A failed regenerate is ignored.
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception oex)
            {
            }
            try
            {
                Phase Phase = PhaseUtils.GetPhase(oWindows);
                // The instance is created in the window's phase, so phase-based room lookups such
                // as the flip test see the same rooms as the window.
                familyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(Phase.Id);
            }
            catch (Exception oex)
            {
            }
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception oex)
            {
            }
            oElementSet.AddItem(oWindows, familyInstance);
            var oFamilyParameter = familyInstance.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
            if (oFamilyParameter != null && oFamilyParameter.StorageType == StorageType.Double)
            {
                // "Elevation" defaults to 0 and is converted with the sill parameter's own units
                // before it is set. A sill parameter that is not stored as a double is left
                // untouched.
                var oDouble=oRuleParameterSet.GetValueDouble("Elevation", 0);
                oDouble = UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi(oDouble, oFamilyParameter);
                oFamilyParameter.Set(oDouble);
            }
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception oex)
            {
            }
            // With two spaces on the wall, the instance is always flipped on both axes. Otherwise
            // NeedFlip4SpatialElement decides, using the wall width as the probing distance.
            if (HaveAnotherLink == true)
            {
                familyInstance.flipFacing();
                familyInstance.flipHand();
            }
            else
            {
                if (NeedFlip4SpatialElement(familyInstance, familyInstance.FacingOrientation.Normalize(), oHostWall .Width ) == true)
                {
                    familyInstance.flipFacing();
                    familyInstance.flipHand();
                }
            }
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception oex)
            {
            }
        }
        catch (Exception oex)
        {
        }
    }

    /// <summary>
    /// Inserts one instance per room-like element in _relatedElements1 that lies in the active
    /// document and has a point location. Parameters are copied only when an instance was actually
    /// returned.
    /// </summary>
    public void  InsetElementsRoomLocationPoint_new(UIApplication uiApp, FamilySymbol oFamilySymbol, InsertedElementData oElementSet, string oHostType, RuleParameterSet oRuleParameterSet)
    {
        var oElementParametersChanger = new ParameterChanger(_relatedElements1, true);
        // Converted once before the loop, because every row uses the same elevation.
        var Elevation = oRuleParameterSet.GetValueDouble("Elevation", 0).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
        foreach (System.Data.DataRow li0 in _relatedElements1.Rows)
        {
            try
            {
                Element RoomOriginal = (Element)li0["ElementObject"];
                if (DocumentUtils.IsActiveUIDocument(_uiApp, RoomOriginal.Document) == false)
                { continue; }
                if (RoomOriginal.Location == null) { continue; }
                if (! (RoomOriginal.Location is LocationPoint) ) { continue; }
                var oFamilyInstance=InsetElementsRoomLocationPoint(uiApp , RoomOriginal, oFamilySymbol, oElementSet, oHostType, Elevation);
                if (oElementParametersChanger != null && oFamilyInstance != null)
                {
                    oElementParametersChanger.Change(RoomOriginal, oFamilyInstance, true);
                    _relatedElementsParametersChanged = true ;
                }
            }
             catch (Exception oex)
            {
            }
        }
    }


    /// <summary>
    /// Same row filtering as InsetElementsRoomLocationPoint_new, but the document is regenerated
    /// after each insertion before parameters are copied. Change is called with whatever the
    /// insertion returned; an exception there is caught and the loop moves on to the next row.
    /// </summary>
    public void InsetElementsLocationPointWithRelatedParameters_new(UIApplication uiApp, FamilySymbol oFamilySymbol,
        InsertedElementData oElementSet, string oHostType, RuleParameterSet oRuleParameterSet)
    {
        var Elevation = oRuleParameterSet.GetValueDouble("Elevation", 0).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
        var oElementParametersChanger = new ParameterChanger(_relatedElements1, true);

            foreach (System.Data.DataRow li0 in _relatedElements1.Rows)
            {
                try
                {
                    Element RoomOriginal = (Element)li0["ElementObject"];
                    if (DocumentUtils.IsActiveUIDocument(_uiApp, RoomOriginal.Document) == false)
                    { continue; }

                    if (RoomOriginal.Location == null) { continue; }
                    if (!(RoomOriginal.Location is LocationPoint)) { continue; }
                    FamilyInstance oFamilyInstance = InsetElementsRoomLocationPoint(uiApp, RoomOriginal, oFamilySymbol,
                        oElementSet, oHostType,  Elevation);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception oex)
                    {
                    }
                    oElementParametersChanger.Change(RoomOriginal, oFamilyInstance, true);
                    _relatedElementsParametersChanged = true;
                }
                catch (Exception oex)
                {
                }
            }
        
    }


    /// <summary>
    /// Probes a point delta behind the instance, opposite its facing direction. If that point lies
    /// in the given room, the instance faces away from it and is flipped. Example: location
    /// (10,0,0), facing (1,0,0), delta 0.5 gives the probe point (9.5,0,0). If no spatial element
    /// is found there, nothing changes.
    /// </summary>
    private void FlipIfNeeded(FamilyInstance familyInstance, SpatialElement room, double delta)
    {
        var modifiedOrigin = familyInstance.GetLocationPointPoint() + (familyInstance.FacingOrientation * delta * -1);
        var roomPhase = PhaseUtils.GetPhase(familyInstance);
        var oModifiedRoom = SpatialElementUtils.GetSpatialElementAtPoint(familyInstance.Document, roomPhase, modifiedOrigin, false);
        if (oModifiedRoom != null)
        {
            if (oModifiedRoom.UniqueId == room.UniqueId)
            {
                familyInstance.flipFacing();
            }
        }
    }

  


    /// <summary>
    /// Runs the split insertion into a temporary set and then copies each item into the caller's
    /// set. An item whose AddItem throws is skipped without affecting the rest.
    /// </summary>
    private void InsetElementsLineWithSplit(UIApplication uiApp, RuleParameterSet oRuleParameterSet,
        FamilySymbol oFamilySymbol, InsertedElementData oElementSet)
    {
        InsertedElementData oInsertedElementData = new InsertedElementData();
        InsetElementsSplit(uiApp, oRuleParameterSet, oFamilySymbol, oInsertedElementData);
        if (oInsertedElementData != null && oInsertedElementData.Items != null && oInsertedElementData.Items.Count > 0)
        {
            foreach (InsertedElementDataItem li0 in oInsertedElementData.Items)
            {
                try
                {
                    oElementSet.AddItem(li0.RelatedElement, li0.InsertedElement);
                }
                catch (Exception erex)
                {
                }
            }
        }
    }


    /// <summary>
    /// For each window-like instance from GetRows, finds its room and the boundary segment of the
    /// room that belongs to the window's host wall. It then lays elements out along every boundary
    /// segment, starting at that wall and going in the chosen direction. Offsets carried between
    /// segments through the two ref distances let the spacing run on across corners.
    /// </summary>
    private void InsetElements2WallByRoomPerimeter(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol,
        double HorizontalOffset, double elevation, double offset, Justification _justification,
        HostType hostType, LayoutRule _layoutRule, int number, double distance, LayoutDirection _layoutDirection)
    {
        var oElementParametersChanger = new ParameterChanger(_relatedElements1, true);
        List<DataRow> rows = null;
        try
        {
            // Elements can only be created in the active document, so the whole run stops with a
            // message when the symbol belongs to another one.
            if (DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document) == false)
            { 
                LanmeNo.Revit.Extentions.VB.UtilitiesVB.ShowMessage("message100");
                return; 
            }
            rows = GetRows();
            if (rows == null)
            {
                return;
            }
        }
        catch (Exception oex)
        {
            return;
        }
        for (int li0 = 0; li0 < rows.Count; li0++)
        {
            try
            {
                var oDataRow = rows[li0];
                Element oRoomElement = GetElement(uiApp, oDataRow, false);
                if (oRoomElement == null)
                {
                    continue;
                }
                // Rows hold the instance (normally a window) that anchors the layout, not the room
                // itself. Any other element type throws in the cast and that row is skipped.
                var oFamilyInstance = (FamilyInstance)oRoomElement;
                XYZ oLocationPointPoint = oFamilyInstance.GetLocationPointPoint();
                if (oLocationPointPoint == null)
                {
                    continue;
                }
                var ElementInfoCS_Window = new ElementInfoCS(oFamilyInstance, true);
                if (ElementInfoCS_Window == null)
                {
                    continue;
                }
                SpatialElement SpatialElement = ElementInfoCS.GetSpatialElement(ElementInfoCS_Window, false);
                if (SpatialElement.GetLocationPointPoint() == null)
                {
                    continue;
                }
                if (ElementInfoCS_Window .HostElement == null)
                {
                    continue;
                }
                var Wall = (Wall)ElementInfoCS_Window.HostElement;
                // Only the first boundary segment generated by the host wall is used as the
                // starting segment. If the wall does not bound the room, the row is skipped.
                var BoundarySegments = RoomWalls.GetBoundarySegments(SpatialElement);
                int segmentCountCurrent = BoundarySegments.Count;
                int DataRowIndexCurrent = -1;
                for (int li1 = 0; li1 <= BoundarySegments.Count - 1; li1++)
                {
                    if (CollectorUtils.GetElement(SpatialElement.Document, BoundarySegments[li1].ElementId).UniqueId == Wall.UniqueId)
                    {
                        DataRowIndexCurrent = li1;
                        break;
                    }
                }
                if (DataRowIndexCurrent < 0)
                {
                    continue;
                }
                List<BoundarySegment> Lines = new List<BoundarySegment>();
                int FromIndex = 0;
                int ToIndex = BoundarySegments.Count - 1;
                int step = 1;
                if (_layoutDirection == LayoutDirection.AntiClockwise)
                {
                    step = -1;
                }
                // Builds the segments rotated so the host wall's segment comes first, walking
                // forward for Clockwise and backward for AntiClockwise, with each segment
                // appearing once. Example with 5 segments and the host at index 3: clockwise gives
                // 3,4,0,1,2. With the host at index 1, anticlockwise gives 1,0,4,3,2.
                for (int li1 = FromIndex; li1 <= ToIndex; li1++)
                {
                    int index_1 = (DataRowIndexCurrent + li1 * step);
                    if (index_1 >= segmentCountCurrent)
                    {
                        index_1 = DataRowIndexCurrent - segmentCountCurrent + li1;
                    }
                    else if (index_1 < 0)
                    {
                        index_1 = segmentCountCurrent + DataRowIndexCurrent - li1;
                    }
                    Lines.Add(BoundarySegments[index_1]);
                }

                if (Lines.Count == 0) { continue; }
                FromIndex = 0;
                ToIndex = Lines.Count - 1;
                Line oLine;
                Curve oCurve;
                oCurve = Lines[0].GetCurve();
                // Start points are computed only on straight segments, so a curved host segment
                // skips the row.
                if (oCurve is not Line) { continue; }
                oLine = (Line)oCurve;
                XYZ PointStart = null;
                XYZ PointEnd = null;
                GetStartEndPoints(uiApp, _justification, _layoutDirection, oFamilyInstance, oLine, HorizontalOffset,
                    ref PointStart, ref PointEnd);
                if (PointStart == null)
                { continue; }
                oLocationPointPoint = PointStart;
                XYZ ProjectPoint = ProjectionUtils.GetPointProjected(oLine, oLocationPointPoint);
                // Clockwise starts from the distance between the segment's start and the projected
                // start point, stored as a negative value. AntiClockwise instead measures from the
                // segment's end and uses Right justification.
                double UnderLastDistance = CurveUtils.GetEndPoint(oLine, 0).DistanceTo(ProjectPoint) * -1;
                double overLastDistance = 0;
                Justification _Justification = Justification.Left;
                if (_layoutDirection == LayoutDirection.AntiClockwise)
                {
                    UnderLastDistance = 0;
                    overLastDistance = CurveUtils.GetEndPoint(oLine, 1).DistanceTo(ProjectPoint) * -1;
                    _Justification = Justification.Right;
                }
                // Each segment is wrapped separately, so a failure on one segment does not stop
                // placement on the following ones.
                for (int li1 = FromIndex; li1 <= ToIndex; li1++)
                {
                    try
                    {
                        InsetElements2RoomLine(uiApp, oElementSet, Lines[li1], ref UnderLastDistance, ref overLastDistance,
                            distance, elevation, offset, _Justification, _layoutDirection, hostType,
                            oFamilySymbol, SpatialElement, oFamilyInstance, ref oElementParametersChanger);
                    }
                    catch (Exception oex2)
                    {
                    }
                }
                // After the full loop, the distance on the other side of the start point is reset,
                // and the host segment is processed a second time. This final call is outside the
                // inner try, so a failure here falls to the per-row catch.
                if (_layoutDirection ==  LayoutDirection .Clockwise )
                {
                    overLastDistance = CurveUtils.GetEndPoint(oLine, 1).DistanceTo(ProjectPoint) * -1;
                }
                else if (_layoutDirection == LayoutDirection.AntiClockwise)
                {
                    UnderLastDistance = CurveUtils.GetEndPoint(oLine, 0).DistanceTo(ProjectPoint) * -1;
                }
                InsetElements2RoomLine(uiApp, oElementSet, Lines[0], ref UnderLastDistance, ref overLastDistance,
                    distance, elevation, offset, _Justification, _layoutDirection, hostType,
                    oFamilySymbol, SpatialElement, oFamilyInstance, ref oElementParametersChanger);
            }
            catch (Exception oex)
            {
            }
        }
    }


    /// <summary>
    /// Parses the "Elevation" rule parameter's string with the Visual Basic conversion, converts it
    /// from document length units to internal units and stores it as ValueDouble. If parsing fails,
    /// ValueDouble keeps its previous value.
    /// </summary>
    private void SetValueDouble(ref RuleParameterSet oRuleParameterSet)
    {
        try
        {
            var value = oRuleParameterSet.GetRuleParameter("Elevation");
            value.ValueDouble = Conversions.ToDouble(value.ValueString).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
        }
        catch (Exception oex)
        {
        }
    }
}
}
