/*
 * Computes gross and net wall areas for the rooms in a selection table and writes them into a
 * display table. GetRoomsWalls first checks that room boundaries are measured at wall finish. It
 * then collects doors, windows, generic models, ceilings and openings into one calculation DataSet
 * and walks every boundary segment of each room. Each segment gets a display row and a wall row
 * that share a running zaltezaId. CalculateArea sets gross area by the chosen WallCalculationMetod
 * and subtracts the openings, using a FoundHosted table so that one element is not deducted twice
 * from the same wall row. The display values are then copied across, and consecutive
 * same-direction segments of the same wall can be merged.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public partial class RoomWalls
    {
        /// <summary>
        /// Returns false without touching either DataSet when the room boundary setting is not
        /// Finish and the check is on. Otherwise it adds a "RoomCurves" table to dsDisplyData and
        /// returns true. DataSet.Tables.Add throws on a duplicate name, so the caller must pass a
        /// set that has no "RoomCurves" table yet. dtSelection must hold Room objects in its
        /// "ElementObject" column.
        /// </summary>
        public static bool GetRoomsWalls(UIApplication uiApp, ref DataSet dsDisplyData, ref DataTable dtSelection, WallCalculationMetod oWallCalculationMetod, bool analyseRooms = false, bool consolidateWalls = true, DataSet dsCalculation = null, bool checkVolumeCalculationSetting = true)
        {
            // Room areas are measured along the boundary location, so wall areas only fit those
            // rooms when boundaries sit at the wall finish.
            if (checkVolumeCalculationSetting && AreaVolumeSettingsUtils.GetSpatialElementBoundaryLocation(uiApp.ActiveUIDocument.Document,
                                    SpatialElementType.Room) != SpatialElementBoundaryLocation.Finish)
            {
                    return false;
            }

            // Running key that starts at 1 and is passed by ref to every Add…Row helper, so each
            // new row pair gets its own value. That value links the walls table to the display
            // table in the later lookups.
            int zaltezaId = 1;
            Room oRoom = null;

            //'Pomocné tabulky pro výpočet výměry na stěně
            //'Finální export

            dsCalculation = new DataSet("Calculation");
            // dsCalculation is replaced by this new set, and every table below is added to it
            // before the collection steps fill them. Windows and generic models reuse the doors
            // schema through Clone, which copies columns only, not rows.
            System.Data.DataTable dtRooms = new DataTable("Rooms");
            System.Data.DataTable dtRoomsWalls = GetWallsDTStructure();
            System.Data.DataTable dtDoors = GetDoorsDTStructure();
            System.Data.DataTable dtWindows = dtDoors.Clone();
            dtWindows.TableName = "Windows";
            System.Data.DataTable dtGenericModels = dtDoors.Clone();
            dtGenericModels.TableName = "GenericModels";
            System.Data.DataTable dtHostedObjects = GetHostedObjectsDTStructure();
            System.Data.DataTable dtRoomCeilings = GetRoomCeilingsDTStructure();

            // CalculateArea and CalculateNettoAreaByRoom look these tables up by name, so the
            // names given here are part of the contract with those methods.
            dsCalculation.Tables.Add(dtRooms);
            dsCalculation.Tables.Add(dtRoomsWalls);
            dsCalculation.Tables.Add(dtHostedObjects);
            dsCalculation.Tables.Add(dtDoors);
            dsCalculation.Tables.Add(dtWindows);
            dsCalculation.Tables.Add(dtGenericModels);
            dsCalculation.Tables.Add(dtRoomCeilings);

            //'Finální tabulka obsahující omezení
            System.Data.DataTable dtRoomsCurves = new System.Data.DataTable("RoomCurves");
            // zaltezaId is the join column: each display row shares its value with one row in
            // dtRoomsWalls.
            dtRoomsCurves.Columns.Add("zaltezaId", typeof(int));
            dtRoomsCurves.Columns.Add("RoomId", typeof(int));
            dtRoomsCurves.Columns.Add("RoomElement", typeof(Element));
            dtRoomsCurves.Columns.Add("RoomNumber");
            dtRoomsCurves.Columns.Add("RoomUnboundedHeight", typeof(double));
            dtRoomsCurves.Columns.Add("CurveType");
            dtRoomsCurves.Columns.Add("ApproximateLength", typeof(double));
            dtRoomsCurves.Columns.Add("Length", typeof(double));
            dtRoomsCurves.Columns.Add("CalculatingHeigth", typeof(double));
            dtRoomsCurves.Columns.Add("ElementType");
            dtRoomsCurves.Columns.Add("WallId", typeof(int));
            dtRoomsCurves.Columns.Add("WallElement", typeof(Element));
            dtRoomsCurves.Columns.Add("WallTypeName");
            dtRoomsCurves.Columns.Add("WallTypeElement", typeof(Element));
            dtRoomsCurves.Columns.Add("AreaBrutto", typeof(double));
            dtRoomsCurves.Columns.Add("AreaNetto", typeof(double));
            dtRoomsCurves.Columns.Add("Material");
            // Adding the display table now lets the segment loop below write rows into it
            // directly.
            dsDisplyData.Tables.Add(dtRoomsCurves);
            GetFamilyInstances(uiApp, BuiltInCategory.OST_Doors, dtDoors);            
            GetFamilyInstances(uiApp, BuiltInCategory.OST_Windows, dtWindows);
            GetFamilyInstances(uiApp, BuiltInCategory.OST_GenericModel, dtGenericModels);
            try
            {
                // Two further categories, given as raw numeric values, are also collected into the
                // generic models table. The catch swallows any failure so that the remaining steps
                // still run.
                GetFamilyInstances(uiApp, (BuiltInCategory)(-2000997), dtGenericModels);
                GetFamilyInstances(uiApp, (BuiltInCategory)(-2000999), dtGenericModels);
            }
            catch
            {
                //'máme 2019 a nižší
            }
            // Ceilings are loaded before the room loop because GetRoomHeight2Ceiling later reads
            // them by RoomId.
            GetRoomCeilings(uiApp, ref dtRoomCeilings);

            if (!analyseRooms)
            {
                // Settings are read only when rooms are not being analysed. A null result or a
                // false "CurtainWallAsWindow" value leaves curtain walls out of the windows table.
                RoomsData options = RoomsData.init(true, "_RoomDataCompact.xml");
                if (options != null && options.GetPropertyValue("CurtainWallAsWindow") == true)
                    GetCurtainWalls(uiApp, dtWindows);
            }

            // Runs after all opening tables are filled and before CalculateArea, which reads from
            // the same set.
            SetNotHostedHolesData(uiApp, ref dsCalculation);

            // Gathered once and passed to CalculateArea, which uses it for ceiling and not-hosted
            // lookups.
            var documents = uiApp.ActiveUIDocument.Document.GetAllDocuments();
            
            //'Natáhnu si informace pro každou místnost a přidám data do tabulek
            foreach (DataRow drRomm in dtSelection.Rows)
            {                
                // The "as" cast yields null for a non-Room value, and the next line would then
                // throw, so every selection row must carry a Room.
                oRoom = drRomm["ElementObject"] as Room;
     
                // Rooms with a near-zero area are skipped. An unplaced or unenclosed room reports
                // zero area, so it would add no rows.
                if (oRoom.Area < 0.001)
                    continue;

                // Only rooms of the active document are processed. Rooms from other documents in
                // the selection are skipped.
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oRoom.Document))
                    continue;

                // Each inner array is one closed boundary loop, and a room with holes has more
                // than one loop.
                foreach (var oLineArray in GetBoundarySegmentArrayArray(oRoom))
                {
                    foreach (BoundarySegment oBoundarySegment in oLineArray)
                    {
                        // A null segment still gets a row from the empty-element helper, so the
                        // running zaltezaId advances for it too.
                        if (oBoundarySegment is null)
                        {
                            AddRoomsWallsRowEmptyElement(uiApp, ref dtRoomsCurves, ref dtRoomsWalls, ref dtHostedObjects, ref dtDoors, ref dtWindows, ref dtGenericModels, oBoundarySegment, ref zaltezaId, ref oRoom);
                            continue;
                        }

                        // Segments whose element cannot be resolved in the room's document are
                        // dropped without adding a row.
                        Element oElement = CollectorUtils.GetElement(oRoom.Document, oBoundarySegment.ElementId);
                        if (oElement == null)
                            continue;
                        
                        // Walls always get a row. Model curves only get one when analyseRooms is
                        // true, and segments of any other element type add nothing.
                        if (oElement is Wall)
                        {
                            AddRoomsWallsRow(uiApp, ref dtRoomsCurves, ref dtRoomsWalls, ref dtHostedObjects, ref dtDoors, ref dtWindows, ref dtGenericModels, oBoundarySegment, ref zaltezaId, ref oRoom);
                        }
                        else if (analyseRooms & oElement is ModelCurve)
                        {
                            AddRoomsModelCurveRow(uiApp, ref dtRoomsCurves, ref dtRoomsWalls, ref dtHostedObjects, ref dtDoors, ref dtWindows, ref dtGenericModels, oBoundarySegment, ref zaltezaId, ref oRoom);
                        }
                    }
                }
               

                // Runs after all boundary rows for the room and uses the same zaltezaId counter,
                // so the keys stay unique across walls, ceilings and floors.
                AddCeilingsAndFloors(uiApp, oRoom, ref dtRoomsCurves, ref dtRoomsWalls, ref zaltezaId);                
            }
        
            // Clears any filter on the doors default view so that later readers of that view see
            // every row.
            dtDoors.DefaultView.RowFilter = "";

            // Wall data is filled in before CalculateArea, which reads the wall rows' Length,
            // RoomUnboundedHeight and element columns.
            SetWallData(uiApp, dtRoomsWalls, dtRoomsCurves);

            //'Výpočet plochy
            CalculateArea(documents, uiApp.ActiveUIDocument.Document, ref dsCalculation, oWallCalculationMetod);

            // Must follow CalculateArea, which writes CalculatingHeigth for the LessWall and
            // CeilingHeight methods.
            CalculateHeigth(uiApp.ActiveUIDocument.Document, ref dtRoomsWalls);

            // Keyed on zaltezaId, these calls pair a column of the walls table with a column of
            // the display table. They run after both calculation steps so that the display columns
            // they use are already filled.
            Utilities.DataSetUtilities.UpdateAllDoubleRows(ref dtRoomsWalls, ref dtRoomsCurves, "zaltezaId", "AreaBruttoDisplay", "AreaBrutto", -1);
            Utilities.DataSetUtilities.UpdateAllDoubleRows(ref dtRoomsWalls, ref dtRoomsCurves, "zaltezaId", "AreaNettoDisplay", "AreaNetto", -1);
            Utilities.DataSetUtilities.UpdateAllDoubleRows(ref dtRoomsWalls, ref dtRoomsCurves, "zaltezaId", "CalculatingHeigthDisplay", "CalculatingHeigth", -1);
            Utilities.DataSetUtilities.UpdateAllDoubleRows(ref dtRoomsWalls, ref dtRoomsCurves, "zaltezaId", "Material", "Material", -1);
            
            // CalculateArea leaves the last wall's filter on this default view, so it is reset
            // here.
            dtHostedObjects.DefaultView.RowFilter = "";

            //'Přepočítám plochy podle normy
            if (consolidateWalls)
                ConsolidateWallLengthsByVector(ref dtRoomsWalls, ref dtRoomsCurves);
            
            // Merging runs last, after the areas exist, because it adds up the already computed
            // lengths and areas of the merged rows.
            return true;
        }

        /// <summary>
        /// Extrudes the largest loop of movedLines upward by distance and collects elements that
        /// intersect that solid. It then examines the intersection faces of roofs and floors
        /// against roomClosedShellSolid. The method writes nothing to es.
        /// </summary>
        private static void GetElements_NotWorking(Room oRoom, ref ElementFaceList es,
            List<List<Curve>> movedLines, double distance, Solid roomClosedShellSolid)
        {
            // The extrusion is along +Z, so distance is the height of the test volume above the
            // loops.
            Solid oRoomSolid = GeometryCreationUtilities.CreateExtrusionGeometry
                (CurveArrayUtils.GetCurveLoopListMax(movedLines), new XYZ(0, 0, 1), distance);

            Document curDocument = oRoom.Document;

            // ElementIntersectsSolidFilter keeps only elements whose geometry crosses the extruded
            // solid.
            List<Element> oList = new FilteredElementCollector(curDocument)
                .WherePasses(new ElementIntersectsSolidFilter(oRoomSolid))
                .ToList();
            foreach (var element in oList)
            {
                // Only roofs, floors and ceiling/floor elements are examined, and every other
                // intersecting element is ignored.
                if (element is RoofBase || element is Floor || element is CeilingAndFloor)
                {
                    foreach (Solid oSolid in element.GetSolids())
                    {
                        bool flag = false;
                        foreach (var item in FaceUtils.GetFacesAll(BooleanOperationsUtils
                            .ExecuteBooleanOperation(oRoomSolid, oSolid, BooleanOperationsType.Intersect)))
                        {
                            // Any exception for a face, such as an empty point list or no farthest
                            // point, skips just that face.
                            try
                            {
                                //Získám plošné vnitřní objekty
                                var ca = FaceUtils.GetCurveArray(curDocument, item);
                                
                                var pointsIn = CurveArrayUtils.GetPointsAll(ca);

                                // Pairing the first point with the point farthest from it gives a
                                // chord across the face, and that chord's midpoint serves as a
                                // probe point on the face.
                                XYZ firstPoint = pointsIn[0];
                                XYZ anotherPoint = pointsIn
                                    .Select(a => new { item = a, dist = firstPoint.DistanceTo(a) })
                                    .OrderByDescending(a => a.dist)
                                    .Select(a => new { dist = a.dist, item = a.item })
                                    .FirstOrDefault().item;
                                Line oLine = LineUtils.NewLineBound(firstPoint, anotherPoint);
                                    
                                XYZ oPointMiddle = oLine.GetMiddlePointOfCurve();

                                // Non-planar faces have no single normal, so they are skipped.
                                // Planar faces whose normal lies within 0.01 rad of horizontal are
                                // vertical, and they are skipped as well.
                                PlanarFace planarFace = item as PlanarFace;
                                if (planarFace == null)
                                    continue;
                                //Pokud se jedná o plochu je řez rovnoběžně s podkladem, tak ji vynechám
                                if (Math.Abs(planarFace.FaceNormal.AngleTo(XYZ.BasisZ) - Math.PI / 2) < 0.01)
                                    continue;
                                //Vytvořím si info o smeru objektu
                                
                                Line oLineFacet = LineUtils.NewLineUnbound(oPointMiddle, planarFace.FaceNormal);
                                // An unbounded line from the midpoint along the face normal is
                                // intersected with the room shell, and the hits are sorted nearest
                                // first.
                                List<Face> oFaceArray = null;
                                //'Pokusím se najít nejlěží průsečík (měl by tam být)                    
                                var intersectionResult = IntersectionUtils.FindIntersectionsMethod
                                    (oLineFacet, roomClosedShellSolid, out oFaceArray, curDocument.Application)
                                    .Select(a => new { item = a, dist = oPointMiddle.DistanceTo(a) })
                                    .OrderBy(a => a.dist)
                                    .Select(a => new { dist = a.dist, item = a.item });

                                // A nearest hit within 0.001 means the face lies on the room
                                // shell.
                                if (intersectionResult.Count() > 0)
                                    if (intersectionResult.First().dist < 0.001)
                                        flag = true;


                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
   
        /// <summary>
        /// Merges runs of consecutive wall rows that share room, wall and direction into the first
        /// row of the run. Lengths and areas are summed, the end point is moved to the last row's
        /// end, and the merged display rows are removed. For example, rows A (length 2) and B
        /// (length 3) of one wall, both along +X, become A with length 5 and B's end point.
        /// </summary>
        private static void ConsolidateWallLengthsByVector(ref DataTable dtRoomsWalls, ref DataTable dtDisplyData)
        {
            List<int> zaltezaIdNoScreening = new List<int>();
            // Columns.Add throws if "Delete" already exists, so this method can run only once per
            // table.
            dtRoomsWalls.Columns.Add("Delete", typeof(bool));

            // The loop relies on rows of one wall lying next to each other in table order, as they
            // were added segment by segment.
            for (int i = 0; i <= dtRoomsWalls.Rows.Count - 1; i++)
            {
                DataRow drItem = dtRoomsWalls.Rows[i];
                if (!(drItem["LineStartX"] is System.DBNull) && !(drItem["LineStartY"] is System.DBNull) && !(drItem["LineStartZ"] is System.DBNull))
                {
                    // The direction is taken from the first row of the run and stays fixed while
                    // later rows are compared against it.
                    XYZ XYZStart = new XYZ(double.Parse(drItem["LineStartX"].ToString()), double.Parse(drItem["LineStartY"].ToString()), double.Parse(drItem["LineStartZ"].ToString()));
                    XYZ XYZVector = (new XYZ(double.Parse(drItem["LineEndX"].ToString()), double.Parse(drItem["LineEndY"].ToString()),
                            double.Parse(drItem["LineEndZ"].ToString())) - XYZStart).Normalize();
                    // This view holds the display row paired with the current wall row by
                    // zaltezaId, and it receives the summed values.
                    DataView oDataViewDataDisplay = new DataView(dtDisplyData, "zaltezaId=" + drItem["zaltezaId"], "",
                        DataViewRowState.CurrentRows);

                    while (true)
                    {
                        // A merge run stops at the end of the table, at a row without start
                        // coordinates, or at the first row that differs.
                        if (!(i < dtRoomsWalls.Rows.Count - 1))
                            break;
                        DataRow oDrNext = dtRoomsWalls.Rows[i + 1];
                        if (oDrNext["LineStartX"] is System.DBNull || oDrNext["LineStartY"] is System.DBNull || oDrNext["LineStartZ"] is System.DBNull)
                            break;

                        XYZ XYZStartNext = new XYZ(double.Parse(oDrNext["LineStartX"].ToString()), double.Parse(oDrNext["LineStartY"].ToString()), double.Parse(oDrNext["LineStartZ"].ToString()));
                        XYZ XYZVectorNext = (new XYZ(double.Parse(oDrNext["LineEndX"].ToString()), double.Parse(oDrNext["LineEndY"].ToString()),
                                double.Parse(oDrNext["LineEndZ"].ToString())) - XYZStartNext).Normalize();
                        // The directions must match component-wise within 0.001. Opposite
                        // directions, such as +X against −X, never merge.
                        if (!(Math.Abs(XYZVector.X - XYZVectorNext.X) < 0.001 & Math.Abs(XYZVector.Y - XYZVectorNext.Y) < 0.001 & Math.Abs(XYZVector.Z - XYZVectorNext.Z) < 0.001))
                            break;
                        DataView oDataViewDataDisplayNext = new DataView(dtDisplyData,
                            "zaltezaId=" + oDrNext["zaltezaId"], "", DataViewRowState.CurrentRows);
                        DataView oDataViewRooms = new DataView(dtRoomsWalls, "zaltezaId=" + oDrNext["zaltezaId"], "", DataViewRowState.CurrentRows);


                        // Both rows must belong to the same room and the same wall. Segments of
                        // different walls keep separate rows even when they are collinear.
                        if (!(Equals(drItem["RoomId"], oDrNext["RoomId"]) & Equals(drItem["WallId"], oDrNext["WallId"])))
                            break;


                        // oDataViewRooms[0] is the next wall row itself, found again by its
                        // zaltezaId. Its length is added to both the display row and the wall row.
                        oDataViewDataDisplay[0]["Length"] = Convert.ToDouble(oDataViewDataDisplay[0]["Length"]) +
                            Convert.ToDouble(oDataViewDataDisplayNext[0]["Length"]);
                        drItem["Length"] = Convert.ToDouble(drItem["Length"]) + Convert.ToDouble(oDataViewRooms[0]["Length"]);

                        // Areas are summed only when both display rows have a value, so a missing
                        // area leaves the first row's area as it was.
                        if (!(oDataViewDataDisplay[0]["AreaBrutto"] is System.DBNull
                            | oDataViewDataDisplayNext[0]["AreaBrutto"] is System.DBNull))
                        {
                            oDataViewDataDisplay[0]["AreaBrutto"] = Convert.ToDouble(oDataViewDataDisplay[0]["AreaBrutto"])
                                + Convert.ToDouble(oDataViewDataDisplayNext[0]["AreaBrutto"]);
                            
                            drItem["AreaBrutto"] = Convert.ToDouble(drItem["AreaBrutto"])
                                + Convert.ToDouble(oDataViewRooms[0]["AreaBrutto"]);
                        }

                        if (!(oDataViewDataDisplay[0]["AreaNetto"] is System.DBNull
                            | oDataViewDataDisplayNext[0]["AreaNetto"] is System.DBNull))
                        {
                            oDataViewDataDisplay[0]["AreaNetto"] = Convert.ToDouble(oDataViewDataDisplay[0]["AreaNetto"])
                                + Convert.ToDouble(oDataViewDataDisplayNext[0]["AreaNetto"]);
                            
                            drItem["AreaNetto"] = Convert.ToDouble(drItem["AreaNetto"])
                                + Convert.ToDouble(oDataViewRooms[0]["AreaNetto"]);

                        }

                        // The merged row now ends where the absorbed segment ended, so a third
                        // collinear row is compared against the extended row.
                        drItem["LineEndX"] = oDataViewRooms[0]["LineEndX"];
                        drItem["LineEndY"] = oDataViewRooms[0]["LineEndY"];
                        drItem["LineEndZ"] = oDataViewRooms[0]["LineEndZ"];
                        // The absorbed display row is deleted at once. Its wall row is only
                        // recorded here and is removed after the index loop, so that Rows[i + 1]
                        // lookups are not shifted during the loop.
                        oDataViewDataDisplayNext[0].Row.Delete();
                        zaltezaIdNoScreening.Add(int.Parse(oDataViewRooms[0]["zaltezaId"].ToString()));
                        // Advancing i makes the while loop test the row after the absorbed one,
                        // and the outer for loop then skips it.
                        i = i + 1;
                    }
                }
            }

            // Each absorbed wall row is deleted only when its zaltezaId matches exactly one
            // current row.
            foreach (int i in zaltezaIdNoScreening)
            {
                DataView oDataView = new DataView(dtRoomsWalls, "zaltezaId=" + i.ToString(), "", DataViewRowState.CurrentRows);
                if (oDataView.Count == 1)
                    oDataView[0].Delete();

            }
        }

        /// <summary>
        /// Converts each internal-unit CalculatingHeigth into display units. Rows with no height
        /// keep their existing display value.
        /// </summary>
        private static void CalculateHeigth(Document doc, ref DataTable oDataTable)
        {
            foreach (DataRow drItem in oDataTable.Rows)
            {
                if (!(drItem["CalculatingHeigth"] is DBNull))
                {
                    drItem["CalculatingHeigthDisplay"] = Convert.ToDouble(drItem["CalculatingHeigth"]).Document_Length_DUT_FromApi(doc);
                }
            }
        }

        /// <summary>
        /// Computes AreaBrutto and AreaNetto for each wall row whose WallElement is a Wall, and
        /// writes their display forms. The deductions are recorded in a rebuilt FoundHosted table.
        /// That table lets CalculateNettoAreaByRoom skip elements already subtracted for the same
        /// zaltezaId.
        /// </summary>
        private static void CalculateArea(IEnumerable<Document> documents, Document document, ref DataSet oDataSet, WallCalculationMetod oWallCalculationMetod)
        {
            DataTable oDataTableFoundHosted = null;

            //' Vytvořím pomocné tabulky
            if (oDataSet.Tables.Contains("FoundHosted"))
                oDataSet.Tables.Remove("FoundHosted");

            // Any FoundHosted table from an earlier run is removed first, so deductions start
            // empty on every call.
            oDataTableFoundHosted = new DataTable("FoundHosted");
            oDataTableFoundHosted.Columns.Add("zaltezaId", typeof(int));
            oDataTableFoundHosted.Columns.Add("ElementObject", typeof(Element));
            oDataTableFoundHosted.Columns.Add("Width", typeof(double));
            oDataTableFoundHosted.Columns.Add("Height", typeof(double));
            oDataSet.Tables.Add(oDataTableFoundHosted);

            //'Natáhnu si jednotlivé stěny místnosti
            DataTable oDataTableWalls = oDataSet.Tables["Walls"];
            // The Distance2Host sort on the default view fixes the order in which each wall's
            // openings are visited.
            DataView oDataTableHostedObjects = oDataSet.Tables["HostedObjects"].DefaultView;
            oDataTableHostedObjects.Sort = "Distance2Host";

            foreach (DataRow oDataRowWall in oDataTableWalls.Rows)
            {                               
                Element oWall = oDataRowWall["WallElement"] is DBNull ? null : oDataRowWall["WallElement"] as Element;
                // Rows with a missing or non-wall element get no area at all.
                if (oWall is Wall wall)
                {
                    Room oRoom = oDataRowWall["RoomElement"] is DBNull ? null : oDataRowWall["RoomElement"] as Room;

                    double dblWidthMin = 0D;
                    double dblHeightMin = 0D;

                    double? douHeightMax = null;
                    //'-----------------------------------------------------------
                    switch (oWallCalculationMetod)
                    {
                        // Gross area here is the room's unbounded height times the segment length.
                        // For example, 10 ft × 12 ft gives 120 sq ft, and CalculatingHeigth is
                        // left unset.
                        case WallCalculationMetod.Room:
                            oDataRowWall["AreaBrutto"] = Convert.ToDouble(oDataRowWall["RoomUnboundedHeight"]) * Convert.ToDouble(oDataRowWall["Length"]);
                            break;
                        // Measuring with no family instance gives the height used for this wall.
                        // That height is stored as CalculatingHeigth and multiplied by the length.
                        case WallCalculationMetod.LessWall:
                            GetWidthAndHeightInWall(wall, null, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                            double dblArea = dblHeightMin;
                            oDataRowWall["CalculatingHeigth"] = dblArea;
                            //'Byl počítán dle zákona, tak se musí počítat se všemi omezujícímí objekty v místnosti pokud neleží na stěně
                            oDataRowWall["AreaBrutto"] = dblArea * Convert.ToDouble(oDataRowWall["Length"]);
                            break;

                        // GetRoomHeight2Ceiling sets douHeightMax from the lowest ceiling of the
                        // room, and that value is passed into the measurement below.
                        case WallCalculationMetod.CeilingHeight:

                            //'Nejprve zjistim strop
                            double dblHeightMinFloor = GetRoomHeight2Ceiling(documents, oDataSet, int.Parse(oDataRowWall["RoomId"].ToString()), ref douHeightMax);


                            GetWidthAndHeightInWall(wall, null, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                            double dblArea2 = dblHeightMin;
                            oDataRowWall["CalculatingHeigth"] = dblArea2;
                            //'Nelze vypočíst dle nejmenší výšky musí se vynásobit délkou

                            oDataRowWall["AreaBrutto"] = dblArea2 * Convert.ToDouble(oDataRowWall["Length"]);
                            break;
                        default:
                            break;                            
                    }

                    // Converts the internal gross area to the document's display area unit.
                    oDataRowWall["AreaBruttoDisplay"] = Convert.ToDouble(oDataRowWall["AreaBrutto"]).Document_Area_DUT_FromApi(document);
                    //'Find all the opening in wall
                    oDataTableHostedObjects.RowFilter = "zaltezaId=" + oDataRowWall["zaltezaId"] + " AND Qualified = true";
                    // The filter keeps qualified hosted objects with this row's zaltezaId. When
                    // there are none, the net area equals the gross area.
                    if (oDataTableHostedObjects.Count == 0)
                        oDataRowWall["AreaNetto"] = Convert.ToDouble(oDataRowWall["AreaBrutto"]);
                    else
                    {
                        double dblAreaInsideWall = 0D;
                        
                        // dblWidthMin and dblHeightMin are shared by ref across iterations and are
                        // overwritten by each measurement before use.
                        foreach (DataRowView oHostedDataItem in oDataTableHostedObjects)
                        {
                            Element findHostedElement = oHostedDataItem.Row["HostedElement"] as Element;
                            if (findHostedElement is FamilyInstance)
                            {
                                FamilyInstance oFamilyInstance = findHostedElement as FamilyInstance;

                            
                                //pokud je okenni panel mimo danou stenu, vypocitam vysku pro stenu na ktere se nachazi
                                Element oWallFounded = oHostedDataItem.Row["HostElement"] as Element;
                                // An insert whose HostElement is another wall is measured against
                                // that wall. Any other insert is measured against the current
                                // wall.
                                if (oWallFounded != null && 
                                    oWallFounded.Id != ((Element)wall).Id &&
                                    oWallFounded is Wall wallFounded)
                                {                                    
                                    GetWidthAndHeightInWall(wallFounded, oFamilyInstance, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                                }
                                else
                                {                                   
                                    GetWidthAndHeightInWall(wall, oFamilyInstance, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                                }

                                // Each deducted area is width times height. For example, 3 ft × 7
                                // ft subtracts 21 sq ft, and the element is recorded in
                                // FoundHosted for this zaltezaId.
                                double dblFamilyInstanceSurfaceTemp = dblWidthMin * dblHeightMin;
                                dblAreaInsideWall += dblFamilyInstanceSurfaceTemp;
                             
                                AddFoundHostedRow(ref oDataTableFoundHosted, int.Parse(oDataRowWall["zaltezaId"].ToString()), oFamilyInstance, dblWidthMin, dblHeightMin);
                            }
                            else if (findHostedElement is Opening)
                            {
                                try
                                {
                                    Opening oOpening = findHostedElement as Opening;
                                    // Only rectangular openings are deducted, and errors while
                                    // measuring one are swallowed.
                                    if (oOpening.IsRectBoundary)
                                    {
                                        GetRectOpeningWidthAndHeightInWall(wall, oOpening, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                                        double dblFamilyInstanceSurfaceTemp = dblWidthMin * dblHeightMin;
                                        dblAreaInsideWall += dblFamilyInstanceSurfaceTemp;
                                    
                                        AddFoundHostedRow(ref oDataTableFoundHosted, int.Parse(oDataRowWall["zaltezaId"].ToString()), oOpening, dblWidthMin, dblHeightMin);                                       
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // This subtraction is not clamped at zero, unlike the deductions that
                        // follow.
                        oDataRowWall["AreaNetto"] = Convert.ToDouble(oDataRowWall["AreaBrutto"]) - dblAreaInsideWall;                        
                    }

                    //'Find hosted object which is not defined as hosted
                    DataView dataViewNotHosted = oDataSet.Tables["NotHosted"].DefaultView;
                    // Not-hosted elements are those in the same room with no FamilyInstanceHostId.
                    // IsNotHostedInWall decides which of them lie in this wall.
                    dataViewNotHosted.RowFilter = "RoomId=" + oRoom.Id.IntOrLong() + " AND FamilyInstanceHostId IS NULL";
                    foreach (DataRowView oNotHostedItem in dataViewNotHosted)
                    {
                        // These elements are read as curtain walls and measured with the
                        // curtain-specific helper.
                        if (IsNotHostedInWall(documents, oNotHostedItem.Row, oDataRowWall))
                        {
                            Wall oWallCurtain = oNotHostedItem["FamilyInstanceElement"] as Wall;
                            GetWidthAndHeightInWallForCurtain(wall, oWallCurtain, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRowWall, ref douHeightMax);
                            double dblFamilyInstanceSurfaceTemp = dblWidthMin * dblHeightMin;
                            // Near-zero areas are ignored. Otherwise the area is subtracted, and
                            // the result is held at zero or above.
                            if (Math.Abs(dblFamilyInstanceSurfaceTemp) > 0.001)
                            {
                                oDataRowWall["AreaNetto"] = Convert.ToDouble(oDataRowWall["AreaNetto"]) - dblFamilyInstanceSurfaceTemp;
                                if (Convert.ToDouble(oDataRowWall["AreaNetto"]) <= 0D)
                                    oDataRowWall["AreaNetto"] = 0D;

                                AddFoundHostedRow(ref oDataTableFoundHosted, int.Parse(oDataRowWall["zaltezaId"].ToString()), oWallCurtain, dblWidthMin, dblHeightMin);
                            }
                        }
                    }

                    // The filter from before is still on this view, so the room-wide search runs
                    // only for walls that had at least one qualified hosted object.
                    if (oDataTableHostedObjects.Count > 0)
                        CalculateNettoAreaByRoom(ref oDataSet, oDataRowWall, douHeightMax, oDataTableFoundHosted);

                    // Runs last so that the display value includes every deduction made above.
                    oDataRowWall["AreaNettoDisplay"] = Convert.ToDouble(oDataRowWall["AreaNetto"]).Document_Area_DUT_FromApi(document);
                }
            }
        }
        /// <summary>
        /// Picks the room's ceiling with the smallest CeilingOffset, since the view is sorted
        /// ascending. HeightMax becomes the elevation from LevelUtils.Level for that ceiling plus
        /// the offset, and the offset is returned. For example, offsets 9 and 8.5 on a level at 0
        /// give 8.5 for both.
        /// </summary>
        private static double GetRoomHeight2Ceiling(IEnumerable<Document> documents, DataSet oDataSet, int iRoomId, ref double? HeightMax)
        {
            DataView oDataViewCeilings = new DataView(oDataSet.Tables["RoomCeilings"], "RoomId=" + iRoomId.ToString(), "CeilingOffset", DataViewRowState.CurrentRows);
            if (oDataViewCeilings.Count > 0)
            {
                Element arriveFrom = oDataViewCeilings[0]["CeilingElement"] as Element;
                HeightMax = LevelUtils.Level(arriveFrom).Elevation + double.Parse(oDataViewCeilings[0]["CeilingOffset"].ToString());
                return double.Parse(oDataViewCeilings[0]["CeilingOffset"].ToString());
            }
            // With no ceiling for the room, HeightMax is left unchanged and 0 is returned.
            return 0;
        }
        /// <summary>
        /// Searches windows, then doors, then generic models. Each pass adds rows to dtFoundHosted,
        /// so an element found in an earlier pass is not deducted again for the same zaltezaId.
        /// </summary>
        private static void CalculateNettoAreaByRoom(ref DataSet oDataSet, DataRow oDataRow, double? HeightMax, DataTable dtFoundHosted)
        {
            CalculateNettoAreaByRoom(oDataSet.Tables["Windows"], ref oDataRow, HeightMax, ref dtFoundHosted);
            CalculateNettoAreaByRoom(oDataSet.Tables["Doors"], ref oDataRow, HeightMax, ref dtFoundHosted);
            CalculateNettoAreaByRoom(oDataSet.Tables["GenericModels"], ref oDataRow, HeightMax, ref dtFoundHosted);
        }

        /// <summary>
        /// Deducts openings that belong to the room through FromRoomUid, ToRoomUid or RoomUid but
        /// are hosted by a different wall. Each one is measured against this row's wall, and
        /// AreaNetto is held at zero or above.
        /// </summary>
        private static void CalculateNettoAreaByRoom(DataTable oDataTable, ref DataRow oDataRow, double? HeightMax, 
            ref DataTable dtFoundHosted) 
        {
            Room oRoom = oDataRow["RoomElement"] as Room;
            
            Wall oWall = oDataRow["WallElement"] as Wall;


            string strRoomUniqueId = oRoom.UniqueId;
            int iWallId = int.Parse(oDataRow["WallId"].ToString());



            // The room's UniqueId fills all three room tests, and the wall's id fills the HostId
            // test, which excludes openings hosted by this wall.
            string filterText = "(FromRoomUid='{Uid}' OR ToRoomUid='{Uid}' OR RoomUid='{Uid}') AND HostId<>{WallId}";
            filterText = filterText.Replace("{Uid}", strRoomUniqueId);
            filterText = filterText.Replace("{WallId}", iWallId.ToString());



            DataView oDataViewFoundOpenings = new DataView(oDataTable, filterText, "", DataViewRowState.CurrentRows);
            double dblAreaInsideWall = 0D;
            if (oDataViewFoundOpenings.Count > 0)
            {
                foreach (DataRowView oDataRowViewFoundOpening in oDataViewFoundOpenings)
                {
                    Element oFamilyInstance = oDataRowViewFoundOpening.Row["ElementObject"] as Element;

                    if (oFamilyInstance is FamilyInstance)
                    {
                        double dblWidthMin = 0D;
                        double dblHeightMin = 0D;
                        // The opening is measured before the duplicate check, so elements already
                        // in FoundHosted are measured but not deducted.
                        GetWidthAndHeightInWall(oWall, oFamilyInstance as FamilyInstance, oRoom, ref dblWidthMin, ref dblHeightMin, oDataRow, ref HeightMax, 3D);
                        // Only elements not yet recorded for this zaltezaId, with an area above
                        // 0.001, are subtracted and recorded.
                        if (!Check4FoundHostedObject(dtFoundHosted, int.Parse(oDataRow["zaltezaId"].ToString()), oFamilyInstance as FamilyInstance))
                        {
                            double dblAreaFindedOpening = dblWidthMin * dblHeightMin;
                            if (Math.Abs(dblAreaFindedOpening) > 0.001)
                            {
                                dblAreaInsideWall += dblAreaFindedOpening;
                                AddFoundHostedRow(ref dtFoundHosted, int.Parse(oDataRow["zaltezaId"].ToString()), oFamilyInstance, dblWidthMin, dblHeightMin);
                            }
                        }
                    }
                }

                // For example, a net area of 20 with a 1.2 × 2 opening found gives 17.6. A result
                // at or below zero is stored as 0.
                oDataRow["AreaNetto"] = Convert.ToDouble(oDataRow["AreaNetto"]) - dblAreaInsideWall;
                if (Convert.ToDouble(oDataRow["AreaNetto"]) <= 0D)
                    oDataRow["AreaNetto"] = 0D;
            }
        }

        /// <summary>
        /// Returns true when FoundHosted already holds an element with the same UniqueId for this
        /// zaltezaId. Any exception also returns true, so the caller treats the element as already
        /// counted and does not deduct it.
        /// </summary>
        private static bool Check4FoundHostedObject(DataTable dtFoundHosted, int zaltezaId, FamilyInstance oFamilyInstance)
        {
            try
            {
                // Only rows with this zaltezaId are compared, so the same element may still be
                // deducted once for each other wall row.
                foreach (DataRowView oDataRowFoundHosted in new DataView(dtFoundHosted, "zaltezaId=" + zaltezaId.ToString(), "", DataViewRowState.CurrentRows))
                {
                    Element oElement = oDataRowFoundHosted["ElementObject"] as Element;
                    if (oElement.UniqueId == oFamilyInstance.UniqueId)
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                                
            }
            // Reached only after an exception, for example when a row holds no Element.
            return true;
        }

    }
}
