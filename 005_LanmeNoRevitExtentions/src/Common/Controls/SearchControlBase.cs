using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The search panel of the family and type browsers: a text box, what to search (family or type
    /// name) and how (the condition), and a search button. The captions are the localized texts the
    /// search managers compare with. A search runs over the ids given by SetFamilyIdHash and hands
    /// its result to the callback set by SetSearchCallback (each browser form has its own delegate).
    /// </summary>
    public abstract class SearchControlBase : UserControl
    {
        protected readonly ComboBox comboBoxSearchType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        protected readonly ComboBox comboBoxSearchCondition = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        protected readonly TextBox textBoxSearch = new TextBox { Dock = DockStyle.Fill };
        protected readonly Button buttonSearch = new Button { Dock = DockStyle.Fill, Text = "Search" };

        protected UIApplication _uiApp;
        protected HashSet<ElementId> _familyIdHash = new HashSet<ElementId>();
        protected Delegate _searchCallback;

        /// <summary>When set, the family search looks at the families of the assembly category instead.</summary>
        public bool FilterAssemblys { get; set; }

        /// <summary>The condition captions offered; InitializeDefaultSearchCondition fills them.</summary>
        public List<string> SearchCondition { get; set; }

        /// <summary>The search-type captions offered; InitializeDefaultSearchTypes fills them.</summary>
        public List<string> SearchTypes { get; set; }

        protected SearchControlBase()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4, AutoSize = true };
            layout.Controls.Add(comboBoxSearchType, 0, 0);
            layout.Controls.Add(comboBoxSearchCondition, 0, 1);
            layout.Controls.Add(textBoxSearch, 0, 2);
            layout.Controls.Add(buttonSearch, 0, 3);
            Controls.Add(layout);
            buttonSearch.Text = Localization.GetString("buttonSearch", "Search");
            buttonSearch.Click += (s, e) => SearchFromControls();
            textBoxSearch.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) SearchFromControls(); };
        }

        public void InitializeDefaultSearchCondition()
        {
            SearchCondition = new List<string>
            {
                Localization.GetString("comboBoxItemSearchContains"),
                Localization.GetString("comboBoxItemSearchDoesNotContain"),
                Localization.GetString("comboBoxItemSearchEquals"),
                Localization.GetString("comboBoxItemSearchDoesNotEqual"),
                Localization.GetString("comboBoxItemSearchBeginsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotBeginWith"),
                Localization.GetString("comboBoxItemSearchEndsWith"),
                Localization.GetString("comboBoxItemSearchDoesNotEndWith")
            };
            Fill(comboBoxSearchCondition, SearchCondition);
        }

        public void InitializeDefaultSearchTypes()
        {
            SearchTypes = new List<string>
            {
                Localization.GetString("comboBoxItemSearchControlSearchFamilyName"),
                Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName")
            };
            Fill(comboBoxSearchType, SearchTypes);
        }

        public void SetSearchCallback(Delegate callback)
        {
            _searchCallback = callback;
        }

        public void SetuiApp(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public void SetFamilyIdHash(HashSet<ElementId> familyIdHash)
        {
            _familyIdHash = familyIdHash ?? new HashSet<ElementId>();
        }

        /// <summary>Runs the search the user entered in the panel.</summary>
        protected abstract void SearchFromControls();

        /// <summary>Shows a request's text, type and condition in the panel.</summary>
        protected void ShowRequest(string text, string type, string condition)
        {
            textBoxSearch.Text = text ?? "";
            if (type != null && comboBoxSearchType.Items.Contains(type)) comboBoxSearchType.SelectedItem = type;
            if (condition != null && comboBoxSearchCondition.Items.Contains(condition)) comboBoxSearchCondition.SelectedItem = condition;
        }

        protected string SelectedSearchType => comboBoxSearchType.SelectedItem as string ?? Localization.GetString("comboBoxItemSearchControlSearchFamilyName");

        protected string SelectedSearchCondition => comboBoxSearchCondition.SelectedItem as string ?? Localization.GetString("comboBoxItemSearchContains");

        private static void Fill(ComboBox comboBox, List<string> items)
        {
            comboBox.Items.Clear();
            foreach (string item in items) comboBox.Items.Add(item);
            if (comboBox.Items.Count > 0) comboBox.SelectedIndex = 0;
        }
    }
}
