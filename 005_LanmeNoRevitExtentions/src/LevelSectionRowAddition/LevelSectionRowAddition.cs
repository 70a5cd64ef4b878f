/*
 * Expands a table so each element appears once for every building level its bounding box reaches.
 * An empty LevelSection is first filled with the element's own level name. The element's box is
 * then tested against the band from each level to the next one in the LevelListSorter order. A
 * copy of the row is added with LevelSection set to that level, unless that level is the row's
 * own.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;

namespace LanmeNo.Revit.Extentions.LevelSectionRowAddition
{
    public class LevelSectionRowAddition
    {
        /// <summary>
        /// Edits the table in place; it needs an active document and the columns "ElementObject"
        /// and "LevelSection", and every row must hold an Element.
        /// </summary>
        public static void AddLevelSelectionRows(ref DataTable dsData, UIApplication uiApp)
        {
            DataTable _dsData = dsData;
            Document doc = uiApp.ActiveUIDocument.Document;

            IList<Element> oLevels = new FilteredElementCollector(doc)
                         .OfClass(typeof(Level)).ToElements() as IList<Element>;

            List<Level> lstLevels = new List<Level>();
            foreach (Element lvl in oLevels)
            {
                lstLevels.Add(lvl as Level);
            }
            lstLevels.Sort(new LanmeNo.ElementUtils.LevelListSorter());

            View3D oView3D = null;
            IList<Element> o3DViews = new FilteredElementCollector(doc).OfClass(typeof(View3D)).ToElements() as IList<Element>;

            // The last non-template 3D view found is used; if there is none, oView3D stays null,
            // and get_BoundingBox(null) returns the element's model bounding box.
            foreach (var o in o3DViews)
            {
                View3D viw = o as View3D;
                if (!viw.IsTemplate)
                {
                    oView3D = viw;
                }
            }


            // Counted before the loop, so appended rows are never examined again.
            int cnt = _dsData.Rows.Count;

            for (int j = 0; j < cnt; j++)
            {

                Element oElement = (_dsData.Rows[j]["ElementObject"] as Element);

                if (string.IsNullOrEmpty(_dsData.Rows[j]["LevelSection"].ToString()))
                {
                    _dsData.Rows[j]["LevelSection"] = oElement.Level().Name;
                }

                XYZ minPoint = null, maxPoint = null;
                BoundingBoxXYZ bbox = oElement.get_BoundingBox(oView3D) ?? oElement.get_BoundingBox(null);
                if (bbox == null)
                {
                    continue;
                }
                minPoint = bbox.Min;
                maxPoint = bbox.Max;
                // i is the level count and k walks the sorted levels; the last level has no upper
                // level, so its maxLevelZ stays 0. For example, with levels at 0, 10 and 20 and a
                // box from z 5 to 15, k=0 matches (-0.1 <= 5 and 9.9 > 5), k=1 matches the last
                // middle test (10 < 14.9 and 20 >= 14.9), and k=2 fails (19.9 > 15). Rows for the
                // first two levels result.
                for (int i = oLevels.Count, k = 0; k < i; k++)
                {
                    Level oLevel;
                    double minLevelZ = 0, maxLevelZ = 0;

                    if (k != i - 1)
                    {
                        oLevel = lstLevels[k];
                        Level oLevel2 = lstLevels[k + 1];
                        minLevelZ = oLevel.Elevation;
                        maxLevelZ = oLevel2.Elevation;
                    }
                    else
                    {
                        oLevel = lstLevels[k];
                        minLevelZ = oLevel.Elevation;
                    }


                    // First level: the box bottom lies in the band from 0.1 below this level to
                    // 0.1 below the next.
                    if (k == 0)
                    {
                        if (minLevelZ - 0.1 <= minPoint.Z && maxLevelZ - 0.1 > minPoint.Z)
                        {
                            var rowData = _dsData.NewRow();
                            foreach (DataColumn dtCol in _dsData.Columns)
                            {
                                rowData[dtCol.ColumnName] = _dsData.Rows[j][dtCol.ColumnName];
                            }
                            rowData["LevelSection"] = lstLevels[k].Name;
                            // Only the row's own level is excluded; the same level is not checked
                            // against rows added earlier.
                            if (_dsData.Rows[j]["LevelSection"].ToString() != rowData["LevelSection"].ToString())
                            {
                                _dsData.Rows.Add(rowData);
                            }
                        }

                    }
                    else if (k == i - 1)
                    {
                        // Last level: any box whose top reaches 0.1 below this level's elevation
                        // counts.
                        if (minLevelZ - 0.1 <= maxPoint.Z)
                        {
                            var rowData = _dsData.NewRow();
                            foreach (DataColumn dtCol in _dsData.Columns)
                            {
                                rowData[dtCol.ColumnName] = _dsData.Rows[j][dtCol.ColumnName];
                            }
                            rowData["LevelSection"] = lstLevels[k].Name;
                            if (_dsData.Rows[j]["LevelSection"].ToString() != rowData["LevelSection"].ToString())
                            {
                                _dsData.Rows.Add(rowData);
                            }
                        }
                    }
                    else if (minLevelZ <= minPoint.Z && maxLevelZ - 0.1 > minPoint.Z && maxLevelZ <= maxPoint.Z - 0.1)
                    {
                        var rowData = _dsData.NewRow();
                        foreach (DataColumn dtCol in _dsData.Columns)
                        {
                            rowData[dtCol.ColumnName] = _dsData.Rows[j][dtCol.ColumnName];
                        }
                        rowData["LevelSection"] = lstLevels[k].Name;
                        if (_dsData.Rows[j]["LevelSection"].ToString() != rowData["LevelSection"].ToString())
                        {
                            _dsData.Rows.Add(rowData);
                        }
                    }
                    else if (minLevelZ >= minPoint.Z && maxLevelZ <= maxPoint.Z - 0.1)
                    {
                        var rowData = _dsData.NewRow();
                        foreach (DataColumn dtCol in _dsData.Columns)
                        {
                            rowData[dtCol.ColumnName] = _dsData.Rows[j][dtCol.ColumnName];
                        }
                        rowData["LevelSection"] = lstLevels[k].Name;
                        if (_dsData.Rows[j]["LevelSection"].ToString() != rowData["LevelSection"].ToString())
                        {
                            _dsData.Rows.Add(rowData);
                        }
                    }
                    else if (minLevelZ < maxPoint.Z - 0.1 && maxLevelZ >= maxPoint.Z - 0.1)
                    {
                        var rowData = _dsData.NewRow();
                        foreach (DataColumn dtCol in _dsData.Columns)
                        {
                            rowData[dtCol.ColumnName] = _dsData.Rows[j][dtCol.ColumnName];
                        }
                        rowData["LevelSection"] = lstLevels[k].Name;
                        if (_dsData.Rows[j]["LevelSection"].ToString() != rowData["LevelSection"].ToString())
                        {
                            _dsData.Rows.Add(rowData);
                        }
                    }
                }
            }

        }
    }
}
