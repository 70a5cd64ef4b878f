/*
 * The totals row of a drawn table: for each shown field, the sum of its values when it is
 * totalled, rounded to the field's decimals, and empty otherwise. Values that are not numbers in
 * the current culture count as nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public static class CalculateColumnSum
    {
        public static List<string> CalculateSum(List<List<string>> rowData, List<DataFormattingSettings> settings)
        {
            var sumRow = new List<string>();
            for (int i = 0; i < settings.Count; i++)
            {
                if (settings[i].hidden)
                    continue;
                if (!settings[i].calculateTotal)
                {
                    sumRow.Add(string.Empty);
                    continue;
                }

                double sum = 0;
                foreach (List<string> row in rowData)
                {
                    if (i < row.Count && double.TryParse(row[i], NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
                        sum += value;
                }
                int decimals = Math.Max(0, settings[i].roundingNumber);
                sumRow.Add(Math.Round(sum, decimals).ToString("F" + decimals, CultureInfo.CurrentCulture));
            }
            return sumRow;
        }
    }
}
