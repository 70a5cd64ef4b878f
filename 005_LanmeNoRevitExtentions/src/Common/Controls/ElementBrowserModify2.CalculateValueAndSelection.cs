using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.TreeListViewControl;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
	public partial class ElementBrowserModify2 : System.Windows.Forms.UserControl
	{
		private void miCalculateValue_Click_old(object sender, EventArgs e)
		{
			IEnumerable<DataGridViewRow> tableRows = bidBrowser.DataGridView.SelectedCells.Cast<DataGridViewCell>().
				Where(c => !c.OwningRow.IsNewRow).Select(c => c.OwningRow).Distinct();

			var parameters = bidBrowser.DataGridView.Columns.Cast<DataGridViewColumn>().
				Select(col => new KeyValuePair<string, object>(col.Name, new object()));
			var datEdit2Value = new List<List<object>>();
			var selectedCell = new List<DataGridViewCell>();

			int selectedColumnIndex = -1;
			foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns)
			{
				List<object> values = new List<object>();
				foreach (DataGridViewRow row in tableRows)
				{
					if (selectedColumnIndex == -1 && row.Cells[column.Index].Selected)
						selectedColumnIndex = column.Index;
					if (selectedColumnIndex == column.Index)
						if (row.Cells[column.Index].Selected)
							selectedCell.Add(row.Cells[column.Index]);
					if (!row.IsNewRow)
						if (row.Cells[column.Index].Value != null)
						{
							string value = row.Cells[column.Index].Value.ToString();

							if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
								value = value.Replace(",", "");

							if (row.Cells[column.Index].ValueType == typeof(double) ||
								row.Cells[column.Index].ValueType == typeof(int))
								values.Add(row.Cells[column.Index].Value);
							else
								values.Add("\"" + value + "\"");
						}
						else
						{
							values.Add(0);
						}
				}
				datEdit2Value.Add(values);
			}

			var cv = new CalculateValue.CalculateValue(parameters, datEdit2Value, StorageType.Double);

			if (cv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				List<object> results = cv.SelectedCalculatedValues;
				for (int i = 0; i < selectedCell.Count; i++)
				{
					selectedCell[i].Value = results[i];
				}
			}
		}


		private void miCalculateValue_Click(object sender, EventArgs e)
		{
			string selectedParameter = null;
			List<Element> elements = null;
			DataGridView dataGridView = bidBrowser.DataGridView;
			bool isSingleSelectedRow = false;
			Category category = null;
			if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isSingleSelectedRow, ref category, ref selectedParameter, ref elements, ref dataGridView, uiApp.ActiveUIDocument.Document, true))
			{
				if (isSingleSelectedRow)
				{
					selectedParameter = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(uiApp.ActiveUIDocument.Document,
																	 category,
																	 "",
																	 SpecTypeId.String.Text,
																	 Localization.GetString("globalCaptionSelectWhereToCopy"));
				}

				if (string.IsNullOrWhiteSpace(selectedParameter))
				{
					return;
				}

				List<DataGridViewRow> selectedRows = GetSelectedRows().Where(r => r.ReadOnly == false).ToList();

				DataGridViewRow firstRow = GetSelectedRows().FirstOrDefault();
				if (elements.Count == 1)
				{
					elements = GetAllElementsAsElements();
					selectedRows = GetAllRows().Where(r => r.ReadOnly == false).ToList();
				}

				var parameters =
					   bidBrowser.DataGridView.Columns.Cast<DataGridViewColumn>().
					   Select(col => new KeyValuePair<string, object>(col.Name, new object()));

				if (firstRow != null)
				{
#if !IS_COPY_CLASS	
					try
					{
#endif
					var datGridViewCellSelected = new List<DataGridViewCell>();
					int selectedColumnIndex = -1;

					foreach (DataGridViewColumn column in bidBrowser.DataGridView.Columns)
						foreach (DataGridViewRow row in selectedRows)
						{
							if (selectedColumnIndex == -1 && firstRow.Cells[column.Index].Selected)
								selectedColumnIndex = column.Index;
							if (selectedColumnIndex == column.Index)
								if (firstRow.Cells[column.Index].Selected)
									datGridViewCellSelected.Add(row.Cells[column.Index]);
						}
					Element element = (GetBoundRow(firstRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;
					Parameter parameter = ParameterUtilsAc.GetParameter(element, selectedParameter);
					Parameter selectedParameterOriginal = ParameterUtilsAc.GetParameter(element, selectedParameter);
					Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element);
					if (elementType != null)
					{
						try
						{
							if (ParameterUtilsAc.GetParameter(elementType, selectedParameter) != null)
							{
								var typeInstance = ParameterUtilsAc.GetParameter(elementType, selectedParameter).StorageType;
								var typeType = ParameterUtilsAc.GetParameter(elementType, selectedParameter).StorageType;
							}
						}
						catch
						{

						}
					}
					if (parameter != null)
					{
						List<List<object>> arrayList = new List<List<object>>();
						List<KeyValuePair<string, object>> parameters1 = new List<KeyValuePair<string, object>>();
						try
						{
							parameters1 =
								 bidBrowser.dataGridView.Columns.Cast<DataGridViewColumn>().
								 Where(col => col.Visible).Select(col => new
								 {
									 Name = col.Name,
									 Param = ParameterUtilsAc.GetParameter(element, col.Name)
								 }).Where(p =>
								 {
									 if (p.Param != null)
									 {
										 if (p.Param.StorageType != selectedParameterOriginal.StorageType)
										 {
											 if (selectedParameterOriginal.StorageType == StorageType.Integer && p.Param.StorageType == StorageType.Double && selectedParameterOriginal.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)
											 {
												 return true;
											 }
											 if (!(selectedParameterOriginal.StorageType == StorageType.Double && p.Param.StorageType == StorageType.Integer && p.Param.Definition.GetDataType() != SpecTypeId.Boolean.YesNo))
											 {
												 return false;
											 }
											 return true;
										 }
										 return true;
									 }
									 return false;
								 }).Select(p => new KeyValuePair<string, object>(p.Name, p.Param)).ToList();
						}
						catch
						{
							parameters1 = new List<KeyValuePair<string, object>>();
							parameters1.Add(new KeyValuePair<string, object>(selectedParameterOriginal.Definition.Name, selectedParameterOriginal));
						}

						if (category != null)
						{
							parameters1 = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(uiApp.ActiveUIDocument.Document,
																				category, selectedParameterOriginal.StorageType);
						}
						else
							parameters1 = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(uiApp.ActiveUIDocument.Document,
																				element.Category, selectedParameterOriginal.StorageType);


						for (int i = 0; i <= parameters1.Count - 1; i++)
						{
							List<object> cur = new List<object>();
							foreach (DataGridViewRow row in selectedRows)
							{
								var SelectedElementRow = (GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;
								Parameter rowParameter = ParameterUtilsAc.GetParameter(SelectedElementRow, parameters1[i].Key);
								if (rowParameter == null)
									rowParameter = ParameterUtilsAc.GetParameter(ElementInfoUtils.GetObjectTypeAsElement(SelectedElementRow), parameters1[i].Key);
								try
								{
									cur.Add(row.Cells[rowParameter.Definition.Name].Value);
								}
								catch
								{
									object val = ParameterUtilsAc.GetParameterValue(rowParameter);
									if (val == null)
										val = DBNull.Value;
									cur.Add(val);
								}
							}
							arrayList.Add(cur);
						}

						var cv = new CalculateValue.CalculateValue(parameters1, arrayList, selectedParameterOriginal.StorageType);

						if (cv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							AddToAllParametersIfNeeded(selectedParameter, new List<Element>
							{
								(GetBoundRow(selectedRows[0])["ZALTEZAElementHid"] as ElementInfoCS).Element
							});
							AddToSelectedParameters(selectedParameter);
							List<object> results = cv.SelectedCalculatedValues;
							int i = 0;
							foreach (Element el in elements)
							{
								Parameter param = ParameterUtilsAc.GetParameter(el, selectedParameter);
								if (param == null)
								{
									i++;
									continue;
								}
								switch (param.StorageType)
								{
									case StorageType.Double:
										try
										{
											double valDouble = 0.0;
											string valDoulbeString = results[i].ToString();

											if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
												valDoulbeString = valDoulbeString.Replace(",", "");

											if (double.TryParse(valDoulbeString, out valDouble))
												param.Set(valDouble);
										}
										catch
										{
										}
										break;
									case StorageType.ElementId:
										param.Set(results[i] as ElementId);
										break;
									case StorageType.Integer:
										try
										{
											double valDouble = 0.0;
											string valDoulbeString = results[i].ToString();

											if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
												valDoulbeString = valDoulbeString.Replace(",", "");

											if (double.TryParse(valDoulbeString, out valDouble))
											{
												valDouble = Math.Round(valDouble, 0);
												int valInt = (int)valDouble;
												param.Set(valInt);
											}
										}
										catch
										{
										}
										break;
									case StorageType.String:
										param.Set(results[i] as string);
										break;
								}
								i++;
							}
							for (int j = 0; j < datGridViewCellSelected.Count; j++)
							{
								if (parameter != null)
								{
									var test = parameter.StorageType;
									if (parameter.StorageType == StorageType.Integer)
									{
										try
										{
											var valDouble = 0.0;
											string valDoulbeString = results[j].ToString();

											if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
												valDoulbeString = valDoulbeString.Replace(",", "");

											if (double.TryParse(valDoulbeString, out valDouble))
											{
												valDouble = Math.Round(valDouble, 0);
												int valInt = (int)valDouble;
												datGridViewCellSelected[j].Value = valInt;
											}
											else
											{
												datGridViewCellSelected[j].Value = results[j];
											}
										}
										catch
										{
											datGridViewCellSelected[j].Value = results[j];
										}
									}
									else if (parameter.StorageType == StorageType.Double)
									{
										try
										{
											var valDouble = 0.0;
											string valDoulbeString = results[j].ToString();

											if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
												valDoulbeString = valDoulbeString.Replace(",", "");

											if (double.TryParse(valDoulbeString, out valDouble))
											{
												datGridViewCellSelected[j].Value = valDouble;
											}
											else
											{
												datGridViewCellSelected[j].Value = results[j];
											}
										}
										catch
										{
											datGridViewCellSelected[j].Value = results[j];
										}
									}
									else
									{
										datGridViewCellSelected[j].Value = results[j];
									}
								}
								else
								{
									datGridViewCellSelected[j].Value = results[j];
								}

							}
							RefreshDataLIGHT(selectedParameter);
						}
					}
#if !IS_COPY_CLASS
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
#endif
				}
			}


		}

		private bool ManageDefineConnectionActivation(HashSet<ElementInfoCS> selectedElements)
		{
			for (int i = 0; i < selectedElements.Count; i++)
				if (selectedElements.ElementAt(i).Element.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_StructuralFraming)
					if (miDefineConnections != null)
					{
						miDefineConnections.Visible = false;
						return false;
					}

			return true;
		}

		public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
		{
			list = new List<ParameterInfo>();
			list.Add(ParameterInfo.GetMarkParameterInfo());
			return list;
		}

		public List<ElementInfoCS> GetSelectedElementInfoCSList()
		{
			HashSet<ElementInfoCS> elementInfoCS = GetSelectedElementInfoCSs();
			List<ElementInfoCS> list = new List<ElementInfoCS>();
			foreach (ElementInfoCS e in elementInfoCS)
				list.Add(e);
			return list;
		}

		public List<DataGridViewColumn> GetSelectedColumns()
		{
			List<DataGridViewColumn> res = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn col in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct())
			{
				res.Add(col);
			}
			return res;
		}

		public List<DataGridViewRow> GetAllRows()
		{
			return bidBrowser.dataGridView.Rows.Cast<DataGridViewRow>().Select(row => row).Distinct().ToList();
		}

		public List<DataGridViewRow> GetSelectedRows()
		{
			return bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct()
				.ToList();
		}

		public HashSet<ElementInfoCS> GetSelectedElementInfoCSs()
		{
			IEnumerable<DataGridViewRow> tableRows = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
			HashSet<ElementInfoCS> elements = new HashSet<ElementInfoCS>();

			foreach (DataGridViewRow row in tableRows)
			{
				if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
				{
					ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
					elements.Add(elementInfo);
				}
			}
			return elements;
		}


		public List<Element> GetSelectedElements()
		{
			List<Element> elements = new List<Element>();
			foreach (DataGridViewRow row in GetSelectedRows())
			{
				if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
				!(row.Cells["ZALTEZAElementHid"].Value is DBNull))
				{
					if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
					{
						ElementInfoCS elementInfo = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
						if (elementInfo.Element != null)
							elements.Add(elementInfo.Element as Element);
					}
					else if (row.Cells["ZALTEZAElementHid"].Value is Element)
					{
						Element elementInfo = row.Cells["ZALTEZAElementHid"].Value as Element;
						if (elementInfo != null)
							elements.Add(elementInfo as Element);
					}
				}
			}
			return elements;
		}

		public List<Category> GetSelectedElementsCategories()
		{
			List<Category> catRes = null;
			try
			{
				List<Element> elements = GetSelectedElements();
				if (elements != null && elements.Count > 0)
				{
					catRes = new List<Category>();
					Dictionary<long, Category> categoriesSorted = new Dictionary<long, Category>();
					foreach (Element elem in elements)
					{
						if (elem != null && elem.Category != null && elem.Category.Id != ElementId.InvalidElementId &&
						!categoriesSorted.ContainsKey(elem.Category.Id.IntOrLong()))
							categoriesSorted.Add(elem.Category.Id.IntOrLong(), elem.Category);
					}
					if (categoriesSorted.Count > 0)
						catRes = categoriesSorted.Values.ToList();
				}
			}
			catch
			{
			}
			return catRes;
		}

		public List<Element> GetGridViewElements()
		{
			List<Element> elements = new List<Element>();
			foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
			{
				try
				{
					if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") &&
						   !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
					{
						ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
						if (elementInfo.Element != null)
							elements.Add(elementInfo.Element);
					}
				}
				catch
				{
				}
			}
			return elements;
		}

		public virtual void SelectGridViewElementsInRevit()
		{

			try
			{
				List<Element> elements = GetGridViewElements();
				if (elements != null && elements.Count > 0)
				{
					SelectionUtils.SelectElements(uiApp.ActiveUIDocument, elements, true);
				}
			}
			catch (Exception)
			{
			}
		}
		public virtual void SelectAllElementsInRevit()
		{

			try
			{
				List<ElementInfoCS> elements = GetAllElements();
				if (elements != null && elements.Count > 0)
				{
					ElementInfoCS.SelectElements(uiApp.ActiveUIDocument,elements, true);
				}
			}
			catch (Exception)
			{
			}
		}
		public HashSet<ElementInfoCS> GetCurrentGridViewRows()
		{
			HashSet<ElementInfoCS> elements = new HashSet<ElementInfoCS>();

			foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
			{
				if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
				{
					ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
					elements.Add(elementInfo);
				}
			}
			return elements;
		}

		protected void AddSpecialColumns()
		{
			if (!selectedParameters.Contains("ZALTEZAElementHid"))
				selectedParameters.Add("ZALTEZAElementHid");
			if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
				selectedParameters.Add("ZALTEZAElementHIDParameters");

			if (AdditionalSpecialColumns != null && AdditionalSpecialColumns.Count > 0)
			{
				foreach (DataColumn dc in AdditionalSpecialColumns)
				{
					if (!selectedParameters.Contains(dc.ColumnName))
						selectedParameters.Add(dc.ColumnName);
				}
			}
		}


		public void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
		{
			if (string.IsNullOrEmpty(_specifiedParametersFileName))
			{
				ApplicationData.SerializeXml(selectedParameters, "SelectedParameters.xml");
			}
			else
			{
				ApplicationData.SerializeXml(selectedParameters, _specifiedParametersFileName);
			}
		}
		public List<ParameterInfo> LoadSelectedParameters()
		{
			if (string.IsNullOrEmpty(_specifiedParametersFileName))
			{
				return ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "SelectedParameters.xml") as List<ParameterInfo>;
			}
			else
			{
				return ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName) as List<ParameterInfo>;
			}
		}

	}
}
