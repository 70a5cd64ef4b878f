/*
 * Reads a tab-separated text file into a list of rows, each a dictionary that maps a column name
 * to a typed value. The first line holds unique column names, the second line gives a type per
 * column (string, integer, double, decimal or boolean), and each later line is data. ReadFile
 * loads the whole text and passes it to Read, which checks the header and the required columns,
 * builds the type map, and then converts each data line with ReadLineToRow. A structural problem
 * makes the whole result null, while a data row that lacks a required value is dropped on its own.
 */
using System;
using System.Collections.Generic;
namespace LanmeNo.Revit.Extentions.Common
{
    public class MyCSV
    {
        /// <summary>
        /// Returns null when the file cannot be opened or read, or when Read rejects its contents.
        /// The StreamReader picks the encoding from a byte order mark when one is present.
        /// </summary>
        public static List<Dictionary<string, object>> ReadFile(string fileName, List<string> requiredColumns = null)
        {
            String fileContents = null;
            try
            {
                var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                var reader = new System.IO.StreamReader(fileStream, true);
                fileContents = reader.ReadToEnd();
                reader.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                return null;
            }

            return Read(fileContents, requiredColumns);
        }
        private static List<Dictionary<string, object>> Read(String fileContents, List<string> requiredColumns = null)
        {
            var rslt = new List<Dictionary<string, object>>();
            // Splits on both Windows and Unix line endings. A trailing newline gives a final empty
            // string, which the loop below handles.
            var lines = fileContents.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            List<string> columnNames = ReadLineToHeader(lines[0]);
            if (columnNames == null)
            {
                return null;
            }
            // Each required name must match a trimmed header name exactly, including case.
            if (requiredColumns != null)
            {
                foreach (var item in requiredColumns)
                {
                    if (!columnNames.Contains(item))
                    {
                        // exc -> требуемое поле не было найдено в файле
                        return null;
                    }
                }
            }
            // Without a second line the type line is read as empty, so every column's type becomes
            // null.
            var types = ReadLineToTypes(lines.Length > 1 ? lines[1] : string.Empty, columnNames);
            if (types == null)
            {
                return null;
            }
            // Data starts at index 2. Only an empty last line is skipped; for example,
            // "A\tB\nstring\tinteger\nx\t5\n" splits into four lines and gives one row, {A:"x",
            // B:5}. An empty line elsewhere still reaches ReadLineToRow.
            for (int i = 2; i <= lines.Length - 1; i++)
            {
                if (i == lines.Length - 1 && lines[i].Length == 0)
                {
                    break;
                }
                var row = ReadLineToRow(lines[i], columnNames, types, requiredColumns);
                if (row != null)
                {
                    rslt.Add(row);
                }
            }
            return rslt;
        }
        /// <summary>
        /// Splits on tabs and trims each name. A name that repeats after trimming makes the whole
        /// header invalid, and the method returns null.
        /// </summary>
        private static List<string> ReadLineToHeader(string line)
        {
            var rslt = new List<string>();
            var values = line.Split("\t");
            for (int i = 0; i <= values.Length - 1; i++)
            {
                string name = values[i];
                name = name.Trim();
                if (!rslt.Contains(name))
                {
                    rslt.Add(name);
                }
                else
                {
                    // не уникальное имя столбца
                    return null;
                }
            }
            return rslt;
        }
        /// <summary>
        /// Maps each column name to a lower-cased type name, or to null when that cell is blank or
        /// missing. When the type line has more cells than the header, the extra cells are keyed
        /// "Untitled" plus their index; for example, a third type under a two-column header is
        /// keyed Untitled2.
        /// </summary>
        private static Dictionary<String, String>  ReadLineToTypes(string line, List<string> columnNames)
        {
            var rslt = new Dictionary<String, String>();
            var values = line.Split("\t");
            for (int i = 0; i <= Math.Max(values.Length - 1, columnNames.Count - 1); i++)
            {
                string name = null;
                if (i < columnNames.Count)
                {
                    name = columnNames[i];
                }
                else
                {
                    name = "Untitled" + i.ToString();
                }

                string type = null;
                if (i < values.Length)
                {
                    type = values[i].Trim().ToLower();
                }
                if (string.IsNullOrEmpty(type))
                {
                    type = null;
                }

                rslt[name] = type;
            }
            return rslt;
        }
        /// <summary>
        /// Walks the longer of the data line and the header. Every header column has an entry in
        /// the type map, even a null one. Cells beyond both the header and the type line are named
        /// Untitled plus their index and are read as strings.
        /// </summary>
        private static Dictionary<string, object> ReadLineToRow(string line, List<string> columnNames, Dictionary<string, string> columnTypes, List<string> requiredColumns)
        {
            var rslt = new Dictionary<string, object>();
            var values = line.Split("\t");
            for (int i = 0; i <= Math.Max(values.Length - 1, columnNames.Count - 1); i++)
            {
                string name = null;
                if (i < columnNames.Count)
                {
                    name = columnNames[i];
                }
                else
                {
                    name = "Untitled" + i.ToString();
                }
                string type = null;
                if (columnTypes.ContainsKey(name))
                {
                    type = columnTypes[name];
                }
                else
                {
                    type = "string";
                }

                string value = null;
                if (i < values.Length)
                {
                    value = values[i].Trim();
                }
                if (string.IsNullOrEmpty(value))
                {
                    value = null;
                }

                dynamic convertedValue = null;

                // A null type (from a blank type cell) or an unknown type matches no case, so the
                // value stays null. Because type names were lower-cased, "Integer" also matches.
                switch (type)
                {
                    case "string":
                        {
                            String preValue = value;
                            // Strips one pair of surrounding double quotes, so a quoted abc
                            // becomes abc. A single quote character on its own is kept.
                            if (preValue != null && preValue.Length > 1 && preValue[0] == '"' && preValue[preValue.Length - 1] == '"')
                            {
                                preValue = preValue.Substring(1, preValue.Length - 2);
                            }
                            convertedValue = preValue;
                        }
                        break;
                    // A failed parse leaves the value null rather than 0, so an unparsable number
                    // counts as missing.
                    case "integer":
                        {
                            string preValue = PrepareNumericValue(value);
                            Int32 iConvertedValue = 0;
                            if (Int32.TryParse(preValue, out iConvertedValue))
                            {
                                convertedValue = iConvertedValue;
                            }
                        }
                        break;
                    case "double":
                        {
                            string preValue = PrepareNumericValue(value);
                            Double iConvertedValue = 0;
                            if (Double.TryParse(preValue, out iConvertedValue))
                            {
                                convertedValue = iConvertedValue;
                            }
                        }
                        break;
                    case "decimal":
                        {
                            string preValue = PrepareNumericValue(value);
                            Decimal iConvertedValue = 0;
                            if (Decimal.TryParse(preValue, out iConvertedValue))
                            {
                                convertedValue = iConvertedValue;
                            }
                        }
                        break;
                    case "boolean":
                        {
                            Boolean bConvertedValue = false;
                            // Only text such as true or false parses; 1 or yes stays null.
                            if (Boolean.TryParse(value, out bConvertedValue))
                            {
                                convertedValue = bConvertedValue;
                            }
                        }
                        break;
                    default:
                        break;
                }
                bool valueRequired = false;
                if (requiredColumns != null && requiredColumns.Contains(name))
                {
                    valueRequired = true;
                }
                // A null value in a required column rejects the whole row, and Read then leaves it
                // out.
                if (valueRequired && convertedValue == null)
                {
                    return null;
                }
                // An optional column keeps null for an empty or unparsable cell.
                rslt[name] = convertedValue;
            }
            return rslt;
        }
        /// <summary>
        /// Заменяет разделители в переданном числе на разделители текущей локали
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string PrepareNumericValue(string strValue)
        {
            // Both '.' and ',' become the culture's decimal separator; under a comma culture "1.5"
            // becomes "1,5". A value with digit grouping such as "1,234.5" ends up with two
            // separators and fails to parse. Null input returns null.
            return strValue?.Replace(".", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }
    }
}
