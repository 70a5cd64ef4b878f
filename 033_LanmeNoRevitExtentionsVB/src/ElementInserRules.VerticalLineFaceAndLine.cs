/*
 * Places instances of a family symbol along linear elements taken from the related-elements rows,
 * reading spacing, count, justification and extensions from the rule set.
 * InsetElementsVerticalLineFace_new handles vertical line elements. It orders each line bottom to
 * top and asks GetPointsOnLine_new for the insertion points. At each point it inserts a face-based
 * instance, processes it with ProceedFaceFamilyInstance when a host face was found, and registers
 * it with HangersManager. InsetElementsLine_new handles non-vertical lines: each point is shifted
 * sideways in plan, inserted, rotated to the source element, given a level offset and recorded in
 * the inserted-element set. Failures are caught per row, so one bad element does not stop the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.ElementUtils;

using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.ElementExtentions.StorageClasses;


namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        public void InsetElementsVerticalLineFace_new(UIApplication uiApp, RuleParameterSet oRuleParameterSet, FamilySymbol oFamilySymbol, InsertedElementData oElementSet, bool top, bool rewriteParameters, RulesConfigurationItem rci)
        {
            // These category ids are compared with the source element's category further down to
            // choose which ProceedFaceFamilyInstance overload handles the new instance.
            int intCategoryDuctCurves = -2008000, intCategoryPipeCurves = -2008044;
            int intCategoryCableTray = -2008130, intCategoryConduit = -2008132, intCategoryGenericModel = -2000151;

            ParameterChanger nonParameterCase = new(_relatedElements1, true);
            double offset = oRuleParameterSet.GetValueDouble("SEExtension");
            string layoutByType = oRuleParameterSet.GetValueString("LayoutRule");
            string layoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
            string justification = oRuleParameterSet.GetValueString("Justification");
            double rotation = oRuleParameterSet.GetValueDouble("Rotation");

            // The layout rule and justification are stored as integer strings. A non-numeric value
            // throws here, before the row loop and outside any catch, so the exception reaches the
            // caller.
            LayoutRule layoutRule = (LayoutRule)Conversions.ToInteger(layoutByType);
            Justification layoutJustify = (Justification)Conversions.ToInteger(justification);
            double layoutSpacing = 0.0d;
            int numberOfInstances = 0;
            bool setByNumberOfInstances = false;
            // Only FixedDistance and FixedNumber set anything. Any other rule leaves the spacing
            // at 0 and the count at 0 with setByNumberOfInstances false.
            switch (layoutRule)
            {
                case LayoutRule.FixedDistance: //fixed distance
                    layoutSpacing = Conversions.ToDouble(layoutRuleValue);
                    break;
                case LayoutRule.FixedNumber:
                    numberOfInstances = Conversions.ToInteger(layoutRuleValue);
                    setByNumberOfInstances = true;
                    break;
            }

            double layoutSpacingOrig = offset;
            double layoutSpacingInternal = offset;
            double valueFeet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(layoutSpacingOrig, uiApp.ActiveUIDocument.Document);
            double valueFeet2 = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(layoutSpacingInternal, uiApp.ActiveUIDocument.Document);
            double LayoutSpacingInternalFeet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(layoutSpacing, uiApp.ActiveUIDocument.Document);
            double familyDefaultRotation = UnitsToApiConversionExtensionMethods.Document_Angle_DUT_ToApi(rotation, uiApp.ActiveUIDocument.Document);
            // The rotation is negated before use, so a Rotation that converts to π/2 rotates the
            // reference vector by −π/2.
            familyDefaultRotation *= -1.0d;
            foreach (DataRow myrow in _relatedElements1.Rows)
            {
                try
                {
                    Element curElement = (Element)myrow["ElementObject"];
                    // Elements that belong to a document other than the active one, such as linked
                    // elements, are skipped.
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, curElement.Document)) continue;
                    if (curElement.Location is null) continue;
                    Location location = curElement.Location;
                    if (location is not LocationCurve) continue;
                    Curve curve = ((LocationCurve)location).Curve;
                    if (curve is not Line) continue;

                    // Only lines that IsLineVertical reports as True are used; False and the third
                    // TriState value both skip the element.
                    if (LineUtils.IsLineVertical((Line)curve) != TriState.True) continue;

                    if (curve is not Line)
                    { continue; }

                    // MEP curves for which IfToGetWHFromConnectors returns true are left out of
                    // this placement.
                    if (curElement is MEPCurve && IfToGetWHFromConnectors((MEPCurve)curElement)) continue;

                    Line line = (Line)curve;
                    XYZ P0 = CurveUtils.GetEndPoint(line, 0);
                    XYZ P1 = CurveUtils.GetEndPoint(line, 1);
                    // The line is rebuilt so it always runs from the lower endpoint to the higher
                    // one. With P0.Z = 10 and P1.Z = 0, the new line starts at P1, so the points
                    // and the start extension are measured from the bottom.
                    if (P0.Z > P1.Z) line = LineUtils.NewLineBound(P1, P0);

                    double startExtension = 0d;
                    double endExtension = 0d;
                    SEExtensionOption extensionOption = SEExtensionOption.Undefined;
                    List<XYZ> pointsOnLine = GetPointsOnLine_new(line, valueFeet, valueFeet2, setByNumberOfInstances, numberOfInstances,
                        LayoutSpacingInternalFeet, layoutJustify, ref startExtension, ref endExtension, ref extensionOption);

                    // A null list means no points could be laid out, and the element is skipped.
                    if (pointsOnLine is null) continue;

                    // One relationship id is made per source element and shared by every instance
                    // placed on it, so HangersManager can group them.
                    Guid relationshipGuid = Guid.NewGuid();
                    string relationship = relationshipGuid.ToString();

                    foreach (var pointXYZ in pointsOnLine)
                    {
                        Face hostFace = null;
                        XYZ faceNormal = null;
                        // The project Y axis, turned about Z by the negated rotation, is the
                        // direction handed to GetInsertionData, which returns the face and normal
                        // used for insertion.
                        XYZ vector = VectorUtils.RotateVectorAroundZ(new XYZ(0, 1, 0).Normalize(), familyDefaultRotation);
                        GetInsertionData(uiApp, curElement, pointXYZ, vector, ref faceNormal, ref hostFace);


                        XYZ pointNormalized = new XYZ(0.0d, 0.0d, 0.0d);
                        FamilyInstance familyInstance = InsetElementFace(uiApp, faceNormal, pointNormalized, hostFace, oFamilySymbol);

                        try { uiApp.ActiveUIDocument.Document.Regenerate(); } catch (Exception exa) { }
                        try { uiApp.ActiveUIDocument.Document.Regenerate(); } catch (Exception exb) { }

                        // When no host face was found, the parameter processing is skipped, but
                        // the instance is still registered with HangersManager below.
                        if (hostFace is not null)
                        {
                            long categoryId = curElement.Category.Id.IntOrLong();
                            // Ducts, pipes, cable trays, conduits and generic models use the
                            // overload without the rewriteParameters flag; every other category
                            // uses the ref overload that honours it.
                            if (categoryId == intCategoryDuctCurves || categoryId == intCategoryPipeCurves || categoryId == intCategoryCableTray || categoryId == intCategoryConduit || categoryId == intCategoryGenericModel)
                            {
                                ProceedFaceFamilyInstance(uiApp, curElement, familyInstance, oElementSet, nonParameterCase, true);
                            }
                            else
                            {
                                ProceedFaceFamilyInstance(uiApp, ref curElement, ref familyInstance, ref nonParameterCase, oElementSet, true, rewriteParameters);
                            }
                        }

                        // The rule item's parameters are replaced with the current set before each
                        // registration, so the stored rule reflects this run's settings.
                        rci.RuleParameters = oRuleParameterSet;
                        HangersManager.AddRule(familyInstance, curElement, rci, relationship);
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one row is written to the trace output, and the loop moves on
                    // to the next row.
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }



        /// <summary>
        /// Works like the vertical variant but only for non-vertical straight lines. Each point is
        /// shifted perpendicular to the line in plan by the converted Offset, and each inserted
        /// instance is added to oElementSet.
        /// </summary>
        private void InsetElementsLine_new(UIApplication uiApp, RuleParameterSet oRuleParameterSet, FamilySymbol oFamilySymbol, InsertedElementData oElementSet)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            ParameterChanger nonParameterCase = new(_relatedElements1, true);

            double offset = oRuleParameterSet.GetValueDouble("Offset");

            double elevation = oRuleParameterSet.GetValueDouble("Elevation");

            // LayoutDirection is read as a double and rounded to an int. Math.Round uses banker's
            // rounding, so 2.5 becomes 2. Because of the checked cast, a value outside the int
            // range throws outside the row loop.
            double @double = oRuleParameterSet.GetValueDouble("LayoutDirection");

            double SEExtension = oRuleParameterSet.GetValueDouble("SEExtension");

            string layoutRuleText = oRuleParameterSet.GetValueString("LayoutRule");

            string LayoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");

            string justificationText = oRuleParameterSet.GetValueString("Justification");

            LayoutRule rule = (LayoutRule)Conversions.ToInteger(layoutRuleText);
            Justification layoutJustify = (Justification)Conversions.ToInteger(justificationText);
            int layoutDirection = checked((int)Math.Round(@double));
            double LayoutSpacing = 0.0d;
            int numberOfInstances = 0;
            bool setByNumberOfInstances = false;
            switch (rule)
            {
                case LayoutRule.FixedDistance: //fixed distance
                    LayoutSpacing = Conversions.ToDouble(LayoutRuleValue);
                    break;
                case LayoutRule.FixedNumber:
                    numberOfInstances = Conversions.ToInteger(LayoutRuleValue);
                    setByNumberOfInstances = true;
                    break;
            }

            double offsetOrig = SEExtension;
            double elevationOrig = SEExtension;
            double offsetFeet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offsetOrig, uiApp.ActiveUIDocument.Document);
            double elevationFeet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elevationOrig, uiApp.ActiveUIDocument.Document);
            double LayoutSpacingInternalFeet = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(LayoutSpacing, uiApp.ActiveUIDocument.Document);
            double elementElevationAbove = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elevation, uiApp.ActiveUIDocument.Document);
            double offsetContourDouble = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offset, uiApp.ActiveUIDocument.Document);
            foreach (DataRow myrow in _relatedElements1.Rows)
            {
                try
                {
                    Element curElement = (Element)myrow["ElementObject"];
                    ElementInfo elementInfo = new ElementInfo(curElement);
                    elementInfo.SetLevelObjectByName();
                    Level baseLevel = elementInfo.LevelObject;
                    // The free host offset parameter is tried first; when it returns null, the
                    // elevation-from-level parameter is read instead.
                    object elementLevelElevation = ParameterUtilsAc.GetParameterValue(curElement, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                    if (elementLevelElevation is null) elementLevelElevation = ParameterUtilsAc.GetParameterValue(curElement, BuiltInParameter.ELEM_ELEVATION_FROM_LEVEL);

                    double levelElevation;
                    if (elementLevelElevation is not null)
                    {
                        levelElevation = Conversions.ToDouble(elementLevelElevation);
                    }

                    // The level and parameter reads above run before this check. An element from
                    // another document can still throw there, and the row's catch swallows that.
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, curElement.Document)) continue;
                    if (curElement.Location is null)
                        continue;
                    Location location = curElement.Location;
                    if (location is not LocationCurve)
                        continue;
                    Curve curve = ((LocationCurve)location).Curve;
                    if (curve is not Line)
                    {
                        continue;
                    }

                    // Only lines reported as False, meaning surely not vertical, are processed, so
                    // this method and the vertical one never handle the same element.
                    if (LineUtils.IsLineVertical((Line)curve) != TriState.False)
                    {
                        continue;
                    }

                    XYZ lineVectorParallel = VectorUtils.GetVectorOfCurveByXY(curve);

                    // The plan direction crossed with +Z gives a horizontal perpendicular. For a
                    // direction of (1,0,0), the cross product is (0,−1,0), so a positive Offset
                    // moves points to the right of the line's direction of travel.
                    XYZ lineVector = lineVectorParallel.CrossProduct(new XYZ(0, 0, 1)).Normalize();

                    Curve tempCurve = curve;
                    double offsetFeetTemp = offsetFeet;
                    double elevationFeetTemp = elevationFeet;
                    bool setByNumberOfInstancesTemp = setByNumberOfInstances;
                    int numberOfInstancesTemp = numberOfInstances;
                    double LayoutSpacingInternalFeetTemp = LayoutSpacingInternalFeet;
                    Justification layoutJustifyTemp = layoutJustify;
                    double startExtension = 0d;
                    double endExtension = 0d;
                    SEExtensionOption extensionOption = SEExtensionOption.Undefined;
                    List<XYZ> returnedList = GetPointsOnLine_new(tempCurve, offsetFeetTemp, elevationFeetTemp,
                        setByNumberOfInstancesTemp, numberOfInstancesTemp, LayoutSpacingInternalFeetTemp, layoutJustifyTemp, ref startExtension, ref endExtension, ref extensionOption);

                    if (returnedList is null) continue;
                    foreach (XYZ pointXYZ in returnedList)
                    {
                        // With a converted Offset of 0.5 and a line running along +X, each point
                        // moves by (0,−0.5,0).
                        XYZ pointOffset = pointXYZ + lineVector * offsetContourDouble;
                        FamilyInstance insertedElement = null;
                        FamilyHostingBehavior hostingBehavior = HostUtils.GetFamilyHostingBehavior(oFamilySymbol);
                        // Face-based and ceiling-hosted symbols are placed through
                        // InsetElementCeiling. Any other symbol is created as a non-structural
                        // instance hosted on the source element.
                        if (hostingBehavior == FamilyHostingBehavior.Face || hostingBehavior == FamilyHostingBehavior.Ceiling)
                        {
                            InsetElementCeiling(uiApp, oFamilySymbol, pointOffset, ref insertedElement);
                        }
                        else
                        {
                            insertedElement = LanmeNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, pointOffset, oFamilySymbol, curElement, StructuralType.NonStructural);
                        }

                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                        if (insertedElement is not null)
                        {
                            // The new instance is rotated to follow the source element before its
                            // offset is set.
                            base.RotateFamilyInstance(curElement, insertedElement, false);
                            try
                            {
                                // The offset is the point's height above the element's level plus
                                // the converted Elevation. A point at Z 12 on a level at 10 with
                                // an Elevation of 1 gives 3. If no level was found, this throws,
                                // the inner catch swallows it, and the offset is left unset.
                                double pointZ = pointOffset.Z - baseLevel.Elevation + elementElevationAbove;
                                ParameterUtilsAc.SetParameterValue(insertedElement, BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM, pointZ);
                            }
                            catch (Exception ex)
                            {
                            }

                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            // Only instances that were actually created are recorded, paired with
                            // the element they were placed along.
                            oElementSet.AddItem(curElement, insertedElement);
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
