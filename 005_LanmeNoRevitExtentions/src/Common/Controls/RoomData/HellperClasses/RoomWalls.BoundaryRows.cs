/*
 * Builds DataTable rows for each boundary segment of a room and links doors, windows and generic
 * models to the walls that form those segments. AddRoomsWallsRow and AddRoomsModelCurveRow each
 * add one display row (rounded, display units) and one geometry row (internal values, end points,
 * curve) per segment. Both share the caller's zaltezaId counter, which tags every row made for a
 * segment and is incremented once both rows are added. For wall segments, SetDistance2HostedObject
 * writes a row to dtHostedObjects per instance hosted on the wall, and CheckForJoinedGeometryWalls
 * repeats that for walls joined to it, recursively. GetHostedObjectLine separately finds the
 * stretch of a boundary row's line covered by another line at a given height.
 */
using System;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using System.Data;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;

public partial class RoomWalls
{
   /// <summary>
   /// Fills the display and geometry rows for a boundary segment whose element is a model curve, so
   /// no wall type or hosted-object rows are produced. Rows are added to both tables even when the
   /// curve is neither a Line nor an Arc; the length and end point columns then keep their
   /// defaults.
   /// </summary>
   private static void AddRoomsModelCurveRow(Autodesk.Revit.UI.UIApplication uiApp, ref DataTable dtDisplyData, ref DataTable dtRoomsWalls, ref DataTable dtHostedObjects, ref DataTable dtDoors, ref DataTable dtWindows, ref DataTable dtGenericModels, BoundarySegment oBoundarySegment, ref int zaltezaId, ref Room oRoom)
   {
      DataRow drRwd = dtDisplyData.NewRow();
      DataRow drREWWS = dtRoomsWalls.NewRow();
      var oMcWall = CollectorUtils.GetElement(oRoom.Document, oBoundarySegment.ElementId);
      ModelCurve mcWall = oMcWall as ModelCurve;
      drRwd["ElementType"] = oMcWall.ToString();
      drRwd["WallId"] = mcWall.Id.IntOrLong();
      drRwd["WallElement"] = mcWall;
      drREWWS["WallId"] = mcWall.Id.IntOrLong();
      drREWWS["WallElement"] = mcWall;
      // The height is stored only when the parameter exists and holds a double; otherwise
      // WallHeight keeps the column default.
      var WHeightParam = ElementUtils.ParameterUtilsAc.GetParameter(mcWall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
      if (WHeightParam != null && WHeightParam.StorageType == StorageType.Double)
      {
         drREWWS["WallHeight"] = WHeightParam.AsDouble();
      }
      // Both rows get the same zaltezaId so they can be matched later. If the caller passes 5,
      // both rows hold 5 and the caller's variable is 6 after the increment at the end.
      drRwd["zaltezaId"] = zaltezaId;
      drREWWS["zaltezaId"] = zaltezaId;

      if (oBoundarySegment != null)
      {
         drRwd["RoomId"] = oRoom.Id.IntOrLong();
         drRwd["RoomElement"] = oRoom;
         drREWWS["RoomId"] = oRoom.Id.IntOrLong();
         drREWWS["RoomElement"] = oRoom;
         drRwd["RoomNumber"] = oRoom.Number;

         Curve oCurve = oBoundarySegment.GetCurve();
         if (oCurve != null)
         {
            drRwd["CurveType"] = oCurve.ToString();
            if (oCurve is Line)
            {
               Line lCurve = oCurve as Line;
               // Display values are converted to the document's length units and rounded to three
               // decimals, while the geometry row below keeps the raw API values.
               drRwd["ApproximateLength"] = Math.Round((lCurve.ApproximateLength).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["Length"] = Math.Round((lCurve.Length).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["RoomUnboundedHeight"] = Math.Round((oRoom.UnboundedHeight).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

               drREWWS["Length"] = lCurve.Length;
               drREWWS["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
               
               // End point 0 is the start and 1 is the end of the curve. For an arc, the same
               // columns hold its two ends, so the stored start and end describe the chord, not
               // the arc.
               drREWWS["LineStartX"] = CurveUtils.GetEndPoint(lCurve, 0).X;
               drREWWS["LineStartY"] = CurveUtils.GetEndPoint(lCurve, 0).Y;
               drREWWS["LineStartZ"] = CurveUtils.GetEndPoint(lCurve, 0).Z;
               drREWWS["LineEndX"] = CurveUtils.GetEndPoint(lCurve, 1).X;
               drREWWS["LineEndY"] = CurveUtils.GetEndPoint(lCurve, 1).Y;
               drREWWS["LineEndZ"] = CurveUtils.GetEndPoint(lCurve, 1).Z;
            }
            else if (oCurve is Arc)
            {
               Arc aCurve = oCurve as Arc;
               drRwd["ApproximateLength"] = Math.Round((aCurve.ApproximateLength).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["Length"] = Math.Round((aCurve.Length).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["RoomUnboundedHeight"] = Math.Round((oRoom.UnboundedHeight).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               
               drREWWS["Length"] = aCurve.Length;
               drREWWS["RoomUnboundedHeight"] = oRoom.UnboundedHeight;
               
               drREWWS["LineStartX"] = CurveUtils.GetEndPoint(aCurve, 0).X;
               drREWWS["LineStartY"] = CurveUtils.GetEndPoint(aCurve, 0).Y;
               drREWWS["LineStartZ"] = CurveUtils.GetEndPoint(aCurve, 0).Z;
               drREWWS["LineEndX"] = CurveUtils.GetEndPoint(aCurve, 1).X;
               drREWWS["LineEndY"] = CurveUtils.GetEndPoint(aCurve, 1).Y;
               drREWWS["LineEndZ"] = CurveUtils.GetEndPoint(aCurve, 1).Z;
            }
            drREWWS["BoundaryCurve"] = oCurve;
         }
      }
      dtDisplyData.Rows.Add(drRwd);
      dtRoomsWalls.Rows.Add(drREWWS);
      zaltezaId++;
   }

   /// <summary>
   /// Same row building as for model curves, plus wall type columns and the hosted-object pass.
   /// Hosted rows are written before zaltezaId is incremented, so they carry the same id as this
   /// wall's two rows.
   /// </summary>
   private static void AddRoomsWallsRow(Autodesk.Revit.UI.UIApplication uiApp, ref DataTable dtDisplyData, ref DataTable dtRoomsWalls, ref DataTable dtHostedObjects, ref DataTable dtDoors, ref DataTable dtWindows, ref DataTable dtGenericModels, BoundarySegment oBoundarySegment, ref int zaltezaId, ref Room oRoom)
   {
      DataRow drRwd = dtDisplyData.NewRow();
      DataRow drRW = dtRoomsWalls.NewRow();
      var oWall = CollectorUtils.GetElement(oRoom.Document, oBoundarySegment.ElementId);
      Wall wall = oWall as Wall;
      drRwd["ElementType"] = oWall.ToString();
      drRwd["WallId"] = wall.Id.IntOrLong();
      drRwd["WallElement"] = wall;
      drRW["WallId"] = wall.Id.IntOrLong();
      drRW["WallElement"] = wall;
      var WHeightParam = ElementUtils.ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
      if (WHeightParam != null && WHeightParam.StorageType == StorageType.Double)
      {
         drRW["WallHeight"] = WHeightParam.AsDouble();
      }
      drRwd["zaltezaId"] = zaltezaId;
      drRW["zaltezaId"] = zaltezaId;
      // Wall type columns are filled only when WallType is not null; otherwise they keep their
      // defaults.
      if (wall.WallType != null)
      {
         drRW["WallTypeId"] = wall.WallType.Id.IntOrLong();
         drRW["WallTypeElement"] = wall.WallType;
         drRwd["WallTypeName"] = wall.WallType.Name;
         drRwd["WallTypeElement"] = wall.WallType;
         drRW["WallTypeName"] = wall.WallType.Name;
      }
      if (oBoundarySegment != null)
      {
         drRwd["RoomId"] = oRoom.Id.IntOrLong();
         drRwd["RoomElement"] = oRoom;
         drRW["RoomId"] = oRoom.Id.IntOrLong();
         drRW["RoomElement"] = oRoom;
         drRwd["RoomNumber"] = oRoom.Number;

         Curve oCurve = oBoundarySegment.GetCurve();
         if (oCurve != null)
         {
            drRwd["CurveType"] = oCurve.ToString();
            if (oCurve is Line)
            {
               Line lCurve = oCurve as Line;
               drRwd["ApproximateLength"] = Math.Round((lCurve.ApproximateLength).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["Length"] = Math.Round((lCurve.Length).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["RoomUnboundedHeight"] = Math.Round((oRoom.UnboundedHeight).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

               drRW["Length"] = lCurve.Length;
               drRW["RoomUnboundedHeight"] = oRoom.UnboundedHeight;

               // Each family table (doors, windows, generic models) is matched against this wall
               // using the boundary line, and each match becomes a row in dtHostedObjects tagged
               // with its source table's name.
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtDoors, lCurve, wall, oRoom, zaltezaId);
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtWindows, lCurve, wall, oRoom, zaltezaId);
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtGenericModels, lCurve, wall, oRoom, zaltezaId);
               
               //--------------------For Check Joined Geometry --------------------------------
               var checkedIdCollsList = new List<long>() { wall.Id.IntOrLong() };

               // The boundary wall is passed as both the current and the original wall to seed the
               // recursion. The visited list already holds its id, so it is never revisited
               // through its joins.
               CheckForJoinedGeometryWalls(uiApp, dtHostedObjects, dtDoors, dtWindows, dtGenericModels, zaltezaId, oRoom, wall, lCurve, wall, ref checkedIdCollsList);
               
               drRW["LineStartX"] = CurveUtils.GetEndPoint(lCurve, 0).X;
               drRW["LineStartY"] = CurveUtils.GetEndPoint(lCurve, 0).Y;
               drRW["LineStartZ"] = CurveUtils.GetEndPoint(lCurve, 0).Z;
               drRW["LineEndX"] = CurveUtils.GetEndPoint(lCurve, 1).X;
               drRW["LineEndY"] = CurveUtils.GetEndPoint(lCurve, 1).Y;
               drRW["LineEndZ"] = CurveUtils.GetEndPoint(lCurve, 1).Z;
            }
            else if (oCurve is Arc)
            {
               Arc aCurve = oCurve as Arc;
               drRwd["ApproximateLength"] = Math.Round((aCurve.ApproximateLength).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["Length"] = Math.Round((aCurve.Length).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);
               drRwd["RoomUnboundedHeight"] = Math.Round((oRoom.UnboundedHeight).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document), 3);

               drRW["Length"] = aCurve.Length;
               drRW["RoomUnboundedHeight"] = oRoom.UnboundedHeight;

               // The Arc overloads are used here, so hosted distances are measured to the arc, not
               // to its chord.
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtDoors, aCurve, wall, oRoom, zaltezaId);
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtWindows, aCurve, wall, oRoom, zaltezaId);
               SetDistance2HostedObject(uiApp, dtHostedObjects, dtGenericModels, aCurve, wall, oRoom, zaltezaId);
               
               //--------------------For Check Joined Geometry --------------------------------
               var checkedIdCollsList = new List<long>() { wall.Id.IntOrLong() };

               CheckForJoinedGeometryWalls(uiApp, dtHostedObjects, dtDoors, dtWindows, dtGenericModels, zaltezaId, oRoom, wall, aCurve, wall, ref checkedIdCollsList);
               
               drRW["LineStartX"] = CurveUtils.GetEndPoint(aCurve, 0).X;
               drRW["LineStartY"] = CurveUtils.GetEndPoint(aCurve, 0).Y;
               drRW["LineStartZ"] = CurveUtils.GetEndPoint(aCurve, 0).Z;
               drRW["LineEndX"] = CurveUtils.GetEndPoint(aCurve, 1).X;
               drRW["LineEndY"] = CurveUtils.GetEndPoint(aCurve, 1).Y;
               drRW["LineEndZ"] = CurveUtils.GetEndPoint(aCurve, 1).Z;
            }

            drRW["BoundaryCurve"] = oCurve;
         }
      }

      dtDisplyData.Rows.Add(drRwd);
      dtRoomsWalls.Rows.Add(drRW);
      zaltezaId++;
   }

   /// <summary>
   /// Walks depth-first through walls joined to oWall, starting from the boundary wall. It records
   /// hosted objects of every reachable joined wall against the original wall via jointToWall.
   /// Joined elements that are not walls give null from the cast and are skipped without being
   /// followed. Each id is handled in its own try, so a failure on one joined element does not stop
   /// the rest; the outer try covers the join query itself.
   /// </summary>
   private static void CheckForJoinedGeometryWalls(Autodesk.Revit.UI.UIApplication uiApp, DataTable dtHostedObjects, DataTable dtDoors, DataTable dtWindows, DataTable dtGenericModels,
        int zaltezaId, Room oRoom, Wall oWall, Line oLine, Wall originalWall, ref List<long> checkedIds)
   {
      try
      {
         var oJointWallsCollectorIds = JoinGeometryUtils.GetJoinedElements(uiApp.ActiveUIDocument.Document, oWall).ToList<ElementId>();
         if (oJointWallsCollectorIds != null && oJointWallsCollectorIds.Count > 0)
         {
            foreach (var id in oJointWallsCollectorIds)
            {
               try
               {
                  // An id is followed only if it is valid, is neither the current nor the original
                  // wall, and is not in checkedIds yet. Together these stop the walk from looping
                  // around a ring of mutually joined walls.
                  if (id != ElementId.InvalidElementId && id != oWall.Id && id != originalWall.Id && checkedIds.Any(x => x == id.IntOrLong()) == false)
                  {
                     Wall oTWall = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, id) as Wall;
                     if (oTWall != null)
                     {
                        // The id is added before recursing, so a wall reached again deeper in the
                        // walk is skipped.
                        checkedIds.Add(id.IntOrLong());

                        // Distances are measured from the boundary curve of the original wall, not
                        // from the joined wall's own location.
                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtDoors, oLine, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtWindows, oLine, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtGenericModels, oLine, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        CheckForJoinedGeometryWalls(uiApp, dtHostedObjects, dtDoors, dtWindows, dtGenericModels, zaltezaId, oRoom, oTWall, oLine, originalWall, ref checkedIds);
                     }
                  }
               }
               catch { }
            }
         }
      }
      catch { }
   }

   /// <summary>
   /// Arc form of the joined-wall walk: same visiting rules and bookkeeping, with distances
   /// measured to the boundary arc.
   /// </summary>
   private static void CheckForJoinedGeometryWalls(Autodesk.Revit.UI.UIApplication uiApp, DataTable dtHostedObjects, DataTable dtDoors, DataTable dtWindows, DataTable dtGenericModels,
       int zaltezaId, Room oRoom, Wall oWall, Arc oArc, Wall originalWall, ref List<long> checkedIds)
   {
      try
      {
         var oJointWallsCollectorIds = JoinGeometryUtils.GetJoinedElements(uiApp.ActiveUIDocument.Document, oWall).ToList<ElementId>();
         if (oJointWallsCollectorIds != null && oJointWallsCollectorIds.Count > 0)
         {
            foreach (var id in oJointWallsCollectorIds)
            {
               try
               {
                  if (id != ElementId.InvalidElementId && id != oWall.Id && id != originalWall.Id && checkedIds.Any(x => x == id.IntOrLong()) == false)
                  {
                     Wall oTWall = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, id) as Wall;
                     if (oTWall != null)
                     {
                        checkedIds.Add(id.IntOrLong());

                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtDoors, oArc, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtWindows, oArc, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        SetDistance2HostedObject(uiApp, dtHostedObjects, dtGenericModels, oArc, oTWall, oRoom, zaltezaId, jointToWall: originalWall);
                        CheckForJoinedGeometryWalls(uiApp, dtHostedObjects, dtDoors, dtWindows, dtGenericModels, zaltezaId, oRoom, oTWall, oArc, originalWall, ref checkedIds);
                     }
                  }
               }
               catch { }
            }
         }
      }
      catch { }
   }

   /// <summary>
   /// Adds one dtHostedObjects row per instance in dtFamilyInstances whose HostId equals oWall's
   /// id. A row is marked Qualified when its location lies close enough to the boundary arc.
   /// Qualified is never set to false here, so unqualified rows keep the column default.
   /// </summary>
   public static void SetDistance2HostedObject(Autodesk.Revit.UI.UIApplication uiApp, DataTable dtHostedObjects, DataTable dtFamilyInstances, Arc oArc, Wall oWall, Room oRoom, int zaltezaId, Wall? jointToWall = null)
   {
      // The filter is set on the table's shared DefaultView and stays set after the method
      // returns, so later readers of that view see only this wall's instances.
      DataView view = dtFamilyInstances.DefaultView;
      view.RowFilter = "HostId=" + oWall.Id.IntOrLong().ToString();

      foreach (DataRowView row in view)
      {
         // The instance location is rebuilt from the row's X, Y and Z columns, which must hold
         // text that double.Parse accepts.
         XYZ InternalPoint = new XYZ(double.Parse(row.Row["LocationPointX"].ToString()), double.Parse(row.Row["LocationPointY"].ToString()), double.Parse(row.Row["LocationPointZ"].ToString()));
         double distance = oArc.Distance(InternalPoint);

         DataRow dr = dtHostedObjects.NewRow();
         dr["Type"] = dtFamilyInstances.TableName;
         dr["zaltezaId"] = zaltezaId;
         // When called for a joined wall, HostId holds the original boundary wall's id, while
         // HostElement holds the wall that actually hosts the instance.
         dr["HostId"] = jointToWall != null ? jointToWall.Id.IntOrLong() : oWall.Id.IntOrLong();
         dr["HostElement"] = oWall;
         dr["HostedId"] = row.Row["Id"];
         dr["HostedElement"] = row.Row["ElementObject"];
         // First test: the 3D distance from the location to the arc is less than the wall width.
         if (oWall.Width > distance)
         {
            dr["Qualified"] = true;
         }
         //Check for Hosts Height
         else if (InternalPoint.Z >= CurveUtils.GetEndPoint(oArc, 0).Z && InternalPoint.Z <= CurveUtils.GetEndPoint(oArc, 0).Z + oRoom.UnboundedHeight - 0.01)
         {
            XYZ xYZ = new XYZ(InternalPoint.X, InternalPoint.Y, CurveUtils.GetEndPoint(oArc, 0).Z);
            distance = oArc.Distance(xYZ);
            if (oWall.Width > distance)
            {
               dr["Qualified"] = true;
               // The projected point is written only if the table defines all three Qualified
               // coordinate columns. It projects the original location, not the flattened one.
               if (dtHostedObjects.Columns.Contains("QualifiedX") && dtHostedObjects.Columns.Contains("QualifiedY") && dtHostedObjects.Columns.Contains("QualifiedZ"))
               {
                  var pP = oArc.Project(InternalPoint);
                  if (pP != null)
                  {
                     XYZ pPoint = pP.XYZPoint;
                     dr["QualifiedX"] = pPoint.X;
                     dr["QualifiedY"] = pPoint.Y;
                     dr["QualifiedZ"] = pPoint.Z;
                  }
               }
            }
         }
         // This is the flattened distance when the height test ran; otherwise it is the 3D
         // distance.
         dr["Distance2Host"] = distance;
         dtHostedObjects.Rows.Add(dr);
      }
   }

   /// <summary>
   /// Returns the part of the line through the boundary row's start and end that lies alongside
   /// oLine at height calculatingPointZ, or null. dr must hold doubles in the LineStart and LineEnd
   /// columns; the casts throw if those columns are DBNull.
   /// </summary>
   public static Autodesk.Revit.DB.Line? GetHostedObjectLine(ref Element oWallHosted, ref Wall oWallMain, ref Room room, Line oLine, ref DataRow dr, double calculatingPointZ, double WallWidthAddition = 0)
   {
      // The element is considered only if its bounding box spans calculatingPointZ within 0.001. A
      // null bounding box also leads to null.
      var hostedObjectBoundingBox = oWallHosted.get_BoundingBox(null);
      if (hostedObjectBoundingBox != null
          && (hostedObjectBoundingBox.Min.Z) - 0.001 < calculatingPointZ
          && (hostedObjectBoundingBox.Max.Z) + 0.001 > calculatingPointZ)
      {
         // Closeness threshold for every test below: the main wall's width plus the optional
         // extra.
         var hostedObjectWidth = oWallMain.Width + WallWidthAddition;
         var WallPHStart = new XYZ((double)dr["LineStartX"], (double)dr["LineStartY"], calculatingPointZ);
         var WallPHEnd = new XYZ((double)dr["LineEndX"], (double)dr["LineEndY"], calculatingPointZ);
         var curveWallPH = LineUtils.NewLineBound(WallPHStart, WallPHEnd);
         var curveWPHDirection = (CurveUtils.GetEndPoint(curveWallPH, 1) - CurveUtils.GetEndPoint(curveWallPH, 0)).Normalize();

         // Project wall endpoints onto the wall segment
         var p1 = new XYZ(CurveUtils.GetEndPoint(oLine, 0).X, CurveUtils.GetEndPoint(oLine, 0).Y, calculatingPointZ);
         var p2 = new XYZ(CurveUtils.GetEndPoint(oLine, 1).X, CurveUtils.GetEndPoint(oLine, 1).Y, calculatingPointZ);
         // w1 and w2 are the points that ProjectionUtils.GetPointProjected gives for oLine's
         // flattened ends against the flattened boundary line.
         var w1 = ProjectionUtils.GetPointProjected(curveWallPH, p1);
         var w2 = ProjectionUtils.GetPointProjected(curveWallPH, p2);

         // If both ends land on the same spot within 0.001, there is no covered length, as when
         // oLine crosses the boundary at right angles.
         if (Math.Abs(w1.DistanceTo(w2)) < .001) return null;

         XYZ? p1Hosted = null;
         XYZ? p2Hosted = null;

         // Check if w1 or w2 are within the distance of p1 or p2
         if (p1.DistanceTo(w1) < hostedObjectWidth)
            p1Hosted = w1;

         if (p2.DistanceTo(w2) < hostedObjectWidth)
            p2Hosted = w2;

         // If we have any hosted points, we return the line formed by the points
         if (p1Hosted != null || p2Hosted != null)
         {
            Line? lineWithHosted = null;
            var d1 = WallPHStart.DistanceTo(w1);
            var d2 = WallPHStart.DistanceTo(w2);

            // The result is ordered so it starts at the mapped point nearer the boundary start,
            // keeping the boundary's direction.
            if (d1 < d2)
               lineWithHosted = LineUtils.NewLineBound(w1, w2) as Line;
            else
               lineWithHosted = LineUtils.NewLineBound(w2, w1) as Line;

            return lineWithHosted;
         }

         // Check for collinear line overlap
         var curveOline = LineUtils.NewLineBound(p1, p2);
         // Fallback when neither end of oLine is close: w1 and w2 are mapped back onto oLine's own
         // flattened line. Overlap is accepted only if both come back within the width.
         var w1PC = ProjectionUtils.GetPointProjected(curveOline, w1);
         var w2PC = ProjectionUtils.GetPointProjected(curveOline, w2);
         var d1PC = w1.DistanceTo(w1PC);
         var d2PC = w2.DistanceTo(w2PC);
         if (d1PC < hostedObjectWidth
             && d2PC < hostedObjectWidth)
         {
            var distaceFromStartW1PC = WallPHStart.DistanceTo(w1PC);
            var distaceFromStartW2PC = WallPHStart.DistanceTo(w2PC);
            Line lineWithHosted = null;
            // Uses the same ordering rule as above, so the returned line again runs from w1 to w2
            // in the boundary's direction.
            if (distaceFromStartW1PC < distaceFromStartW2PC)
            {
               lineWithHosted = LineUtils.NewLineBound(w1, w2) as Line;
            }
            else
            {
               lineWithHosted = LineUtils.NewLineBound(w2, w1) as Line;
            }

            return lineWithHosted;
         }
      }

      // Reached when the bounding box misses the height or neither closeness test passes.
      return null;
   }

}
