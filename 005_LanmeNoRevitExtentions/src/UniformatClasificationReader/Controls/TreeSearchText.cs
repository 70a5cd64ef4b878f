/*
 * Wraps one filling text box and re-raises each of its text changes as SearchTextChanged, sent
 * from this control.
 */
using System;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.UniformatClasificationReader.Controls
{
    /// <summary>The search box of a classification tree: SearchTextChanged tells the text typed.</summary>
    public class TreeSearchText : UserControl
    {
        private readonly TextBox _textBox = new TextBox { Dock = DockStyle.Fill };

        public event EventHandler SearchTextChanged;

        public TreeSearchText()
        {
            // Sized to one text line, because a control docked to the top keeps its own height.
            Height = _textBox.PreferredHeight;
            Controls.Add(_textBox);
            _textBox.TextChanged += (s, e) => SearchTextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Trimmed: "  ab " searches for "ab", and spaces alone give an empty search.
        /// </summary>
        public string SearchText => _textBox.Text.Trim();
    }
}
