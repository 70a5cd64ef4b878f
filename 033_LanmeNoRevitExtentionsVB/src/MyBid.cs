/*
 * Places skirting-board family instances along a room's bounding walls and builds the element,
 * family, type and level lists that the add-in's forms show. AddPlintus drives placement.
 * GetRoomsWalls1 fills a calculation DataSet with one row per boundary segment, plus door, window,
 * generic-model and hosted-object tables, all linked by a running zaltezaId and by WallId.
 * SetWallZ adds each wall's vertical extent, the hosted-object lookups turn openings into gaps
 * along each merged run of segments, and the gaps are cut out of the run. AddPlintusesByLines
 * creates every piece before it sets parameters and corner angles, so each piece can find the one
 * ending at its start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using ElementFilter = LanmeNo.Revit.Extentions.ElementsFilter.ElementFilter;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.VB
{
	/// <summary>
	/// Holds only static helpers and keeps no state between calls. Every method rebuilds its
	/// DataTables from the Revit model, and all shared data travels in the DataSet and DataTable
	/// arguments.
	/// </summary>
	internal class MyBid
	{
        /// <summary>
        /// AddPlintus always passes Room to GetRoomsWalls1. The values start at 1, so the default
        /// value 0 names no member.
        /// </summary>
        internal enum WallCalculationMetod
        {
            Room = 1,
            LessWall = 2,
            CeilingHeight = 3
        }
        /// <summary>
        /// Shows or hides every committed row of the grid. The placeholder row for new entries is
        /// skipped and keeps its visibility. The grid is passed by reference but is never replaced.
        /// </summary>
        internal static void SetAllRowsVisibe(ref System.Windows.Forms.DataGridView dataGridView, bool visible)
        {
            foreach (System.Windows.Forms.DataGridViewRow odr in dataGridView.Rows)
            {
                bool isNewRow = odr.IsNewRow;
                if (!isNewRow)
                {
                    odr.Visible = visible;
                }
            }
        }
        /// <summary>
        /// Lists every element of the category in the active document as Id and Name rows, in a
        /// table named after the category. The collector has no instance-only filter, so element
        /// types of that category are listed too.
        /// </summary>
        public static DataTable GetElements(UIApplication oApplication, Category oCategory)
        {
            ElementCategoryFilter elementCategoryFilter = new ElementCategoryFilter(oCategory.Id);
            DataTable dataTable = new DataTable(oCategory.Name);
            // Id is an integer column, so the value from IntOrLong must fit that column type.
            dataTable.Columns.Add("Id", typeof(int));
            dataTable.Columns.Add("Name");
            foreach (Element element in new FilteredElementCollector(oApplication.ActiveUIDocument.Document).WherePasses(elementCategoryFilter))
            {
                if (element is Element)
                {
                    dataTable.Rows.Add(new object[]
                    {
                    element.Id.IntOrLong(),
                    element.Name
                    });
                }
            }
            return dataTable;
        }
        /// <summary>
        /// Builds one row per FamilySymbol of every categorised family in the active document, with
        /// family, type, type mark and category columns. When SelectedFamilySymbolsData is given it
        /// acts as a filter: a type is kept only if no item rejects it, so an empty Items list
        /// keeps everything. Rows stay in collector order and only DefaultView is sorted by family
        /// and type, so callers must read the view to get ordered output.
        /// </summary>
        public static DataTable GetFamilies(UIApplication uiApp, FamilySymbolsData SelectedFamilySymbolsData = null)
        {
            DataTable dataTable = new DataTable("AvailableComponets");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("Family");
            dataTable.Columns.Add("Type");
            dataTable.Columns.Add("TypeMark");
            dataTable.Columns.Add("HostType");
            dataTable.Columns.Add("CategoryId", typeof(int));
            dataTable.Columns.Add("CategoryName");
            ElementClassFilter elementClassFilter = new ElementClassFilter((typeof(Family)));
            foreach (Element element in new FilteredElementCollector(uiApp.ActiveUIDocument.Document).WherePasses(elementClassFilter))
            {
                // A failure inside one family drops that family's remaining types but does not
                // stop the scan of the other families.
                try
                {
                    if (element is Family)
                    {
                        Family family = (Family)element;
                        // Families whose FamilyCategory is null are skipped, because the
                        // CategoryId and CategoryName cells below read from it.
                        if (!(family.FamilyCategory == null))
                        {
                            // An empty or null symbol list adds no rows for this family.
                            List<FamilySymbol> symbols = ElementInfoUtils.Symbols(family);
                            if (!symbols.IsNullOrEmptyIList())
                            {
                                using (List<FamilySymbol>.Enumerator enumerator2 = symbols.GetEnumerator())
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        FamilySymbol x = enumerator2.Current;
                                        DataRow dataRow = dataTable.NewRow();
                                        dataRow["Id"] = x.Id.IntOrLong();
                                        dataRow["Family"] = family.Name;
                                        dataRow["Type"] = x.Name;
                                        dataRow["CategoryId"] = family.FamilyCategory.Id.IntOrLong();
                                        dataRow["CategoryName"] = family.FamilyCategory.Name;
                                        // Type mark is written only when the parameter exists and
                                        // holds text; otherwise the cell stays DBNull.
                                        Parameter parameter = x.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_MARK);
                                        if (!(parameter == null) && parameter.StorageType == StorageType.String)
                                        {
                                            dataRow["TypeMark"] = parameter.AsString();
                                        }
                                        if (SelectedFamilySymbolsData != null)
                                        {
                                            try
                                            {
                                                // Any with a negated predicate means every item must
                                                // allow the symbol. For example, with two items
                                                // where one returns false, the row is dropped.
                                                if (!SelectedFamilySymbolsData.Items.Any((FamilySymbolsDataItem item_) => !item_.AllowFamilySymbol(x)))
                                                {
                                                    dataTable.Rows.Add(dataRow);
                                                }
                                                // continue skips the unconditional Add below, so a
                                                // row that passed the filter is not added twice.
                                                continue;
                                            }
                                            catch (Exception ex)
                                            {
                                                Exception ex2 = ex;
                                                // If a filter item throws, the type is listed anyway
                                                // rather than hidden. ClearProjectError resets the
                                                // Visual Basic runtime's Err state, and the
                                                // exception is otherwise discarded.
                                                dataTable.Rows.Add(dataRow);
                                                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                                                continue;
                                            }
                                        }
                                        dataTable.Rows.Add(dataRow);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Exception ex3 = ex;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }
            // Sort is set on DefaultView only; the order of dataTable.Rows is unchanged.
            dataTable.DefaultView.Sort = "Family, Type";
            return dataTable;
        }
        /// <summary>
        /// Places skirting for one room. The room goes into a one-row selection table so the
        /// room-wide collector can be reused. Each straight boundary segment is then merged with
        /// the following segments of the same wall, openings become gaps, and the pieces that
        /// remain go to AddPlintusesByLines. plintusOffset is added to each segment's start Z to
        /// give the skirting height and is also compared with opening sill heights. trim narrows
        /// every gap by that amount at each end, so the skirting runs slightly into openings.
        /// Instances are created, so this needs an open transaction.
        /// </summary>
        public static void AddPlintus(UIApplication uiApp, SpatialElement oRoom, FamilySymbol oFamilySymbol, double plintusOffset, double trim, InsertedElementData oElementSet, RuleParameterSet oRuleParameterSet = null)
        {
            // dataSet receives the display table RoomCurves, and dataSet2 receives the calculation
            // tables that all the code below reads.
            DataSet dataSet = new DataSet("Data");
            DataSet dataSet2 = new DataSet("Calculation");
            DataTable dataTable = new DataTable("Selection");
            dataTable.Columns.Add("Id");
            dataTable.Columns.Add("ElementObject", typeof(Element));
            // The room is fetched again by id from its own document; this is the element whose
            // boundaries the collector reads.
            Element element = LanmeNo.ElementUtils.CollectorUtils.GetElement(oRoom.Document, oRoom.Id.IntOrLong());
            dataTable.Rows.Add(new object[]
            {
                oRoom.Id.IntOrLong(),
                element
            });
            // GetRoomsWalls1 returns true whenever it completes, so placement goes ahead unless it
            // throws.
            if (dataTable is not null && LanmeNo.Revit.Extentions.VB.MyBid.GetRoomsWalls1(uiApp, ref dataSet, ref dataSet2, ref dataTable, MyBid.WallCalculationMetod.Room, null))
            {
                if (oRuleParameterSet is not null)
                {
                    // The curtain-wall option is read from the rule set under the string form of
                    // this numeric key. When it is on, curtain walls are added to the Windows
                    // table that the opening lookups read.
                    bool valueBoolean = oRuleParameterSet.GetValueBoolean(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(-1013367L));
                    if (valueBoolean)
                    {
                        LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetCurtainWalls(uiApp, dataSet2.Tables["Windows"], null);
                    }
                }
                // Works on the set that GetRoomsWalls1 filled. GetHostedObjectByLocationPoint
                // later uses a NotHosted table only if the set contains one.
                LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.SetNotHostedHolesData(uiApp, ref dataSet2);
                UIApplication uiApp2 = uiApp;
                DataTable dataTable2 = dataSet2.Tables["Walls"];
                // Adds MinZ and MaxZ to every wall row. The height checks in the merge loop and in
                // the branch without openings read these columns, so this call must come before
                // the loop.
                LanmeNo.Revit.Extentions.VB.MyBid.SetWallZ(uiApp2, ref dataTable2, null);
                // line holds the current run's full line, onto which ProceedPlintus_FamilyInstance
                // projects opening centres. skirtingLines collects every skirting piece for the whole room,
                // across all runs.
                Line line = null;
                List<Line> skirtingLines = new List<Line>();
                // Read once before the loop. No rows are added during the loop, so the bound stays
                // valid.
                int rowCount = dataSet2.Tables["Walls"].Rows.Count;
                checked
                {
                    // i is also advanced inside the body when following rows are merged into the
                    // current run, so each wall row starts or joins exactly one run.
                    int lastRow = rowCount - 1;
                    for (int i = 0; i <= lastRow; i++)
                    {
                        DataRow dataRow = dataSet2.Tables["Walls"].Rows[i];
                        // Only straight segments get skirting. CurveType holds curve.ToString(),
                        // which is compared case-sensitively with the full Line type name, so arc
                        // segments, which store no end points, are passed over.
                        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(dataRow["CurveType"].ToString(), "Autodesk.Revit.DB.Line", false) == 0)
                        {
                            List<object> hostedObjects = new List<object>();
                            XYZ xyz = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartZ"]));
                            XYZ xyz2 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndZ"]));
                            // Unit direction of the first segment. It is used to test whether the
                            // following segments carry straight on.
                            XYZ xyz3 = (xyz2 - xyz).Normalize();
                            // Openings on the first segment are gathered before merging. Each
                            // merged segment adds its own openings below, all into the same hostedObjects.
                            LanmeNo.Revit.Extentions.VB.MyBid.GetHostedObjectByLocationPoint(dataSet2.Tables["HostedObjects"], Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow["zaltezaId"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow["WallId"]), ref hostedObjects, ref oRoom, plintusOffset, false);
                            // Merges following rows into one run while they belong to the same
                            // wall. Example: a wall split into boundary segments (0,0)-(4,0) and
                            // (4,0)-(10,0) by a touching partition becomes one run (0,0)-(10,0),
                            // so a door that spans the split is cut out once.
                            while (i < dataSet2.Tables["Walls"].Rows.Count - 1)
                            {
                                DataRow dataRow2 = dataSet2.Tables["Walls"].Rows[i + 1];
                                if (Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow["WallId"]) != Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow2["WallId"]))
                                {
                                    break;
                                }
                                XYZ xyz4 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineStartX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineStartY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineStartZ"]));
                                XYZ xyz5 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineEndX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineEndY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["LineEndZ"]));
                                XYZ xyz6 = (xyz5 - xyz4).Normalize();
                                // Skirting height for the next segment: its start Z plus the
                                // offset. It is checked against that wall's bounding-box Z range
                                // with 0.1 feet of slack.
                                double skirtingHeight = xyz4.Z + plintusOffset;
                                bool outsideWallRange = skirtingHeight + 0.1 < Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["MinZ"]) || skirtingHeight - 0.1 > Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow2["MaxZ"]);
                                // When the height falls outside the wall's range, the segment is
                                // merged without the direction check and the run is extended to
                                // its end.
                                if (outsideWallRange)
                                {
                                    xyz2 = xyz5;
                                    i++;
                                    LanmeNo.Revit.Extentions.VB.MyBid.GetHostedObjectByLocationPoint(dataSet2.Tables["HostedObjects"], Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow2["zaltezaId"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow2["WallId"]), ref hostedObjects, ref oRoom, plintusOffset, false);
                                }
                                else
                                {
                                    // Directions must match within 0.001 per component. For
                                    // example, (1,0,0) and (0.9995,0.0316,0) differ by 0.0316 in
                                    // Y, which stops the merge; that row then starts the next run
                                    // on the next pass of the outer loop.
                                    if (!(Math.Abs(xyz3.X - xyz6.X) < 0.001) || !(Math.Abs(xyz3.Y - xyz6.Y) < 0.001) || !(Math.Abs(xyz3.Z - xyz6.Z) < 0.001))
                                    {
                                        break;
                                    }
                                    xyz2 = xyz5;
                                    i++;
                                    LanmeNo.Revit.Extentions.VB.MyBid.GetHostedObjectByLocationPoint(dataSet2.Tables["HostedObjects"], Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow2["zaltezaId"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow2["WallId"]), ref hostedObjects, ref oRoom, plintusOffset, false);
                                }
                            }
                            // When the run has openings it is cut into pieces; without openings
                            // the whole run becomes one piece.
                            if (hostedObjects.Count > 0)
                            {
                                // Gap intervals along the run. t1 and t2 are the gap's start and
                                // end points, and DistanceLp0 is their distance from the run
                                // start, used to put the gaps in order.
                                DataTable dataTable3 = new DataTable();
                                dataTable3.Columns.Add("t1x", typeof(double));
                                dataTable3.Columns.Add("t1y", typeof(double));
                                dataTable3.Columns.Add("t1z", typeof(double));
                                dataTable3.Columns.Add("t2x", typeof(double));
                                dataTable3.Columns.Add("t2y", typeof(double));
                                dataTable3.Columns.Add("t2z", typeof(double));
                                dataTable3.Columns.Add("DistanceLp0", typeof(double));
                                // Recomputed because merging may have moved the run end. The
                                // ProceedPlintus methods shift gap ends along this direction.
                                xyz3 = (xyz2 - xyz).Normalize();
                                line = LineUtils.NewLine(xyz, xyz2, true);
                                IEnumerator enumerator = hostedObjects.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    object objectValue = RuntimeHelpers.GetObjectValue(enumerator.Current);
                                    if (objectValue is FamilyInstance)
                                    {
                                        // A family instance becomes a gap centred on its
                                        // projection onto the run, unless its sill and height
                                        // leave the skirting height clear.
                                        LanmeNo.Revit.Extentions.VB.MyBid.ProceedPlintus_FamilyInstance(ref dataTable3, (FamilyInstance)objectValue, plintusOffset, ref line, ref xyz3, ref xyz, trim);
                                    }
                                    else
                                    {
                                        if (objectValue is Line)
                                        {
                                            Line line2 = (Line)objectValue;
                                            // A Line is a gap that Check4HostedObject has already
                                            // measured on the wall, so only the trim is applied.
                                            // Objects of any other type in hostedObjects add no gap.
                                            LanmeNo.Revit.Extentions.VB.MyBid.ProceedPlintus_Line(ref line2, xyz, ref dataTable3, xyz3, trim);
                                            objectValue = line2;
                                        }
                                    }
                                }
                                // Walking the gaps in order from the run start lets each piece run
                                // from the end of one gap to the start of the next.
                                dataTable3.DefaultView.Sort = "DistanceLp0";
                                XYZ xyz7 = null;
                                XYZ right = xyz;
                                IEnumerator enumerator2 = dataTable3.DefaultView.GetEnumerator();
                                while (enumerator2.MoveNext())
                                {
                                    DataRow dataRow3 = ((DataRowView)enumerator2.Current).Row;
                                    // Z is taken from the run's first wall row rather than from
                                    // the gap, so every piece lies at the run's start height.
                                    xyz7 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow3["t1x"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow3["t1y"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartZ"]));
                                    // A piece is made only when the gap start is more than 0.001
                                    // from the current point and lies ahead of it, at under 90
                                    // degrees to the run direction. Example: run (0,0)-(10,0) with
                                    // a gap 2.5-5.5 gives the piece 0-2.5. A second gap 5.0-6.0
                                    // starts behind 5.5, so no backward piece is made for it.
                                    if (Math.Abs(xyz7.DistanceTo(right)) > 0.001)
                                    {
                                        XYZ right2 = (xyz7 - right).Normalize();
                                        if (xyz3.AngleTo(right2) < 1.5707963267948966)
                                        {
                                            Line line3 = LineUtils.NewLine(right, xyz7, true);
                                            skirtingLines.Add(line3);
                                        }
                                    }
                                    // The next piece starts at this gap's far end. This is set
                                    // even when no piece was made before the gap.
                                    right = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow3["t2x"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow3["t2y"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartZ"]));
                                }
                                // Closing piece from the last gap's end to the run end, under the
                                // same length and forward-direction test. In the example it is
                                // 5.5-10; a gap reaching past the run end leaves no closing piece.
                                xyz = right;
                                if (Math.Abs(xyz2.DistanceTo(xyz)) > 0.001)
                                {
                                    XYZ right2 = (xyz2 - xyz).Normalize();
                                    if (xyz3.AngleTo(right2) < 1.5707963267948966)
                                    {
                                        Line line4 = LineUtils.NewLine(xyz, xyz2, true);
                                        skirtingLines.Add(line4);
                                    }
                                }
                            }
                            else
                            {
                                // Without openings, the run is one piece. It is kept only if its
                                // height lies within the first row's wall Z range, with 0.1 feet
                                // of slack.
                                line = LineUtils.NewLine(xyz, xyz2, true);
                                double skirtingHeight = xyz.Z + plintusOffset;
                                bool outsideWallRange = skirtingHeight + 0.1 < Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["MinZ"]) || skirtingHeight - 0.1 > Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["MaxZ"]);
                                if (!outsideWallRange)
                                {
                                    skirtingLines.Add(line);
                                }
                            }
                        }
                    }
                    // All of the room's pieces are placed together, so corner joints can be found
                    // between any two pieces, including pieces from different runs and walls.
                    LanmeNo.Revit.Extentions.VB.MyBid.AddPlintusesByLines(uiApp, skirtingLines, oRoom, oFamilySymbol, plintusOffset, oElementSet);
                }
            }
        }
        /// <summary>
        /// Appends to hostedObjects everything that should interrupt the skirting on one wall
        /// segment, named by zaltezaId and the wall's element id. That covers qualified rows of
        /// the hosted-objects table, hostless openings of the room that lie at this wall, and
        /// openings of the room hosted by other walls. Items are either elements from the table or
        /// Lines built by Check4HostedObject, and AddPlintus dispatches on that type.
        /// </summary>
        public static void GetHostedObjectByLocationPoint(DataTable dtHostedObjects, int zaltezaId, int iHostId, ref List<object> hostedObjects, ref SpatialElement room, double plintusOffset, bool allowNullHost)
        {
            IEnumerator enumerator = default(IEnumerator);
            IEnumerator enumerator2 = default(IEnumerator);
            DataView defaultView = dtHostedObjects.DefaultView;
            // Placeholders are replaced as text; both ids are integers, so the result stays a
            // valid DataView filter expression.
            string filter = "[zaltezaId] = {zaltezaId} AND [HostId]={HostId} AND [Qualified]=TRUE";
            filter = filter.Replace("{zaltezaId}", Microsoft.VisualBasic.CompilerServices.Conversions.ToString(zaltezaId));
            filter = filter.Replace("{HostId}", iHostId.ToString());
            // The table's DefaultView is shared, so the filter is set here and cleared right after
            // reading. Leaving it set would hide rows from later callers.
            defaultView.RowFilter = filter;
            try
            {
                enumerator = defaultView.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataRowView dataRowView = (DataRowView)enumerator.Current;
                    // HostedElement may hold any object; AddPlintus acts only on FamilyInstance
                    // and Line values.
                    hostedObjects.Add(RuntimeHelpers.GetObjectValue(dataRowView.Row["HostedElement"]));
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            defaultView.RowFilter = "";
            // The hostless-opening part runs only when the calculation set has a NotHosted table.
            if (dtHostedObjects.DataSet != null && dtHostedObjects.DataSet.Tables.Contains("NotHosted"))
            {
                DataTable dataTable = dtHostedObjects.DataSet.Tables["NotHosted"];
                // Only rows for this room whose instance has no host element are considered.
                DataView dataView = new DataView(dataTable, "RoomId=" + room.Id.IntOrLong().ToString() + " AND FamilyInstanceHostElement IS NULL", "", DataViewRowState.CurrentRows);
                if (dataView.Count > 0)
                {
                    if (dtHostedObjects.DataSet.Tables.Contains("Walls"))
                    {
                        DataTable dataTable2 = dtHostedObjects.DataSet.Tables["Walls"];
                        DataView dataView2 = new DataView(dataTable2, "zaltezaId=" + zaltezaId.ToString(), "", DataViewRowState.CurrentRows);
                        // Exactly one wall row must carry this zaltezaId. Otherwise the hostless
                        // openings are skipped, and the by-room search at the end still runs.
                        if (dataView2.Count == 1)
                        {
                            DataRow dataRow = dataView2[0].Row;
                            Element element = (Element)dataRow["WallElement"];
                            bool isWall = element is Wall;
                            // When the boundary element is not a Wall, the method returns here, so
                            // the by-room search at the end is skipped as well.
                            if (!isWall)
                            {
                                return;
                            }
                            Wall wall = (Wall)element;
                            XYZ xyz = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartZ"]));
                            XYZ xyz2 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndZ"]));
                            // Test height: the skirting height on this segment. Check4HostedObject
                            // keeps only objects whose bounding box spans it.
                            double calculatingPointZ = xyz.Z + plintusOffset;
                            try
                            {
                                enumerator2 = dataView.GetEnumerator();
                                while (enumerator2.MoveNext())
                                {
                                    Element element2 = (Element)((DataRowView)enumerator2.Current)["FamilyInstanceElement"];
                                    // A hostless wall contributes its location line, tested with
                                    // the main wall's width alone as the reach.
                                    if (element2 is Wall)
                                    {
                                        Wall wall2 = (Wall)element2;
                                        if (wall2.Location is LocationCurve)
                                        {
                                            LocationCurve locationCurve = (LocationCurve)wall2.Location;
                                            if (locationCurve.Curve is Line)
                                            {
                                                Line line = (Line)locationCurve.Curve;
                                                Element oWallHosted = wall2;
                                                LanmeNo.Revit.Extentions.VB.MyBid.Check4HostedObject(ref oWallHosted, ref wall, ref room, line, ref dataRow, ref hostedObjects, calculatingPointZ, 0.0);
                                                wall2 = (Wall)oWallHosted;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (element2 is FamilyInstance)
                                        {
                                            FamilyInstance familyInstance = (FamilyInstance)element2;
                                            if (familyInstance.Location != null && familyInstance.HandOrientation != null)
                                            {
                                                // A hostless family instance is turned into a line
                                                // across its width along the hand orientation,
                                                // centred on the insertion point. For example, width
                                                // 3 at (4,0) with hand (1,0,0) gives
                                                // (5.5,0)-(2.5,0).
                                                XYZ xyz3 = familyInstance.HandOrientation.Normalize();
                                                if (familyInstance.Location is LocationPoint)
                                                {
                                                    LocationPoint locationPoint = (LocationPoint)familyInstance.Location;
                                                    double height = 0.0;
                                                    double width = 0.0;
                                                    // GetWidthAndHeight fills its second argument with
                                                    // the width and its third with the height.
                                                    RoomWalls.GetWidthAndHeight(familyInstance, ref width, ref height);
                                                    if (width > 0.001)
                                                    {
                                                        XYZ point = locationPoint.Point;
                                                        XYZ xyz4 = point + xyz3 * width / 2.0;
                                                        XYZ xyz5 = point + xyz3 * width / 2.0 * -1.0;
                                                        Line oLine = LineUtils.NewLineBound(xyz4, xyz5);
                                                        Element oWallHosted2 = familyInstance;
                                                        // The extra 3.0 widens the distance within which the
                                                        // opening counts as lying at this wall.
                                                        LanmeNo.Revit.Extentions.VB.MyBid.Check4HostedObject(ref oWallHosted2, ref wall, ref room, oLine, ref dataRow, ref hostedObjects, calculatingPointZ, 3.0);
                                                        familyInstance = (FamilyInstance)oWallHosted2;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (enumerator2 is IDisposable)
                                {
                                    (enumerator2 as IDisposable).Dispose();
                                }
                            }
                        }
                    }
                }
            }
            // Reached unless the non-wall return above was taken. Adds this room's openings that
            // are hosted by other walls.
            GetHostedObjectByRoom(dtHostedObjects.DataSet, zaltezaId, plintusOffset, ref hostedObjects);
        }
        /// <summary>
        /// Decides whether an opening's line lies at this wall segment and, if so, adds its
        /// projection onto the segment as a gap Line. The object's bounding box must span
        /// calculatingPointZ within 0.001, and the reach is the main wall's width plus
        /// WallWidthAddition. An opening whose projection has zero length, such as one square to
        /// the wall, adds nothing.
        /// </summary>
        private static void Check4HostedObject(ref Element oWallHosted, ref Wall oWallMain, ref SpatialElement room, Line oLine, ref DataRow dr, ref List<object> hostedObjects, double calculatingPointZ, double WallWidthAddition = 0.0)
        {
            BoundingBoxXYZ boundingBox = oWallHosted.get_BoundingBox(null);
            if (!(boundingBox == null) && boundingBox.Min.Z - 0.001 < calculatingPointZ && boundingBox.Max.Z + 0.001 > calculatingPointZ)
            {
                double reach = oWallMain.Width + WallWidthAddition;
                XYZ xyz = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dr["LineStartX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dr["LineStartY"]), calculatingPointZ);
                XYZ xyz2 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dr["LineEndX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dr["LineEndY"]), calculatingPointZ);
                Line line = LineUtils.NewLineBound(xyz, xyz2);
                XYZ xyz3 = (CurveUtils.GetEndPoint(line, 1) - CurveUtils.GetEndPoint(line, 0)).Normalize();
                // Both the segment and the opening line are flattened to the test height, so all
                // distances are measured horizontally.
                XYZ xyz4 = new XYZ(CurveUtils.GetEndPoint(oLine, 0).X, CurveUtils.GetEndPoint(oLine, 0).Y, calculatingPointZ);
                XYZ xyz5 = new XYZ(CurveUtils.GetEndPoint(oLine, 1).X, CurveUtils.GetEndPoint(oLine, 1).Y, calculatingPointZ);
                XYZ pointProjected = ProjectionUtils.GetPointProjected(line, xyz4);
                XYZ pointProjected2 = ProjectionUtils.GetPointProjected(line, xyz5);
                bool projectsToPoint = Math.Abs(pointProjected.DistanceTo(pointProjected2)) < 0.001;
                checked
                {
                    if (!projectsToPoint)
                    {
                        XYZ xyz6 = null;
                        XYZ xyz7 = null;
                        // An end closer to the segment line than the reach counts as touching the
                        // wall, and one touching end is enough. Example: wall width 0.5 plus 3.0
                        // gives a reach of 3.5, so an end 2 feet off the line qualifies.
                        bool isClampData = xyz4.DistanceTo(pointProjected) < reach;
                        if (isClampData)
                        {
                            xyz6 = pointProjected;
                        }
                        bool isClampData2 = xyz5.DistanceTo(pointProjected2) < reach;
                        if (isClampData2)
                        {
                            xyz7 = pointProjected2;
                        }
                        if (xyz6 != null | xyz7 != null)
                        {
                            Line line2 = null;
                            double distanceToFirst = xyz.DistanceTo(pointProjected);
                            double distanceToSecond = xyz.DistanceTo(pointProjected2);
                            // The gap line is ordered so it starts at the end nearer the segment
                            // start. ProceedPlintus_Line relies on this when it moves the first
                            // end forward by trim.
                            if (distanceToFirst < distanceToSecond)
                            {
                                line2 = LineUtils.NewLineBound(pointProjected, pointProjected2);
                            }
                            else
                            {
                                line2 = LineUtils.NewLineBound(pointProjected2, pointProjected);
                            }
                            hostedObjects.Add(line2);
                        }
                        else
                        {
                            // When neither end is within reach, the projected points are projected
                            // back onto the opening line, and both return distances must be under
                            // the reach for a gap to be added.
                            Line line3 = LineUtils.NewLineBound(xyz4, xyz5);
                            XYZ pointProjected3 = ProjectionUtils.GetPointProjected(line3, pointProjected);
                            XYZ pointProjected4 = ProjectionUtils.GetPointProjected(line3, pointProjected2);
                            double firstReturnDistance = pointProjected3.DistanceTo(pointProjected);
                            double secondReturnDistance = pointProjected4.DistanceTo(pointProjected2);
                            if (firstReturnDistance < reach && secondReturnDistance < reach)
                            {
                                double distanceToFirst = xyz.DistanceTo(pointProjected3);
                                double distanceToSecond = xyz.DistanceTo(pointProjected4);
                                Line line4 = null;
                                if (distanceToFirst < distanceToSecond)
                                {
                                    line4 = LineUtils.NewLineBound(pointProjected, pointProjected2);
                                }
                                else
                                {
                                    line4 = LineUtils.NewLineBound(pointProjected2, pointProjected);
                                }
                                hostedObjects.Add(line4);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Looks up the single wall row for zaltezaId. If its element is a Wall, searches the
        /// Windows, Doors and GenericModels tables for openings of the same room hosted elsewhere,
        /// at the skirting height of that segment. The DataSet must contain those three tables
        /// whenever such a wall row exists.
        /// </summary>
        private static void GetHostedObjectByRoom(DataSet oDataSet, int zaltezaId, double plintusOffset, ref List<object> hostedObjects)
        {
            bool hasWalls = oDataSet.Tables.Contains("Walls");
            checked
            {
                if (hasWalls)
                {
                    DataTable dataTable = oDataSet.Tables["Walls"];
                    DataView dataView = new DataView(dataTable, "zaltezaId=" + zaltezaId.ToString(), "", DataViewRowState.CurrentRows);
                    if (dataView.Count == 1)
                    {
                        DataRow dataRow = dataView[0].Row;
                        Element element = (Element)dataRow["WallElement"];
                        if (element is Wall)
                        {
                            Wall oWallMain = (Wall)element;
                            XYZ xyz = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineStartZ"]));
                            XYZ xyz2 = new XYZ(Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndX"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndY"]), Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(dataRow["LineEndZ"]));
                            double calculatingPointZ = xyz.Z + plintusOffset;
                            DataTable oDataTable = oDataSet.Tables["Windows"];
                            GetHostedObjectByRoom(oDataTable, dataRow, oWallMain, hostedObjects, calculatingPointZ);
                            oDataTable = oDataSet.Tables["Doors"];
                            GetHostedObjectByRoom(oDataTable, dataRow, oWallMain, hostedObjects, calculatingPointZ);
                            oDataTable = oDataSet.Tables["GenericModels"];
                            GetHostedObjectByRoom(oDataTable, dataRow, oWallMain, hostedObjects, calculatingPointZ);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles one opening table. It takes rows tied to the segment's room by from-room,
        /// to-room or room unique id but hosted by a different wall. Each becomes a line across its
        /// in-wall width, and Check4HostedObject keeps it only if it lies at this segment. The
        /// row's RoomElement must be a Room because of the cast in the width call.
        /// </summary>
        private static void GetHostedObjectByRoom(DataTable oDataTable, DataRow oDataRow, Wall oWallMain, List<object> hostedObjects, double calculatingPointZ)
        {
            SpatialElement spatialElement = (SpatialElement)oDataRow["RoomElement"];
            Wall wall = (Wall)oDataRow["WallElement"];
            string uniqueId = spatialElement.UniqueId;
            int wallId = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(oDataRow["WallId"]);
            // Unique ids are quoted in the filter, while WallId is compared as a number. HostId<>
            // leaves out openings of this wall itself, which the hosted-objects lookup handles.
            string rowFilter = "(FromRoomUid='{Uid}' OR ToRoomUid='{Uid}' OR RoomUid='{Uid}') AND HostId<>{WallId}";
            rowFilter = rowFilter.Replace("{Uid}", uniqueId);
            rowFilter = rowFilter.Replace("{WallId}", wallId.ToString());
            DataView dataView = new DataView(oDataTable, rowFilter, "", DataViewRowState.CurrentRows);
            if (dataView.Count > 0)
            {
                IEnumerator enumerator = dataView.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Element element = (Element)((DataRowView)enumerator.Current).Row["ElementObject"];
                    if (element is FamilyInstance)
                    {
                        FamilyInstance familyInstance = (FamilyInstance)element;
                        if (familyInstance.Location != null && familyInstance.HandOrientation != null)
                        {
                            XYZ xyz = familyInstance.HandOrientation.Normalize();
                            if (familyInstance.Location is LocationPoint)
                            {
                                LocationPoint locationPoint = (LocationPoint)familyInstance.Location;
                                double width = 0.0;
                                double hostArea = 0.0;
                                double? calculatedValue = null;
                                // GetWidthAndHeightInWall gives the opening's width measured in
                                // this wall, with the same 3.0 addition. A width of 0.001 or less
                                // produces no gap.
                                RoomWalls.GetWidthAndHeightInWall(wall, familyInstance, (Room)spatialElement, ref width, ref hostArea, oDataRow, ref calculatedValue, 3.0);
                                if (width > 0.001)
                                {
                                    XYZ point = locationPoint.Point;
                                    XYZ xyz2 = point + xyz * width / 2.0;
                                    XYZ xyz3 = point + xyz * width / 2.0 * -1.0;
                                    Line oLine = LineUtils.NewLineBound(xyz2, xyz3);
                                    Element oWallHosted = familyInstance;
                                    Check4HostedObject(ref oWallHosted, ref oWallMain, ref spatialElement, oLine, ref oDataRow, ref hostedObjects, calculatingPointZ, 3.0);
                                    familyInstance = (FamilyInstance)oWallHosted;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds MinZ and MaxZ columns and fills them for every row of each wall from that wall's
        /// bounding box. Call it once per table, because adding an existing column throws. Rows
        /// without a WallId, or whose wall has no bounding box, keep DBNull in both columns.
        /// </summary>
        public static void SetWallZ(UIApplication uiApp, ref DataTable dtWalls, Document linkedDocument = null)
        {
            dtWalls.Columns.Add("MinZ", typeof(double));
            dtWalls.Columns.Add("MaxZ", typeof(double));
            // One row per distinct WallId, so each wall's bounding box is read only once even when
            // the wall has several boundary segments.
            DataTable distinct = MyDataSet.GetDistinct(dtWalls, "WallId", new[]
            {
                "WallElement"
            });
            foreach (object obj in distinct.Rows)
            {
                DataRow dataRow = (DataRow)obj;
                if (!(dataRow["WallId"] is DBNull))
                {
                    BoundingBoxXYZ boundingBox = ((Element)dataRow["WallElement"]).get_BoundingBox(null);
                    if (boundingBox != null)
                    {
                        // All segment rows of that wall get the same extent.
                        DataView dataView = new DataView(dtWalls, "WallId=" + Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(dataRow["WallId"]).ToString(), "", DataViewRowState.CurrentRows);
                        foreach (DataRowView dataRowView in dataView)
                        {
                            dataRowView["MinZ"] = boundingBox.Min.Z;
                            dataRowView["MaxZ"] = boundingBox.Max.Z;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates one instance of oFamilySymbol per line on the room's level, registers each with
        /// oElementSet under the room, and numbers them 1, 2, 3 in list order. Parameters and
        /// corner angles are set in a second pass after all instances exist, so every piece can be
        /// matched with the piece that ends where it starts. Regeneration failures are ignored at
        /// each stage.
        /// </summary>
        public static void AddPlintusesByLines(UIApplication uiApp, List<Line> lineList, SpatialElement oRoom, FamilySymbol oFamilySymbol, double plintusOffset, InsertedElementData oElementSet)
        {
            string number = oRoom.Number;
            string name = oRoom.Name;
            List<zaltezaPlintusData> plintusList = new List<zaltezaPlintusData>();
            int pieceNumber = 0;
            checked
            {
                foreach (Line line in lineList)
                {
                    pieceNumber++;
                    FamilyInstance familyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, line, oFamilySymbol, oRoom.Level, StructuralType.NonStructural);
                    try
                    {
                        // Regenerates after each placement, before the default angles are written
                        // to the new instance. A failure here is ignored.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                        Exception ex2 = ex;
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                    oElementSet.AddItem(oRoom, familyInstance);
                    // All four end angles start at π/2, and ends with no single matching neighbour
                    // keep that value.
                    SetPlintusAnglesDefault(familyInstance);
                    zaltezaPlintusData zaltezaPlintusData = new zaltezaPlintusData();
                    zaltezaPlintusData.Line = line;
                    zaltezaPlintusData.FamilyInstance = familyInstance;
                    zaltezaPlintusData.Number = pieceNumber;
                    zaltezaPlintusData.RoomNumber = number;
                    zaltezaPlintusData.RoomName = name;
                    zaltezaPlintusData.Offset = plintusOffset;
                    plintusList.Add(zaltezaPlintusData);
                }
                try
                {
                    // Regenerates once after all pieces exist, before the parameter and angle pass
                    // reads them.
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex)
                {
                    Exception ex3 = ex;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
                foreach (zaltezaPlintusData zaltezaPlintusData2 in plintusList)
                {
                    // Writes the elevation, the sequence number and the room data. A materialId of
                    // -1 skips the material step.
                    SetParameters(zaltezaPlintusData2.FamilyInstance, ref zaltezaPlintusData2.Number, zaltezaPlintusData2.RoomNumber, zaltezaPlintusData2.RoomName, plintusOffset, -1);
                    XYZ endPoint = CurveUtils.GetEndPoint(zaltezaPlintusData2.Line, 0);
                    // Finds pieces whose end lies within 0.01 of this piece's start, nearest
                    // first. A piece matches itself only when it is shorter than 0.01.
                    var connected = from item in plintusList
                                    let itemEndPoint = CurveUtils.GetEndPoint(item.Line, 1)
                                    let distance = endPoint.DistanceTo(itemEndPoint)
                                    where distance < 0.01
                                    orderby distance
                                    select new
                                    {
                                        Data = item,
                                        Distance = distance
                                    };
                    // The joint is set only when exactly one piece ends here; a corner with two
                    // candidates keeps the default angles. The query is deferred, so the loop
                    // below evaluates it again.
                    if (connected.Count() == 1)
                    {
                        foreach (var match in connected)
                        {
                            bool isLastElement = false;
                            // CheckContinuos is false, so the end-to-start distance is not tested
                            // again. The current piece's start and the matched piece's end get the
                            // joint angles.
                            SetPlintusAngles(zaltezaPlintusData2.FamilyInstance, match.Data.FamilyInstance, ref zaltezaPlintusData2.Line, ref match.Data.Line, false, ref isLastElement);
                            break;
                        }
                    }
                }
                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex)
                {
                    Exception ex4 = ex;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }
        }
        /// <summary>
        /// Sets the instance elevation to the skirting offset and copies the sequence number, room
        /// name and room number into parameters of the same names. Each is written only when the
        /// parameter exists with the expected storage type. Wall Material is set only for a
        /// positive materialId that resolves to an element, and failures in that step are ignored.
        /// </summary>
        private static void SetParameters(FamilyInstance oFamilyInstance, ref int nbr, string RoomNumber, string RoomName, double vzPlintusOffset, int materialId = -1)
        {
            Parameter parameter = null;
            Parameter parameter2 = oFamilyInstance.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
            if (parameter2 != null)
            {
                parameter2.Set(vzPlintusOffset);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "Number");
            if (parameter != null && parameter.StorageType == StorageType.Integer)
            {
                parameter.Set(nbr);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "RoomName");
            if (parameter != null && parameter.StorageType == StorageType.String)
            {
                parameter.Set(RoomName);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "RoomNumber");
            if (parameter != null && parameter.StorageType == StorageType.String)
            {
                parameter.Set(RoomNumber);
            }
            try
            {
                if (materialId > 0)
                {
                    parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "Wall Material");
                    if (parameter != null && parameter.StorageType == StorageType.ElementId)
                    {
                        Element element = CollectorUtils.GetElement(oFamilyInstance.Document, (long)materialId);
                        if (element != null)
                        {
                            parameter.Set(element.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ex2 = ex;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Sets all four end-angle parameters to π/2 radians; a missing parameter or one that is
        /// not a double is skipped.
        /// </summary>
        private static void SetPlintusAnglesDefault(FamilyInstance oFamilyInstance)
        {
            Parameter parameter = null;
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "StartLeft");
            if (parameter != null && parameter.StorageType == StorageType.Double)
            {
                parameter.Set(1.5707963267948966);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "StartRight");
            if (parameter != null && parameter.StorageType == StorageType.Double)
            {
                parameter.Set(1.5707963267948966);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "EndLeft");
            if (parameter != null && parameter.StorageType == StorageType.Double)
            {
                parameter.Set(1.5707963267948966);
            }
            parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "EndRight");
            if (parameter != null && parameter.StorageType == StorageType.Double)
            {
                parameter.Set(1.5707963267948966);
            }
        }
        /// <summary>
        /// Splits the joint between a piece and the piece before it into two angles, written to the
        /// current piece's start and the previous piece's end. jointAngle is the angle from this piece's
        /// direction to the previous piece's reversed direction, measured about -Z in the range 0
        /// to 2π. Left gets (2π − jointAngle)/2 and Right gets jointAngle/2, so they always add up to π. A
        /// straight joint gives jointAngle = π, which is π/2 each, the default. Example: previous along +X
        /// and current along +Y give jointAngle = 3π/2, so Left = π/4 and Right = 3π/4.
        /// </summary>
        private static void SetPlintusAngles(FamilyInstance oFamilyInstance, FamilyInstance oFamilyInstancePrev, ref Line oLine, ref Line oLinePev, [Optional, DefaultParameterValue(true)] bool CheckContinuos, [Optional, DefaultParameterValue(false)] ref bool isLastElement)
        {
            Parameter parameter = null;
            if (oLinePev != null)
            {
                // With CheckContinuos on, a previous piece whose end is more than 0.001 from this
                // piece's line is not a joint: isLastElement is set and no angle changes.
                if (CheckContinuos && Math.Abs(oLine.Distance(CurveUtils.GetEndPoint(oLinePev, 1))) > 0.001)
                {
                    isLastElement = true;
                }
                else
                {
                    // Nothing is written on either piece unless the current piece has a StartLeft
                    // parameter of type double.
                    parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "StartLeft");
                    if (parameter != null && parameter.StorageType == StorageType.Double)
                    {
                        XYZ xyz = CurveUtils.GetEndPoint(oLine, 1) - CurveUtils.GetEndPoint(oLine, 0);
                        XYZ xyz2 = CurveUtils.GetEndPoint(oLinePev, 0) - CurveUtils.GetEndPoint(oLinePev, 1);
                        double jointAngle = xyz.Normalize().AngleOnPlaneTo(xyz2.Normalize(), new XYZ(0.0, 0.0, -1.0));
                        double value = (6.283185307179586 - jointAngle) / 2.0;
                        double value2 = jointAngle / 2.0;
                        parameter.Set(value);
                        parameter = ParameterUtilsAc.GetParameter(oFamilyInstance, "StartRight");
                        if (parameter != null && parameter.StorageType == StorageType.Double)
                        {
                            parameter.Set(value2);
                        }
                        if (oFamilyInstancePrev != null)
                        {
                            parameter = ParameterUtilsAc.GetParameter(oFamilyInstancePrev, "EndLeft");
                            if (parameter != null && parameter.StorageType == StorageType.Double)
                            {
                                parameter.Set(value);
                            }
                            parameter = ParameterUtilsAc.GetParameter(oFamilyInstancePrev, "EndRight");
                            if (parameter != null && parameter.StorageType == StorageType.Double)
                            {
                                parameter.Set(value2);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns one hosted family instance into a gap row. Its insertion point is projected onto
        /// the run line, and the gap spans half the instance width on either side along lvn,
        /// shortened by trim at both ends. DistanceLp0 is measured from lp0, the run start, to the
        /// gap start. Example: centre at 4 along the run, width 3 and trim 0.1 give a gap from 2.6
        /// to 5.4.
        /// </summary>
        private static void ProceedPlintus_FamilyInstance(ref DataTable dt, FamilyInstance oFamilyInstance, double plintusOffset, ref Line oLine, ref XYZ lvn, ref XYZ lp0, double trim)
        {
            FamilyInstance familyInstance = oFamilyInstance;
            Element element = oFamilyInstance;
            bool hasInstance = familyInstance != null;
            checked
            {
                if (hasInstance)
                {
                    // When a sill height exists, the instance counts only if plintusOffset lies
                    // strictly between sill − 0.1 and sill + height. Example: sill 0 and height 7
                    // give (−0.1, 7), so offset 0 cuts a gap; sill 3 gives a range starting at
                    // 2.9, so offset 0 skips it. Instances without a sill parameter always count.
                    Parameter parameter = familyInstance.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
                    bool outsideOpening = false;
                    if (!(parameter == null) && parameter.StorageType == StorageType.Double)
                    {
                        double sillBottom = parameter.AsDouble() - 0.1;
                        double width = 0.0;
                        double height = 0.0;
                        RoomWalls.GetWidthAndHeight(familyInstance, ref width, ref height);
                        double openingTop = sillBottom + height + 0.1;
                        bool withinOpening = plintusOffset < openingTop & plintusOffset > sillBottom;
                        if (!withinOpening)
                        {
                            outsideOpening = true;
                        }
                    }
                    // Only instances with a LocationPoint can be projected; other instances add no
                    // gap.
                    if (!outsideOpening && element.Location != null & element.Location is LocationPoint)
                    {
                        LocationPoint locationPoint = (LocationPoint)element.Location;
                        // Line.Project returns the nearest point on the bounded run, so an opening
                        // beyond either end is clamped to that end.
                        IntersectionResult intersectionResult = oLine.Project(locationPoint.Point);
                        if (intersectionResult != null)
                        {
                            XYZ xyzpoint = intersectionResult.XYZPoint;
                            if (xyzpoint != null)
                            {
                                double width = 0.0;
                                double hostArea = 0.0;
                                RoomWalls.GetWidthAndHeight(familyInstance, ref width, ref hostArea);
                                double halfWidth = width / 2.0;
                                XYZ xyz = xyzpoint - lvn * halfWidth + lvn * trim;
                                XYZ xyz2 = xyzpoint + lvn * halfWidth - lvn * trim;
                                DataRow dataRow = dt.NewRow();
                                dataRow["t1x"] = xyz.X;
                                dataRow["t1y"] = xyz.Y;
                                dataRow["t1z"] = xyz.Z;
                                dataRow["t2x"] = xyz2.X;
                                dataRow["t2y"] = xyz2.Y;
                                dataRow["t2z"] = xyz2.Z;
                                dataRow["DistanceLp0"] = lp0.DistanceTo(xyz);
                                dt.Rows.Add(dataRow);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts a gap line from Check4HostedObject into a gap row. Its first end is pulled
        /// forward and its second end pulled back by trim along lvn. The line must run in the run's
        /// direction, which the ordering in Check4HostedObject provides. Example: a gap from 2.0 to
        /// 5.0 with trim 0.1 becomes 2.1 to 4.9.
        /// </summary>
        private static void ProceedPlintus_Line(ref Line line, XYZ lp0, ref DataTable dt, XYZ lvn, double trim)
        {
            XYZ xyz = CurveUtils.GetEndPoint(line, 0) + lvn * trim;
            XYZ xyz2 = CurveUtils.GetEndPoint(line, 1) - lvn * trim;
            DataRow dataRow = dt.NewRow();
            dataRow["t1x"] = xyz.X;
            dataRow["t1y"] = xyz.Y;
            dataRow["t1z"] = xyz.Z;
            dataRow["t2x"] = xyz2.X;
            dataRow["t2y"] = xyz2.Y;
            dataRow["t2z"] = xyz2.Z;
            dataRow["DistanceLp0"] = lp0.DistanceTo(xyz);
            dt.Rows.Add(dataRow);
        }
        /// <summary>
        /// Lists every family type from each document that DocumentUtils.GetAllDocuments returns
        /// for the active document. The FamilySymbol itself is kept in ElementObject, and the
        /// combined family-and-type name is added. As in GetFamilies, only DefaultView is sorted.
        /// </summary>
        public static DataTable GetFamilySymbolsData(UIApplication uiApp)
        {
            DataTable dataTable = new DataTable("AvailableComponets");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("Family");
            dataTable.Columns.Add("Type");
            dataTable.Columns.Add("FamilyAndType");
            dataTable.Columns.Add("TypeMark");
            dataTable.Columns.Add("ElementObject", typeof(FamilySymbol));
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            using (List<Document>.Enumerator enumerator = allDocuments.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Document document = enumerator.Current;
                    ElementClassFilter elementClassFilter = new ElementClassFilter((typeof(Family)));
                    IEnumerable<Element> elements = new FilteredElementCollector(document).WherePasses(elementClassFilter);
                    IEnumerator enumerator2 = elements.GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        // Errors are caught per family, so one failing family does not stop the
                        // others.
                        try
                        {
                            if (enumerator2.Current is Family)
                            {
                                Family family = (Family)enumerator2.Current;
                                if (!(family.FamilyCategory == null))
                                {
                                    List<FamilySymbol> symbols = ElementInfoUtils.Symbols(family);
                                    if (!symbols.IsNullOrEmptyIList())
                                    {
                                        using (List<FamilySymbol>.Enumerator enumerator3 = symbols.GetEnumerator())
                                        {
                                            while (enumerator3.MoveNext())
                                            {
                                                FamilySymbol familySymbol = enumerator3.Current;
                                                DataRow dataRow = dataTable.NewRow();
                                                dataRow["Id"] = familySymbol.Id.IntOrLong();
                                                dataRow["Family"] = family.Name;
                                                dataRow["Type"] = familySymbol.Name;
                                                dataRow["ElementObject"] = familySymbol;
                                                Parameter parameter = familySymbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_MARK);
                                                if (!(parameter == null) && parameter.StorageType == StorageType.String)
                                                {
                                                    dataRow["TypeMark"] = parameter.AsString();
                                                }
                                                // FamilyAndType stays DBNull when the combined-name
                                                // parameter is missing or does not hold text.
                                                parameter = familySymbol.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM);
                                                if (!(parameter == null) && parameter.StorageType == StorageType.String)
                                                {
                                                    dataRow["FamilyAndType"] = parameter.AsString();
                                                }
                                                dataTable.Rows.Add(dataRow);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Exception ex2 = ex;
                            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                        }
                    }
                }
            }
            dataTable.DefaultView.Sort = "Family, Type";
            return dataTable;
        }
        /// <summary>
        /// Collects ElementInfo for every element of the given class in every document from
        /// DocumentUtils.GetAllDocuments. The HashSet merges entries that ElementInfo's equality
        /// treats as the same.
        /// </summary>
        public static HashSet<ElementInfo> GetElements(UIApplication revitApplication, Type typeToSearch)
        {
            HashSet<ElementInfo> hashSet = new HashSet<ElementInfo>();
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(revitApplication.ActiveUIDocument.Document);
            using (List<Document>.Enumerator enumerator = allDocuments.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Document document = enumerator.Current;
                    ElementClassFilter elementClassFilter = new ElementClassFilter(typeToSearch);
                    List<Element> elements2 = (List<Element>)new FilteredElementCollector(document).WherePasses(elementClassFilter).ToElements();
                    GetElements(document, elements2, null, ref hashSet, false, null);
                }
            }
            return hashSet;
        }
        /// <summary>
        /// Wraps each element in ElementInfo and keeps it when it has no room or its room has a
        /// positive area, and when it matches dataFilters; null or empty filters match everything.
        /// An element whose ElementInfo cannot be built is skipped.
        /// </summary>
        private static void GetElements(Document document, IEnumerable<Element> elements, List<ElementFilterInfo> dataFilters, ref HashSet<ElementInfo> result, bool modelOnly = false, List<Document> linkedDocuments = null)
        {
            using (IEnumerator<Element> enumerator = elements.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Element element = enumerator.Current;
                    try
                    {
                        ElementInfo elementInfo = new ElementInfo(element, true, linkedDocuments, null);
                        Room room = elementInfo.Room;
                        // A room with zero area is unplaced or not enclosed, so elements tied to
                        // it are left out.
                        if (room == null || room.Area > 0.0)
                        {
                            if (dataFilters == null || dataFilters.Count == 0 || ElementFilter.MatchElement(elementInfo, dataFilters))
                            {
                                result.Add(elementInfo);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Exception ex2 = ex;
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the distinct levels of the elements that pass the filter; a null filter passes
        /// all. The level comes from LevelObject, falling back to LevelUtils.Level, and elements
        /// with neither are dropped. Distinct uses ElementComparer&lt;Level&gt;.Instance, and the
        /// result is materialised into a List.
        /// </summary>
        public static IEnumerable<Level> GetLevels(ElementFilterInfo filter, IEnumerable<ElementInfo> elementSet)
        {
            IEnumerable<ElementInfo> source = from el in elementSet
                                              where filter == null || ElementFilter.MatchElement(el, filter)
                                              where (el.LevelObject ?? LevelUtils.Level(el.Element)) != null
                                              select el;
            return (from el in source
                    select el.LevelObject ?? LevelUtils.Level(el.Element)).Distinct(ElementComparer<Level>.Instance).ToList<Level>();
        }
        /// <summary>
        /// Returns the UniqueId of every element owned by the view, such as annotations drawn in
        /// it. Elements that are merely visible in the view are not included.
        /// </summary>
        public static DataTable GetViewEelments(View objView)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("UniqueId");
            FilteredElementCollector filteredElementCollector0 = new FilteredElementCollector(objView.Document);
            ElementOwnerViewFilter oElementOwnerViewFilter = new ElementOwnerViewFilter(objView.Id);
            IEnumerator enumerator = filteredElementCollector0.WherePasses(oElementOwnerViewFilter).GetEnumerator();
            while (enumerator.MoveNext())
            {
                Element element = (Element)enumerator.Current;
                dataTable.Rows.Add(new object[]
                {
                    element.UniqueId
                });
            }
            return dataTable;
        }
        /// <summary>
        /// Collects ElementInfoCS for element instances across all documents. When categories are
        /// chosen, only instances of those categories are gathered from each document, and a
        /// category that fails to resolve is skipped. With none chosen, every non-type element of
        /// each document is taken. The same document list goes to every ElementInfoCS as
        /// linkedDocuments.
        /// </summary>
        public static HashSet<ElementInfoCS> GetElements(UIApplication oApplication, PelreLiaSerialization.zaltezaChoosedCategories categories)
        {
            HashSet<ElementInfoCS> hashSet = new HashSet<ElementInfoCS>();
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(oApplication.ActiveUIDocument.Document);
            List<Document> allDocuments2 = DocumentUtils.GetAllDocuments(oApplication.ActiveUIDocument.Document);
            using (List<Document>.Enumerator enumerator = allDocuments.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Document document = enumerator.Current;
                    if (categories.Categories.Count > 0)
                    {
                        using (List<PelreLiaSerialization.zaltezaChoosedCategory>.Enumerator enumerator2 = categories.Categories.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                PelreLiaSerialization.zaltezaChoosedCategory zaltezaChoosedCategory = enumerator2.Current;
                                try
                                {
                                    // The stored id is cast to BuiltInCategory, so only built-in
                                    // categories can be resolved.
                                    Category category = CategoryUtils.GetCategory(document, (BuiltInCategory)zaltezaChoosedCategory.Id);
                                    ElementCategoryFilter elementCategoryFilter = new ElementCategoryFilter(category.Id);
                                    List<Element> elements = new FilteredElementCollector(document).WherePasses(elementCategoryFilter).WhereElementIsNotElementType().ToList<Element>();
                                    GetElements(document, elements, ref hashSet, allDocuments2);
                                }
                                catch (Exception ex)
                                {
                                    Exception ex2 = ex;
                                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                                }
                            }
                            // continue skips the whole-document scan below once the chosen
                            // categories have been processed.
                            continue;
                        }
                    }
                    IEnumerable<Element> source = new FilteredElementCollector(document).WhereElementIsNotElementType();
                    GetElements(document, source, ref hashSet, allDocuments2);
                }
            }
            return hashSet;
        }
        /// <summary>
        /// Adds one ElementInfoCS per element; an element whose wrapper throws is skipped.
        /// </summary>
        private static void GetElements(Document document, IEnumerable<Element> elements, ref HashSet<ElementInfoCS> result, List<Document> linkedDocuments)
        {
            using (IEnumerator<Element> enumerator = elements.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Element element = enumerator.Current;
                    try
                    {
                        ElementInfoCS item = new ElementInfoCS(element, linkedDocuments, true, null, false);
                        result.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Exception ex2 = ex;
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }
                }
            }
        }
        /// <summary>
        /// Fills dsCalculation with the tables the skirting code reads, and dsDisplyData with
        /// RoomCurves, a display copy whose lengths are in document units rounded to 3 decimals.
        /// Openings and room ceilings are collected first, from the active or the linked document.
        /// Every boundary segment of every selected room then gets rows keyed by a running
        /// zaltezaId that starts at 1 and is shared by both tables and the hosted-object rows.
        /// dtSelection rows must hold a SpatialElement in ElementObject. Returns true whenever it
        /// completes.
        /// </summary>
        public static bool GetRoomsWalls1(UIApplication uiApp, ref DataSet dsDisplyData, ref DataSet dsCalculation, ref DataTable dtSelection, MyBid.WallCalculationMetod oWallCalculationMetod, Document linkedDocument = null)
        {
            int selection = 1;
            DataTable dataTable = new DataTable("Rooms");
            DataTable rooms = RoomWalls.GetWallsDTStructure();
            DataTable rooms2 = RoomWalls.GetDoorsDTStructure();
            // Windows and GenericModels reuse the door table's columns under their own names.
            DataTable dataTable3 = rooms2.Clone();
            dataTable3.TableName = "Windows";
            DataTable dataTable4 = rooms2.Clone();
            dataTable4.TableName = "GenericModels";
            DataTable hostedObjectsDTStructure = RoomWalls.GetHostedObjectsDTStructure();
            DataTable rooms3 = RoomWalls.GetRoomCeilingsDTStructure();
            // Adding a table whose name is already in the DataSet throws, so each DataSet passed
            // in must not yet hold these tables.
            dsCalculation.Tables.Add(dataTable);
            dsCalculation.Tables.Add(rooms);
            dsCalculation.Tables.Add(hostedObjectsDTStructure);
            dsCalculation.Tables.Add(rooms2);
            dsCalculation.Tables.Add(dataTable3);
            dsCalculation.Tables.Add(dataTable4);
            dsCalculation.Tables.Add(rooms3);
            DataTable dataTable5 = new DataTable("RoomCurves");
            dataTable5.Columns.Add("zaltezaId", typeof(int));
            dataTable5.Columns.Add("RoomId", typeof(int));
            dataTable5.Columns.Add("RoomNumber");
            dataTable5.Columns.Add("RoomUnboundedHeight", typeof(double));
            dataTable5.Columns.Add("CurveType");
            dataTable5.Columns.Add("ApproximateLength", typeof(double));
            dataTable5.Columns.Add("Length", typeof(double));
            dataTable5.Columns.Add("ElementType");
            dataTable5.Columns.Add("WallId", typeof(int));
            dataTable5.Columns.Add("WallTypeName");
            dataTable5.Columns.Add("AreaBrutto", typeof(double));
            dataTable5.Columns.Add("AreaNetto", typeof(double));
            dsDisplyData.Tables.Add(dataTable5);
            bool notLinked = linkedDocument == null;
            checked
            {
                // Opening and ceiling tables are filled before the boundary loop, because
                // SetDistance2HostedObject receives the opening tables for each wall segment.
                if (notLinked)
                {
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_Doors, rooms2, null);
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_Windows, dataTable3, null);
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_GenericModel, dataTable4, null);
                    RoomWalls.GetRoomCeilings(uiApp, ref rooms3, null);
                }
                else
                {
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_Doors, rooms2, linkedDocument);
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_Windows, dataTable3, linkedDocument);
                    RoomWalls.GetFamilyInstances(uiApp, BuiltInCategory.OST_GenericModel, dataTable4, linkedDocument);
                    RoomWalls.GetRoomCeilings(uiApp, ref rooms3, linkedDocument);
                }
                IEnumerator enumerator = dtSelection.Rows.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataRow dataRow = (DataRow)enumerator.Current;
                    SpatialElement spatialElement = (SpatialElement)dataRow["ElementObject"];
                    // Rows are added in the order of segments within each list. The merge loop in
                    // AddPlintus relies on this when it joins consecutive rows of the same wall.
                    List<List<BoundarySegment>> boundaryLoops = RoomWalls.GetBoundarySegmentArrayArray(spatialElement);
                    foreach (List<BoundarySegment> loopSegments in boundaryLoops)
                    {
                        using (List<BoundarySegment>.Enumerator enumerator3 = loopSegments.GetEnumerator())
                        {
                            while (enumerator3.MoveNext())
                            {
                                BoundarySegment boundarySegment = enumerator3.Current;
                                Element element = CollectorUtils.GetElement(spatialElement.Document, boundarySegment.ElementId);
                                Curve curve = boundarySegment.GetCurve();
                                if (element != null)
                                {
                                    // Boundaries formed by a ModelLine get no row and do not
                                    // advance zaltezaId.
                                    if (element is Element && !(element is ModelLine))
                                    {
                                        DataRow dataRow2 = dataTable5.NewRow();
                                        DataRow dataRow3 = rooms.NewRow();
                                        // ElementType stores the element's ToString(), its type
                                        // name.
                                        dataRow2["ElementType"] = element.ToString();
                                        Element element2 = element;
                                        dataRow2["WallId"] = element2.Id.IntOrLong();
                                        dataRow3["WallId"] = element2.Id.IntOrLong();
                                        dataRow3["WallElement"] = element2;
                                        dataRow2["zaltezaId"] = selection;
                                        dataRow3["zaltezaId"] = selection;
                                        if (element2 is Wall)
                                        {
                                            Wall wall = (Wall)element;
                                            // Wall height comes from the user height parameter and
                                            // stays empty when that parameter is missing or is not
                                            // a double.
                                            Parameter parameter = element2.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
                                            if (!(parameter == null) && parameter.StorageType == StorageType.Double)
                                            {
                                                dataRow3["WallHeight"] = parameter.AsDouble();
                                            }
                                            if (!(wall.WallType == null))
                                            {
                                                dataRow3["WallTypeId"] = wall.WallType.Id.IntOrLong();
                                                dataRow3["WallTypeElement"] = wall.WallType;
                                                dataRow2["WallTypeName"] = wall.WallType.Name;
                                                dataRow3["WallTypeName"] = wall.WallType.Name;
                                            }
                                        }
                                        dataRow2["RoomId"] = spatialElement.Id.IntOrLong();
                                        dataRow3["RoomId"] = spatialElement.Id.IntOrLong();
                                        dataRow3["RoomElement"] = spatialElement;
                                        dataRow2["RoomNumber"] = spatialElement.Number;
                                        if (curve != null)
                                        {
                                            dataRow2["CurveType"] = curve.ToString();
                                            dataRow3["CurveType"] = curve.ToString();
                                            if (curve is Line)
                                            {
                                                Line line = (Line)curve;
                                                // Display values are converted to document units and
                                                // rounded to 3 decimals, while the calculation row
                                                // keeps the raw internal lengths for the geometry
                                                // code.
                                                dataRow2["ApproximateLength"] = Math.Round(line.ApproximateLength.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                dataRow2["Length"] = Math.Round(line.Length.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                dataRow2["RoomUnboundedHeight"] = Math.Round(SpatialElementUtils.GetUnboundedHeight(spatialElement).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                dataRow3["Length"] = line.Length;
                                                dataRow3["RoomUnboundedHeight"] = SpatialElementUtils.GetUnboundedHeight(spatialElement);
                                                if (element2 is Wall)
                                                {
                                                    Wall oWall = (Wall)element;
                                                    // Fills the hosted-objects table from each opening
                                                    // table for this segment and zaltezaId.
                                                    // GetHostedObjectByLocationPoint later filters that
                                                    // table by the same zaltezaId and wall id.
                                                    RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, rooms2, line, oWall, spatialElement, selection, null);
                                                    RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, dataTable3, line, oWall, spatialElement, selection, null);
                                                    RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, dataTable4, line, oWall, spatialElement, selection, null);
                                                }
                                                // Only straight segments store end points. Arc rows
                                                // leave these columns empty, which is why AddPlintus
                                                // passes arcs over.
                                                dataRow3["LineStartX"] = curve.GetEndPoint(0).X;
                                                dataRow3["LineStartY"] = curve.GetEndPoint(0).Y;
                                                dataRow3["LineStartZ"] = curve.GetEndPoint(0).Z;
                                                dataRow3["LineEndX"] = curve.GetEndPoint(1).X;
                                                dataRow3["LineEndY"] = curve.GetEndPoint(1).Y;
                                                dataRow3["LineEndZ"] = curve.GetEndPoint(1).Z;
                                            }
                                            else
                                            {
                                                if (curve is Arc)
                                                {
                                                    Arc arc = (Arc)curve;
                                                    dataRow2["ApproximateLength"] = Math.Round(arc.ApproximateLength.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                    dataRow2["Length"] = Math.Round(arc.Length.Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                    dataRow2["RoomUnboundedHeight"] = Math.Round(SpatialElementUtils.GetUnboundedHeight(spatialElement).Document_Length_DUT_FromApi(uiApp.ActiveUIDocument.Document, -1), 3);
                                                    dataRow3["Length"] = arc.Length;
                                                    dataRow3["RoomUnboundedHeight"] = SpatialElementUtils.GetUnboundedHeight(spatialElement);
                                                    if (element2 is Wall)
                                                    {
                                                        Wall oWall2 = (Wall)element;
                                                        // The cast to Room means an arc wall segment
                                                        // requires the spatial element to be a Room.
                                                        RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, rooms2, arc, oWall2, (Room)spatialElement, selection, null);
                                                        RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, dataTable3, arc, oWall2, (Room)spatialElement, selection, null);
                                                        RoomWalls.SetDistance2HostedObject(uiApp, hostedObjectsDTStructure, dataTable4, arc, oWall2, (Room)spatialElement, selection, null);
                                                    }
                                                }
                                            }
                                        }
                                        dataTable5.Rows.Add(dataRow2);
                                        rooms.Rows.Add(dataRow3);
                                        // zaltezaId advances once per recorded segment, which
                                        // keeps it unique across all rooms and boundary lists.
                                        selection += 1;
                                    }
                                }
                                else
                                {
                                    // A boundary whose element cannot be found is kept only when
                                    // it is straight. It becomes a calculation row with
                                    // coordinates and zaltezaId but no WallId and no display row.
                                    if (curve is Line)
                                    {
                                        Line line2 = (Line)curve;
                                        DataRow dataRow4 = rooms.NewRow();
                                        dataRow4["CurveType"] = curve.ToString();
                                        dataRow4["LineStartX"] = line2.GetEndPoint(0).X;
                                        dataRow4["LineStartY"] = line2.GetEndPoint(0).Y;
                                        dataRow4["LineStartZ"] = line2.GetEndPoint(0).Z;
                                        dataRow4["LineEndX"] = line2.GetEndPoint(1).X;
                                        dataRow4["LineEndY"] = line2.GetEndPoint(1).Y;
                                        dataRow4["LineEndZ"] = line2.GetEndPoint(1).Z;
                                        dataRow4["zaltezaId"] = selection;
                                        selection += 1;
                                        rooms.Rows.Add(dataRow4);
                                    }
                                }
                            }
                        }
                    }
                }
                // View filters are cleared so that later DataView readers see every row.
                rooms2.DefaultView.RowFilter = "";
                // SetWallData runs last, after all segment rows exist, and receives both the
                // calculation wall table and the display table.
                RoomWalls.SetWallData(uiApp, rooms, dataTable5);
                hostedObjectsDTStructure.DefaultView.RowFilter = "";
                return true;
            }
        }
    }
}
