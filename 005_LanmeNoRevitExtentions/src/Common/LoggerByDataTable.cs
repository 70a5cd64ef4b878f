/*
 * Collects report messages in one static DataTable shared by all callers and shows them in a modal
 * grid window. Init builds the table with a LogData text column and optional element columns. Each
 * WriteLine overload calls Init when the table is null and adds its own element column on first
 * use, so rows written earlier hold DBNull in that column. Show uses a WPF window when only the
 * text column exists and a WinForms FormShowData otherwise; LoggerDataGrid_SelectionChanged can be
 * attached as the grid's selection handler to select the logged elements in Revit. Dispose clears
 * the table and the hide-message flag, so the next write starts a fresh log, and most methods
 * catch and discard their own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;
using Ac.Mui;
using System.Windows.Controls;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.CommonControls.UI.ReportViews;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Utilities;
using Autodesk.Revit.DB.Plumbing;

namespace LanmeNo.Revit.Extentions.Common
{
    public static class LoggerByDataTable
    {
        /// <summary>
        /// The single shared log; null means not initialized. Init replaces it and Dispose sets it
        /// back to null.
        /// </summary>
        private static DataTable _data = null;
        private static string _columnName_LogData = "LogData";
        private static string _columnName_ElementArray = "ElementArray";
        private static string _columnName_ElementList = "ElementList";
        private static string _columnName_ElementObject = "ElementObject";
        public static string ColumnName_LogData { get { return _columnName_LogData; } }
        public static string ColumnName_ElementArray { get { return _columnName_ElementArray; } }
        public static string ColumnName_ElementList { get { return _columnName_ElementList; } }
        public static string ColumnName_ElementObject { get { return _columnName_ElementObject; } }
        /// <summary>
        /// When true, Show(string, ...) sets HideMessage on the form. The bool overloads of Show
        /// overwrite it, and Dispose resets it to false.
        /// </summary>
        public static bool HideMessageInShowDataForm = false;
        /// <summary>
        /// Invoked with the form just before ShowDialog, but only in
        /// ShowLoggerWithElementSelection. It defaults to an empty lambda so it can be called
        /// without a null check.
        /// </summary>
        public static System.Action<FormShowData> BeforeShow = (FormShowData x) => { };
        /// <summary>
        /// Always creates a new table, so any earlier rows are discarded. The flags add typed
        /// columns whose cells can hold Element objects, arrays or lists; for example, Init(true)
        /// gives the columns LogData and ElementObject.
        /// </summary>
        public static void Init(bool withElements = false, bool withElementsArray = false, bool withElementsList = false)
        {
            try {
                _data = new DataTable();
                _data.Columns.Add(_columnName_LogData);
                if (withElements) { _data.Columns.Add(_columnName_ElementObject, typeof(Element)); }
                if (withElementsArray) { _data.Columns.Add(_columnName_ElementArray, typeof(Element[])); }
                if (withElementsList) { _data.Columns.Add(_columnName_ElementList, typeof(List<Element>)); }
            } catch (Exception) { } }
        public static bool IsInitialized()
        {
            try
            {
                if (_data != null) { return true; }
            }
            catch { }
            return false;
        }
        public static bool HasEntries()
        {
            bool hasEntries = true;
            try
            {
                // A null table and a table with zero rows both count as having no entries.
                if (_data == null || (_data != null && _data.Rows.Count == 0)) { hasEntries = false; }
            }
            catch { }
            return hasEntries;
        }
        public static void Dispose()
        {
            try
            {
                // After the table is disposed and set to null, IsInitialized returns false and the
                // next write calls Init again.
                if (_data != null) { _data.Dispose(); }
                _data = null;
                HideMessageInShowDataForm = false;
                System.GC.Collect();
            }
            catch (Exception) { }
        }
        public static void WriteLine(string text)
        {
            try
            {
                if (_data == null) { Init(); }
                // The one-item array fills only the first column, LogData, so any element columns
                // in this row stay DBNull.
                _data.Rows.Add(new object[] { text });
            }
            catch (Exception) { }
        }
        public static void WriteLine(string text, Element[] elements)
        {
            try
            {
                if (_data == null) { Init(); }
                // Adds the array column lazily when Init was not asked for it. Rows added before
                // this get DBNull in the new column.
                if (!_data.Columns.Contains(_columnName_ElementArray)) { _data.Columns.Add(_columnName_ElementArray, typeof(Element[])); }
                DataRow row = _data.NewRow();
                row[_columnName_LogData] = text;
                row[_columnName_ElementArray] = elements;
                _data.Rows.Add(row);
            }
            catch (Exception) { }
        }
        public static void WriteLine(string text, List<Element> elements)
        {
            try
            {
                if (_data == null) { Init(); }
                // Adds the list column on first use, in the same way as the array overload.
                if (!_data.Columns.Contains(_columnName_ElementList)) { _data.Columns.Add(_columnName_ElementList, typeof(List<Element>)); }
                DataRow row = _data.NewRow();
                row[_columnName_LogData] = text;
                row[_columnName_ElementList] = elements;
                _data.Rows.Add(row);
            }
            catch (Exception) { }
        }
        public static void WriteLine(string text, Element element)
        {
            try
            {
                if (_data == null) { Init(); }
                if (!_data.Columns.Contains(_columnName_ElementObject)) { _data.Columns.Add(_columnName_ElementObject, typeof(Element)); }
                DataRow row = _data.NewRow();
                row[_columnName_LogData] = text;
                row[_columnName_ElementObject] = element;
                _data.Rows.Add(row);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Adds one row for each item that is not null and has a non-empty Message; any other item
        /// is skipped. A null or empty list leaves the log untouched and does not create it.
        /// </summary>
        public static void WriteLines(List<ElementAndMessage> elementsAndMessages)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(elementsAndMessages))
                {
                    if (_data == null) { Init(); }
                    if (!_data.Columns.Contains(_columnName_ElementObject)) { _data.Columns.Add(_columnName_ElementObject, typeof(Element)); }
                    foreach (var item in elementsAndMessages)
                    {
                        if (item != null && !string.IsNullOrEmpty(item.Message))
                        {
                            DataRow row = _data.NewRow();
                            row[_columnName_LogData] = item.Message;
                            row[_columnName_ElementObject] = item.oElement;
                            _data.Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception) { }
        }
        public static void ShowLoggerWithElementSelection(string captionForm, EventHandler showElementOnSelectionEventHandler)
        {
            // The localized report word is appended before the data checks; for example, a caption
            // "Walls" becomes "Walls " followed by that text.
            captionForm = captionForm + " " + Localization.GetString("globalCaptionReport");
            try
            {
                // Nothing is shown when the log is missing or has no rows.
                if(_data is null) { return; }
                if (_data.Rows.Count == 0) { return; }
                // Passes the same bool array that Show uses when an ElementList column exists.
                // Column headers are hidden and the columns fill the width.
                var frmShowData = new FormShowData(_data.DefaultView, captionForm, DataGridViewSelectionMode.FullRowSelect, true, new bool[] { true, false });
                frmShowData.dataGrid.ColumnHeadersVisible = false;
                frmShowData.dataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                frmShowData.SetFormLocationByMouse = false;
                frmShowData.StartPosition = FormStartPosition.CenterScreen;
                // The handler is attached before ShowDialog, so it fires for selections made while
                // the modal dialog is open.
                if (showElementOnSelectionEventHandler is not null){
                    frmShowData.dataGrid.SelectionChanged += showElementOnSelectionEventHandler;
                }
                BeforeShow(frmShowData);
                frmShowData.ShowDialog();
            }
            catch (Exception){ }
        }
        /// <summary>
        /// Picks the window from the column layout. A single column means text only and goes to the
        /// WPF form, which gets no caption and no handlers. Otherwise FormShowData is built, and it
        /// gets the extra bool array only when the ElementList column exists.
        /// </summary>
        public static void Show(string captionForm, EventHandler shownEventHandler = null, FormClosingEventHandler formClosingEventHandler = null, EventHandler showElementOnSelectionEventHandler = null)
        {
            try
            {
                if (_data is null) { return; }
                if (_data.Rows.Count == 0) { return; }
                // When only LogData is present, the caption and every handler passed in are
                // ignored.
                if (_data.Columns.Count == 1)
                {
                    FormShowDataWpf frmShowDataWpf = new ();
                    frmShowDataWpf.dataGrid.ItemsSource = _data.DefaultView;
                    // The progress display is hidden before the modal dialog opens.
                    ProgressUtilities.Hide();
                    _ = frmShowDataWpf.ShowDialog();
                    return;
                }
                FormShowData frmShowData = null;
                if (!_data.Columns.Contains(ColumnName_ElementList))
                {
                    frmShowData = new FormShowData(_data.DefaultView, captionForm, DataGridViewSelectionMode.FullRowSelect, true);
                }
                else { 
                    frmShowData = new FormShowData(_data.DefaultView, captionForm, DataGridViewSelectionMode.FullRowSelect, true, new bool[] { true, false });
                }
                frmShowData.dataGrid.ColumnHeadersVisible = false;
                frmShowData.SetFormLocationByMouse = false;
                frmShowData.StartPosition = FormStartPosition.CenterScreen;
                if (showElementOnSelectionEventHandler != null)
                {
                    frmShowData.dataGrid.SelectionChanged += showElementOnSelectionEventHandler;
                }
                // The Shown and FormClosing handlers are optional and are attached only when
                // given.
                if(shownEventHandler != null)
                {
                    frmShowData.Shown += shownEventHandler;
                }
                if (formClosingEventHandler is not null)
                {
                    frmShowData.FormClosing += formClosingEventHandler;
                }
                if (HideMessageInShowDataForm) { frmShowData.HideMessage = true; }
                ProgressUtilities.Hide();
                frmShowData.ShowDialog();
                
            }
            catch (Exception){ }
        }
        /// <summary>
        /// Sets the shared flag for good: it stays set for later Show calls until Dispose or
        /// another bool overload changes it.
        /// </summary>
        public static void Show(bool hideMessageInShowDataForm = false)
        {
            HideMessageInShowDataForm = hideMessageInShowDataForm;
            Show(Localization.GetString("globalCaptionReport"));
        }
        public static void Show(string captionForm, bool hideMessageInShowDataForm)
        {
            HideMessageInShowDataForm = hideMessageInShowDataForm;
            Show(captionForm);
        }
        /// <summary>
        /// Works like the text-only branch of Show but sets the window title and does not check the
        /// column count, so element columns are bound to the WPF grid too.
        /// </summary>
        public static void ShowSimpleWpf(string captionForm)
        {
            try
            {
                if (_data is not null && _data.Rows.Count > 0)
                {
                    FormShowDataWpf frmShowDataWpf = new ();
                    frmShowDataWpf.Title = captionForm;
                    frmShowDataWpf.dataGrid.ItemsSource = _data.DefaultView;
                    ProgressUtilities.Hide();    
                    _ = frmShowDataWpf.ShowDialog();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Meant as a SelectionChanged handler. It reads the ElementObject cell of each selected
        /// row and selects the collected elements through ViewUtils. Nothing happens when the grid
        /// has no ElementObject column; the array and list columns are not read here.
        /// </summary>
        public static void LoggerDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is DataGridView data_GridView_Choose
                        && data_GridView_Choose.Columns.Contains(ColumnName_ElementObject))
                {
                    var selRows = DgvUtils.GetSelectedRows(data_GridView_Choose);
                    if (selRows != null && selRows.Count > 0)
                    {
                        List<Element> selElements = new List<Element>();
                        foreach (var selRow in selRows)
                        {
                            // Each row has its own try, so a bad cell skips only that row and the
                            // remaining selected rows are still collected.
                            try
                            {
                                var selElement = selRow.Cells[LoggerByDataTable.ColumnName_ElementObject].Value as Element;
                                if (selElement != null)
                                {
                                    var aaID = selElement.Id;
                                    selElements.Add(selElement);
                                }
                            }
                            catch  { }
                        }
                        if(selElements != null && selElements.Count > 0)
                        {
                            ViewUtils.ShowAndSelectElements(selElements);
                        }
                    }
                }
            }
            catch  { }
        }
        /// <summary>
        /// Returns the result of Parameter.Set. If Set throws, it logs a line with the element id,
        /// the parameter name and the exception message, then returns false. A plain false returned
        /// by Set is not logged.
        /// </summary>
        public static bool SetParameterValueWithLogger(Parameter p, string value)
        {
            string errMessage = string.Empty;
            try
            {
                return p.Set(value);
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
            }
            if (!string.IsNullOrWhiteSpace(errMessage))
            {
                try
                {
                    // Building the message has its own guard, so a failure there still ends in a
                    // return of false.
                    WriteLine(string.Format("Element  with ID - '{0}', parameter '{1}' set error occured : {2}", p.Element.Id, p.Definition.Name, errMessage));
                }
                catch  { }
            }
            return false;
        }
    }
}
