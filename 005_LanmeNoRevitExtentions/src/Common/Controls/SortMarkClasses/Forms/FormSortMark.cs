/*
 * Builds the sort-mark dialog in code and carries the user's choices back into a configuration.
 * The constructor puts the configuration passed in at the head of the list and fills the picker
 * with the parameters the elements have. ShowConfigurations then lists the stored configurations
 * after it. Each change of selection swaps config and SelectedConfiguration and reloads that
 * configuration's sort parameters. Closing with OK or Yes writes the chosen parameters and
 * setSortByLines into the selected configuration, which the caller reads back from the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Forms
{
    /// <summary>
    /// The sort-mark dialog: the user picks a configuration of the category (or keeps the new one)
    /// and the parameters its elements are sorted by. OK numbers the elements, Yes selects those
    /// the configuration applies to, Cancel does nothing.
    /// </summary>
    public class FormSortMark : Form
    {
        public SMConfig config;
        public bool isLoaded;
        public bool SetFormLocationByMouse;
        public bool setSortByLines;
        public SMNumberingType NumberingType;
        public SMPredefinedParameters PredefinedParameters;
        /// <summary>
        /// Starts as the configuration passed in and then follows whichever list entry is selected.
        /// </summary>
        public DeserializedObjectFromFile<SMConfig> SelectedConfiguration;

        private readonly DocumentContainer _docCont;
        private readonly SMParameters _allParameters;
        private readonly ListBox _configurations = new ListBox { Dock = DockStyle.Left, Width = 200 };
        private readonly SMParameterCollector _sortParameters = new SMParameterCollector { Dock = DockStyle.Fill, HaveToleration = true };

        public FormSortMark(DocumentContainer docCont, SMParameters allParameters, ref SMConfig config, bool isAll, int elementsCount, Category category)
        {
            _docCont = docCont;
            _allParameters = allParameters;
            // Only this field changes later; the caller's variable passed by ref is not
            // reassigned.
            this.config = config;
            SelectedConfiguration = new DeserializedObjectFromFile<SMConfig>(config, null);
            // For example, 12 selected wall elements give the title "<caption> - Walls (12 /
            // <selected>)".
            Text = Localization.GetString("FormSortMark_TabPageSortMark") + " - " + category.Name + " (" + elementsCount + (isAll ? "" : " / " + Localization.GetString("globalCaptionSelected")) + ")";
            Width = 700;
            Height = 400;
            StartPosition = FormStartPosition.Manual;

            _sortParameters.DocH = docCont;
            // Only parameters the elements actually have can be picked.
            _sortParameters.AllItems = ToItems(allParameters.Where(p => p.Exists));
            _configurations.SelectedIndexChanged += (s, e) => SelectConfiguration(_configurations.SelectedItem as MyListBoxItem);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // Right-to-left flow puts Cancel at the far right, then OK, then the select-elements
            // button. Each button closes the modal form with its DialogResult.
            buttons.Controls.Add(NewButton("buttonCancel", DialogResult.Cancel));
            buttons.Controls.Add(NewButton("buttonOK", DialogResult.OK));
            buttons.Controls.Add(NewButton("buttonSelectElements", DialogResult.Yes));
            // Docked controls are laid out from the last added, so the fill control goes first and
            // takes the space the bottom panel and left list leave.
            Controls.Add(_sortParameters);
            Controls.Add(_configurations);
            Controls.Add(buttons);

            Load += FormSortMark_Load;
            FormClosing += FormSortMark_FormClosing;
        }

        /// <summary>Lists the configurations to choose from and picks the first.</summary>
        public void ShowConfigurations(IEnumerable<DeserializedObjectFromFile<SMConfig>> configurations)
        {
            MyListBoxItems items = new MyListBoxItems();
            // Entry 0 is the configuration the form was opened with, so it stays selectable.
            items.Add(SelectedConfiguration, SelectedConfiguration.Item.ConfigurationName ?? string.Empty);
            foreach (DeserializedObjectFromFile<SMConfig> configuration in configurations)
            {
                items.Add(configuration, configuration.Item.ConfigurationName ?? string.Empty);
            }
            items.ToListBoxItems(_configurations.Items);
            // Picks the first stored configuration when there is one, else the new one. The index
            // change fires SelectConfiguration.
            _configurations.SelectedIndex = items.Count > 1 ? 1 : 0;
        }

        private void SelectConfiguration(MyListBoxItem item)
        {
            // Does nothing when there is no selection.
            if (item?.Key is DeserializedObjectFromFile<SMConfig> selected)
            {
                SelectedConfiguration = selected;
                config = selected.Item;
                // The configuration needs the document to convert tolerances typed in length
                // units.
                config.SetData(_docCont);
                // Looking ids up in the full list makes the keys the very objects the picker's
                // items hold. Ids the list lacks are dropped, and the configuration's order is
                // kept.
                _sortParameters.SelectedItems = ToItems(config.SortParameters.Select(id => _allParameters.GetItem(id)).Where(p => p != null));
            }
        }

        private void FormSortMark_Load(object sender, EventArgs e)
        {
            if (SetFormLocationByMouse)
            {
                this.SetFormLocationByMouse();
            }
            isLoaded = true;
        }

        /// <summary>The parameters chosen become the selected configuration's sort parameters.</summary>
        private void FormSortMark_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel leaves the configuration untouched.
            if (DialogResult == DialogResult.OK || DialogResult == DialogResult.Yes)
            {
                // Replaces the sort parameters with the chosen ones, in their order. Nothing is
                // written to disk here.
                SelectedConfiguration.Item.SortParameters = _sortParameters.SelectedParameters.Select(p => p.Id).ToList();
                SelectedConfiguration.Item.SetSortByLines(setSortByLines);
            }
        }

        private static MyListBoxItems ToItems(IEnumerable<SMParameter> parameters)
        {
            MyListBoxItems items = new MyListBoxItems();
            foreach (SMParameter parameter in parameters)
            {
                // The parameter itself is the key; its display name is what the list shows.
                items.Add(parameter, parameter.DisplayName);
            }
            return items;
        }

        private Button NewButton(string mlCode, DialogResult result)
        {
            return new Button { Text = Localization.GetString(mlCode), DialogResult = result, AutoSize = true };
        }
    }
}
