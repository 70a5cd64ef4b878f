/*
 * Holds one row of a classification table as column/value pairs in file order, together with a
 * fresh Guid and the row's number. ReadFile parses a tab- or semicolon-separated text file into
 * such entries, and ToDataTable turns entries into a DataTable with GUID and ID first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>One entry of a classification file: its cells by column name, in the file's column order.</summary>
    public class UniformatEntry
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public int Id;
        public List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// A missing column gives the default pair, whose null Value becomes an empty string; with
        /// repeated column names the first wins.
        /// </summary>
        public string GetValue(string column) => Values.FirstOrDefault(v => v.Key == column).Value ?? string.Empty;

        public string Code => GetValue(GlobalParameters.Column_Code);

        /// <summary>
        /// Reads the entries of a classification file (see GlobalParameters); an empty list when
        /// the file is missing.
        /// </summary>
        public static List<T> ReadFile<T>(string path) where T : UniformatEntry, new()
        {
            var entries = new List<T>();
            if (!File.Exists(path))
            {
                return entries;
            }
            // Blank lines are dropped before numbering, so Id counts only non-blank lines, with
            // the header as 0.
            string[] lines = File.ReadAllLines(path).Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();
            if (lines.Length == 0)
            {
                return entries;
            }
            // The separator is chosen once from the header (a tab if it has any, otherwise a
            // semicolon) and is used for every row.
            char separator = lines[0].Contains('\t') ? '\t' : ';';
            string[] header = lines[0].Split(separator).Select(h => h.Trim()).ToArray();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(separator);
                var entry = new T { Id = i };
                // Each entry gets one pair per header column: with a three-column header, the row
                // "A;B" gets an empty third cell, and cells past the header are dropped.
                for (int c = 0; c < header.Length; c++)
                {
                    entry.Values.Add(new KeyValuePair<string, string>(header[c], c < cells.Length ? cells[c].Trim() : string.Empty));
                }
                entries.Add(entry);
            }
            return entries;
        }

        /// <summary>A table of the entries: GUID and ID, then the files' columns.</summary>
        public static System.Data.DataTable ToDataTable(IEnumerable<UniformatEntry> entries)
        {
            var table = new System.Data.DataTable();
            table.Columns.Add(GlobalParameters.column_GUID);
            table.Columns.Add(GlobalParameters.column_ID, typeof(int));
            foreach (UniformatEntry entry in entries)
            {
                // Columns are added as new names appear, so rows added before a later entry's
                // extra column hold DBNull in it.
                foreach (var value in entry.Values.Where(v => !table.Columns.Contains(v.Key)))
                {
                    table.Columns.Add(value.Key);
                }
                System.Data.DataRow row = table.NewRow();
                row[GlobalParameters.column_GUID] = entry.Guid;
                row[GlobalParameters.column_ID] = entry.Id;
                foreach (var value in entry.Values)
                {
                    row[value.Key] = value.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
