/*
 * Reads a classification file into entries when built, keeps the category names it finds that the
 * active document also has, and lays out a dialog with a level title, a search box, a tree and
 * OK/Cancel buttons. FillTree rebuilds the tree on Load and on every search change from
 * GetEntries, which filters by SelectedElementCategoryName and the search text. Unless isFlat,
 * each entry nests under the entry with the longest shorter code that its own code starts with.
 * Accept, run by OK, Enter or a double click, copies the selected entry into codeValue and
 * SelectedRowCodes and closes with OK. isFlat, Column_Code and SelectedElementCategoryName are
 * read at fill time, so a caller sets them before showing the form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.UniformatClasificationReader.Controls;
using Form = System.Windows.Forms.Form;

namespace LanmeNo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// Lets the user pick an entry of a classification file of the library (Uniformat, OmniClass):
    /// as a tree of codes, or a flat list (isFlat), of the entries for the selected elements'
    /// category, narrowed by the search box. After OK, codeValue is the picked entry's code (its
    /// Column_Code cell) and SelectedRowCodes its cells by column.
    /// </summary>
    public class UniformatClassificationForm : Form
    {
        private readonly Document _document;
        private readonly List<UniformatEntry> _entries;
        private readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TreeSearchText _search = new TreeSearchText { Dock = DockStyle.Top };
        private readonly Label _levelTitle = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };

        public string LevelTitleString { get => _levelTitle.Text; set => _levelTitle.Text = value; }
        public bool isFlat = true;
        public string Column_Code = GlobalParameters.Column_Code;
        public string SelectedElementCategoryName = GlobalParameters.All_CategoryName;

        public string codeValue;
        public Dictionary<string, string> SelectedRowCodes;

        /// <summary>The categories the file's entries are for, as the document has them.</summary>
        public Dictionary<int, Category> OpenedFileCategories = new Dictionary<int, Category>();

        public UniformatClassificationForm(UIApplication uiApp, string libraryLocation, string fileName)
        {
            _document = uiApp.ActiveUIDocument.Document;
            // A null location or file name becomes an empty string first, because Path.Combine
            // throws on null; a missing file yields no entries.
            _entries = UniformatEntry.ReadFile<UniformatEntry>(Path.Combine(libraryLocation ?? string.Empty, fileName ?? string.Empty));
            // Only non-empty, distinct category names are looked up, and names that give no
            // category are skipped.
            foreach (string name in _entries.Select(e => e.GetValue(GlobalParameters.Column_Category)).Where(n => n.Length > 0).Distinct())
            {
                Category category = _document.Settings.Categories.get_Item(name);
                if (category != null)
                {
                    // Using Count as the key numbers the categories 0, 1, 2… in the order the file
                    // first names them.
                    OpenedFileCategories[OpenedFileCategories.Count] = category;
                }
            }

            _search.SearchTextChanged += (s, e) => FillTree();
            _tree.NodeMouseDoubleClick += (s, e) => Accept();
            // OK has no DialogResult, so it closes the form only through Accept; with nothing
            // selected, a click leaves the form open.
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK") };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            buttonOK.Click += (s, e) => Accept();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            Controls.Add(_tree);
            Controls.Add(_search);
            Controls.Add(_levelTitle);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(500, 600);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The first fill waits for Load, so settings a caller makes after construction still
            // count.
            Load += (s, e) => FillTree();
        }

        /// <summary>The entries for the category (all when it is All; an entry without a category is for all).</summary>
        private IEnumerable<UniformatEntry> GetEntries()
        {
            string search = _search.SearchText;
            return _entries.Where(e =>
            {
                string category = e.GetValue(GlobalParameters.Column_Category);
                // With category "Walls", entries for "Walls" and entries with no category pass,
                // while "Doors" entries don't; the search matches anywhere in the shown text,
                // ignoring case.
                return (SelectedElementCategoryName == GlobalParameters.All_CategoryName || category.Length == 0 || category == SelectedElementCategoryName)
                    && (search.Length == 0 || Text(e).IndexOf(search, System.StringComparison.CurrentCultureIgnoreCase) >= 0);
            });
        }

        private void FillTree()
        {
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            List<UniformatEntry> entries = GetEntries().ToList();
            var nodes = new Dictionary<UniformatEntry, TreeNode>();
            // Ordering by code length adds each possible parent before its children, so nodes
            // already holds it. For codes B, B20 and B2010, B2010's candidates are B and B20, and
            // the longer one, B20, wins. If the search hides B20, B2010 nests under B, or at the
            // root if B is hidden too.
            foreach (UniformatEntry entry in entries.OrderBy(e => CodeOf(e).Length))
            {
                var node = new TreeNode(Text(entry)) { Tag = entry };
                nodes[entry] = node;
                // A code is never the parent of a code of equal length, and entries with an empty
                // code are never parents.
                UniformatEntry parent = isFlat ? null : entries
                    .Where(p => p != entry && CodeOf(p).Length > 0 && CodeOf(p).Length < CodeOf(entry).Length && CodeOf(entry).StartsWith(CodeOf(p)))
                    .OrderByDescending(p => CodeOf(p).Length).FirstOrDefault();
                (parent != null && nodes.TryGetValue(parent, out TreeNode parentNode) ? parentNode.Nodes : _tree.Nodes).Add(node);
            }
            _tree.EndUpdate();
        }

        /// <summary>
        /// Reads the form's Column_Code column and falls back to the standard Code cell when that
        /// cell is empty.
        /// </summary>
        private string CodeOf(UniformatEntry entry)
        {
            string code = entry.GetValue(Column_Code);
            return code.Length > 0 ? code : entry.Code;
        }

        /// <summary>
        /// Non-empty cells other than the category, in file column order, so the cells A10 and
        /// Foundations show as "A10 - Foundations".
        /// </summary>
        private string Text(UniformatEntry entry) =>
            string.Join(" - ", entry.Values.Where(v => v.Key != GlobalParameters.Column_Category && v.Value.Length > 0).Select(v => v.Value));

        private void Accept()
        {
            // The form stays open when no node is selected.
            if (!(_tree.SelectedNode?.Tag is UniformatEntry entry))
            {
                return;
            }
            codeValue = CodeOf(entry);
            // If two columns share a name, ToDictionary throws here.
            SelectedRowCodes = entry.Values.Where(v => v.Key != GlobalParameters.Column_Category).ToDictionary(v => v.Key, v => v.Value);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
