/*
 * Draws a measured table into a drafting view as text notes and detail lines, grouped in a group
 * named after the view (which is how the form finds tables it can update). Updating first deletes
 * the view's group of that name; creating names the view. With a page size smaller than the rows,
 * the rows are split into pages drawn side by side, each under its own header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public static class InitializeTable
    {
        private const double FeetToMm = 304.8;
        /// <summary>Space between pages, in paper millimetres.</summary>
        private const double PageGap = 10;

        /// <param name="wrapHeaders">Whether some header wraps; the header texts carry their line breaks already.</param>
        /// <param name="rowHeightFactor">Already applied in dimensions.</param>
        /// <param name="maximumNumberOfRows">Rows after the header on one page.</param>
        /// <param name="initTransaction">Opens a transaction of its own around the drawing.</param>
        public static void DrawDataTable(UIApplication uiApp, bool update, View view, string viewName, List<List<string>> data,
            List<int> alignmentSet, List<int> alignmentTextSet, TableTextTypes textTypes, bool wrapHeaders, double rowHeightFactor,
            int maximumNumberOfRows, TableDimensions dimensions, List<DataFormattingSettings> formatting, bool initTransaction)
        {
            if (view == null || dimensions == null || data.Count == 0)
                return;
            Document document = uiApp.ActiveUIDocument.Document;
            Transaction transaction = initTransaction ? new Transaction(document, "Drawing table") : null;
            transaction?.Start();
            try
            {
                if (update)
                {
                    foreach (Group old in new FilteredElementCollector(document, view.Id).OfClass(typeof(Group)).Cast<Group>().Where(x => x.Name == view.Name).ToList())
                    {
                        ICollection<ElementId> members = old.UngroupMembers();
                        document.Delete(old.Id);
                        document.Delete(members);
                    }
                }
                else
                {
                    view.Name = viewName;
                }

                double toModel = view.Scale / FeetToMm;
                bool hasTotals = formatting.Any(x => !x.hidden && x.calculateTotal);
                int perPage = Math.Max(1, Math.Min(maximumNumberOfRows, data.Count - 1));
                var ids = new List<ElementId>();
                var lines = new CurveArray();
                int page = 0;
                for (int first = 1; first < data.Count || page == 0; first += perPage, page++)
                {
                    double x0 = page * (dimensions.tableWidth + PageGap);
                    var rows = new List<int> { 0 };
                    rows.AddRange(Enumerable.Range(first, Math.Max(0, Math.Min(perPage, data.Count - first))));
                    double y = 0;
                    foreach (int r in rows)
                    {
                        TextNoteType type = FindColumnsWidths.GetRowType(textTypes, r, data.Count, hasTotals);
                        double size = FindColumnsWidths.GetTextSize(type);
                        List<int> alignments = r == 0 ? alignmentSet : alignmentTextSet;
                        double height = dimensions.rowHeights[r];
                        int lineCount = data[r].Count == 0 ? 1 : data[r].Max(cell => (cell ?? string.Empty).Split('\n').Length);
                        double x = x0;
                        for (int c = 0; c < data[r].Count && c < dimensions.columnWidths.Count; c++)
                        {
                            double width = dimensions.columnWidths[c];
                            int alignment = c < alignments.Count ? alignments[c] : PopulateAlignmentSettings.Center;
                            if (!string.IsNullOrEmpty(data[r][c]) && type != null)
                            {
                                double textX = alignment == PopulateAlignmentSettings.Left ? x + size
                                    : alignment == PopulateAlignmentSettings.Right ? x + width - size : x + width / 2;
                                double textY = y - (height - lineCount * size) / 2;
                                var options = new TextNoteOptions(type.Id) { HorizontalAlignment = ToTextAlignment(alignment) };
                                ids.Add(TextNote.Create(document, view.Id, new XYZ(textX * toModel, textY * toModel, 0), data[r][c], options).Id);
                            }
                            x += width;
                        }
                        AddLine(lines, x0, y, x0 + dimensions.tableWidth, y, toModel);
                        y -= height;
                    }
                    AddLine(lines, x0, y, x0 + dimensions.tableWidth, y, toModel);
                    double columnX = x0;
                    AddLine(lines, columnX, 0, columnX, y, toModel);
                    foreach (double width in dimensions.columnWidths)
                    {
                        columnX += width;
                        AddLine(lines, columnX, 0, columnX, y, toModel);
                    }
                }

                foreach (DetailCurve line in document.Create.NewDetailCurveArray(view, lines))
                    ids.Add(line.Id);
                if (ids.Count > 0)
                    document.Create.NewGroup(ids).Name = view.Name;
                transaction?.Commit();
            }
            finally
            {
                // Rolls back what is left uncommitted after a failure.
                transaction?.Dispose();
            }
        }

        private static void AddLine(CurveArray lines, double x1, double y1, double x2, double y2, double toModel)
        {
            if (Math.Abs(x1 - x2) + Math.Abs(y1 - y2) > 0)
                lines.Append(Line.CreateBound(new XYZ(x1 * toModel, y1 * toModel, 0), new XYZ(x2 * toModel, y2 * toModel, 0)));
        }

        private static HorizontalTextAlignment ToTextAlignment(int alignment) =>
            alignment == PopulateAlignmentSettings.Left ? HorizontalTextAlignment.Left
            : alignment == PopulateAlignmentSettings.Right ? HorizontalTextAlignment.Right : HorizontalTextAlignment.Center;
    }
}
