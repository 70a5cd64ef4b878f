using System;
using System.Collections.Generic;
using System.Data;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Carries a sort request of BidBrowser / BidBrowserModify2 to a SortDataEvent handler: the
    /// handler fills Temporary (an empty table shaped like the grid) from Source in the order of
    /// Fields and records each new row against its source row in NewOldRows.
    /// </summary>
    public class BidBrowserSortDataEventArgs : EventArgs
    {
        public DataTable Source { get; }
        public DataTable Temporary { get; }
        public List<string> Fields { get; }
        public Dictionary<DataRow, DataRow> NewOldRows { get; }

        public BidBrowserSortDataEventArgs(DataTable source, DataTable temporary, List<string> fields, Dictionary<DataRow, DataRow> newOldRows)
        {
            Source = source;
            Temporary = temporary;
            Fields = fields;
            NewOldRows = newOldRows;
        }
    }
}
