using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Panel = System.Windows.Forms.Panel;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The element manager of a modeless browser (the interference check's among them). Its
    /// base changes the view in sub-transactions of the transaction a modal form keeps open; a
    /// modeless form has none, so here each such change is handed to the modeless task executor
    /// and runs in a transaction of its own, named as given.
    /// </summary>
    public class InterFerenceCheck_BidBrowserElementManager : BidBrowserElementManagerModify2
    {
        private readonly string _transactionName;
        private readonly Action<Action> _taskExecutor;

        public InterFerenceCheck_BidBrowserElementManager(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp,
            Panel panel, string transactionName, Action<Action> taskExecutor)
            : base(formBidBrowser, elementObjectColumnName, uiApp, panel)
        {
            _transactionName = transactionName;
            _taskExecutor = taskExecutor;
            _modellesForm = true;
        }

        /// <summary>
        /// Runs the change at once while a transaction is open; otherwise through the task
        /// executor (at once when there is none) in a transaction of its own, rolled back when
        /// the change fails.
        /// </summary>
        private void Run(Action change)
        {
            if (_document.IsModifiable)
            {
                change();
                return;
            }
            Action inTransaction = () =>
            {
                using (var transaction = new Transaction(_document, _transactionName))
                {
                    transaction.Start();
                    try
                    {
                        change();
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        if (transaction.GetStatus() == TransactionStatus.Started)
                        {
                            transaction.RollBack();
                        }
                    }
                }
            };
            if (_taskExecutor != null)
            {
                _taskExecutor(inTransaction);
            }
            else
            {
                inTransaction();
            }
        }

        public override void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e) => Run(() => base.checkBoxDynamicSectionBox_CheckedChanged(sender, e));

        public override void _bidBrowser_TreeAfterSelect(object sender, EventArgs e) => Run(() => base._bidBrowser_TreeAfterSelect(sender, e));

        public override void _bidBrowser_ElementAfterSelect(List<Element> elements) => Run(() => base._bidBrowser_ElementAfterSelect(elements));

        public override void miIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e) => Run(() => base.miIsolateSelectedElementsInActiveView_Click(sender, e));

        public override void miShowElementById_Click(object sender, EventArgs e) => Run(() => base.miShowElementById_Click(sender, e));

        public override void UnhideHiddenElements(List<Element> elements) => Run(() => base.UnhideHiddenElements(elements));
    }
}
