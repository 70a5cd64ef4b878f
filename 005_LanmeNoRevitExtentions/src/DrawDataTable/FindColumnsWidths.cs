/*
 * Measures a table before it is drawn, in paper millimetres. Text is measured with the font of the
 * row's text type, scaled to the type's size and width factor. Each column is as wide as its widest
 * line plus one text height of margin on either side; each row is its number of lines times the
 * text height times the row height factor. Row 0 is the header; the last row is the totals row when
 * a shown field is totalled.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public static class FindColumnsWidths
    {
        private const double FeetToMm = 304.8;

        /// <param name="rowHeightFactor">The factor as typed (current culture); 2 when it is not a number.</param>
        /// <param name="maximumNumberOfRows">Rows after the header on one page, for heightRows.</param>
        /// <param name="calculateSeparatedHeight">When false heightRows is the height of the first maximumNumberOfRows rows, header included.</param>
        public static TableDimensions calculateTableDimmensions(Document document, Graphics g, List<List<string>> data, TableTextTypes textTypes,
            string rowHeightFactor, int maximumNumberOfRows, bool calculateSeparatedHeight, List<DataFormattingSettings> formatting)
        {
            var dimensions = new TableDimensions();
            if (!double.TryParse(rowHeightFactor, out double factor) || factor <= 0)
                factor = 2;
            bool hasTotals = formatting.Any(x => !x.hidden && x.calculateTotal);

            for (int r = 0; r < data.Count; r++)
            {
                TextNoteType type = GetRowType(textTypes, r, data.Count, hasTotals);
                double size = GetTextSize(type);
                using (var font = new Font(GetFontName(type), 100f, GraphicsUnit.Pixel))
                {
                    for (int c = 0; c < data[r].Count; c++)
                    {
                        string[] lines = (data[r][c] ?? string.Empty).Split('\n');
                        double width = lines.Max(line => g.MeasureString(line, font).Width) / 100.0 * size * GetWidthFactor(type) + 2 * size;
                        if (dimensions.columnWidths.Count <= c) dimensions.columnWidths.Add(width);
                        else if (dimensions.columnWidths[c] < width) dimensions.columnWidths[c] = width;
                    }
                }
                int lineCount = data[r].Count == 0 ? 1 : data[r].Max(cell => (cell ?? string.Empty).Split('\n').Length);
                dimensions.rowHeights.Add(lineCount * size * factor);
            }

            dimensions.tableWidth = System.Math.Round(dimensions.columnWidths.Sum(), 2);
            dimensions.tableHeight = System.Math.Round(dimensions.rowHeights.Sum(), 2);
            int pageRows = calculateSeparatedHeight ? maximumNumberOfRows + 1 : maximumNumberOfRows;
            dimensions.heightRows = System.Math.Round(dimensions.rowHeights.Take(pageRows).Sum(), 2);
            return dimensions;
        }

        /// <summary>The text type of row r: header for row 0, footer for the totals row, text for the rest.</summary>
        public static TextNoteType GetRowType(TableTextTypes textTypes, int r, int rowCount, bool hasTotals)
        {
            if (r == 0) return textTypes.headerType;
            if (hasTotals && r == rowCount - 1) return textTypes.footerType;
            return textTypes.textType;
        }

        /// <summary>Height of the type's text on paper in millimetres (2.5 without a type).</summary>
        public static double GetTextSize(TextNoteType type)
        {
            Parameter p = type?.get_Parameter(BuiltInParameter.TEXT_SIZE);
            return p != null && p.AsDouble() > 0 ? p.AsDouble() * FeetToMm : 2.5;
        }

        private static double GetWidthFactor(TextNoteType type)
        {
            Parameter p = type?.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
            return p != null && p.AsDouble() > 0 ? p.AsDouble() : 1;
        }

        private static string GetFontName(TextNoteType type)
        {
            string name = type?.get_Parameter(BuiltInParameter.TEXT_FONT)?.AsString();
            return string.IsNullOrEmpty(name) ? "Arial" : name;
        }
    }
}
