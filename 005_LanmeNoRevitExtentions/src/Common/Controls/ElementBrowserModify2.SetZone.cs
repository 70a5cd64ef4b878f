/*
 * Lets the user put the current selection into a Revit zone. The user picks an existing zone or a
 * "new zone" entry, and for a new zone types its name. The choice is passed to one of the two
 * ChangeSpaceZone overloads. A transaction is opened, committed and disposed here only when the
 * hosting form is modeless, and it is rolled back on any exception. Modify2State is a plain holder
 * for a browser's selected rows, grid state, filters and sort, with no behaviour of its own.
 */
namespace LanmeNo.Revit.Extentions.Common.Controls
{
    using System;
    using System.CodeDom;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Ac.Mui;
    using LanmeNo.ElementExtentions;
    using LanmeNo.ElementExtentions.StorageClasses;
    using LanmeNo.ElementUtils;
    using LanmeNo.Revit.Extentions.Forms;
    using LanmeNo.Utilities.AppDomainUtils;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.UI;


    public partial class ElementBrowserModify2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Static fields, so every ElementBrowserModify2 instance in the app domain shares these
        /// values.
        /// </summary>
        public static bool AllowMultiCategory = true;
        public static bool dynamicCheckboxCheckedSessionVar = false;
        
        public void menuItemSetZone_ClickTask(object sender, EventArgs e)
        {
            // A modal host form leaves transaction null for the whole method, so nothing is
            // started, committed or disposed here in that case.
            var localRequest = !FindForm().Modal;

            Transaction transaction = null;

            if (localRequest)
            {
                try
                {
                    // If Start throws, the half-created transaction is disposed and the method
                    // ends before any dialog is shown.
                    transaction = new Autodesk.Revit.DB.Transaction(uiApp.ActiveUIDocument.Document);
                    transaction.Start(Localization.GetString("menuItemSetZone"));
                }
                catch
                {
                    transaction?.Dispose();
                    MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            try
            {
                // Each zone becomes a name/object pair. The extra entry with a null value marks
                // "create new", so a null SelectedId below means that entry was chosen.
                var dict = Zones.Select(z => new KeyValuePair<string, object>(z.Name, z)).ToList();
                dict.Add(new KeyValuePair<string, object>("<" + Localization.GetString("globalCaptionNewZone") + ">", null));
                var formZoneSelector = new FormListSelector(dict);
                if (formZoneSelector.ShowDialog() == DialogResult.OK)
                {
                    if (formZoneSelector.SelectedId != null)
                    {
                        // A non-null SelectedId that isn't a Zone is silently ignored. Only a
                        // false result from ChangeSpaceZone(Zone) produces the message.
                        if (formZoneSelector.SelectedId is Zone newZone && !ChangeSpaceZone(newZone))
                        {
                            MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        //Создать зону
                        var frmName = new FormGetValue(Localization.GetString("messageEnterNewZoneName"), typeof(string));
                        if (frmName.ShowDialog() == DialogResult.OK)
                        {
                            var valuesToChange = frmName.ReturnValue;
                            // An empty or null name skips creation. The string overload's result
                            // is not checked.
                            if (!string.IsNullOrEmpty(valuesToChange))
                            {
                                ChangeSpaceZone(valuesToChange);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Transaction is null here when the form is modal.
                TransactionUtilities.RollBack(transaction);
                MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                if (localRequest)
                {
                    try
                    {
                        // Commit is attempted only while the transaction is still Started, so a
                        // transaction that left that state in the catch block is not committed.
                        if (transaction != null && transaction.GetStatus() == TransactionStatus.Started && transaction.Commit() != TransactionStatus.Committed)
                        {
                            MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                    }
                    catch
                    {
                        MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    finally
                    {
                        transaction?.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Read once, when the type is initialized, and shared by all instances.
        /// </summary>
        public static System.Drawing.Color notSchedulableFieldColor = GlobalColorValues.GetNotSchedulableFieldColor();
    }

    /// <summary>
    /// Fields only, no logic; every member is a public field set and read by other code.
    /// </summary>
    public class Modify2State
    {
        public HashSet<ElementInfoCS> selectedElementsFromCurrentGridView;
        public DataGridViewState dgState;
        public List<KeyValue> RowFilter;
        public List<string> Sort;
        public List<KeyValue> RowFilterGrid;
    }
}
