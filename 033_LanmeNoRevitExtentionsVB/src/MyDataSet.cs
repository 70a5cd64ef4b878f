/*
 * Static helpers that build DataTable row-filter expressions and apply them to WinForms grids
 * bound to a DataTable. GetString4RowFilter produces the single-column equality or null clause
 * that GetDistinct uses to find each group's first row. DistinctFilter and FilterBySelectedData
 * find their grid through the clicked menu item's ContextMenuStrip when no grid is given, then
 * change the bound table's DefaultView.RowFilter. TranslateColumnValues narrows a view's RowFilter
 * for each code and puts the caller's filter back at the end. MoveDataRow copies a row by column
 * name into another table and deletes the source only after the add succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB
{
	internal class MyDataSet
	{
		/// <summary>
		/// The member names, padded with spaces, are the separator words that
		/// RemoveMissingColumnsFromFilterCaseSensitive splits on, so adding a member adds a
		/// separator.
		/// </summary>
		internal enum LogicalOperations
		{
			And,
			Or
		}

		public MyDataSet()
		{
		}

		/// <summary>
		/// Returns the trimmed filter when every column it mentions exists in the table; the first
		/// missing column makes the whole result empty. For example, "[A]='x' And [B]='y'" on a
		/// table holding only A splits into "[A]='x'" and "[B]='y'", B is not found, and "" is
		/// returned. Only the exact words And and Or split sections, so "AND" or "OR" in other
		/// casing stays inside one section and only its first column is checked.
		/// </summary>
		public static string RemoveMissingColumnsFromFilterCaseSensitive(string rowFilter, DataTable dataTable)
		{
			string filter = string.Empty;
			if (!string.IsNullOrEmpty(rowFilter))
			{
				filter = rowFilter;
				string[] opers = (from s in Enum.GetNames(typeof(LogicalOperations)) select " " + s + " ").ToArray();
				string[] sections = (from s in filter.Split(opers, StringSplitOptions.RemoveEmptyEntries) select s.Trim()).ToArray();
				int lastSection = sections.Length - 1;
				for (int i = 0; i <= lastSection; i++)
				{
					// Parentheses are removed so grouping does not shift the column-name positions
					// found below.
					string section = sections[i].Replace("(", string.Empty).Replace(")", string.Empty);
					string column = null;
					int position = -1;
					int len = 0;
					if (section.Contains('['))
					{
						// For "[Qty]>5" the name starts at index 1 and ']' sits at 4, so len is 3
						// and the name is "Qty"; a section with no ']' gives a negative len and is
						// skipped.
						position = section.IndexOf('[') + 1;
						len = section.IndexOf(']') - position;
					}
					else
					{
						position = 0;
						// Without brackets the text before '=' is the column name; a section with
						// no '=' gives len -1 and is not checked.
						len = section.IndexOf('=');
					}
					if (len > 0)
					{
						column = section.Substring(position, len).Trim();
						if (!dataTable.Columns.Contains(column))
						{
							filter = string.Empty;
							break;
						}
					}
				}
			}
			return filter.Trim();
		}

		/// <summary>
		/// Null or DBNull becomes "[field] is null"; any other value is converted to a string,
		/// encoded and quoted, so 5 in column Qty gives "[Qty]='5'".
		/// </summary>
		public static string GetString4RowFilter(string field, object value)
		{
			string result;
			if (value is DBNull || value == null)
			{
				result = "[" + field + "] is null";
			}
			else
			{
				result = "[" + field + "]='" + LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.SqlEncode(Conversions.ToString(value)) + "'";
			}
			return result;
		}

		/// <summary>
		/// Only columns that exist under the same name in both tables are copied; columns that
		/// exist only in dtTo keep their defaults from NewRow.
		/// </summary>
		public static void MoveDataRow(ref DataRow oDataRow, ref DataTable dtTo)
		{
			DataRow newRow = dtTo.NewRow();
			IEnumerator enumerator = default;
			try
			{
				enumerator = oDataRow.Table.Columns.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string name = ((DataColumn)enumerator.Current).ColumnName;
					if (dtTo.Columns.Contains(name))
					{
						newRow[name] = RuntimeHelpers.GetObjectValue(oDataRow[name]);
					}
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
			try
			{
				dtTo.Rows.Add(newRow);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
				// If the add fails, the source row is left in place so the data is not lost.
				return;
			}
			try
			{
				// Delete marks an existing row as Deleted or removes an Added one; a failure here
				// is ignored, so the row may then sit in both tables.
				oDataRow.Delete();
			}
			catch (Exception ex2)
			{
				ProjectData.SetProjectError(ex2);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Opens MyFormFilterDistinct over the grid's table for the string columns among the
		/// selected cells; nothing happens unless the DataSource is a DataTable and at least one
		/// cell is selected.
		/// </summary>
		public static void DistinctFilter(ref System.Windows.Forms.ToolStripMenuItem oMenuItem, System.Windows.Forms.DataGridView dgData = null)
		{
			DataTable tblData = null;
			string oldFilter;
			if (dgData == null)
			{
				// The menu item's owner must be a ContextMenuStrip, or this cast throws.
				System.Windows.Forms.ContextMenuStrip menu = (System.Windows.Forms.ContextMenuStrip)oMenuItem.Owner;
				if (!(menu.SourceControl is System.Windows.Forms.DataGridView))
				{
					return;
				}
				dgData = (System.Windows.Forms.DataGridView)menu.SourceControl;
			}
			if (dgData.DataSource is DataTable)
			{
				tblData = (DataTable)dgData.DataSource;
				oldFilter = tblData.DefaultView.RowFilter;
				if (dgData.SelectedCells.Count > 0)
				{
					Dictionary<string, string> columns = new Dictionary<string, string>();
					int lastCell = dgData.SelectedCells.Count - 1;
					for (int i = 0; i <= lastCell; i++)
					{
						// Only string-typed columns qualify, and several selected cells in one
						// column add it once; the key is the column name and the value its header
						// text.
						if (dgData.Columns[dgData.SelectedCells[i].ColumnIndex].ValueType == typeof(string) && !columns.ContainsKey(dgData.Columns[dgData.SelectedCells[i].ColumnIndex].Name))
						{
							columns.Add(dgData.Columns[dgData.SelectedCells[i].ColumnIndex].Name, dgData.Columns[dgData.SelectedCells[i].ColumnIndex].HeaderText);
						}
					}
					if (columns.Count == 0)
					{
						Interaction.MsgBox(Ac.Mui.Localization.GetString("messageNoColumnsToFilterData"), MsgBoxStyle.ApplicationModal, LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
					}
					else
					{
						MyFormFilterDistinct form = new MyFormFilterDistinct(ref tblData, columns);
						try
						{
							form.Text = oMenuItem.Text;
						}
						catch (Exception ex)
						{
							ProjectData.SetProjectError(ex);
							ProjectData.ClearProjectError();
						}
						form.ShowDialog();
						if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
						{
							// Unless the dialog closes with OK, whatever filter it left on the
							// view is replaced by the filter that was active before it opened.
							tblData.DefaultView.RowFilter = oldFilter;
						}
						form.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Filters the grid to rows matching the selected cell values and then selects those cells
		/// again; it does nothing when whole rows are selected or nothing is selected.
		/// </summary>
		public static void FilterBySelectedData(ref System.Windows.Forms.ToolStripMenuItem oMenuItem, System.Windows.Forms.DataGridView dgData = null)
		{
			IEnumerator enumerator = default;
			IEnumerator enumerator2 = default;
			IEnumerator enumerator3 = default;
			IEnumerator enumerator4 = default;
			if (dgData == null)
			{
				System.Windows.Forms.ContextMenuStrip menu = (System.Windows.Forms.ContextMenuStrip)oMenuItem.Owner;
				if (!(menu.SourceControl is System.Windows.Forms.DataGridView))
				{
					return;
				}
				dgData = (System.Windows.Forms.DataGridView)menu.SourceControl;
			}
			if (dgData.SelectedRows.Count == 0 && dgData.SelectedCells.Count > 0)
			{
				string filter = "";
				// The scratch table is read through its Name and Value columns below; cells of
				// types other than string, bool and double are not added.
				DataTable source = LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.createFilterTable();
				try
				{
					enumerator = dgData.SelectedCells.GetEnumerator();
					while (enumerator.MoveNext())
					{
						System.Windows.Forms.DataGridViewCell cell = (System.Windows.Forms.DataGridViewCell)enumerator.Current;
						if (cell.ValueType == typeof(string))
						{
							string column = ((System.Windows.Forms.DataGridViewElement)cell).DataGridView.Columns[cell.ColumnIndex].Name;
							string value = cell.Value.ToString();
							source.Rows.Add(new object[2] { column, value });
						}
						else if (cell.ValueType == typeof(bool))
						{
							string column2 = ((System.Windows.Forms.DataGridViewElement)cell).DataGridView.Columns[cell.ColumnIndex].Name;
							string value2 = cell.Value.ToString();
							source.Rows.Add(new object[2] { column2, value2 });
						}
						else if (cell.ValueType == typeof(double))
						{
							string column3 = ((System.Windows.Forms.DataGridViewElement)cell).DataGridView.Columns[cell.ColumnIndex].Name;
							string value3 = cell.Value.ToString();
							source.Rows.Add(new object[2] { column3, value3 });
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				if (source.Rows.Count != 0)
				{
					string data2 = "";
					DataView dv = source.DefaultView;
					// One row per distinct column name, used to group the selected values by
					// column.
					DataTable dataColumns = source.DefaultView.ToTable(true, "Name");
					try
					{
						enumerator2 = dataColumns.Rows.GetEnumerator();
						while (enumerator2.MoveNext())
						{
							DataRow row = (DataRow)enumerator2.Current;
							dv.RowFilter = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("Name='", row["Name"]), "'"));
							data2 = "";
							int lastRow = dv.Count - 1;
							for (int j = 0; j <= lastRow; j++)
							{
								// Values in one column are joined by OR, and the column groups are
								// joined by AND below. Cells A='x', A='y' and B='z' give "([A]='x'
								// OR [A]='y') AND ([B]='z')". Bool and double values are compared
								// as quoted text.
								data2 = Conversions.ToString(Operators.AddObject(data2, Operators.ConcatenateObject(Operators.AddObject(Operators.ConcatenateObject(Operators.ConcatenateObject(" OR [", dv[j]["Name"]), "]='"), LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.SqlEncode(Conversions.ToString(dv[j]["Value"]))), "'")));
							}
							// Substring(4) drops the leading " OR " left by the loop.
							data2 = "(" + data2.Substring(4) + ")";
							filter = filter + " AND " + data2;
						}
					}
					finally
					{
						if (enumerator2 is IDisposable)
						{
							(enumerator2 as IDisposable).Dispose();
						}
					}
					// Substring(5) drops the leading " AND ".
					filter = filter.Substring(5);
					DataTable table = (DataTable)dgData.DataSource;
					try
					{
						table.DefaultView.RowFilter = filter;
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						// An expression the view rejects clears the filter, so every row shows
						// again.
						table.DefaultView.RowFilter = "";
						ProjectData.ClearProjectError();
					}
					bool first = false;
					System.Windows.Forms.DataGridViewCell fCell = null;
					try
					{
						// For each selected value, the first grid row whose cell text equals it
						// exactly has that cell selected; the first match overall becomes the
						// current cell.
						enumerator3 = dataColumns.Rows.GetEnumerator();
						while (enumerator3.MoveNext())
						{
							DataRow row2 = (DataRow)enumerator3.Current;
							dv.RowFilter = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("Name='", row2["Name"]), "'"));
							int lastRow = dv.Count - 1;
							for (int i = 0; i <= lastRow; i++)
							{
								try
								{
									enumerator4 = ((IEnumerable)dgData.Rows).GetEnumerator();
									while (enumerator4.MoveNext())
									{
										System.Windows.Forms.DataGridViewRow row3 = (System.Windows.Forms.DataGridViewRow)enumerator4.Current;
										if (Operators.CompareString(row3.Cells[dv[i]["Name"].ToString()].Value.ToString(), dv[i]["Value"].ToString(), false) == 0)
										{
											row3.Cells[dv[i]["Name"].ToString()].Selected = true;
											if (fCell == null)
											{
												fCell = row3.Cells[dv[i]["Name"].ToString()];
												dgData.CurrentCell = fCell;
											}
											first = true;
										}
										// The `first` flag ends the row scan after the first match
										// for this value.
										if (first)
										{
											first = false;
											break;
										}
									}
								}
								finally
								{
									if (enumerator4 is IDisposable)
									{
										(enumerator4 as IDisposable).Dispose();
									}
								}
							}
						}
					}
					finally
					{
						if (enumerator3 is IDisposable)
						{
							(enumerator3 as IDisposable).Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// For each code, narrows the view to rows whose code column equals it and writes the
		/// localized text for codePrefix + code into the translated column; when the lookup returns
		/// null, those rows are left as they are.
		/// </summary>
		public static void TranslateColumnValues(ref DataTable dtData, string codePrefix, string[] mlCodes, string codeColumnName, string translatedColumnName)
		{
			string value = "";
			DataView dv = dtData.DefaultView;
			string filter = dv.RowFilter;
			int lastCode = mlCodes.Length - 1;
			for (int i = 0; i <= lastCode; i++)
			{
				dv.RowFilter = "[" + codeColumnName + "]='" + LanmeNo.Revit.Extentions.Utilities.DataSetUtilities.SqlEncode(mlCodes[i]) + "'";
				value = Ac.Mui.Localization.GetString(codePrefix + mlCodes[i]);
				if (value != null)
				{
					int lastRow = dv.Count - 1;
					for (int j = 0; j <= lastRow; j++)
					{
						dv[j][translatedColumnName] = value;
					}
				}
			}
			// Puts back the filter the caller had set on the default view.
			dv.RowFilter = filter;
		}

		/// <summary>
		/// Returns one row per distinct value of distinctColumnName as seen through data's
		/// DefaultView, so its current filter applies. Each extra column is filled from the first
		/// matching row of a new unfiltered view. Rows (A,1), (A,2) and (B,3) give A with 1 and B
		/// with 3. Any exception, such as an unknown extra column name, returns null.
		/// </summary>
		public static DataTable GetDistinct(DataTable data, string distinctColumnName, string[] additionalColumns)
		{
			DataTable result;
			try
			{
				IEnumerator enumerator = default;
				DataTable distinctValues = data.DefaultView.ToTable(true, distinctColumnName);
				foreach (string column in additionalColumns)
				{
					DataColumn dc = data.Columns[column];
					distinctValues.Columns.Add(dc.ColumnName, dc.DataType);
				}
				try
				{
					enumerator = distinctValues.Rows.GetEnumerator();
					while (enumerator.MoveNext())
					{
						DataRow row = (DataRow)enumerator.Current;
						DataView dv = new DataView(data, GetString4RowFilter(distinctColumnName, row[distinctColumnName]), "", DataViewRowState.CurrentRows);
						if (dv.Count > 0)
						{
							foreach (string column2 in additionalColumns)
							{
								row[column2] = RuntimeHelpers.GetObjectValue(dv[0][column2]);
							}
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				result = distinctValues;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Only DBNull maps to defaultValue; other input, null included, goes through VB conversion
		/// rules, which round to even (2.5 gives 2) and throw when the text is not numeric.
		/// </summary>
		public static int GetIntegerValue(object value, int defaultValue = 0)
		{
			int result;
			if (value is DBNull)
			{
				result = defaultValue;
			}
			else
			{
				result = Conversions.ToInteger(value);
			}
			return result;
		}
	}
}
