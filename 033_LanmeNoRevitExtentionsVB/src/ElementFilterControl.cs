/*
 * A checkable, reorderable list of filter-level names. The constructor keeps each designer item's
 * text as its Name key, shows translated text instead, and then applies the default checks.
 * FixCategories pins chosen items, checked and greyed, at the bottom of the list and records their
 * positions in _fixedIndices. The ItemCheck, SelectedIndexChanged and move-down handlers read that
 * list to keep those items checked and in place. SelectedFilter returns the checked keys in list
 * order. The buttons raise OkClicked or CancelClicked, and each check change raises
 * SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.VB;

internal partial class ElementFilterControl
{
    /// <summary>
    /// Positions of the items pinned by FixCategories. It is null until FixCategories runs, and
    /// every reader treats null as meaning no pinned items.
    /// </summary>
    private List<int> _fixedIndices;

    public event EventHandler OkClicked;

    public event EventHandler CancelClicked;

    public event EventHandler SelectionChanged;

    /// <summary>
    /// Parallel to filterLevelSelected: the entry at index i here gets the default checked state at
    /// index i there.
    /// </summary>
    private static readonly string[] filterLevelNames = {
        "Document",
        "Functionality",
        "HostFamily",
        "HostType",
        "Category",
        "Level",
        "Family",
        "Type",
        "RoomName",
        "RoomNumber",
        "Department",
        "ZoneName",
        "SpaceName",
        "SpaceNumber",
        "Phase",
        "Id"
    };

    /// <summary>
    /// Only Category and Level default to checked. List items not named in filterLevelNames keep
    /// their designer state.
    /// </summary>
    private static readonly bool[] filterLevelSelected = {
        false,
        false,
        false,
        false,
        true,
        true,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false,
        false
    };

    public ElementFilterControl() : base()
    {
        // This call is required by the Windows Form Designer.
        InitializeComponent();
        // Add any initialization after the InitializeComponent() call.
        foreach (ListViewItem item in filterLevelList.Items)
        {
            // Translate takes its argument by ref, so the untranslated text is copied into a local
            // first.
            string itemName = item.Text;
            // The untranslated text becomes the item key, so Items[key] lookups and SelectedFilter
            // keep working after Text is translated.
            item.Name = item.Text;
            item.Text = PelreLiaSerialization.zaltezaChoosedCategories.Translate(ref itemName);
        }
        SetDefaultValues();
    }

    /// <summary>
    /// Hides the base member. The getter returns the current Size, and the setter only ever grows
    /// the control.
    /// </summary>
    private Size MinimumSize
    {
        get
        {
            return Size;
        }

        // Redefinition, to avoid smaller sizes
        set
        {
            // The value is applied only when neither dimension shrinks. For example, with a
            // current size of 174x299, a value of 200x250 is ignored because 250 is less than 299.
            if (Size.Height <= value.Height)
            {
                if (Size.Width <= value.Width)
                    Size = value;
            }
        }
    }

    /// <summary>
    /// Reads and writes the hidden saveFilterButton, not the visible buttonOK.
    /// </summary>
    public string OkButtonText
    {
        get
        {
            return saveFilterButton.Text;
        }

        set
        {
            saveFilterButton.Text = value;
        }
    }

    public string CancelButtonText
    {
        get
        {
            return btCancel.Text;
        }

        set
        {
            btCancel.Text = value;
        }
    }

    public bool CancelButtonVisible
    {
        get
        {
            return btCancel.Visible;
        }

        set
        {
            btCancel.Visible = value;
        }
    }

    /// <summary>
    /// Categories, that have to be included in filter, choosed first
    /// </summary>
    /// <param name="fixedCategories"></param>
    public void FixCategories(IList<string> fixedCategories)
    {
        // A null argument leaves the existing pins as they are. A non-null one replaces them.
        if (fixedCategories != null)
        {
            _fixedIndices = new List<int>();

            foreach (var cat in fixedCategories)
            {
                // Lookup is by key. Names with no matching item return null and are skipped.
                var item = filterLevelList.Items[cat];
                if (item != null)
                {
                    item.ForeColor = SystemColors.InactiveCaptionText;
                    item.Checked = true;

                    // using inverted indices to make them sorted correctly
                    int inverted = fixedCategories.Count - 1 - fixedCategories.IndexOf(item.Name);
                    // Trace with fixedCategories [A, B] in a 21-item list. A has IndexOf 0, so
                    // inverted is 1 and lvIndex is 19. A is removed, leaving 20 items, and
                    // inserted at 19. B has inverted 0, so lvIndex is 20, which equals the count
                    // after removal, so B is appended. The result is A at 19 and B at 20.
                    int lvIndex = filterLevelList.Items.Count - 1 - inverted;

                    filterLevelList.Items.Remove(item);
                    if (lvIndex == filterLevelList.Items.Count)
                    {
                        // No need to insert, adding is better
                        filterLevelList.Items.Add(item);
                    }
                    else
                    {
                        filterLevelList.Items.Insert(lvIndex, item);
                    }

                    // Adding fixed index
                    _fixedIndices.Add(lvIndex);
                }
            }
        }
    }

    public void SetSelectedLevels(IEnumerable<string> filter)
    {
        // Moving selected filter levels to top
        if (filter is not null)
        {
            // getting sure no items selected
            foreach (ListViewItem item in filterLevelList.Items)
                item.Checked = false;

            // Walking the filter backwards while inserting each name at index 0 leaves the names
            // at the top in the filter's own order. For example, [Level, Category] inserts
            // Category and then Level, giving Level, Category. Each name becomes a new checked
            // item whose key is the name and whose text is translated.
            for (
                int i = filter.Count() - 1;
                i >= 0;
                i += -1)
            {
                // Removing if present
                filterLevelList.Items.Remove(filterLevelList.Items[filter.ElementAtOrDefault(i)]);

                // Inserting as checked
                string itemName = filter.ElementAtOrDefault(i);
                filterLevelList.Items.Insert(0, filter.ElementAtOrDefault(i), PelreLiaSerialization.zaltezaChoosedCategories.Translate(ref itemName), string.Empty).Checked = true;
            }
        }
    }

    /// <summary>
    /// Same reordering as the overload above, but the new items show the raw name rather than a
    /// translation.
    /// </summary>
    public void SetSelectedLevels(List<string> fieldList, List<string> filter)
    {
        // Moving selected filter levels to top
        if (filter is not null)
        {
            // getting sure no items selected
            foreach (var item in filterLevelList.Items)
            {
                var listItem = (ListViewItem)item;
                listItem.Checked = false;
            }

            for (
                int i = filter.Count - 1;
                i >= 0;
                i += -1)
            {
                // Removing if present
                filterLevelList.Items.Remove(filterLevelList.Items[filter[i]]);

                // Inserting as checked
                filterLevelList.Items.Insert(0, filter[i], filter[i], string.Empty).Checked = true;
            }
        }
    }

    public void HideLevels(IEnumerable<string> hiddenCategories)
    {
        if (hiddenCategories is not null)
        {
            foreach (var cat in hiddenCategories)
            {
                // Removal is by key, so names that are not in the list are looked up as null.
                filterLevelList.Items.Remove(filterLevelList.Items[cat]);
            }
        }
    }

    public List<string> SelectedFilter
    {
        get
        {
            var result = new List<string>();

            // CheckedIndices ascend, so the keys come back in on-screen order, and they are
            // untranslated Names.
            foreach (int itemIndex in filterLevelList.CheckedIndices)
            {
                result.Add(filterLevelList.Items[itemIndex].Name);
            }

            return result;
        }
    }

    private void SetDefaultValues()
    {
        int i = 0;
        int loopTo = filterLevelSelected.Count() - 1;
        // Bounded by the length of filterLevelSelected, which matches filterLevelNames.
        for (i = 0; i <= loopTo; i++)
        {
            var item = filterLevelList.Items[filterLevelNames[i]];
            if (item != null)
                item.Checked = filterLevelSelected[i];
        }
    }

    private void moveUpButton_Click(object sender, EventArgs e)
    {
        foreach (ListViewItem item in filterLevelList.SelectedItems)
        {
            // An item is skipped when it is at the top or when the item above it is also selected.
            // This moves a contiguous selected block as a unit instead of swapping its members.
            if (item.Index > 0 && !filterLevelList.Items[item.Index - 1].Selected)
            {
                int listIndex = item.Index;
                var value = item;
                filterLevelList.Items.RemoveAt(listIndex);
                // Re-selects the item after reinsertion so it can be moved again.
                filterLevelList.Items.Insert(listIndex - 1, value).Selected = true;
            }
        }
    }

    private void moveDownButton_Click(object sender, EventArgs e)
    {
        // Runs from the last selected item upwards so lower items make room first.
        for (int i = filterLevelList.SelectedItems.Count - 1; i >= 0; i += -1)
        {
            var item = filterLevelList.SelectedItems[i];
            // Also refuses to step into a pinned position, so pinned items stay at the bottom.
            if (item.Index < filterLevelList.Items.Count - 1 && !filterLevelList.Items[item.Index + 1].Selected && (_fixedIndices == null || !_fixedIndices.Contains(item.Index + 1)))
            {
                int listIndex = item.Index;
                var value = item;
                filterLevelList.Items.RemoveAt(listIndex);
                filterLevelList.Items.Insert(listIndex + 1, value).Selected = true;
            }
        }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        if (CancelClicked is not null)
            CancelClicked(this, new EventArgs());
    }

    private void saveFilterButton_Click(object sender, EventArgs e)
    {
        if (OkClicked is not null)
            OkClicked(this, new EventArgs());
    }

    private void filterLevelList_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (_fixedIndices != null)
        {
            foreach (int index in _fixedIndices)
            {
                // Pinned items are dropped from the selection so they cannot be moved.
                if (filterLevelList.SelectedIndices.Contains(index))
                {
                    filterLevelList.SelectedIndices.Remove(index);
                }
            }
        }

        // Both move buttons follow whether anything is selected.
        btMoveDown.Enabled = filterLevelList.SelectedIndices.Count > 0;
        btMoveUp.Enabled = filterLevelList.SelectedIndices.Count > 0;
    }

    private void filterLevelList_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
        // Disables the hidden OK button whenever no item is checked.
        saveFilterButton.Enabled = SelectedFilter.Count > 0;
        if (SelectionChanged is not null)
            SelectionChanged(this, new EventArgs());
    }

    private void filterLevelList_ItemCheck(object sender, ItemCheckEventArgs e)
    {
        // Check changes are matched by index, so pinned items stay checked only while they remain
        // at their recorded positions.
        if (_fixedIndices != null && _fixedIndices.Contains(e.Index))
        {
            e.NewValue = CheckState.Checked;
        }
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
        // The visible OK button raises the same event as saveFilterButton.
        if (OkClicked is not null)
            OkClicked(this, new EventArgs());
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        // The visible Cancel button raises the same event as btCancel.
        if (CancelClicked is not null)
            CancelClicked(this, new EventArgs());
    }
}
