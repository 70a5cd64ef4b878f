/*
 * Two routines place instances of a family symbol onto faces of the elements listed in
 * `_relatedElements1`, and record each placement in the passed `InsertedElementData`. The first
 * intersects each element's straight location line with the element's own geometry and places one
 * instance per hit, oriented by `RotateZ1`. It then checks every placement with `Check4RotateZ1`
 * and, for a host with a failed placement, deletes all of that host's placements and retries the
 * host on the next pass. The second collects every beam in the active document with its top bound
 * line, and places an instance wherever a beam line meets a related element of the column category
 * exactly once. It chooses a detail or " UP" symbol from beam parameters and level elevation. Both
 * catch exceptions per element and per placement, so one failure does not stop the rest, and both
 * set `_relatedElementsParametersChanged` after copying parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB;

public partial class ElementInserRules : LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
{
    /// <summary>
    /// Places instances at the intersections of each related element's location line with that
    /// element's geometry. It repeats only for hosts whose placements fail `Check4RotateZ1`.
    /// `oRuleParameterSet` is not read here.
    /// </summary>
    public void InsetElementsFaceLocationCurveIntersection_new(UIApplication uiApp, FamilySymbol oFamilySymbol, LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet)
    {
      // Counts passes of the retry loop below.
      int attempt = 0;
      // This local is never set to true, so the "Beam Detail Type" lookup always runs.
      bool ignoreDetailType = false;
      Family family = oFamilySymbol.Family;
      // Copies parameter values from a host element onto the instances placed on it, using the
      // same related-elements table.
      ParameterChanger parameterChanger = new ParameterChanger(this._relatedElements1, true);
      Ac.Mui.Localization.GetString("lbElement");
      // A set, so an element listed in several rows is processed once per pass. It is the first
      // pass's work list and is later replaced by the hosts that need a retry.
      HashSet<Element> elementSet = new HashSet<Element>();
      foreach (DataRow relatedElement in (InternalDataCollectionBase) this._relatedElements1.Rows)
      {
        try
        {
          Element element = (Element) relatedElement["ElementObject"];
          elementSet.Add(element);
        }
        catch (Exception ex)
        {
          // `SetProjectError` followed at once by `ClearProjectError` records the exception in the
          // VB error state and discards it, so a row whose `ElementObject` cannot be cast is
          // skipped silently.
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
      }
      // Each pass places instances for the hosts in `elementSet`. The loop runs again only while
      // the check step leaves hosts to retry.
      do
      {
        // Collects this pass's placements with their host, line, point and face, for the check
        // that follows the placement loop.
        List<ElementInserRules.InsertedElementInfo> insertedElementInfoList = new List<ElementInserRules.InsertedElementInfo>();
        foreach (Element element in elementSet)
        {
          try
          {
            // Starts from the passed symbol and may be replaced by a detail type of the same
            // family.
            FamilySymbol symbol = oFamilySymbol;
            if (!ignoreDetailType)
            {
              string parameterValueString = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(element, "Beam Detail Type");
              // An empty value keeps the default symbol. A value naming no symbol in the family
              // skips the whole element, so it gets no instances.
              if (Operators.CompareString(parameterValueString, "", false) != 0)
              {
                FamilySymbol detailSymbol = LanmeNo.ElementUtils.ElementInfoUtils.GetSymbol(family, parameterValueString);
                if ((object) detailSymbol != null)
                  symbol = detailSymbol;
                else
                  continue;
              }
            }
            // Only elements in the active UI document whose location is a `LocationCurve` holding
            // a `Line` are handled; all others fall through without any placement.
            if (LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, element.Document))
            {
              if (element.Location != null)
              {
                if (element.Location is LocationCurve)
                {
                  if (((LocationCurve) element.Location).Curve is Line)
                  {
                    // The recalculated curve is the reference line passed to `RotateZ1` and stored
                    // with each placement.
                    Curve curveRecalculated = LanmeNo.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(element);
                    LanmeNo.Geometry.ElementGeometryType elementGeometryType = LanmeNo.Geometry.GeometryObjectUtils.GetElementGeometryType(element);
                    List<Face> instanceFaces = (List<Face>) null;
                    List<Face> intersectionFaces = (List<Face>) null;
                    // For instance geometry, a bound line along local X from -L to +L, where L is
                    // the curve length (e.g. L = 10 gives (-10,0,0) to (10,0,0)), is intersected
                    // in local coordinates. Only its `instanceFaces` output is used here.
                    if (elementGeometryType == LanmeNo.Geometry.ElementGeometryType.GeometryInstance)
                      LanmeNo.Geometry.IntersectionUtils.GetIntersectionsGeometryInstanceLocal((Curve) LanmeNo.Geometry.LineUtils.NewLineBound(new XYZ(curveRecalculated.Length * -1.0, 0.0, 0.0), new XYZ(curveRecalculated.Length, 0.0, 0.0)), element, ref instanceFaces);
                    // Cloning keeps `curveRecalculated` bound, since `MakeUnbound` changes the
                    // line it is called on and the bound curve is still needed for rotation.
                    Line unboundLine = (Line) curveRecalculated.Clone();
                    ((Curve) unboundLine).MakeUnbound();
                    // The returned points and `intersectionFaces` are read by the same index. An
                    // index past the end of a face list throws and is caught per intersection.
                    List<XYZ> intersections = LanmeNo.Geometry.IntersectionUtils.GetIntersections((Curve) unboundLine, element, ref intersectionFaces);
                    int lastIndex = intersections.Count - 1;
                    for (int index = 0; index <= lastIndex; ++index)
                    {
                      FamilyInstance inserted = (FamilyInstance) null;
                      try
                      {
                        PlanarFace insertFace = (PlanarFace) null;
                        if (elementGeometryType == LanmeNo.Geometry.ElementGeometryType.GeometryInstance)
                          insertFace = (PlanarFace) instanceFaces[index];
                        if (elementGeometryType == LanmeNo.Geometry.ElementGeometryType.SolidsUnion)
                          insertFace = (PlanarFace) intersectionFaces[index];
                        // The world-coordinate face is always the one used for rotation and stored
                        // for the later check, even when the instance is placed on a local face.
                        PlanarFace hostFace = (PlanarFace) intersectionFaces[index];
                        XYZ origin = new XYZ(0.0, 0.0, 0.0);
                        // The zero vector is passed as the second point for the face placement.
                        inserted = this.InsetElementFace(uiApp, intersections[index], origin, (Face) insertFace, symbol);
                        // Copies are made twice: once in general, and once restricted to the
                        // Structural group.
                        parameterChanger.Change(element, (Element) inserted, true);
                        parameterChanger.Change(element, (Element) inserted, GroupTypeId.Structural, true);
                        this._relatedElementsParametersChanged = true;
                        // `inserted` is passed by ref, so whatever `RotateZ1` leaves in it is what
                        // gets recorded below.
                        this.RotateZ1(uiApp, ref inserted, (Line) curveRecalculated, intersections[index], hostFace, element);
                        // The host's reference level is copied to the inserted base level only
                        // when the stored value is an `ElementId`; any other value leaves the base
                        // level unchanged.
                        object objectValue = RuntimeHelpers.GetObjectValue(LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValue(element, BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM));
                        if (objectValue != null && objectValue is ElementId)
                        {
                          ElementId elementId = (ElementId) objectValue;
                          LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue((Element) inserted, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, elementId);
                        }
                        try
                        {
                          // Regenerates so later placements and checks see the updated model; a
                          // failed regeneration is ignored.
                          uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex)
                        {
                          ProjectData.SetProjectError(ex);
                          ProjectData.ClearProjectError();
                        }
                        // Each placement is recorded both in the persistent set and in this pass's
                        // list, which the check step reads.
                        oElementSet.AddItem(element, (Element) inserted);
                        insertedElementInfoList.Add(new ElementInserRules.InsertedElementInfo(inserted, element, curveRecalculated, intersections[index], hostFace));
                      }
                      catch (Exception ex)
                      {
                        ProjectData.SetProjectError(ex);
                        // A failure after the instance was created still records it, so the check
                        // step can find and delete it. The reference test keeps one entry per
                        // instance.
                        if (inserted != null && !insertedElementInfoList.Exists(c => object.ReferenceEquals(c.Inserted, inserted)))
                        {
                          oElementSet.AddItem(element, (Element) inserted);
                          insertedElementInfoList.Add(new ElementInserRules.InsertedElementInfo(inserted, element, curveRecalculated, intersections[index], (PlanarFace) intersectionFaces[index]));
                        }
                        ProjectData.ClearProjectError();
                      }
                    }
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
        }
        try
        {
          // Two regenerations run after all placements of the pass, each ignoring failures, before
          // `Check4RotateZ1` reads the results.
          uiApp.ActiveUIDocument.Document.Regenerate();
        }
        catch (Exception ex)
        {
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
        try
        {
          uiApp.ActiveUIDocument.Document.Regenerate();
        }
        catch (Exception ex)
        {
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
        // From here `elementSet` holds only hosts to retry; when it stays empty the do-while ends.
        elementSet = new HashSet<Element>();
        List<Element> elementList = new List<Element>();
        foreach (ElementInserRules.InsertedElementInfo insertedElementInfo in insertedElementInfoList)
        {
          // One failed check rejects every placement on that host, matched by `UniqueId`. For
          // example, a host with three placements and one failure loses all three and is retried
          // whole.
          if (!this.Check4RotateZ1((FamilyInstance) insertedElementInfo.Inserted, insertedElementInfo.Host))
          {
            // Captures the host's `UniqueId` for the filter lambda below.
            var data = new
            {
              pHost = insertedElementInfo.Host.UniqueId
            };
            foreach (ElementInserRules.InsertedElementInfo insertedElementInfo1 in insertedElementInfoList.Where<ElementInserRules.InsertedElementInfo>((Func<ElementInserRules.InsertedElementInfo, bool>) (c => Operators.CompareString(c.Host.UniqueId, data.pHost, false) == 0)).Select<ElementInserRules.InsertedElementInfo, ElementInserRules.InsertedElementInfo>((Func<ElementInserRules.InsertedElementInfo, ElementInserRules.InsertedElementInfo>) (it => it)))
            {
              // Each rejected placement is removed from the persistent record, its host is queued
              // again, and the instance is queued for deletion from the document.
              oElementSet.Delete(insertedElementInfo1.Inserted);
              elementSet.Add(insertedElementInfo1.Host);
              elementList.Add(insertedElementInfo1.Inserted);
            }
          }
        }
        foreach (Element element in elementList)
        {
          try
          {
            // Deletes each rejected instance separately, so one failed deletion does not stop the
            // others.
            LanmeNo.ElementUtils.DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, element);
          }
          catch (Exception ex)
          {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
          }
        }
        try
        {
          uiApp.ActiveUIDocument.Document.Regenerate();
        }
        catch (Exception ex)
        {
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
        // The break happens after the pass in which `attempt` is already 5. With `attempt` taking
        // the values 0 through 5, that allows at most six passes.
        if (attempt > 4)
          break;
        ++attempt;
      }
      while (elementSet.Count > 0);
    }

    /// <summary>
    /// For each related element of the column category with a point location, tests every beam in
    /// the active document and places an instance where a beam line hits the column exactly once.
    /// `oRuleParameterSet` is not read here.
    /// </summary>
    public void InsetElementsColumnConnection_new(
      UIApplication uiApp,
      FamilySymbol oFamilySymbol,
      LanmeNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet,
      LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet)
    {
      bool ignoreDetailType = false;
      Family family = oFamilySymbol.Family;
      ParameterChanger parameterChanger = new ParameterChanger(this._relatedElements1, true);
      // Beams and their top bound lines are gathered once, before the row loop, and reused for
      // every column.
      List<ElementInserRules.BeamData> beamDataList = new List<ElementInserRules.BeamData>();
      foreach (Element element in LanmeNo.ElementUtils.CollectorUtils.GetElementsByTypeAndCategory(uiApp.ActiveUIDocument.Document, typeof (FamilyInstance), BuiltInCategory.OST_StructuralFraming))
      {
        if (LanmeNo.ElementUtils.BeamUtils.isBeam((FamilyInstance) element))
        {
          Curve topBoundLine = LanmeNo.ElementUtils.BeamUtils.GetTopBoundLine(uiApp.Application, (FamilyInstance) element);
          beamDataList.Add(new ElementInserRules.BeamData((FamilyInstance) element, topBoundLine));
        }
      }
      // Compared against each row's category id through `IntOrLong`; rows with any other category
      // are skipped.
      int columnCategoryId = -2001330;
      // Built from `this._uiApp` rather than the `uiApp` argument. The active-document test below
      // also uses `this._uiApp`.
      LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates calculateCoordinates = new LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates(this._uiApp, false);
      foreach (DataRow relatedElement in (InternalDataCollectionBase) this._relatedElements1.Rows)
      {
        try
        {
          Element element1 = (Element) relatedElement["ElementObject"];
          // Computed for every row before the category test; it is the threshold for choosing the
          // " UP" symbol.
          double lowerLevelElevation = calculateCoordinates.CalculateProjectElevation(element1, (BoundingBoxXYZ) null, LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.ElevationPositionType.BaseLevelOffset);
          if (LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(element1.Category.Id) == columnCategoryId)
          {
            if (LanmeNo.ElementUtils.DocumentUtils.IsActiveUIDocument(this._uiApp, element1.Document))
            {
              if (element1.Location != null)
              {
                if (element1.Location is LocationPoint)
                {
                  LanmeNo.Geometry.ElementGeometryType elementGeometryType = LanmeNo.Geometry.GeometryObjectUtils.GetElementGeometryType(element1);
                  Transform transform = (Transform) null;
                  List<Face> instanceFaces = (List<Face>) null;
                  // Only instance geometry needs the instance transform and the local faces, which
                  // are used to map a world face back to its local face.
                  if (elementGeometryType == LanmeNo.Geometry.ElementGeometryType.GeometryInstance)
                  {
                    transform = LanmeNo.Geometry.TransformUtils.GetInstanceTransform(element1);
                    instanceFaces = LanmeNo.Geometry.FaceUtils.GetFacesInstanceAll(element1);
                  }
                  foreach (ElementInserRules.BeamData beamData in beamDataList)
                  {
                    FamilyInstance instruction = (FamilyInstance) null;
                    try
                    {
                    Face hostFace = (Face) null;
                    List<Face> intersectionFaces = (List<Face>) null;
                    // Zero or several intersections skip this beam for this column; only a single
                    // hit is placed.
                    List<XYZ> intersections = LanmeNo.Geometry.IntersectionUtils.GetIntersections(beamData.Curve, element1, ref intersectionFaces);
                    if (intersections.Count == 1)
                    {
                      XYZ faceNormal = (XYZ) null;
                      XYZ origin = new XYZ(0.0, 0.0, 0.0);
                      PlanarFace planarFace = (PlanarFace) intersectionFaces[0];
                      XYZ endPoint = planarFace.Origin;
                      FamilySymbol symbol = oFamilySymbol;
                      if (!ignoreDetailType)
                      {
                        // The detail type is read from the beam, not the column. A value naming no
                        // symbol in the family skips this beam.
                        string parameterValueString = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString((Element) beamData.Beam, "Column Detail Type");
                        if (Operators.CompareString(parameterValueString, "", false) != 0)
                        {
                          FamilySymbol detailSymbol = LanmeNo.ElementUtils.ElementInfoUtils.GetSymbol(family, parameterValueString);
                          if ((object) detailSymbol == null)
                            continue;
                          symbol = detailSymbol;
                        }
                      }
                      // A missing H3 becomes 0, so `topElevation` is the intersection Z plus H3.
                      // For example, Z 3.0 and H3 0.5 give 3.5, which is above a lower level
                      // elevation of 3.2.
                      double? h3Offset = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNullable((Element) symbol, "H3");
                      if (!h3Offset.HasValue)
                        h3Offset = new double?(0.0);
                      double intersectionZ = intersections[0].Z;
                      double? topElevation;
                      if (!h3Offset.HasValue)
                      {
                        topElevation = new double?();
                      }
                      else
                      {
                        double offsetValue = h3Offset.GetValueOrDefault();
                        topElevation = new double?(intersectionZ + offsetValue);
                      }
                      int isAboveLevel;
                      if (topElevation.HasValue)
                      {
                        double topValue = topElevation.Value;
                        isAboveLevel = topValue > lowerLevelElevation ? 1 : 0;
                      }
                      else
                        isAboveLevel = 0;
                      // When the top is above the level, the symbol named "<current name> UP" is
                      // used. If that symbol does not exist, this beam is skipped.
                      if (isAboveLevel != 0)
                      {
                        string upSymbolName = symbol.Name + " UP";
                        FamilySymbol upSymbol = LanmeNo.ElementUtils.ElementInfoUtils.GetSymbol(family, upSymbolName);
                        if ((object) upSymbol == null)
                          continue;
                        symbol = upSymbol;
                      }
                      if (elementGeometryType == LanmeNo.Geometry.ElementGeometryType.GeometryInstance)
                      {
                        // Maps the hit face's origin and edge points into instance-local
                        // coordinates with the inverse transform, so they can be compared with the
                        // local faces.
                        XYZ basis = LanmeNo.Geometry.TransformUtils.GetBasis(endPoint, transform.Inverse);
                        List<Face> matchingFaces = new List<Face>();
                        List<XYZ> facePoints = LanmeNo.Geometry.FaceUtils.GetPointsOfFaceEadges((Face) planarFace);
                        List<XYZ> localPoints = new List<XYZ>();
                        foreach (XYZ original in facePoints)
                        {
                          XYZ localPoint = LanmeNo.Geometry.TransformUtils.GetBasis(original, transform.Inverse);
                          localPoints.Add(localPoint);
                        }
                        foreach (Face face2 in instanceFaces)
                        {
                          if (face2 is PlanarFace)
                          {
                            PlanarFace planarFace1 = (PlanarFace) face2;
                            XYZ origin1 = planarFace1.Origin;
                            // A local planar face matches when its origin lies within 0.001 of the
                            // mapped origin and every one of its edge points lies within 0.001 of
                            // exactly one mapped point.
                            if (basis.DistanceTo(origin1) < 0.001)
                            {
                              List<XYZ> candidatePoints = LanmeNo.Geometry.FaceUtils.GetPointsOfFaceEadges((Face) planarFace1);
                              bool allPointsMatch = true;
                              int lastPointIndex = candidatePoints.Count - 1;
                              for (int pointIndex = 0; pointIndex <= lastPointIndex; ++pointIndex)
                              {
                                XYZ candidatePoint = candidatePoints[pointIndex];
                                // Zero nearby points or more than one nearby point both reject the
                                // candidate face.
                                if (localPoints.Select(c => new { item = c, dist = c.DistanceTo(candidatePoint) }).Where(c => c.dist < 1.0 / 1000.0).Select(c => new { c.dist, c.item }).Count() != 1)
                                {
                                  allPointsMatch = false;
                                  break;
                                }
                              }
                              if (allPointsMatch)
                              {
                                hostFace = face2;
                                matchingFaces.Add(face2);
                              }
                            }
                          }
                        }
                        // `hostFace` already holds the last match. With several matches, the last
                        // one whose normal has |Z| < 0.001 (a vertical face) replaces it; with no
                        // match, `hostFace` stays null.
                        if (matchingFaces.Count != 1)
                        {
                          foreach (Face face3 in matchingFaces)
                          {
                            PlanarFace planarFace2 = (PlanarFace) face3;
                            if (Math.Abs(planarFace2.FaceNormal.Z) < 1.0 / 1000.0)
                              hostFace = (Face) planarFace2;
                          }
                        }
                        instruction = this.InsetElementFace(uiApp, intersections[0], origin, hostFace, symbol);
                        if (hostFace is PlanarFace)
                          faceNormal = ((PlanarFace) hostFace).FaceNormal;
                      }
                      else
                      {
                        // Non-instance geometry is placed directly on the world face that was hit.
                        instruction = this.InsetElementFace(uiApp, intersections[0], origin, (Face) planarFace, symbol);
                        faceNormal = planarFace.FaceNormal;
                      }
                      if (instruction != null)
                      {
                        // Parameters are copied from the column first, then the Structural group
                        // from the beam, then through `Change_` from the beam.
                        parameterChanger.Change(element1, (Element) instruction, true);
                        parameterChanger.Change((Element) beamData.Beam, (Element) instruction, GroupTypeId.Structural, true);
                        parameterChanger.Change_(beamData.Beam, instruction, GroupTypeId.Structural);
                        this._relatedElementsParametersChanged = true;
                        // Stores the beam's element id as a number so the instance can be traced
                        // back to the beam.
                        LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue((Element) instruction, "ConnectionHostID", (double) LanmeNo.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Element) beamData.Beam).Id));
                        double z = ((LocationPoint) instruction.Location).Point.Z;
                        Line curve = (Line) beamData.Curve;
                        XYZ beamDirection = LanmeNo.Geometry.CurveUtils.GetEndPoint((Curve) curve, 1) - LanmeNo.Geometry.CurveUtils.GetEndPoint((Curve) curve, 0);
                        beamDirection.Normalize();
                        // `faceNormal` only gates the rotation. The axis is always an unbound line
                        // through the hit point along the world face's normal, and the angle is
                        // fixed.
                        if (faceNormal != null)
                        {
                          Line line = LanmeNo.Geometry.LineUtils.NewLineUnbound(intersections[0], planarFace.FaceNormal);
                          FamilyInstance instance = instruction;
                          XYZ endPoint1 = intersections[0];
                          double angle = 1.5707963267948966;
                          Line axis = line;
                          this.Rotate(uiApp, instance, endPoint1, angle, axis);
                        }
                        try
                        {
                          // Sets the base level to the column's level; a failure leaves the
                          // instance in place.
                          LanmeNo.ElementUtils.ParameterUtilsAc.SetParameterValue((Element) instruction, BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, element1.LevelId);
                        }
                        catch (Exception ex)
                        {
                          ProjectData.SetProjectError(ex);
                          ProjectData.ClearProjectError();
                        }
                        try
                        {
                          uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex)
                        {
                          ProjectData.SetProjectError(ex);
                          ProjectData.ClearProjectError();
                        }
                        // Recorded only after every step succeeded; a failure above is handled by
                        // the catch.
                        oElementSet.AddItem(element1, (Element) instruction);
                      }
                    }
                    }
                    catch (Exception ex)
                    {
                      ProjectData.SetProjectError(ex);
                      // An instance created before a failure is still recorded against the column,
                      // so it is kept in the inserted set.
                      if (instruction != null)
                        oElementSet.AddItem(element1, (Element) instruction);
                      ProjectData.ClearProjectError();
                    }
                  }
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          ProjectData.SetProjectError(ex);
          ProjectData.ClearProjectError();
        }
      }
    }
}
