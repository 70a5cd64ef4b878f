/*
 * Places or updates radiators under windows. The main method reads the window rows and builds
 * RadiatorParameters with linked-document info and persisted inserted-radiator records. It asks
 * that object for placement data according to the layout rule, then inserts a new instance for the
 * host type or retypes an already found radiator. After that it copies window parameters and
 * writes the TC factor, flow and pressure drops, then serializes the records. Two helpers read the
 * same _ruleParameterSet and _uiApp state: GetIntersectionCurves gathers location curves of
 * configured elements around an element, and GetDistanceToParameter picks a hanger distance
 * parameter by connection type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.Calculate.Heating;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Common.Persistence;
using LanmeNo.Revit.Extentions.Exceptions;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Collects location curves of elements that may cross relatedElement.
        /// IntersectionFamilyType is treated as an element id, and one of three branches runs. If
        /// the id resolves to nothing, it falls back to IntersectionCategory. If it is a
        /// GraphicsStyle, it uses model lines of that style. Otherwise it takes instances of that
        /// type near the element. Returns null, never an empty list, when nothing is found or any
        /// exception escapes.
        /// </summary>
        private List<Curve> GetIntersectionCurves(Element relatedElement)
        {
            try
            {
                List<Curve> curves = new List<Curve>();
                RuleParameterSet prset = _ruleParameterSet;
                // Conversions.ToInteger throws on a non-numeric value; the outer catch then turns
                // that into a null result.
                int IntersectionFamilyType = Conversions.ToInteger(prset.GetValueString("IntersectionFamilyType"));
                Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, IntersectionFamilyType);
                if (element == null)
                {
                    // The category fallback runs only when the configured id matches no element;
                    // an unparsable name or INVALID yields null.
                    if (Enum.TryParse(prset.GetValueString("IntersectionCategory"), out BuiltInCategory Category) && Category != BuiltInCategory.INVALID)
                    {
                        var bb = relatedElement.get_BoundingBox(null);
                        if (bb is object)
                        {
                            // The search box grows only vertically by the maximum distance,
                            // converted from display length units to internal units. Example: box
                            // Z from 3 to 5 with a distance of 0.5 internal gives a search range
                            // of 2.5 to 5.5, with X and Y unchanged.
                            double maxDistance = prset.GetValueDouble("IntersectionMaxDistance", 0).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                            var collector = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(_uiApp.ActiveUIDocument.Document, new XYZ(bb.Min.X, bb.Min.Y, bb.Min.Z - maxDistance), new XYZ(bb.Max.X, bb.Max.Y, bb.Max.Z + maxDistance));
                            collector.OfCategoryId(ElementIdWrapper.Create((int)Category));
                            // Elements without a location curve, or whose lookup throws, are
                            // skipped one by one without stopping the scan.
                            foreach (var el in collector)
                            {
                                try
                                {
                                    var lc = LocationUtils.GetLocationCurveCurve(el);
                                    if (lc is object)
                                        curves.Add(lc);
                                }
                                catch
                                {
                                }
                            }
                        }
                        if (curves.Count > 0)
                            return curves;
                    }
                    // Reached when the category is unusable or no curve was found in the fallback
                    // branch.
                    return null;
                }
                else if (element is GraphicsStyle)
                {
                    List<ModelLine> mLines = null;
                    if (!string.IsNullOrEmpty(Conversions.ToString(IntersectionFamilyType)))
                    {
                        try
                        {
                            GraphicsStyle gS = null;
                            int elId = -1;
                            elId = IntersectionFamilyType;
                            if (elId != -1)
                            {
                                // The style is fetched again by the same id; if GetModelLines or
                                // any curve lookup throws, the remaining lines are abandoned but
                                // curves already added are kept.
                                gS = (GraphicsStyle)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elId);
                                if (gS is object)
                                {
                                    mLines = GetModelLines(gS);
                                    foreach (ModelLine el in mLines)
                                    {
                                        var lc = LocationUtils.GetLocationCurveCurve(el);
                                        if (lc is object)
                                            curves.Add(lc);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    var bb = relatedElement.get_BoundingBox(null);
                    if (bb is object)
                    {
                        double maxDistance = prset.GetValueDouble("IntersectionMaxDistance", 0).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                        var collector = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(_uiApp.ActiveUIDocument.Document, new XYZ(bb.Min.X, bb.Min.Y, bb.Min.Z - maxDistance), new XYZ(bb.Max.X, bb.Max.Y, bb.Max.Z + maxDistance));
                        // The search uses the category of the configured type element; the type id
                        // check below then narrows it to instances of that exact type.
                        collector.OfCategoryId(element.Category.Id);
                        foreach (var el in collector)
                        {
                            try
                            {
                                // An instance matches only when its type element id equals the
                                // configured id; elements whose type cannot be read throw and are
                                // skipped.
                                if (ElementInfoUtils.GetObjectTypeAsElement(el).Id.IntOrLong() == IntersectionFamilyType)
                                {
                                    var lc = LocationUtils.GetLocationCurveCurve(el);
                                    if (lc is object)
                                        curves.Add(lc);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Callers must test for null rather than for an empty list.
                if (curves.Count > 0)
                    return curves;
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps the ConnectionType rule value to a hanger parameter: "H" gives distance to wall and
        /// "V" gives distance to deck. Any other value, a missing rule parameter or an exception
        /// returns null.
        /// </summary>
        private Parameter GetDistanceToParameter(FamilyInstance oFamilyInstance)
        {
            try
            {
                string ConnectionType = _ruleParameterSet.GetRuleParameter("ConnectionType").ValueString;
                // The null fallback to "" sends a missing value past both cases to the null
                // return.
                switch (ConnectionType ?? "")
                {
                    case "H":
                        {
                            return ParameterUtilsAc.GetParameter(oFamilyInstance, HangersManager.DistanceToWall_ParameterName);
                        }

                    case "V":
                        {
                            return ParameterUtilsAc.GetParameter(oFamilyInstance, HangersManager.DistanceToDeck_ParameterName);
                        }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Inserts or updates radiators for the window rows according to oRuleParameterSet, then
        /// fills their hydraulic parameters and stores the inserted-radiator records. Nothing
        /// happens when project information is not accessible or the display unit system is neither
        /// metric nor imperial.
        /// </summary>
        private void InsetElementsUnderWindowsPower_new(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, RuleParameterSet oRuleParameterSet, string oHostType)
        {
            if (GlobalErrorHandler.IsProjectInformationAccesibile(oFamilySymbol.Document))
            {
                // With an empty host type name, CategoryType keeps the enum's default value.
                HostType CategoryType = default;
                if (!string.IsNullOrEmpty(oHostType))
                {
                    CategoryType = TranslateHostTypeName(oHostType);
                }

                // The symbol's document must be the active one; otherwise a message is shown and
                // nothing is changed.
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }
                if (oFamilySymbol.Document.DisplayUnitSystem == DisplayUnit.METRIC || oFamilySymbol.Document.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    List<DataRow> drs = GetRows();
                    List<Element> radiatorList = new List<Element>();
                    foreach (DataRow dr in drs)
                    {
                        var relatedElement = (FamilyInstance)dr["ElementObject"];
                        // A window from another document is allowed only for vertical walls. The
                        // first foreign window aborts the whole run with a message before any
                        // radiator is placed.
                        if (!DocumentUtils.IsActiveUIDocument(oFamilySymbol.Document, relatedElement.Document) && CategoryType != HostType.VertWall)
                        {
                            UtilitiesVB.ShowMessage("message001");
                            return;
                        }
                        RadiatorParameters.AddWindow(ref radiatorList, relatedElement);
                    }
                    // def holds linked-document info and the persisted records loaded for the
                    // active document. AddInsertedRadiatorData extends those records inside the
                    // loop, and Serialize writes them at the end.
                    var def = new RadiatorParameters(uiApp.ActiveUIDocument.Document);
                    List<DocumentInfo> docsInfo = DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
                    def.LinkedDocumentInformationData = docsInfo;
                    def.InsertedRadiatorDataPersistenceData = InsertedRadiatorDataPersistence.Init(uiApp.ActiveUIDocument.Document, docsInfo, true);
                    List<RadiatorParameters.InserRadiatorData> iList = null;
                    string apply = oRuleParameterSet.GetValueString("LayoutRuleValue");
                    // LayoutRuleValue chooses the minimal width percent and the last GetData flag.
                    // "2" uses 0.75 and "5" uses 0.65, both with the flag false; "3" and "4" use
                    // the same widths with it true. Any other value, including null, passes false
                    // for both flags and leaves the width percent as RadiatorParameters sets it.
                    switch (apply ?? "")
                    {
                        case "2":
                            {
                                def.MinimalRadiatorWidthPercent = 0.75;
                                iList = def.GetData(oFamilySymbol, radiatorList, true, false);
                                break;
                            }

                        case "5":
                            {
                                def.MinimalRadiatorWidthPercent = 0.65;
                                iList = def.GetData(oFamilySymbol, radiatorList, true, false);
                                break;
                            }

                        case "3":
                            {
                                def.MinimalRadiatorWidthPercent = 0.75;
                                iList = def.GetData(oFamilySymbol, radiatorList, true, true);
                                break;
                            }

                        case "4":
                            {
                                def.MinimalRadiatorWidthPercent = 0.65;
                                iList = def.GetData(oFamilySymbol, radiatorList, true, true);
                                break;
                            }

                        default:
                            {
                                iList = def.GetData(oFamilySymbol, radiatorList, false, false);
                                break;
                            }
                    }

                    // One ParameterChanger built from _relatedElements1 is shared by every
                    // radiator in the loop.
                    ParameterChanger par = new ParameterChanger(_relatedElements1, true);
                    foreach (RadiatorParameters.InserRadiatorData iData in iList)
                    {
                        FamilyInstance radiator = null;
                        // An empty FoundRadiatorUid means a new radiator must be inserted;
                        // otherwise the existing one is reused and switched to the chosen type.
                        if (string.IsNullOrEmpty(iData.FoundRadiatorUid))
                        {
                            // HorWall uses the spatial-element placement and VertWall uses the
                            // wall placement. Any other host type inserts nothing and leaves
                            // radiator null for the steps below.
                            if (CategoryType != HostType.VertWall)
                            {
                                if (CategoryType == HostType.HorWall)
                                {
                                    InsetUnderWindow2SpatialElement(uiApp, (FamilyInstance)(iData.RelatedElement), (FamilySymbol)(iData.FamilySymbol), oElementSet, oRuleParameterSet, ref radiator);
                                }
                            }
                            else
                            {
                                // These rule values are in document display length units and are
                                // converted to internal units. Justification and LayoutDirection
                                // are stored as integer strings and cast straight to their enums.
                                double spExtension = oRuleParameterSet.GetValueDouble("SEExtension");
                                double elevation = oRuleParameterSet.GetValueDouble("Elevation");
                                double offSet = oRuleParameterSet.GetValueDouble("Offset");
                                string justifyStr = oRuleParameterSet.GetValueString("Justification");
                                string layoutDirection = oRuleParameterSet.GetValueString("LayoutDirection");
                                double SEExtension = spExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                double elevation_ = elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                double offSet_ = offSet.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                var justify = (Justification)(Conversions.ToInteger(justifyStr));
                                var layoutDir = (LayoutDirection)Conversions.ToInteger(layoutDirection);
                                Line line = null;
                                // The placed instance and the line it was laid out along come back
                                // through the ref arguments.
                                InsetElements2Wall4SpatialElement(uiApp, oElementSet, (FamilySymbol)iData.FamilySymbol, SEExtension, elevation_, offSet_, justify, default, layoutDir, iData, ref radiator, ref line, docsInfo);
                                // The document is regenerated so the new instance is current
                                // before it is turned by minus pi using the returned line. It is
                                // then regenerated again.
                                DocumentRefreshUtils.RegenerateDocument(uiApp);
                                TransformationUtils.RotateFamilyInstanceAlongLocationLineAndHandOrientation(_uiApp, line, radiator, -Math.PI);
                                DocumentRefreshUtils.RegenerateDocument(uiApp);
                            }
                        }
                        else
                        {
                            // The stored unique id may no longer resolve; then radiator stays null
                            // and only a regeneration happens.
                            radiator = (FamilyInstance)CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, iData.FoundRadiatorUid);
                            if (radiator is object)
                                ElementInfoUtils.ChangeTypeId(ref radiator, iData.FamilySymbol.Id);
                            DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                        }

                        // All later steps share this outer try: if building RadiatorParameters or
                        // copying parameters fails, the rest is skipped for this radiator while
                        // the loop goes on.
                        try
                        {
                            var radiatorPr = new RadiatorParameters(radiator);
                            if (par is object)
                            {
                                par.Change(iData.RelatedElement, radiator);
                                // The flag records that window parameters were copied to at least
                                // one radiator.
                                _relatedElementsParametersChanged = true;
                            }

                            // The record is added before the hydraulic parameters are written, so
                            // it is persisted even if those writes fail.
                            def.AddInsertedRadiatorData(radiator, iData.RelatedElement);
                            // The flow comes from the recalculated power and feeds both the flow
                            // parameter and the two pressure drop calculations below.
                            double flow = radiatorPr.GetFlow(iData.RecalculatedPower);
                            try
                            {
                                // Each parameter write has its own try, so one failing write does
                                // not block the others.
                                ParameterUtilsAc.SetParameterValue(radiator, RadiatorParameters.FactorTC_ParameterName, iData.FactorTC);
                            }
                            catch
                            {
                            }

                            try
                            {
                                ParameterUtilsAc.SetParameterValue(radiator, RadiatorParameters.Flow_ParameterName, flow);
                                try
                                {
                                    // Regeneration failures are ignored; the pressure drops below
                                    // use the local flow value, not the written parameter.
                                    uiApp.ActiveUIDocument.Document.Regenerate();
                                }
                                catch
                                {
                                }
                            }
                            catch
                            {
                            }

                            try
                            {
                                double pressureDropR = radiatorPr.GetPressureDropR(flow);
                                ParameterUtilsAc.SetParameterValue(radiator, RadiatorParameters.PressureDropR_ParameterName, pressureDropR);
                            }
                            catch
                            {
                            }

                            try
                            {
                                double pressureDropV = radiatorPr.GetPressureDropV(flow);
                                ParameterUtilsAc.SetParameterValue(radiator, RadiatorParameters.PressureDropV_ParameterName, pressureDropV);
                            }
                            catch
                            {
                            }

                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Written once after the loop, covering every radiator processed; the early
                    // returns above skip it.
                    def.InsertedRadiatorDataPersistenceData.Serialize();
                }
            }
        }
    }
}
