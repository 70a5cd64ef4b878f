/*
 * Lays out a run of family instances along the room boundary segment beside each existing
 * wall-hosted element in the rule's rows. For every row it resolves the element, wall, room and
 * nearest boundary segment. It then measures a span of the element's width plus the horizontal
 * offset on each side along that segment, and picks start and end points from justification and
 * layout direction. GetPointsOnLine_new turns that span into host points from the count or
 * spacing. Each point goes to the placement routine for the host type, and SetParameterChanger
 * finishes each created instance. Failed insertions are counted and reported together at the end.
 */
#pragma warning disable CS0108, CS0114, CS8618

using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using static System.Math;

using LanmeNo.Common;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.MepUtils;

using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;

namespace LanmeNo.Revit.Extentions.VB;

using SpatialElement = Autodesk.Revit.DB.SpatialElement;

public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
{
    /// <summary>
    /// Unlike the single-placement overload, this one places several instances per row from number
    /// and distance under the given layout rule. oElementSet is passed by ref down to
    /// SetParameterChanger, which records each created pair.
    /// </summary>
    private void InsetElements2Wall(UIApplication uiApp, ref InsertedElementData oElementSet, 
                                    FamilySymbol oFamilySymbol, 
                                    double HorizontalOffset, 
                                    double elevation, 
                                    double offset,
                                    Extentions.InsertElements.InsertElements.Justification _justification, 
                                    Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, 
                                    Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule _layoutRule, 
                                    int number, 
                                    double distance, 
                                    Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection)
    {
        List<DataRow> rows = null;
        var parameterChanger = new ParameterChanger(_relatedElements1, true);
        var _CurveDirection = new XYZ(0, 0, 1);
        // Insertion failures are counted across all rows, and only the last error text is kept,
        // for a single summary after the loop.
        var failedInsertions = 0;
        string lastInsertError = null;
        try
        {
            if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
            {
                UtilitiesVB.ShowMessage("message100");
                return;
            }
            rows = GetRows();
            if (rows == null)
                return;
        }
        catch (Exception ex)
        {
            // The VB error state is set and then cleared, so the exception is dropped. Nothing is
            // inserted when the active-document check or row retrieval fails.
            ProjectData.SetProjectError(ex);
            var ex1 = ex;
            ProjectData.ClearProjectError();
            return;
        }

        for (int j = 0; j <= rows.Count - 1; j++)
        {
            try
            {
                var row = rows[j];
                var _relatedElement = GetElement(uiApp, row, false);
                if (_relatedElement == null)
                    continue;
                // An element that is not a FamilyInstance throws on this cast, as does a non-wall
                // host at the Wall cast below; the row catch then skips the row.
                var _relatedFamilyInstance = (FamilyInstance)_relatedElement;

                if (_relatedFamilyInstance is null || _relatedFamilyInstance.Location is null)
                    continue;

                var relatedInstance = new ElementInfoCS(_relatedFamilyInstance, true);
                if (relatedInstance is null)
                    continue;

                // Rows whose element has no level or no host are skipped.
                if (relatedInstance.LevelObject is null | relatedInstance.HostElement is null)
                    continue;

                var oWall = (Wall)relatedInstance.HostElement;

                var _RealtedLocationPointPoint = LocationUtils.GetLocationPointPoint(_relatedFamilyInstance);

                var spatialelement = ElementInfoCS.GetSpatialElement(relatedInstance, false);
                if (spatialelement is null)
                    continue;
                // spatiallocationpoint is the room's location point, which Wall mode uses to
                // choose the wall face nearest the room.
                var spatiallocationpoint = LocationUtils.GetLocationPointPoint(spatialelement);
                FamilyInstance oInstanceElement = null;
                var _pr = _RealtedLocationPointPoint + _relatedFamilyInstance.FacingOrientation.Normalize() * (oWall.Width + 0.1);
                // The element's plan position at the room's elevation, against which boundary
                // segments are matched.
                var _p = new XYZ(_RealtedLocationPointPoint.X, _RealtedLocationPointPoint.Y, ((LocationPoint)spatialelement.Location).Point.Z);
                Line HostCurve = null;

                var _boundaryCurves = RoomWalls.GetBoundaryCurves(spatialelement, oWall);
                if (_boundaryCurves is null)
                    continue;
                if (_boundaryCurves.Count == 0)
                    continue;
                // The first boundary segment whose projection of the element location lies within
                // one wall thickness of _p becomes the host curve. The foreach casts each curve to
                // Line, so a curved segment throws and the row is skipped.
                foreach (Line line in _boundaryCurves)
                {
                    var _p1 = ProjectionUtils.GetPointProjected(line, _RealtedLocationPointPoint);
                    if (_p.DistanceTo(_p1) < oWall.Width)
                    {
                        HostCurve = line;
                        break;
                    }
                }

                if (HostCurve is null)
                    continue;

                var _Justification = _justification;
                var _LayoutRule = _layoutRule;
                var Num = number;

                double _RealtedWidth = 0;
                double _RealtedHeight = 0;
                RoomWalls.GetWidthAndHeight(_relatedFamilyInstance, ref _RealtedWidth, ref _RealtedHeight);

                XYZ _Direction = null;
                XYZ _DirectionPlus = null;
                XYZ _DirectionMinus = null;
                XYZ _centerPoint = null;
                _centerPoint = new XYZ(CurveUtils.GetEndPoint(HostCurve, 0).X, CurveUtils.GetEndPoint(HostCurve, 0).Y, CurveUtils.GetEndPoint(HostCurve, 0).Z);
                _Direction = (new XYZ(CurveUtils.GetEndPoint(HostCurve, 1).X, CurveUtils.GetEndPoint(HostCurve, 1).Y, CurveUtils.GetEndPoint(HostCurve, 1).Z) - _centerPoint).Normalize();
                _DirectionPlus = _Direction;
                _DirectionMinus = _Direction * -1;

                // The span reaches width/2 + HorizontalOffset each way along the segment. Width 3
                // and offset 0.5 put the plus and minus points 2 from _p and make _distance 4.
                // When the two points coincide, for example with width 0 and offset 0, the layout
                // collapses to one centred instance by spacing.
                var _plusPoint = _p + _DirectionPlus * (_RealtedWidth / 2 + HorizontalOffset);
                var _minusPoint = _p + _DirectionMinus * (_RealtedWidth / 2 + HorizontalOffset);
                if (Abs(_plusPoint.DistanceTo(_minusPoint)) < 0.001)
                {
                    _Justification = Extentions.InsertElements.InsertElements.Justification.Center;
                    _LayoutRule = Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.Spacing;
                    Num = 1;
                }

                var _ptPlus = new XYZ(_plusPoint.X, _plusPoint.Y, _plusPoint.Z);
                var _ptMinus = new XYZ(_minusPoint.X, _minusPoint.Y, _minusPoint.Z);
                var _distance = _ptPlus.DistanceTo(_ptMinus);
                XYZ _startingPoint = null;
                XYZ _startingEndPoint = null;
                // Left and Fill start at the plus point, Right at the minus point and Center at
                // the midpoint. Any other justification leaves the start null, and the row is
                // skipped.
                switch (_Justification)
                {
                    case Extentions.InsertElements.InsertElements.Justification.Left:
                    case Extentions.InsertElements.InsertElements.Justification.Fill:
                        {
                            _startingPoint = _ptPlus;
                            break;
                        }

                    case Extentions.InsertElements.InsertElements.Justification.Right:
                        {
                            _startingPoint = _ptMinus;
                            break;
                        }

                    case Extentions.InsertElements.InsertElements.Justification.Center:
                        {
                            if (Abs(_ptPlus.DistanceTo(_ptMinus)) < 0.001)
                            {
                                _startingPoint = _ptPlus;
                                break;
                            }
                            else
                            {
                                _startingPoint = CurveUtils.GetMiddlePointOfCurve(LineUtils.NewLineBound(_ptPlus, _ptMinus));
                            }

                            break;
                        }
                }

                if (_startingPoint is null)
                    continue;

                // The run goes _distance from the start along the segment, reversed for
                // LayoutDirection.Left. With the numbers above and Left justification, a Left
                // direction runs from _p + 2 to _p - 2, covering the element span. Any other
                // direction runs from _p + 2 to _p + 6.
                if (_layoutDirection == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Left)
                {
                    _Direction = _Direction * -1;
                }

                _startingEndPoint = _startingPoint + _Direction * _distance;
                // Fill ignores the direction and always covers exactly the plus-to-minus span.
                if (_Justification == Extentions.InsertElements.InsertElements.Justification.Fill)
                {
                    _startingPoint = _ptPlus;
                    _startingEndPoint = _ptMinus;
                }

                var _IsWithSpace = false;

                // Only the Spacing rule sets the spacing flag passed to GetPointsOnLine_new.
                if (_LayoutRule == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.Spacing)
                {
                    _IsWithSpace = true;
                }

                Line _line = null;
                if (_startingPoint.DistanceTo(_startingEndPoint) < 0.001)
                {
                    _line = LineUtils.NewLineBound(_startingPoint, _startingPoint + _Direction * 0.5);
                }
                else
                {
                    _line = LineUtils.NewLineBound(_startingPoint, _startingEndPoint);
                }

                List<XYZ> _hostpoints = null;
                double _CenterLineWithSpace = 0;
                double _CenterLineSpace = 0;
                Extentions.InsertElements.InsertElements.SEExtensionOption _seExtensionOption = Extentions.InsertElements.InsertElements.SEExtensionOption.None;
                // Fill with Left direction generates points with Fill justification, and Fill with
                // Right direction uses Center justification. Fill with any other direction leaves
                // the points null and skips the row. Non-Fill layouts always generate from the
                // line start with Left justification.
                if (_Justification == Extentions.InsertElements.InsertElements.Justification.Fill)
                {
                    if (_layoutDirection == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Left)
                    {
                        _hostpoints = GetPointsOnLine_new(_line, 0, 0, _IsWithSpace, Num, distance, Extentions.InsertElements.InsertElements.Justification.Fill, ref _CenterLineSpace, ref _CenterLineWithSpace, ref _seExtensionOption);
                    }
                    else if (_layoutDirection == Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Right)
                    {
                        _hostpoints = GetPointsOnLine_new(_line, 0, 0, _IsWithSpace, Num, distance, Extentions.InsertElements.InsertElements.Justification.Center, ref _CenterLineWithSpace, ref _CenterLineSpace, ref _seExtensionOption);
                    }
                }
                else
                {
                    _hostpoints = GetPointsOnLine_new(_line, 0, 0, _IsWithSpace, Num, distance, Extentions.InsertElements.InsertElements.Justification.Left, ref _CenterLineSpace, ref _CenterLineWithSpace, ref _seExtensionOption);
                }

                if (_hostpoints is null)
                    continue;

                {
                    var withBlock = _hostpoints;
                    for (int i = 0; i <= withBlock.Count - 1; i++)
                    {
                        try
                        {
                            oInstanceElement = null;
                            if (hostType == Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face)
                                InsetElementFace(uiApp, oFamilySymbol, oWall, withBlock[i], spatialelement, elevation, HostCurve, ref oInstanceElement);
                            else if (hostType == Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall)
                                InsetElementWall(uiApp, oFamilySymbol, oWall, withBlock[i], spatiallocationpoint, elevation, HostCurve, LevelUtils.Level(_relatedFamilyInstance), ref oInstanceElement, spatialelement);
                            else if (hostType == Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Point)
                                InsetElementPoint(uiApp, oFamilySymbol, withBlock[i], _relatedFamilyInstance, oWall, spatialelement, HostCurve, offset, elevation, ref oInstanceElement);
                            else if (hostType == Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line)
                            {
                                // Line mode builds one element between each consecutive pair of
                                // points, so the first point only opens the first segment; 4
                                // points give 3 line elements.
                                if (i == 0)
                                    continue;
                                InsetElementLine(uiApp, oFamilySymbol, withBlock[i - 1], withBlock[i], _relatedFamilyInstance, oWall, spatialelement, HostCurve, offset, elevation, ref oInstanceElement);
                            }
                            else
                                InsetElementCeiling(uiApp, oFamilySymbol, withBlock[i], _relatedFamilyInstance, oWall, spatialelement, HostCurve, offset, elevation, ref oInstanceElement);

                            // Runs after every point and does nothing when creation left the
                            // instance null.
                            SetParameterChanger(ref oInstanceElement, ref _relatedFamilyInstance, ref oElementSet, ref parameterChanger, hostType, offset);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            var ex2 = ex;
                            failedInsertions++;
                            lastInsertError = ex2.Message;
                            ProjectData.ClearProjectError();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex3 = ex;
                ProjectData.ClearProjectError();
            }
        }
        // One dialog covers all point-level failures, for example "3 element(s) could not be
        // placed" followed by the last error message. Failures caught at row level are not
        // counted.
        if (failedInsertions > 0)
            TaskDialog.Show("Insert elements", failedInsertions + " element(s) could not be placed: " + lastInsertError);
    }

    /// <summary>
    /// Finishes one created instance and adds it to a plain ElementSet. The phase-created value
    /// comes from the related instance, and the offset parameter name is built from the host type.
    /// Parameters are then copied from the related instance, and the instance's own document is
    /// regenerated. Phase and regeneration errors are ignored. Any other failure is swallowed by
    /// the outer catch, and the instance is then not added.
    /// </summary>
    private void SetParameterChanger(ref FamilyInstance oFamilyInstance, ref FamilyInstance relatedFamilyInstance, ref ElementSet oElementSet, ref ParameterChanger oParameterChanger, Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, double offset)
    {
        try
        {
            if (oFamilyInstance is not null)
            {
                try
                {
                    var _relatedPhase = PhaseUtils.GetPhase(relatedFamilyInstance);
                    oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(_relatedPhase.Id);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var ex1 = ex;
                    ProjectData.ClearProjectError();
                }

                var _ln = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                ParameterUtilsAc.SetParameterValue(oFamilyInstance, _ln, offset);
                oParameterChanger.Change(relatedFamilyInstance, oFamilyInstance, true);
                _relatedElementsParametersChanged = true;
                try
                {
                    oFamilyInstance.Document.Regenerate();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var ex2 = ex;
                    ProjectData.ClearProjectError();
                }

                oElementSet.Insert(oFamilyInstance);
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            var ex3 = ex;
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Same steps as the ElementSet overload, but records the related instance together with the
    /// new one through AddItem. The layout loop calls this overload, since it passes an
    /// InsertedElementData.
    /// </summary>
    private void SetParameterChanger(ref FamilyInstance oFamilyInstance, 
                                     ref FamilyInstance relatedFamilyInstance, 
                                     ref InsertedElementData oElementSet, 
                                     ref ParameterChanger oParameterChanger, 
                                     Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, 
                                     double offset)
    {
        try
        {
            if (oFamilyInstance is not null)
            {
                try
                {
                    var _relatedPhase = PhaseUtils.GetPhase(relatedFamilyInstance);
                    oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(_relatedPhase.Id);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var ex1 = ex;
                    ProjectData.ClearProjectError();
                }

                var _ln = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                ParameterUtilsAc.SetParameterValue(oFamilyInstance, _ln, offset);
                oParameterChanger.Change(relatedFamilyInstance, oFamilyInstance, true);
                _relatedElementsParametersChanged = true;
                try
                {
                    oFamilyInstance.Document.Regenerate();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var ex2 = ex;
                    ProjectData.ClearProjectError();
                }

                oElementSet.AddItem(relatedFamilyInstance, oFamilyInstance);
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            var ex3 = ex;
            ProjectData.ClearProjectError();
        }
    }
}
