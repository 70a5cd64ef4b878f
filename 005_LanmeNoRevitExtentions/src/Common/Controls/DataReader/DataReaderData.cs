using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using LanmeNo.Revit.UnitUtilities.Enums;
using LanmeNo.Revit.UnitUtilities.HelperUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>
    /// A data file the data reader opens: a text table whose first line names the columns, each
    /// as "Name##SPEC##UNIT" (as in a type catalog: "Width##LENGTH##MILLIMETERS", "Note##OTHER##")
    /// or as a plain name for a text column, and whose further lines hold the values; cells are
    /// separated by tabs, or by commas when the header holds no tab, and may be quoted. SPEC is a
    /// parameter type (ParameterTypeAc; OTHER is text), UNIT a display unit (DisplayUnitTypeAc
    /// without its DUT_ prefix). A column with a unit holds numbers in that unit.
    /// </summary>
    public class DataReaderData
    {
        public bool GoodFormat;
        public Dictionary<string, DataReaderParameterInfo> DataReaderParameterInfo = new Dictionary<string, DataReaderParameterInfo>();
        public Dictionary<string, string> ColumnsToolTipsDictionary = new Dictionary<string, string>();
        public List<string> ControlerFields = new List<string>();

        private readonly List<string> _columns = new List<string>();
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly List<string[]> _rows = new List<string[]>();
        private char _separator = '\t';

        public DataReaderData(string fileName)
        {
            try
            {
                Read(fileName);
            }
            catch
            {
                GoodFormat = false;
            }
        }

        /// <summary>
        /// Reads only the rows meant for this project: those whose identifying columns (names
        /// holding DataReaderGlobalParameters.header_ID) match the project information's parameter
        /// of the same name, where the project information has one.
        /// </summary>
        public DataReaderData(Document doc, string fileName) : this(fileName)
        {
            ProjectInfo info = doc?.ProjectInformation;
            if (!GoodFormat || info == null)
            {
                return;
            }
            for (int c = 0; c < _columns.Count; c++)
            {
                string projectValue = info.LookupParameter(_columns[c])?.AsString();
                if (_columns[c].Contains(DataReaderGlobalParameters.header_ID) && projectValue != null)
                {
                    _rows.RemoveAll(r => r[c] != projectValue);
                }
            }
        }

        /// <summary>A table read elsewhere (a worksheet): its first row is the header.</summary>
        public DataReaderData(List<string[]> cells)
        {
            Load(cells);
        }

        private void Read(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).ToArray();
            if (lines.Length > 0)
            {
                _separator = lines[0].Contains('\t') ? '\t' : ',';
                Load(lines.Select(l => SplitLine(l, _separator).ToArray()).ToList());
            }
        }

        private void Load(List<string[]> cells)
        {
            if (cells.Count == 0)
            {
                return;
            }
            foreach (string header in cells[0])
            {
                string[] parts = header.Split(new[] { "##" }, StringSplitOptions.None);
                string name = parts[0].Trim();
                if (name.Length == 0 || _columns.Contains(name))
                {
                    return;
                }
                _columns.Add(name);
                _headers[name] = header;
                if (name.ToLower() == DataReaderGlobalParameters.columnName_Guid)
                {
                    continue;
                }
                ControlerFields.Add(name);
                DataReaderParameterInfo info = new DataReaderParameterInfo { Name = name };
                if (parts.Length > 1)
                {
                    string unit = parts.Length > 2 ? parts[2].Trim() : string.Empty;
                    info.parameterType = FindSpec(parts[1].Trim());
                    if (info.parameterType == null)
                    {
                        return;
                    }
                    if (unit.Length > 0)
                    {
                        if (!Enum.TryParse("DUT_" + unit, true, out DisplayUnitTypeAc displayUnit))
                        {
                            return;
                        }
                        info.displayUnitType = displayUnit.DisplayUnitTypeAcToRevit();
                        info.unitType = info.parameterType;
                    }
                    ColumnsToolTipsDictionary[name] = unit.Length > 0 ? parts[1].Trim() + " [" + unit + "]" : parts[1].Trim();
                }
                DataReaderParameterInfo[name] = info;
            }
            foreach (string[] row in cells.Skip(1))
            {
                if (row.Length > _columns.Count)
                {
                    return;
                }
                _rows.Add(row.Concat(Enumerable.Repeat(string.Empty, _columns.Count - row.Length)).ToArray());
            }
            GoodFormat = true;
        }

        /// <summary>
        /// The rows as a table: numbers for columns with a unit, text for the others, and a guid
        /// column giving each row its own id.
        /// </summary>
        public DataTable ToDataTable(Document doc)
        {
            DataTable table = new DataTable();
            foreach (string column in _columns)
            {
                table.Columns.Add(column, IsNumeric(column) ? typeof(double) : typeof(string));
            }
            if (!table.Columns.Contains(DataReaderGlobalParameters.columnName_Guid))
            {
                table.Columns.Add(DataReaderGlobalParameters.columnName_Guid, typeof(string));
            }
            foreach (string[] cells in _rows)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < _columns.Count; c++)
                {
                    if (!IsNumeric(_columns[c]))
                    {
                        row[c] = cells[c];
                    }
                    else if (double.TryParse(cells[c], NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                    {
                        row[c] = number;
                    }
                }
                if (row[DataReaderGlobalParameters.columnName_Guid] is DBNull || (string)row[DataReaderGlobalParameters.columnName_Guid] == string.Empty)
                {
                    row[DataReaderGlobalParameters.columnName_Guid] = Guid.NewGuid().ToString();
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>Writes the table in the file's form, without the guid column.</summary>
        public void SaveToFile(DataTable table, string fileName)
        {
            List<DataColumn> columns = table.Columns.Cast<DataColumn>().Where(c => c.ColumnName.ToLower() != DataReaderGlobalParameters.columnName_Guid).ToList();
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join(_separator.ToString(), columns.Select(c => Quote(Header(c.ColumnName)))));
            foreach (DataRow row in table.Rows)
            {
                text.AppendLine(string.Join(_separator.ToString(), columns.Select(c => Quote(Convert.ToString(row[c], CultureInfo.InvariantCulture)))));
            }
            File.WriteAllText(fileName, text.ToString());
        }

        private bool IsNumeric(string column)
        {
            return DataReaderParameterInfo.TryGetValue(column, out DataReaderParameterInfo info) && info.displayUnitType != null;
        }

        private string Header(string column)
        {
            return _headers.TryGetValue(column, out string header) ? header : column;
        }

        private string Quote(string cell)
        {
            return cell.Contains(_separator) || cell.Contains('"') ? "\"" + cell.Replace("\"", "\"\"") + "\"" : cell;
        }

        private static IEnumerable<string> SplitLine(string line, char separator)
        {
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (ch == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (ch == '"')
                {
                    quoted = !quoted;
                }
                else if (ch == separator && !quoted)
                {
                    yield return cell.ToString();
                    cell.Clear();
                }
                else
                {
                    cell.Append(ch);
                }
            }
            yield return cell.ToString();
        }

        /// <summary>The spec of a parameter type's name: OTHER is text.</summary>
        private static ForgeTypeId FindSpec(string name)
        {
            if (string.Equals(name, "OTHER", StringComparison.OrdinalIgnoreCase))
            {
                return SpecTypeId.String.Text;
            }
            return Enum.TryParse(name.Replace("_", string.Empty), true, out ParameterTypeAc type) && type != ParameterTypeAc.Invalid ? type.ParameterTypeAcToRevit() : null;
        }
    }
}
