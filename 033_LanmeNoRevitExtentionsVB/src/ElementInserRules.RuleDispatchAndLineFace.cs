/*
 * Runs the configured insertion rules for each selected component row and places family instances
 * relative to the related elements held in _relatedElements1. InsetElements_new first settles
 * which related rows to use: the grid's filtered view, or the current selection in smart-hangers
 * mode. Then, for every component with a positive Id, it looks up the RulesConfigurationItem and
 * parameter set and dispatches to a rule-specific method; every rule appends to one shared
 * InsertedElementData. After each component it can group the newly added instances, and it copies
 * parameters from related to inserted elements through ParameterChanger. InsetElementsLineFace_new
 * is one such rule: it spaces points along each straight location line and hosts an instance on a
 * face at each point. InsetElementPoint2SpatialElement places one instance beside a wall, on
 * whichever side lies inside a given room, inside a subtransaction.
 */
using Ac.Mui;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Geometry;
using System;
using System.Data;
using System.Xml.Serialization;
using LanmeNo.Global;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
    {

        /// <summary>
        /// Finds the side of the wall that lies in the given room. The insertion point is projected
        /// onto line and moved offset along the wall orientation, and the spatial element found
        /// there in the related instance's phase is compared with room by UniqueId. If it does not
        /// match, the opposite direction is tried. When neither side matches, or the projection is
        /// null, nothing is created and oFamilyInstance keeps its incoming value.
        /// </summary>
        private void InsetElementPoint2SpatialElement(UIApplication uiApp, FamilySymbol oFamilySymbol, XYZ insertionPoint, FamilyInstance relatedFamilyInstance
          , Wall wall, SpatialElement room, Line line, double offset, double elevation, ref FamilyInstance oFamilyInstance)
        {
            XYZ OriginalPoint = Geometry.ProjectionUtils.GetPointProjected(line, insertionPoint);
            if (OriginalPoint != null)
            {
                SpatialElement relatedSpatialElement = null;
                XYZ OrientationDirection = wall.Orientation.Normalize();
                XYZ InsertionPoint = OriginalPoint + (OrientationDirection * offset);
                Phase oPhase =  LanmeNo.ElementUtils.PhaseUtils.GetPhase(relatedFamilyInstance);
                SpatialElement pointPhase = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, oPhase, InsertionPoint, false);
                if (pointPhase != null && pointPhase.UniqueId == room.UniqueId)
                    relatedSpatialElement = pointPhase;
                else
                {
                    OrientationDirection = wall.Orientation.Normalize() * -1;
                    InsertionPoint = OriginalPoint + (OrientationDirection * offset);
                    pointPhase = LanmeNo.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, oPhase, InsertionPoint, false);
                    if (pointPhase != null && pointPhase.UniqueId == room.UniqueId)
                        relatedSpatialElement = pointPhase;
                }
                if (relatedSpatialElement != null)
                {
                    // Creation, rotation and elevation run inside one subtransaction, and if Start
                    // does not report Started the whole placement is skipped. Any exception after
                    // Start rolls the subtransaction back and is rethrown to the caller.
                    SubTransaction subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
                    if (subTransaction.Start() == TransactionStatus.Started)
                    {
                        try
                        {
                        // The instance is created as non-structural at the room's level. The
                        // regeneration that follows brings its LocationPoint and FacingOrientation
                        // up to date before they are read for the rotation.
                        oFamilyInstance = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, InsertionPoint
                            , oFamilySymbol, LanmeNo.ElementUtils.LevelUtils.Level(room), StructuralType.NonStructural);
                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex) { }


                         XYZ insertionPointNew = (oFamilyInstance.Location as LocationPoint).Point;
                        XYZ VertVector = new XYZ(0, 0, 1);
                        // The rotation axis is a vertical line, 10 internal units long, through
                        // the instance's current location point.
                        Line axe = Geometry.LineUtils.NewLineBound(insertionPointNew, new XYZ(insertionPointNew.X, insertionPointNew.Y, insertionPointNew.Z + 10));
                        XYZ FI_OrntNorm = oFamilyInstance.FacingOrientation.Normalize();
                        XYZ CrvVector = relatedFamilyInstance.FacingOrientation.Normalize();
                        // A facing within 0.001 radians of straight up or straight down has no
                        // usable horizontal direction, so the wall orientation becomes the target
                        // instead.
                        if (Math.Abs(CrvVector.AngleTo(VertVector)) < 0.001 || Math.Abs(Math.PI - CrvVector.AngleTo(VertVector)) < 0.001)
                            CrvVector = wall.Orientation.Normalize();
                        // AngleOnPlaneTo measures the counter-clockwise angle about +Z from the
                        // instance's facing to the target, in the range 0 to 2π. For a facing of
                        // (1,0,0) and a target of (0,1,0) it gives π/2, a quarter turn.
                        double rotAngle = FI_OrntNorm.AngleOnPlaneTo(CrvVector, VertVector);
                        TransformationUtils.RotateElement(oFamilyInstance, axe, rotAngle, true);

                        // The elevation is set only after the rotation and is passed straight to
                        // SetParameterValue without any unit conversion.
                        ParameterUtilsAc.SetParameterValue(oFamilyInstance, BuiltInParameter.INSTANCE_ELEVATION_PARAM, elevation);
                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex) { }

                        // Receives the still-open subtransaction and the placed instance by
                        // reference, together with the line, once the elevation has been
                        // regenerated.
                        CheckIfInBoundery(uiApp, ref subTransaction, ref oFamilyInstance, line);
                        }
                        catch (Exception)
                        {
                            SubTransactionUtilities.RollBack(subTransaction);
                            throw;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns every instance placed for all selected component rows. Errors in one row are
        /// swallowed so the remaining rows still run, which means the returned set may be empty.
        /// </summary>
        internal LanmeNo.ElementExtentions.StorageClasses.InsertedElementData InsetElements_new(DataGridView selectedComponets, ref DataGridView relatedElements, UIApplication uiApp)
        {
            DataTable drElemetns = (DataTable)relatedElements.DataSource;



            // When the grid has a row filter, only the rows visible through that filter are copied
            // into _relatedElements1, so the rules act on the filtered rows.
            if (!string.IsNullOrEmpty(drElemetns.DefaultView.RowFilter))
            {
                _relatedElements1 = drElemetns.DefaultView.ToTable();
            }
            else
            {
                _relatedElements1 = drElemetns;
            }
            // In smart-hangers mode the grid rows are replaced by the elements currently selected
            // in the active document, limited by the controller's element filter and category;
            // LeaveSelectedComponents is also set on the controller.
            if (GlobalConstantsIE.IsSmartHangers)
            {

                _controler.LeaveSelectedComponents = true;
                _relatedElements1 = LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules.GetSelectedElementsDataTable(uiApp.ActiveUIDocument, _controler.AllowElementFilter, _controler.Category);
            }
            // _uiApp is kept on the instance because rule methods such as InsetElementsPlintus_new
            // read it in place of their uiApp argument.
            _uiApp = uiApp;
            LanmeNo.ElementExtentions.StorageClasses.InsertedElementData elementSet = new LanmeNo.ElementExtentions.StorageClasses.InsertedElementData();

            HashSet<FamilySymbol> types = new HashSet<FamilySymbol>();

            // First pass: only rows whose rule is FaceLocationCurveIntersection and whose Id is
            // positive are resolved here, and their family symbols are collected into types.
            foreach (DataGridViewRow drComponent in selectedComponets.Rows)
            {
                int elementId = Conversions.ToInteger(drComponent.Cells["Id"].Value);
                ElementInserRulesType oRulesType = _controler.GetRulesConfigurationItem(elementId).Rule;

                if (oRulesType == ElementInserRulesType.FaceLocationCurveIntersection && Conversions.ToInteger(drComponent.Cells["Id"].Value) > 0)
                {
                    // GetElement is called late bound with the document and the raw cell value.
                    // CopyBack marks the second argument as by-reference. ArgumentsToCheck is the
                    // same array as Arguments, so when CopyBack[1] comes back true, any value the
                    // call wrote back is stored into the Id cell.
                    object[] Arguments = new object[] { uiApp.ActiveUIDocument.Document, drComponent.Cells["Id"].Value };
                    object[] ArgumentsToCheck = Arguments;
                    bool[] CopyBack = new bool[] { false, true };
                    Element compomentElementType = (Element)Microsoft.VisualBasic.CompilerServices.NewLateBinding.LateGet(null, typeof(LanmeNo.ElementUtils.CollectorUtils), "GetElement", Arguments, null, null, CopyBack);
                    if (CopyBack[1])
                    {
                        drComponent.Cells["Id"].Value = RuntimeHelpers.GetObjectValue(ArgumentsToCheck[1]);
                    }
                    if (compomentElementType is FamilySymbol)
                    {
                        FamilySymbol ct = (FamilySymbol)compomentElementType;
                        types.Add(ct);
                    }


                }
            }

            // Second pass over all rows. Rows with an Id of zero or less are skipped, and after
            // every row the document is regenerated and the active view refreshed, even when the
            // row placed nothing.
            foreach (DataGridViewRow drComponent in selectedComponets.Rows)
            {
                try
                {
                    if (Conversions.ToInteger(drComponent.Cells["Id"].Value) > 0)
                    {
                        int elementId = Conversions.ToInteger(drComponent.Cells["Id"].Value);
                        Element compomentElementType = LanmeNo.ElementUtils.CollectorUtils.GetElement(this._uiApp.ActiveUIDocument.Document, Conversions.ToLong(elementId));

                        if (compomentElementType is FamilySymbol)
                        {
                            FamilySymbol oFamilySymbol = (FamilySymbol)compomentElementType;

                            // The rule item and its parameter set are looked up per row;
                            // _ruleParameterSet keeps the last processed row's values after the
                            // loop.
                            RulesConfigurationItem rci = _controler.GetRulesConfigurationItem(elementId);
                            _ruleParameterSet = _controler.GetParameterSetFromRulesConfiguration(rci);
                            if (oFamilySymbol == null)
                            {
                                continue;
                            }
                            // Records the item count before this rule runs, so the grouping below
                            // takes only the instances added for this component. With 3 earlier
                            // items and 2 new ones, Skip(3) yields the 2 new ones.
                            int itemsBefore = elementSet.Items == null ? 0 : elementSet.Items.Count;
                            // Rule types not listed here place nothing but still go through
                            // grouping and parameter copying.
                            switch (rci.Rule)
                            {
                                case ElementInserRulesType.ElementsInWall:
                                    InsetElementsElementsInWall(uiApp, _ruleParameterSet, oFamilySymbol, elementSet, rci);
                                    break;
                                case ElementInserRulesType.UnderWindowsPower:
                                    InsetElementsUnderWindowsPower_new(uiApp, elementSet, oFamilySymbol, _ruleParameterSet, Conversions.ToString(drComponent.Cells["HostType"].Value));
                                    break;
                                case ElementInserRulesType.UnderWindowsPowerCenter:
                                case ElementInserRulesType.UnderWindowsPowerParallelWindows:
                                    InsetElementsUnderWindowsPower_new1(uiApp, elementSet, oFamilySymbol, _ruleParameterSet, Conversions.ToString(drComponent.Cells["HostType"].Value));
                                    break;
                                case ElementInserRulesType.NearDoors:
                                    InsetElementsNearDoors_new(uiApp, elementSet, oFamilySymbol, _ruleParameterSet);
                                    break;
                                case ElementInserRulesType.Plintus:
                                    InsetElementsPlintus_new(uiApp, elementSet, oFamilySymbol, _ruleParameterSet);
                                    break;
                                case ElementInserRulesType.RoomLocationPoint:
                                    InsetElementsRoomLocationPoint_new(uiApp, oFamilySymbol, elementSet, "", _ruleParameterSet);
                                    break;
                                case ElementInserRulesType.FaceLocationCurveIntersection:
                                    InsetElementsFaceLocationCurveIntersection_new(uiApp, oFamilySymbol, elementSet, _ruleParameterSet);
                                    break;
                                case ElementInserRulesType.Ceiling:
                                    InsetElementsCeiling(uiApp, oFamilySymbol, elementSet, rci);
                                    break;
                                case ElementInserRulesType.ColumnConnection:
                                    InsetElementsColumnConnection_new(uiApp, oFamilySymbol, elementSet, _ruleParameterSet);
                                    break;
                                case ElementInserRulesType.PointFaceRulesPoint:
                                    InsetElementsPointFace(uiApp, oFamilySymbol, elementSet, false, true, true);
                                    break;
                                case ElementInserRulesType.PointFaceRulesPointBottom:
                                    InsetElementsPointFace(uiApp, oFamilySymbol, elementSet, true, true, true);
                                    break;
                                case ElementInserRulesType.LineFaceRulesLineTop:
                                    InsetElementsLineFace_new(uiApp, _ruleParameterSet, oFamilySymbol, elementSet, top: false, rewriteParameters: true, rci: rci);
                                    break;
                                case ElementInserRulesType.LineFaceRulesLineBottom:
                                    InsetElementsLineFace_new(uiApp, _ruleParameterSet, oFamilySymbol, elementSet, top: true, rewriteParameters: true, rci: rci);
                                    break;
                                case ElementInserRulesType.VerticalLineFaceRulesLineTop:
                                    InsetElementsVerticalLineFace_new(uiApp, _ruleParameterSet, oFamilySymbol, elementSet, false, true, rci);
                                    break;
                                case ElementInserRulesType.LineRules:
                                    InsetElementsLine_new(uiApp, _ruleParameterSet, oFamilySymbol, elementSet);
                                    break;
                                case ElementInserRulesType.LineRulesSplit:
                                    InsetElementsLineWithSplit(uiApp, _ruleParameterSet, oFamilySymbol, elementSet);
                                    break;
                            }
                            // When the rule parameters ask for grouping, the new instances become
                            // one model group. If Items is still null, Cast throws and the empty
                            // catch skips grouping without stopping the row.
                            if (_ruleParameterSet.GetValueBoolean("Group"))
                            {
                                try
                                {
                                    List<ElementId> oElemetIds = new List<ElementId>();
                                    foreach (InsertedElementDataItem item in elementSet.Items.Cast<InsertedElementDataItem>().Skip(itemsBefore))
                                    {
                                        oElemetIds.Add(item.InsertedElement.Id);
                                    }
                                    uiApp.ActiveUIDocument.Document.Create.NewGroup(oElemetIds);
                                }
                                catch (Exception ex) { }
                            }
                        }
                        else if (compomentElementType is GroupType)
                        {
                            // Group types bypass the rule switch and are placed by
                            // InsetElementsLocationPoint; a failure there is ignored.
                            GroupType groupType = (GroupType)compomentElementType;
                            try
                            {
                                InsetElementsLocationPoint(uiApp, groupType, elementSet);
                            }
                            catch (Exception ex) { }

                        }
                        try
                        {
                            // Parameter copying runs over every item gathered so far, not only
                            // this row's. Instances from earlier rows are therefore passed through
                            // Change again on each later row.
                            if (elementSet != null && elementSet.Items != null && elementSet.Items.Count > 0)
                            {
                                ElementUtils.DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiApp);
                                // A new ParameterChanger is built from _relatedElements1 on every
                                // pass.
                                ParameterChanger parameterChanger = new ParameterChanger(_relatedElements1, true);

                                List<String> parameternames = parameterChanger.GetParametersNames();
                                // With no parameter names configured, Change is called with the
                                // AdskModelProperties group id; otherwise the overload without a
                                // group is used.
                                if (parameternames == null || parameternames.Count == 0)
                                {
                                    foreach (var item in elementSet.Items)
                                    {
                                        parameterChanger.Change(item.RelatedElement, item.InsertedElement, GroupTypeId.AdskModelProperties, true);
                                    }
                                }
                                else
                                {
                                    foreach (var item in elementSet.Items)
                                    {
                                        parameterChanger.Change(item.RelatedElement, item.InsertedElement, false);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }

                    }
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex)
                    { }
                    uiApp.ActiveUIDocument.RefreshActiveView();
                }
                catch (Exception ex)
                { }

            }


            return elementSet;
        }

        /// <summary>
        /// Resolves the rule chosen in a row's Rule combo cell by matching the cell value, taken as
        /// a Guid, against the ExportGUID column of the cell's data source. An item is returned
        /// only when exactly one row matches. Zero or several matches give null, as does any
        /// failure, such as a cell that is not a combo cell or a value that is not a Guid.
        /// </summary>
        private RulesConfigurationItem GetRulesConfigurationItem(DataGridViewRow drComponent)
        {
            try
            {
                DataTable oTableConfigurations = (DataTable)((DataGridViewComboBoxCell)drComponent.Cells["Rule"]).DataSource;
                object oRuleValue = drComponent.Cells["Rule"].Value;
                // A null cell value becomes Guid.Empty, which is still matched against ExportGUID.
                Guid oGEUId = oRuleValue == null ? Guid.Empty : (Guid)oRuleValue;
                var oConfigurationRows = from cc in oTableConfigurations.AsEnumerable()
                                         where cc.Field<System.Guid>("ExportGUID") == oGEUId
                                         select new
                                         {
                                             row = cc,
                                             RulesConfigurationItem = cc.Field<RulesConfigurationItem>("RulesConfigurationItem")
                                         };
                if (oConfigurationRows.Count() == 1)
                    foreach (var item in oConfigurationRows)
                    {
                        return item.RulesConfigurationItem;
                    }
            }
            catch (Exception e)
            {

            }

            return null;
        }

        /// <summary>
        /// Places instances on a face along the location line of each related element, at points
        /// from GetPointsOnLineByRuleParameters built from the SEExtension, layout rule and
        /// justification parameters. rci must be non-null: its Rule is read for every element, so a
        /// null rci makes each element fail inside the swallowed catch.
        /// </summary>
        public void InsetElementsLineFace_new(UIApplication uiApp, RuleParameterSet oRuleParameterSet ,FamilySymbol oFamilySymbol, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, bool top, bool rewriteParameters = true, RulesConfigurationItem rci = null)
        {
            ParameterChanger parameterChanger = new ParameterChanger(_relatedElements1, true);

            double dSEExtension = oRuleParameterSet.GetValueDouble("SEExtension", 0);
            string strLayoutRule = oRuleParameterSet.GetValueString("LayoutRule");
            string strLayoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
            string strJustification = oRuleParameterSet.GetValueString("Justification");
            // Offset is converted from document length units to internal units once, before the
            // loop.
            double dOffset = (oRuleParameterSet.GetValueDouble("Offset", 0)).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

            LayoutRule oLayoutRule = (LayoutRule)Conversions.ToInteger(strLayoutRule);
            Justification oJustification = (Justification)Conversions.ToInteger(strJustification);
            double dDistance = 0;
            int iQuantity = 0;
            bool bLQFound = false;
            // Distance fills dDistance; Quantity fills iQuantity and sets bLQFound so the points
            // are fixed by count. Any other rule leaves both at zero. The values are parsed with
            // Conversions outside any try, so a non-numeric LayoutRuleValue throws to the caller.
            switch (oLayoutRule)
            {
                case LayoutRule.Distance:
                    dDistance = Conversions.ToDouble(strLayoutRuleValue);
                    break;
                case LayoutRule.Quantity:
                    iQuantity = Conversions.ToInteger(strLayoutRuleValue);
                    bLQFound = true;
                    break;
            }
            double dSeExtension = dSEExtension;
            double dSeExtension2 = dSEExtension;
            // SeExtension and OffsetFromFaceToApi are both converted from the SEExtension value,
            // and DistanceAPI from the parsed spacing.
            double SeExtension = dSeExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double OffsetFromFaceToApi = dSeExtension2.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double DistanceAPI = dDistance.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            // The enumerator is walked by hand and disposed in finally if it implements
            // IDisposable, so it is released even on the early return.
            IEnumerator enumerator = null;
            try
            {
                enumerator = _relatedElements1.Rows.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    global::System.Data.DataRow drElement = (global::System.Data.DataRow)enumerator.Current;
                    try
                    {
                        Element nativeElement = (Element)drElement["ElementObject"];
                        // When canTakeControl is set, the first related element goes to
                        // CreateFunctionForDebug and the method returns without placing anything.
                        if (canTakeControl)
                        {
                            CreateFunctionForDebug(nativeElement , oFamilySymbol);
                            return;
                        }
                        // Elements from documents other than the active one, and elements without
                        // a location, are skipped.
                        if (!DocumentUtils.IsActiveUIDocument(uiApp, nativeElement.Document))
                        {
                            continue;
                        }
                        if (nativeElement.Location == null)
                        {
                            continue;
                        }
                        global::Autodesk.Revit.DB.Curve oCurve = null;
                        // The location curve is recalculated according to the rule:
                        // LineFaceRulesLineTop takes the curve recalculated to the bottom, and
                        // every other rule takes the plain recalculated curve. Only straight lines
                        // continue.
                        if (rci.Rule == ElementInserRulesType.LineFaceRulesLineBottom)
                        {
                            oCurve = nativeElement.GetLocationCurveCurveRecalculated();
                        }
                        else if (rci.Rule == ElementInserRulesType.LineFaceRulesLineTop)
                        {
                            oCurve = nativeElement.GetLocationCurveCurveRecalculatedToBottom();
                        }
                        else
                        {
                            oCurve = nativeElement.GetLocationCurveCurveRecalculated();
                        }
                        if (oCurve == null)
                        {
                            continue;
                        }
                        if (!(oCurve is Line))
                        {
                            continue;
                        }
                        LineUtils.IsLineVertical((Line)oCurve);
                        // Horizontal direction perpendicular to the line, found by crossing the
                        // curve's XY vector with +Z. A vector of (1,0,0) gives (0,-1,0).
                        XYZ faceNormalWithoutZ = oCurve.GetVectorOfCurveByXY().CrossProduct(new XYZ(0.0, 0.0, 1.0)).Normalize();
                        Element element = nativeElement;
                        Autodesk.Revit.DB.Curve curve = oCurve;
                        double seExtension2 = SeExtension;
                        double offsetFromFaceToApi2 = OffsetFromFaceToApi;
                        bool fixNumber = bLQFound;
                        int iQuantity2 = iQuantity;
                        double distanceAPI2 = DistanceAPI;
                        global::LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification oJustification2 = oJustification;
                        double distanceVisible = 0.0;
                        double distanceVisibleApi = 0.0;
                        List<XYZ> allPointsOnLine = GetPointsOnLineByRuleParameters(element, curve, seExtension2, offsetFromFaceToApi2, fixNumber, iQuantity2, distanceAPI2, oJustification2, ref distanceVisible, ref distanceVisibleApi);
                        if (allPointsOnLine == null)
                        {
                            continue;
                        }
                        // Width and height vectors read from the element's connectors. When
                        // present, they correct the line vector and the face normal at every
                        // point.
                        MepCurveWHVectors oWH = GetWHFromConnectors(nativeElement);
                        // One group id per related element, shared by every instance placed on it
                        // and passed to HangersManager.AddRule.
                        Guid GUIDGroup = Guid.NewGuid();
                        string GroupId = GUIDGroup.ToString();
                        IEnumerator<XYZ> enumerator2 = allPointsOnLine.GetEnumerator();
                        XYZ pointOnLine;
                        while (enumerator2.MoveNext())
                        {
                            // A failure at one point skips only that point; a failure for the
                            // element as a whole skips its remaining points.
                            try
                            {
                            global::Autodesk.Revit.DB.XYZ updatedPoint = (pointOnLine = enumerator2.Current);
                            global::Autodesk.Revit.DB.XYZ lineVector = GetLineVector(oCurve, updatedPoint);
                            if (oWH != null)
                            {
                                // faceNormalWithoutZ is passed by reference, so a correction made
                                // at one point carries over to the following points of the same
                                // element.
                                oWH.CorrectHeightAndOffsetVectors(ref lineVector, ref faceNormalWithoutZ);
                            }
                            // Shifts the point using the face normal, the offset, the line vector
                            // and the top flag before the instance is placed on a face of the
                            // element.
                            updatedPoint = CorrectPoint(updatedPoint, nativeElement, faceNormalWithoutZ, dOffset, lineVector, top);
                            Face faceReference = null;
                            FamilyInstance oFamilyInstance = InsetElementPointFace(uiApp, nativeElement, oFamilySymbol, updatedPoint, top, ref faceReference, lineVector);
                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch (Exception ex) { }
                            // After regeneration the instance is rotated, registered with
                            // HangersManager under rci (now carrying this parameter set),
                            // connected by category and given its work-plane flip. Only then is it
                            // added to the result set.
                            RotateFamilyInstance(nativeElement, oFamilyInstance, true);

                            rci.RuleParameters = oRuleParameterSet;
                            HangersManager.AddRule(oFamilyInstance, nativeElement, rci, GroupId);

                            ProceedConnect2Category(ref oFamilyInstance, oRuleParameterSet, oCurve);
                            FlipFamilyInstanceWorkPlane(nativeElement, oFamilyInstance);
                            oElementSet.AddItem(nativeElement, oFamilyInstance);
                            }
                            catch (Exception) { }
                        }
                    }
                    catch (System.Exception ex) { }
                }
            }
            finally
            {
                if (enumerator is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }


    }


}
