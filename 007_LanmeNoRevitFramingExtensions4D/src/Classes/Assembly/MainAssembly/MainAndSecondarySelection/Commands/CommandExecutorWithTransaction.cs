/*
 * Runs a callback inside one transaction on the document. The transaction is committed only when
 * the callback returns Succeeded. A Failed or Cancelled result rolls it back, and an exception
 * from the callback also rolls it back and is then passed on to the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    public class CommandExecutorWithTransaction
    {
        private UIDocument _uiDoc;
        private readonly Func<UIDocument, Result> _callback;

        public CommandExecutorWithTransaction(Func<UIDocument, Result> callback)
        {
            _callback = callback;
        }

        public void Execute(UIDocument uiDoc)
        {
            try
            {
                var localTransaction = TransactionUtilities.Start(uiDoc.Document, ConfigAppDomain.GetComponentDisplayName());
                
                // Starting at Failed means a callback that throws leaves this value unchanged, so
                // the finally block rolls back.
                var result = Result.Failed;
                try
                {
                    result = _callback.Invoke(uiDoc);
                }
                finally
                {
                    try
                    {
                        // Any result other than Succeeded, including Cancelled, rolls back.
                        if (result == Result.Succeeded)
                        {
                            TransactionUtilities.Commit(localTransaction);
                        }
                        else
                        {
                            TransactionUtilities.RollBack(localTransaction);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
