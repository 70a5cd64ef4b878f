using System.Collections.Generic;
using System.Data;
using System.Linq;
using ClosedXML.Excel;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>Reads the data reader's tables from Excel workbooks.</summary>
    public static class ExcelReadFunctions
    {
        /// <summary>
        /// The first worksheet as a data-reader table (its first row the header, as in a data
        /// file), with its columns and what their headers say; null when it is not in that form.
        /// </summary>
        public static DataTable OpenExcelFileAndExtractRequiredDataForDataReader(string path, ref List<string> controlerFields, ref Dictionary<string, DataReaderParameterInfo> dataReaderParameterInfo)
        {
            using XLWorkbook workbook = new XLWorkbook(path);
            IXLRange range = workbook.Worksheets.First().RangeUsed();
            if (range == null)
            {
                return null;
            }
            List<string[]> cells = range.Rows().Select(r => r.Cells().Select(c => c.GetFormattedString()).ToArray()).ToList();
            DataReaderData data = new DataReaderData(cells);
            if (!data.GoodFormat)
            {
                return null;
            }
            controlerFields = data.ControlerFields;
            dataReaderParameterInfo = data.DataReaderParameterInfo;
            return data.ToDataTable(null);
        }
    }
}
