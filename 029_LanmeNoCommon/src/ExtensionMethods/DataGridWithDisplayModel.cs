/*
 * Extension that moves a DataGrid's selection to the next row whose DisplayModel Name starts with
 * the pressed letter. It searches down from the current row and then wraps to the top. Only keys A
 * to Z act, and rows that are not DisplayModel are skipped.
 */
using LanmeNo.Common.Model;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanmeNo.Common.ExtensionMethods
{
    public static class DataGridWithDisplayModel
    {
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            // Any exception, for example from a row whose Name is null, is caught and discarded,
            // and the key press then changes nothing.
            try
            {
                if (key >= Key.A && key <= Key.Z)
                {
                    // For A to Z the virtual key code equals the uppercase ASCII letter, so Key.B
                    // gives 'B'; the match itself ignores case.
                    char pressedKeyChar = (char)KeyInterop.VirtualKeyFromKey(key);
                    var startUp = dataGrid.SelectedIndex;
                    var count = dataGrid.Items.Count;
                    // With nothing selected, SelectedIndex is -1 and the search starts at row 0.
                    // Example: with rows Apple, Bravo, Avocado and Apple selected, pressing A
                    // selects Avocado; pressing A again finds nothing below, and the wrap loop
                    // selects Apple.
                    for (int i = startUp + 1; i < count; i++)
                    {
                        var currentModel = dataGrid.Items[i] as DisplayModel;
                        if (currentModel != null && currentModel.Name.StartsWith(pressedKeyChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            dataGrid.SelectedItem = currentModel;
                            dataGrid.ScrollIntoView(currentModel);
                            return;
                        }
                    }

                    // The wrap search starts again from row 0 and can end on the current row, so a
                    // lone match stays selected.
                    for (int i = 0; i < count; i++)
                    {
                        var currentModel = dataGrid.Items[i] as DisplayModel;
                        if (currentModel != null && currentModel.Name.StartsWith(pressedKeyChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            dataGrid.SelectedItem = currentModel;
                            dataGrid.ScrollIntoView(currentModel);
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
