/*
 * Places or reuses a radiator for every selected window, sizes it by power, writes its hydraulic
 * values and slides it along the nearest room boundary to line up with a window edge. The main
 * routine collects the window hosts from the grid rows and configures one RadiatorParameters
 * instance with persistence data, the power parameter name, minimal width and solver flags. It
 * then asks that instance for one sizing item per window. Each item is inserted new or, when an
 * existing radiator was found, retyped in place; related parameters are copied, the insertion is
 * recorded and MoveRadiator aligns it. The persistence data is serialized once after the loop, so
 * every record of a run is saved together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LanmeNo.Revit.Extentions.Calculate.Heating;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Persistence;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using Ex = System.Exception;
using LanmeNo.Revit.Extentions.Exceptions;

namespace LanmeNo.Revit.Extentions.VB {
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules {
        /// <summary>
        /// Returns early, silently or after a message, unless project information is accessible
        /// and the symbol's document is the active one. Any
        /// exception outside the per-item block reaches the outer catch, which saves the persistence
        /// data gathered so far and shows the error.
        /// </summary>
        private void InsetElementsUnderWindowsPower_new1(UIApplication uiApp, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, FamilySymbol oFamilySymbol, RuleParameterSet oRuleParameterSet, string oHostType) {
            RadiatorParameters rp0 = null;
            try {

                if(!GlobalErrorHandler.IsProjectInformationAccesibile(oFamilySymbol.Document, true))
                    return;

                // An empty host type name keeps HostType.None, which selects the wall insertion
                // branch below. Any other name is translated to a host type.
                var hostType = HostType.None;
                if(!string.IsNullOrEmpty(oHostType))
                    hostType = TranslateHostTypeName(oHostType);

                if(!LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document)) {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                var rows = GetRows();

                var Hosts = new List<Element>();
                // Each row's ElementObject is cast to FamilyInstance, so a row holding anything
                // else throws and ends the run. A window from another document aborts the run only
                // when a host type was given; with HostType.None such windows are accepted.
                foreach(DataRow row in rows) {
                    var w = (FamilyInstance)row["ElementObject"];
                    if(!LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(oFamilySymbol.Document, w.Document) &&
                        hostType != HostType.None) {
                        UtilitiesVB.ShowMessage("message001");
                        return;
                    }

                    RadiatorParameters.AddWindow(ref Hosts, w);
                }

                // JustPower starts true, so only power sizing is done and flow, temperature factor
                // and pressure drops are not written. That changes only if the symbol proves to be
                // a radiator further down.
                rp0 = new RadiatorParameters(uiApp.ActiveUIDocument.Document);
                var linkedDocumentInformation = LanmeNo.ElementExtentions.DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
                rp0.LinkedDocumentInformationData = linkedDocumentInformation;
                rp0.JustPower = true;
                // Records are loaded and their positions corrected before GetData runs. GetData
                // can then report an existing radiator for a window through FoundRadiatorUid.
                rp0.InsertedRadiatorDataPersistenceData = InsertedRadiatorDataPersistence2.Init(uiApp.ActiveUIDocument.Document, linkedDocumentInformation, true);
                rp0.InsertedRadiatorDataPersistenceData.CorrectRadiatorsPositions();



                List<RadiatorParameters.InserRadiatorData> Items = null;
                var rpName = oRuleParameterSet.GetValueString("PowerParameter");
                rp0.Power_ParameterName = rpName;

                // -100 is the default when the rule is absent, and any negative width turns the
                // auto solver off. In that case accuracy stays 0, so MoveRadiator adds no extra
                // shift. Otherwise the SEExtension is converted to internal units, and the width
                // delta becomes twice that value, negated. For example, an extension converting to
                // 0.5 gives a delta of -1.0.
                var _widthWindow = oRuleParameterSet.GetValueDouble("MinimalWidth", -100);
                var _autoSolver = true;
                var accuracy = 0.0;
                if(_widthWindow < 0) {
                    _autoSolver = false;
                } else {
                    var over = oRuleParameterSet.GetValueDouble("SEExtension");
                    var _Justification = oRuleParameterSet.GetValueString("Justification");
                    accuracy = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(over, uiApp.ActiveUIDocument.Document);
                    rp0.MinimalRadiatorWidthPercent_Delta = accuracy * 2 * -1;

                    rp0.MinimalRadiatorWidthPercent = _widthWindow;
                }

                // Only the first host is tested, so an empty row set throws here. For a radiator
                // symbol, the default power parameter name is also written back into the rule set,
                // and JustPower is cleared so hydraulic values are set.
                if(new RadiatorParameters(uiApp.ActiveUIDocument.Document).IsRadiator(oFamilySymbol, (FamilyInstance)Hosts[0])) {
                    rp0.Power_ParameterName = RadiatorParameters.Power_ParameterName_Default;
                    oRuleParameterSet.GetRuleParameter("PowerParameter").ValueString = RadiatorParameters.Power_ParameterName_Default;
                    rp0.JustPower = false;
                }

                Items = rp0.GetData(oFamilySymbol, Hosts, _autoSolver, _autoSolver);

                // The changer is built over _relatedElements1 and is never reassigned, so the copy
                // step below runs for every item.
                var t = new ParameterChanger(_relatedElements1, true);

                foreach(var item in Items) {
                    FamilyInstance rad = null;
                    if(string.IsNullOrEmpty(item.FoundRadiatorUid)) {

                        // Among explicit host types only WallCategory inserts anything. For any
                        // other type, rad stays null.
                        if(hostType != HostType.None) {
                            if(hostType == HostType.WallCategory)
                                InsetUnderWindow2SpatialElement(uiApp, (FamilyInstance)item.RelatedElement, (FamilySymbol)item.FamilySymbol,
                                    oElementSet, oRuleParameterSet, ref rad);
                        } else {
                            var se = oRuleParameterSet.GetValueDouble("SEExtension");
                            var elev = oRuleParameterSet.GetValueDouble("Elevation");
                            var offset = oRuleParameterSet.GetValueDouble("Offset");
                            var _Justification = oRuleParameterSet.GetValueString("Justification");
                            var layoutDirection = oRuleParameterSet.GetValueString("LayoutDirection");
                            var SEExtension = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(se, uiApp.ActiveUIDocument.Document);
                            var Elevation = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elev, uiApp.ActiveUIDocument.Document);
                            var Offset = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offset, uiApp.ActiveUIDocument.Document);
                            // Justification is forced to Center for insertion; Left and Right
                            // alignment is applied afterwards by MoveRadiator.
                            var _Just = Justification.Center;
                            // LayoutDirection is stored as an integer string. A non-numeric value
                            // throws and ends the whole run.
                            var _layDir = (LayoutDirection)Conversions.ToInteger(layoutDirection);
                            Line locationLineRotate = null;

                            InsetElements2Wall4SpatialElement(uiApp,
                                oElementSet, (FamilySymbol)item.FamilySymbol,
                                SEExtension, Elevation, Offset,
                                _Just, HostType.None, _layDir, item,
                                ref rad, ref locationLineRotate, linkedDocumentInformation);

                            // The document is regenerated so the new instance has a current
                            // location before it is turned half a revolution about the location
                            // line. It is regenerated again so later parameter writes and bounding
                            // boxes see the turned instance.
                            LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);

                            TransformationUtils.RotateFamilyInstanceAlongLocationLineAndHandOrientation(_uiApp, locationLineRotate, rad,
                                -Math.PI);

                            LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                        }
                    } else {
                        // An existing radiator is reused by swapping its type to the sized symbol
                        // instead of inserting a duplicate. The null check covers an id that no
                        // longer resolves.
                        rad = (FamilyInstance)CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, item.FoundRadiatorUid);
                        if(!(rad == null))
                            ElementInfoUtils.ChangeTypeId(ref rad, item.FamilySymbol.Id);
                        LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                    }

                    //insert/set radiator parameters
                    try {
                        var rp = new RadiatorParameters(rad, true);

                        if(t != null) {
                            t.Change(item.RelatedElement, rad, true);
                            _relatedElementsParametersChanged = true;
                        }

                        // The whole rule set is stored as XML with each radiator and window
                        // record.
                        var s = Serializer.SerializeXml(oRuleParameterSet);

                        rp0.AddInsertedRadiatorData(rad, item.RelatedElement, s);

                        if(!rp0.JustPower) {
                            // Flow is computed once from RecalculatedPower and reused for both
                            // pressure drops. Each value is set in its own try, so a missing
                            // parameter does not block the others.
                            var flow = rp.GetFlow(item.RecalculatedPower);

                            try {
                                ParameterUtilsAc.SetParameterValue(rad, RadiatorParameters.FactorTC_ParameterName,
                                    item.FactorTC);
                            } catch(Ex) {
                            }

                            try {
                                ParameterUtilsAc.SetParameterValue(rad, RadiatorParameters.Flow_ParameterName,
                                     flow);
                                try {

                                    uiApp.ActiveUIDocument.Document.Regenerate();

                                } catch(Ex) {
                                }
                            } catch(Ex) {
                            }

                            try {
                                var pressureDropR = rp.GetPressureDropR(flow);
                                ParameterUtilsAc.SetParameterValue(rad, RadiatorParameters.PressureDropR_ParameterName,
                                     pressureDropR);
                            } catch(Ex) {
                            }

                            try {
                                var pressureDropV = rp.GetPressureDropV(flow);
                                ParameterUtilsAc.SetParameterValue(rad, RadiatorParameters.PressureDropV_ParameterName,
                                     pressureDropV);
                            } catch(Ex) {
                            }
                            try {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            } catch(Ex) {
                            }
                        }

                        // accuracy, the converted SEExtension or 0, is the extra distance
                        // MoveRadiator pushes past the window edge.
                        MoveRadiator(oRuleParameterSet, rad, item, accuracy);
                    } catch(Ex) {
                    }
                }

                ((ProjectInfoPersistence)rp0.InsertedRadiatorDataPersistenceData).Serialize(false);
            } catch(Ex ex) {
                if(rp0 != null && rp0.InsertedRadiatorDataPersistenceData != null) {
                    try {
                        ((ProjectInfoPersistence)rp0.InsertedRadiatorDataPersistenceData).Serialize(false);
                    } catch(Ex) {
                    }
                }
                TaskDialog.Show(ex.GetType().Name, ex.Message);
            }
        }

        /// <summary>
        /// Acts only for Left or Right justification; other values leave the radiator in place. It
        /// takes the nearest straight boundary of the radiator's space and moves along it, negated
        /// for Right. The target edge is the location plus half the window width. The radiator's
        /// bounding-box point nearest that edge is then moved onto it, plus the see offset. For
        /// example, with location (0,0,0), direction (1,0,0), width 4 and see 0.1, the edge is
        /// (2,0,0). A nearest point of (1.5,0,0) gives a move of (0.6,0,0). Any exception leaves
        /// the radiator unmoved.
        /// </summary>
        private void MoveRadiator(RuleParameterSet oRuleParameterSet, FamilyInstance radiator, RadiatorParameters.InserRadiatorData item, double see) {
            double height = 0, width = 0;
            try {
                var justification = (Justification)Conversions.ToInteger(oRuleParameterSet.GetValueString("Justification"));
                if(justification == Justification.Left | justification == Justification.Right) {
                    // Regenerated so the location and bounding box reflect the earlier rotation
                    // and parameter changes.
                    LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
                    var space = ElementInfoCS.GetSpatialElement(new ElementInfoCS(radiator, true), false);
                    var location = LocationUtils.GetLocationPointPoint(radiator);
                    var boundary = RoomWalls.GetBoundaryCurveAtPointNearest(space, location);
                    // Arc or other curved boundaries are skipped, leaving the radiator where it
                    // was inserted.
                    if(boundary is Line boundaryLine) {
                        var direction = VectorUtils.GetVectorOfCurve(boundaryLine);
                        if(justification == Justification.Right)
                            direction = direction.Negate();

                        var directionLine = LineUtils.NewLineUnbound(location, direction);
                        RoomWalls.GetWidthAndHeight((FamilyInstance)item.RelatedElement, ref width, ref height);
                        var points = BoundingBoxUtils.GetBoundingBoxPointsOnCurve(radiator, directionLine, null);
                        var edge = location + direction * width / 2;

                        var nearest = points
                            .Select(point => new { itemp = point, dis = point.DistanceTo(edge) })
                            .OrderBy(c => c.dis)
                            .Select(c => c.itemp)
                            .FirstOrDefault();

                        var move = edge + direction * see - nearest;
                        TransformationUtils.MoveElement(radiator, move, true);
                    }
                }
            } catch(Ex) {
            }
        }

        /// <summary>
        /// Pairs an index with a width. WidthCoeficient is not set by the constructor and stays 0
        /// until assigned.
        /// </summary>
        private class WidthDtata
        {
            public int Index;
            public double Width;
            public double WidthCoeficient;

            internal WidthDtata(int index, double width)
            {
                this.Index = index;
                this.Width = width;
            }
        }

        /// <summary>
        /// Pairs a beam instance with a curve; the parameterless constructor leaves both null.
        /// </summary>
        internal class BeamData
        {
            public FamilyInstance Beam;
            public Curve Curve;

            public BeamData() { }

            public BeamData(FamilyInstance Beam, Curve Curve)
            {
                this.Beam = Beam;
                this.Curve = Curve;
            }
        }

        /// <summary>
        /// Groups an inserted element with its host, the location line, a projected point and the
        /// planar face used for rotation.
        /// </summary>
        internal class InsertedElementInfo
        {
            internal Element Inserted;
            internal Element Host;
            internal Curve locationLine;
            internal XYZ pointProject;
            internal PlanarFace oRotateFace;

            public InsertedElementInfo(Element Inserted, Element Host, Curve locationLine, XYZ pointProject, PlanarFace oRotateFace)
            {
                this.Inserted = Inserted;
                this.Host = Host;
                this.locationLine = locationLine;
                this.pointProject = pointProject;
                this.oRotateFace = oRotateFace;
            }
        }
    }
}
