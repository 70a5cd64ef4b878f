/*
 * A small modal dialog listing texts, each standing for an object. OK (or a double-click on an
 * item) closes it with the chosen item's text in SelectedText and its object in SelectedId.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// The dialog is built entirely in code, so all its controls are created and wired in the
    /// constructor.
    /// </summary>
    public class FormListSelector : Form
    {
        /// <summary>
        /// The keys are added to the list box in this list's order, and sorting is left off, so the
        /// list box's SelectedIndex is also an index into this list; duplicate texts still map to
        /// their own objects.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _items;
        private readonly ListBox _listBox = new ListBox();

        public object SelectedId { get; private set; }

        public string SelectedText { get; private set; }

        /// <summary>
        /// The list is kept, not copied; a null list throws in the foreach.
        /// </summary>
        public FormListSelector(List<KeyValuePair<string, object>> items)
        {
            _items = items;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            _listBox.Dock = DockStyle.Fill;
            foreach (var item in items)
            {
                _listBox.Items.Add(item.Key);
            }

            // A double-click with no item selected does nothing, because Accept returns early.
            _listBox.DoubleClick += (s, e) => Accept();

            var buttonOk = new Button { Text = Localization.GetString("globalCaptionOK", "OK"), Dock = DockStyle.Right };
            // The OK button has no DialogResult of its own, so it closes the dialog only when
            // Accept finds a selection.
            buttonOk.Click += (s, e) => Accept();
            // Cancel closes the modal dialog through its DialogResult, and SelectedId and
            // SelectedText stay null.
            var buttonCancel = new Button { Text = Localization.GetString("globalCaptionCancel", "Cancel"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var panel = new Panel { Dock = DockStyle.Bottom, Height = buttonOk.Height };
            panel.Controls.Add(buttonOk);
            panel.Controls.Add(buttonCancel);

            Controls.Add(_listBox);
            // The panel is added after the Fill list box so that it claims the bottom strip first
            // and the list box fills the rest.
            Controls.Add(panel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void Accept()
        {
            // SelectedIndex is -1 when nothing is selected.
            int index = _listBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }

            SelectedText = _items[index].Key;
            SelectedId = _items[index].Value;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
