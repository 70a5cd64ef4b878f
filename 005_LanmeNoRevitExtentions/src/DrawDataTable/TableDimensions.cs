/*
 * Measured size of a drawn table on paper, in millimetres: each column's width, each row's height,
 * the whole table, and the height of one page of rows when the table is split.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public class TableDimensions
    {
        public List<double> columnWidths = new List<double>();
        public List<double> rowHeights = new List<double>();
        public double tableWidth;
        public double tableHeight;
        /// <summary>Height of the header and the first page of rows.</summary>
        public double heightRows;
    }
}
