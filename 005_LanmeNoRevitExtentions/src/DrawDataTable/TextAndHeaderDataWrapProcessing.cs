/*
 * Builds the rows of a drawn table from the field settings: only shown fields, and where a field
 * wraps, each space of its header or values becomes a line break.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public static class TextAndHeaderDataWrapProcessing
    {
        public static List<string> PopulateHeaderData(List<DataFormattingSettings> settings) =>
            settings.Where(x => !x.hidden).Select(x => Wrap(x.columnHeaderName, x.wrapHeaderName)).ToList();

        /// <summary>Row rowIndex of rowData, whose positions follow the field settings.</summary>
        public static List<string> PopulateTextData(List<List<string>> rowData, int rowIndex, List<DataFormattingSettings> settings)
        {
            List<string> row = rowData[rowIndex];
            var result = new List<string>();
            for (int i = 0; i < settings.Count && i < row.Count; i++)
            {
                if (!settings[i].hidden)
                    result.Add(Wrap(row[i], settings[i].wrapText));
            }
            return result;
        }

        private static string Wrap(string text, bool wrap) =>
            wrap && text != null ? string.Join("\n", text.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)) : text ?? string.Empty;
    }
}
