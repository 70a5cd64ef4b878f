using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>
    /// The check box of a browser's top controls that turns the colouring of parameters a
    /// schedule can't show on and off; each change goes to the callback given.
    /// </summary>
    public class SchedulableFieldColorController
    {
        private readonly Action<bool> _onCheckChanged;
        private CheckBox _checkBox;

        /// <summary>The state the check box starts with, and keeps while it isn't shown.</summary>
        public bool IsChecked = true;

        public SchedulableFieldColorController(Action<bool> onCheckChanged)
        {
            _onCheckChanged = onCheckChanged;
        }

        /// <summary>The fields that schedules of the shown categories offer, once extracted.</summary>
        public List<SchedulableField> SchedulableFields = new List<SchedulableField>();

        /// <summary>Asks each category's schedule for its fields (this takes a while).</summary>
        public void ExtractSchedulableFields(Document document, List<Category> categories)
        {
            SchedulableFields = new List<SchedulableField>();
            foreach (Category category in categories)
            {
                SchedulableFields.AddRange(ScheduleManager.GetCategorySchedulableFields(document, category.Id));
            }
        }

        /// <summary>Puts the check box into the panel's last column (once).</summary>
        public void RefreshControls(TableLayoutPanel panel)
        {
            if (_checkBox == null)
            {
                _checkBox = new CheckBox
                {
                    Name = "checkBoxColorNotSchedulableFields",
                    Text = Localization.GetString("checkBoxColorNotSchedulableFields"),
                    AutoSize = true,
                    Anchor = AnchorStyles.Left,
                    Checked = IsChecked,
                };
                _checkBox.CheckedChanged += OnCheckChanged;
            }
            if (panel != null && !panel.Controls.Contains(_checkBox))
            {
                panel.Controls.Add(_checkBox, panel.ColumnCount - 1, 0);
            }
        }

        /// <summary>Hands the current state to the callback.</summary>
        public void OnCheckChanged(object sender, EventArgs e)
        {
            if (_checkBox != null)
            {
                IsChecked = _checkBox.Checked;
            }
            _onCheckChanged?.Invoke(IsChecked);
        }

        /// <summary>The width the check box takes; 0 while it isn't shown.</summary>
        public int GetWidth()
        {
            return _checkBox != null ? _checkBox.PreferredSize.Width : 0;
        }
    }
}
