/*
 * Turns one saved insertion rule into a call to the matching placement routine, and works out the
 * start and end of a placement span beside an existing family instance.
 * InsetElementsElementsInWall reads the rule's text, number and flag values and converts lengths
 * from document display units to Revit internal units. It casts the numeric codes to the rule
 * enums, then picks InsetElements2Wall or InsetElements2WallByRoomPerimeter from the host type and
 * the distribution settings. GetStartEndPoints stands alone: it measures the related instance's
 * width along a guide line, widens it by a horizontal offset and returns a span placed by
 * justification and direction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.UnitUtilities;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using DocumentInfo = LanmeNo.ElementExtentions.DocumentInfo;
using LocationUtils = LanmeNo.Geometry.LocationUtils;
using Math = System.Math;
using RuleParameters = LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using StorageClasses = LanmeNo.ElementExtentions.StorageClasses;
using CurveUtils = LanmeNo.Geometry.CurveUtils;
using LineUtils = LanmeNo.Geometry.LineUtils;

namespace LanmeNo.Revit.Extentions.VB
{
    
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
    {


        /// <summary>
        /// Dispatches one rule for one family symbol. It creates nothing itself but forwards the
        /// converted settings, together with oElementSet, to one placement routine. A host type
        /// outside the handled cases, or a setting combination that matches no branch, places
        /// nothing and raises no error.
        /// </summary>
        private void InsetElementsElementsInWall(UIApplication uiApp, 
            RuleParameters.RuleParameterSet oRuleParameterSet, 
            FamilySymbol oFamilySymbol, 
            StorageClasses.InsertedElementData oElementSet, 
            Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem oRulesConfigurationItem)
        {
            // Elevation, Offset and SEExtension are read as lengths in the document's display
            // units; they are converted below before any geometry use.
            double _elevation = oRuleParameterSet.GetValueDouble("Elevation");
            double _offset = oRuleParameterSet.GetValueDouble("Offset");
            double _soExtension = oRuleParameterSet.GetValueDouble("SEExtension");
            // The enum-backed settings are held as text containing the numeric enum value, so each
            // is parsed with Conversions.ToInteger and cast; a non-numeric string makes that
            // conversion throw.
            string _distributionBy = oRuleParameterSet.GetValueString("DistributionBy");
            string _distributionOn = oRuleParameterSet.GetValueString("DistributionOn");
            string _layoutDirection = oRuleParameterSet.GetValueString("LayoutDirection");
            string _layoutRule = oRuleParameterSet.GetValueString("LayoutRule");
            string _layoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
            string _justification = oRuleParameterSet.GetValueString("Justification");
            string _group = Conversions.ToString(oRuleParameterSet.GetValueBoolean("Group"));

            // Converted to Revit internal length units (feet), which the placement routines
            // receive; for example a 1200 mm elevation in a metric document becomes about 3.937
            // ft.
            double _elevation_ft = _elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double _offset_ft = _offset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double _soExtension_ft = _soExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

            Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy _DistributionBy = (Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy)Conversions.ToInteger(_distributionBy);
            Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn _DistributionOn = (Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn)Conversions.ToInteger(_distributionOn);
            Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule _LayoutRule = (Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule)Conversions.ToInteger(_layoutRule);
            Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _LayoutDirection = (Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection)Conversions.ToInteger(_layoutDirection);
            Extentions.InsertElements.InsertElements.Justification _Justification = (Extentions.InsertElements.InsertElements.Justification)Conversions.ToInteger(_justification);

            // Only one of these two is filled, depending on the layout rule; the other stays 0.
            // For any other layout rule both stay 0 and are still passed on.
            double _layoutRuleValueInFeet = 0.0;
            int _layoutRuleValueRows = 0;

            // LayoutRuleValue is a length for MaximumHorizontalSpacing, converted like the other
            // lengths (600 mm becomes about 1.969 ft), and a row count for FixedNumberOfRows,
            // where "1" gives 1.
            switch (_LayoutRule)
            {
                case Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaximumHorizontalSpacing:
                    _layoutRuleValueInFeet = Conversions.ToDouble(_layoutRuleValue).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                    break;
                case Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedNumberOfRows:
                    _layoutRuleValueRows = Conversions.ToInteger(_layoutRuleValue);
                    break;
            }

            // The host type comes from the configuration item, not from the parameter set, and
            // decides which group of distribution checks applies.
            Extentions.InsertElements.ByCategory.RulesConfiguration.HostType _InsertFamilyType = oRulesConfigurationItem.InsertFamilyType;

            switch (_InsertFamilyType)
            {
                // The branches are tested in order and at most one runs. A one-row count layout
                // uses the per-item overload, a maximum-spacing layout uses the overload taking
                // the layout rule and spacing, and a room-perimeter layout also requires the
                // maximum-spacing rule.
                case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall_Insert:
                    {
                        if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.HostType_Count & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall_And_Passing_SpacingRules & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedNumberOfRows & _layoutRuleValueRows == 1) // Evenly Distributed, One row
                        {
                            // These locals exist only to fill the ref parameters of this overload;
                            // item is passed as null, and whatever the call writes back into them
                            // is not read here.
                            FamilyInstance relatedFamilyInstance = default;
                            Line tmpLine = default;

                            List<DocumentInfo> relatedInfos = default;

                            InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, item: null, ref relatedFamilyInstance, ref tmpLine, ref relatedInfos);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.MaxSpacing & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall) // Evenly Distributed, maxSpacing
                        {
                            // This overload takes oElementSet by ref; since this method's own
                            // parameter is not ref, any replacement stays local to this call.
                            InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.RoomPerimeter & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnRoom_Passing_DistributedOnRoomPerimeter & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaximumHorizontalSpacing)
                        {
                            // The room-perimeter route also receives the row count, but it is only
                            // reached with MaximumHorizontalSpacing, so that count is 0 here.
                            InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }

                        break;
                    }

                // Window-hosting walls are handled exactly like wall inserts: same three
                // conditions, same calls.
                case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall_WindowHost:
                    {
                        if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.HostType_Count & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall_And_Passing_SpacingRules & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedNumberOfRows & _layoutRuleValueRows == 1) // Evenly Distributed, One row
                        {
                            FamilyInstance relatedFamilyInstance = default;
                            Line tmpLine = default;

                            List<DocumentInfo> relatedInfos = default;

                            InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, item: null, ref relatedFamilyInstance, ref tmpLine, ref relatedInfos);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.MaxSpacing & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall) // Evenly Distributed, maxSpacing
                        {
                            InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.RoomPerimeter & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnRoom_Passing_DistributedOnRoomPerimeter & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaximumHorizontalSpacing)
                        {
                            InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }

                        break;
                    }

                // FloorHost and Floor_Insert share one block.
                case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FloorHost:
                case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor_Insert:
                    {
                        // Unlike the wall cases, the one-row branch for floor hosts requires the
                        // room-perimeter DistributionOn value instead of
                        // OnWall_And_Passing_SpacingRules, yet still calls the same wall overload.
                        if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.HostType_Count & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnRoom_Passing_DistributedOnRoomPerimeter & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedNumberOfRows & _layoutRuleValueRows == 1) // Evenly Distributed, One row
                        {
                            FamilyInstance relatedFamilyInstance = default;
                            Line tmpLine = default;

                            List<DocumentInfo> relatedInfos = default;

                            InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, item: null, ref relatedFamilyInstance, ref tmpLine, ref relatedInfos);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.MaxSpacing & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall) // Evenly Distributed, maxSpacing
                        {
                            InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.RoomPerimeter & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnRoom_Passing_DistributedOnRoomPerimeter & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaximumHorizontalSpacing)
                        {
                            InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }

                        break;
                    }

                // Detail hosts take the same first two routes as floors but have no room-perimeter
                // route, so a RoomPerimeter rule places nothing for them.
                case Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Detail:
                    {
                        if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.HostType_Count & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnRoom_Passing_DistributedOnRoomPerimeter & _LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedNumberOfRows & _layoutRuleValueRows == 1) // Evenly Distributed, One row
                        {
                            FamilyInstance relatedFamilyInstance = default;
                            Line tmpLine = default;

                            List<DocumentInfo> relatedInfos = default;

                            InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, item: null, ref relatedFamilyInstance, ref tmpLine, ref relatedInfos);
                        }
                        else if (_DistributionBy == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.MaxSpacing & _DistributionOn == Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.OnWall) // Evenly Distributed, maxSpacing
                        {
                            InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _soExtension_ft, _elevation_ft, _offset_ft, _Justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _layoutRuleValueRows, _layoutRuleValueInFeet, _LayoutDirection);
                        }

                        break;
                    }

                // Any other host type is ignored.
                default:
                    {
                        break;
                    }
            }
        }


        /// <summary>
        /// Builds a span of length width + 2 × horizontalOffset around the related instance's
        /// location point, running along line's direction. The span's end points are written
        /// through the ref parameters, and both become null if any step throws. Only the direction
        /// of line is used, not its position.
        /// </summary>
        private void GetStartEndPoints(UIApplication uiApp, Extentions.InsertElements.InsertElements.Justification _justification, Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection, FamilyInstance relatedFamilyInstance, Line line, double horizontalOffset, ref XYZ pointStart, ref XYZ pointEnd)
        {
            try
            {
                XYZ originPoint = LocationUtils.GetLocationPointPoint(relatedFamilyInstance);

                Extentions.InsertElements.InsertElements.Justification _calcJustification = _justification;

                double widthRelatedFamilyInstance = 0.0;
                double heightRelatedFamilyInstance = 0.0;
                // The width returned here sets the span length.
                Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(relatedFamilyInstance, ref widthRelatedFamilyInstance, ref heightRelatedFamilyInstance);

                XYZ dA = null;
                XYZ dir_1 = null;
                XYZ dir_2 = null;
                XYZ point1 = null;

                point1 = new XYZ(line.GetEndPoint(0).X, line.GetEndPoint(0).Y, line.GetEndPoint(0).Z);

                // Unit vector from the line's first end to its second; dir_2 is its reverse.
                dA = (new XYZ(line.GetEndPoint(1).X, line.GetEndPoint(1).Y, line.GetEndPoint(1).Z) - point1).Normalize();
                dir_1 = dA;
                dir_2 = dA * (-1);

                // p2 and p3 sit symmetrically on either side of the origin, each half the width
                // plus the offset away. For example, origin (0,0,0), a line along +X, width 2 and
                // offset 0.5 give p2 (1.5,0,0), p3 (-1.5,0,0) and dAB 3.
                XYZ p2 = originPoint + dir_1 * (widthRelatedFamilyInstance / 2.0 + horizontalOffset);
                XYZ p3 = originPoint + dir_2 * (widthRelatedFamilyInstance / 2.0 + horizontalOffset);

                // When width plus twice the offset is under 0.001 the two points coincide, so
                // justification is forced to Center, which then takes that single point. Width 2
                // with offset -1 is such a case.
                if (Math.Abs(p2.DistanceTo(p3)) < 0.001)
                    _calcJustification = Extentions.InsertElements.InsertElements.Justification.Center;

                var pLc = new XYZ(p2.X, p2.Y, p2.Z);
                var pRc = new XYZ(p3.X, p3.Y, p3.Z);
                double dAB = pLc.DistanceTo(pRc);
                var L = default(Line);

                // Left and LeftOrBottom start at p2 (toward the line's second end), RightOrTop
                // starts at p3, and Center starts at the midpoint of p2 and p3, which is the
                // origin. In the example these give (1.5,0,0), (-1.5,0,0) and (0,0,0). Any other
                // justification value leaves pointStart as the caller passed it.
                switch (_calcJustification)
                {
                    case Extentions.InsertElements.InsertElements.Justification.Left or Extentions.InsertElements.InsertElements.Justification.LeftOrBottom:
                        {
                            pointStart = pLc;
                            break;
                        }

                    case Extentions.InsertElements.InsertElements.Justification.RightOrTop:
                        {
                            pointStart = pRc;
                            break;
                        }

                    case Extentions.InsertElements.InsertElements.Justification.Center:
                        {
                            if (Math.Abs(pLc.DistanceTo(pRc)) < 0.001)
                            {
                                pointStart = pLc;
                            }
                            else
                            {
                                L = LineUtils.NewLineBound(pLc, pRc);
                                pointStart = CurveUtils.GetMiddlePointOfCurve(L);
                            }

                            break;
                        }
                }

                // LayoutDirection.Left reverses the run so it extends toward the line's first end;
                // every other direction runs toward its second end.
                if (_layoutDirection == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Left)
                    dir_1 *= -1.0;

                // The end is always one span length from the start. Left justification with a
                // non-Left direction gives (1.5,0,0) to (4.5,0,0); with Left direction the end is
                // (-1.5,0,0). Center with a non-Left direction gives (0,0,0) to (3,0,0).
                pointEnd = pointStart + dir_1 * dAB;
            }
            catch (Exception ex)
            {
                // VB-style error bookkeeping: the exception is recorded and then cleared, and both
                // outputs are nulled, so a failure reaches callers as null points rather than as
                // an exception.
                ProjectData.SetProjectError(ex);
                Exception exception = ex;

                pointStart = null;
                pointEnd = null;
                ProjectData.ClearProjectError();
            }
        }
    }
}
