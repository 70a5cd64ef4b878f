/*
 * Groups elements that have point locations into horizontal rows. The constructor stores each
 * element's id, X and Y in a table, then numbers the rows by walking Y from top to bottom.
 * GetRowElements returns the elements of one row ordered by X.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB;

    public class zaltezaElementsLocationPoints
    {
        private DataTable dtElements;
        public zaltezaElementsLocationPoints()
        {
        }

        public zaltezaElementsLocationPoints(Dictionary<int, Element> oElementDictionary, double tolerance)
        {
            dtElements = new DataTable();
            dtElements.Columns.Add("Id", typeof(int));
            dtElements.Columns.Add("x", typeof(double));
            dtElements.Columns.Add("y", typeof(double));
            dtElements.Columns.Add("LineNo", typeof(int));
            var utElement = default(Element);
            foreach (var utElement_loopTemp in oElementDictionary.Values)
            {
                utElement = utElement_loopTemp;
                var location = default(Location);
                location = utElement.Location;
                // Elements with no location, or with a location that is not a point (such as a
                // curve), are left out.
                if (location is not null)
                {
                    if (location is LocationPoint)
                    {
                        var lp = (LocationPoint)location;
                        dtElements.Rows.Add(utElement.Id.IntOrLong(), lp.Point.X, lp.Point.Y);
                    }
                }
            }

            var oView = dtElements.DefaultView;
            if (oView.Count > 0)
            {
                oView.Sort = "y DESC";
                int i = 0;
                double lastRow = Conversions.ToDouble(oView[0]["y"]);
                foreach (DataRowView dr in oView)
                {
                    // A new row starts when Y differs by more than the tolerance from the first Y
                    // of the current row. With tolerance 0.5, Y values 10, 9.8, 9.4 and 9.0 give
                    // rows 0, 0, 1 and 1: 9.4 is 0.6 below 10 and starts row 1, while 9.0 is only
                    // 0.4 below 9.4 and stays in it.
                    if (Math.Abs(Conversions.ToDouble(dr["y"]) - lastRow) > tolerance)
                    {
                        i += 1;
                        lastRow = Conversions.ToDouble(dr["y"]);
                    }

                    dr["LineNo"] = i;
                }
            }
        }

        /// <summary>
        /// Returns a live view of the table, filtered to one row number and sorted by x ascending;
        /// an index with no elements gives an empty view.
        /// </summary>
        public DataView GetRowElements(int index)
        {
            return new DataView(dtElements, "[LineNo]=" + index.ToString(), "x", DataViewRowState.CurrentRows);
        }
    }
