/*
 * The dialog that configures how type names are generated: a grid of the given parameters with a
 * check for those used, their prefix and postfix; the checked ones, in grid order, make the name.
 * The choice is kept in the configuration file it is given and preset from it the next time.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    public class FormNamingConfiguration : Form
    {
        private readonly string _configurationFile;
        private readonly DataGridView _dataGridView;
        private readonly DataTable _table = new DataTable();

        /// <summary>The parameters to choose from.</summary>
        public List<ParameterInfoRename> AllParameters = new List<ParameterInfoRename>();

        /// <summary>After OK: the checked parameters with their prefix and postfix, in grid order.</summary>
        public List<ParameterInfoRename> SelectedParametersForNumbering;

        public FormNamingConfiguration(string configurationFile)
        {
            _configurationFile = configurationFile;
            Text = Ac.Mui.Localization.GetString("menuItemRenameTypeNameByConfiguration");
            Width = 600;
            Height = 450;
            _dataGridView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            Button cancel = new Button { Text = Ac.Mui.Localization.GetString("globalCaptionCancel"), DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = Ac.Mui.Localization.GetString("globalCaptionOK") };
            ok.Click += (s, e) => { Accept(); DialogResult = DialogResult.OK; };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_dataGridView);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        /// <summary>Fills the grid with AllParameters, checked and preset as the configuration file keeps them.</summary>
        public void InitializeData()
        {
            _table.Columns.Add("Use", typeof(bool));
            _table.Columns.Add("Parameter", typeof(string));
            _table.Columns.Add("Prefix", typeof(string));
            _table.Columns.Add("Postfix", typeof(string));
            List<ParameterInfoRename> saved = File.Exists(_configurationFile)
                ? Serializer.DeserializeXml(typeof(List<ParameterInfoRename>), _configurationFile) as List<ParameterInfoRename>
                : null;
            saved = saved ?? new List<ParameterInfoRename>();
            IEnumerable<ParameterInfoRename> ordered = saved.Where(s => AllParameters.Any(p => p.ParameterInfo?.Name == s.ParameterInfo?.Name))
                .Concat(AllParameters.Where(p => !saved.Any(s => s.ParameterInfo?.Name == p.ParameterInfo?.Name)));
            foreach (ParameterInfoRename parameter in ordered)
            {
                bool used = saved.Contains(parameter);
                _table.Rows.Add(used, parameter.ParameterInfo?.Name, parameter.Prefix, parameter.Postfix);
            }
            _dataGridView.DataSource = _table;
            _dataGridView.Columns["Parameter"].ReadOnly = true;
        }

        private void Accept()
        {
            _dataGridView.EndEdit();
            SelectedParametersForNumbering = new List<ParameterInfoRename>();
            foreach (DataRow row in _table.Rows)
            {
                ParameterInfoRename parameter = AllParameters.FirstOrDefault(p => p.ParameterInfo?.Name == (string)row["Parameter"]);
                if (parameter != null && row["Use"] is bool used && used)
                {
                    SelectedParametersForNumbering.Add(new ParameterInfoRename(row["Prefix"] as string ?? "", row["Postfix"] as string ?? "", parameter.ParameterInfo));
                }
            }
            Serializer.SerializeXml(SelectedParametersForNumbering, _configurationFile);
        }
    }
}
