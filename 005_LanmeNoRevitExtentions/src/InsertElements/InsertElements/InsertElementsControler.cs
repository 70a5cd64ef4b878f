using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// What the insert-elements controllers share: the lists the library location holds, and the
    /// insert dialog's controls with the state of its rule choice. A list that is missing or
    /// unreadable gives null, and the caller falls back to its built-in one.
    /// </summary>
    public class InsertElementsControler
    {
        /// <summary>The categories a hanger connects to, by connection mode: V(ertical) or H(orizontal).</summary>
        private static readonly Dictionary<string, BuiltInCategory[]> Connect2Categories = new Dictionary<string, BuiltInCategory[]>
        {
            { "V", new[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs, BuiltInCategory.OST_Ceilings } },
            { "H", new[] { BuiltInCategory.OST_Walls, BuiltInCategory.OST_StructuralColumns } },
        };

        // The dialog's controls, handed over when a controller is bound to the dialog.
        protected TreeView tvComponents;
        protected DataGridView _dataGridViewSelectedComponents;
        protected DataGridView _dataGridViewRules;
        protected DataGridView _dataGridViewParameters;
        protected Button btRemovePlus;
        protected Label lbInsertedElements;
        protected Label labelElementsInserted;
        /// <summary>The grid of the elements the components are inserted at, and its table.</summary>
        protected DataGridView dgElements;
        protected DataTable dtElements;
        /// <summary>The header of the rule grid's name column.</summary>
        protected string Rules_HeaderText;
        /// <summary>Raised before rows or rules change: the next data error of the grid is shown, the later ones not.</summary>
        protected bool _showDataError;
        /// <summary>Whether the dialog closes once the components are inserted.</summary>
        public bool CloseForm;
        /// <summary>Set while the rule grid is refilled, so that the selection it gets then isn't taken for a choice.</summary>
        private bool _refreshingRules;

        /// <summary>The rule chosen for each selected component, by the component's id.</summary>
        protected Dictionary<int, Guid> RulesSelection
        {
            get
            {
                var selection = new Dictionary<int, Guid>();
                foreach (DataGridViewRow row in _dataGridViewSelectedComponents.Rows)
                {
                    if (row.Cells["Rule"].Value is Guid rule)
                        selection[Convert.ToInt32(row.Cells["Id"].Value)] = rule;
                }
                return selection;
            }
        }

        public static CategoryList GetCategoryList(string libraryLocation)
        {
            return ReadLibraryList(libraryLocation, "CategoryList.xml", typeof(CategoryList)) as CategoryList;
        }

        public static RulesList GetRulesList(string libraryLocation)
        {
            return ReadLibraryList(libraryLocation, "RulesList.xml", typeof(RulesList)) as RulesList;
        }

        /// <summary>
        /// The choices of the Connect2Category rule parameter for the mode: -1 for all of them first,
        /// then the mode's categories present in the document, by id and name.
        /// </summary>
        public static DataTable GetConnect2CategoryData(Document doc, string mode)
        {
            DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
            dt.Rows.Add("-1", Ac.Mui.Localization.GetString("globalCaptionAll", "All"));
            if (mode != null && Connect2Categories.TryGetValue(mode, out BuiltInCategory[] categories))
            {
                foreach (BuiltInCategory builtInCategory in categories)
                {
                    Category category = CategoryUtils.GetCategory(doc, builtInCategory);
                    if (category != null)
                        dt.Rows.Add(((long)builtInCategory).ToString(), category.Name);
                }
            }
            return dt;
        }

        /// <summary>Wires the selected components' grid to the rule choice and sets the buttons.</summary>
        protected void SetControls1()
        {
            _dataGridViewSelectedComponents.DataError += SelectedComponents_DataError;
            SetButtonsEnabled();
        }

        /// <summary>Removing needs a selected component.</summary>
        protected void SetButtonsEnabled()
        {
            if (btRemovePlus != null)
                btRemovePlus.Enabled = _dataGridViewSelectedComponents != null && _dataGridViewSelectedComponents.Rows.Count > 0;
        }

        /// <summary>
        /// Shows the rules that apply to the current selected component (its Rule cell's choices) in
        /// the rule grid, with its chosen rule selected.
        /// </summary>
        public void SelectedComponents_SelectionChanged()
        {
            DataGridViewRow row = _dataGridViewSelectedComponents?.CurrentRow;
            DataTable rules = (row?.Cells["Rule"] as DataGridViewComboBoxCell)?.DataSource as DataTable;
            _refreshingRules = true;
            try
            {
                _dataGridViewRules.DataSource = rules;
                if (rules == null)
                    return;
                foreach (DataGridViewColumn column in _dataGridViewRules.Columns)
                    column.Visible = column.Name == "Name";
                _dataGridViewRules.Columns["Name"].HeaderText = Rules_HeaderText;
                foreach (DataGridViewRow ruleRow in _dataGridViewRules.Rows)
                {
                    if (Equals(ruleRow.Cells["Id"].Value, row.Cells["Rule"].Value))
                    {
                        _dataGridViewRules.CurrentCell = ruleRow.Cells["Name"];
                        break;
                    }
                }
            }
            finally
            {
                _refreshingRules = false;
            }
        }

        /// <summary>A rule chosen in the rule grid becomes the current selected component's rule.</summary>
        protected void _dataGridViewRules_SelectionChanged(object sender, EventArgs e)
        {
            if (_refreshingRules)
                return;
            DataGridViewRow row = _dataGridViewSelectedComponents?.CurrentRow;
            object rule = _dataGridViewRules.CurrentRow?.Cells["Id"].Value;
            if (row != null && rule != null && !Equals(row.Cells["Rule"].Value, rule))
                row.Cells["Rule"].Value = rule;
        }

        /// <summary>A value the grid can't show (a rule no longer offered) is reported once after a change, then passed over.</summary>
        private void SelectedComponents_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            if (_showDataError)
            {
                _showDataError = false;
                MessageBox.Show(e.Exception?.Message);
            }
        }

        private static object ReadLibraryList(string libraryLocation, string fileName, Type type)
        {
            try
            {
                string path = Path.Combine(libraryLocation, fileName);
                return File.Exists(path) ? Serializer.DeserializeXml(type, path) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
