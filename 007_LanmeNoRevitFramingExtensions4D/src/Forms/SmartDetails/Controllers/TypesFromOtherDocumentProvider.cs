/*
 * Copies a family type from another document into the current one while the caller holds an open
 * transaction on the current document. CopyTypeFamilyToCurrentDocument looks the type up in the
 * other document's template cache. It then commits the caller's transaction, loads the owning
 * family, and restarts the transaction with the saved failure handling options. The loaded family
 * is added to the smart details cache and its symbols are activated. The matching element in the
 * current document is then returned, and any failure yields null.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using Ac.Mui;

using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class TypesFromOtherDocumentProvider
    {
        private readonly Document _otherDocument;
        /// <summary>
        /// Belongs to the caller; it is committed and restarted around each family load.
        /// </summary>
        private readonly Autodesk.Revit.DB.Transaction _currentDocumentTransaction;

        public TypesFromOtherDocumentProvider(Document otherDocument, Autodesk.Revit.DB.Transaction currentDocumentTransaction)
        {
            _currentDocumentTransaction = currentDocumentTransaction;
            _otherDocument = otherDocument;
        }
        public Element CopyTypeFamilyToCurrentDocument(Document currentDocument, string typeUid, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {
            try
            {
                // A null match skips all loading and ends in null below.
                Element element = TemplateDocumentCaches
                          .Get(_otherDocument)
                          .CheckElementInDocument(_otherDocument, typeUid, familyName, typeName);

                if (element is object)
                {
                    // Progress is shown only once a match exists, and the inner finally hides it
                    // again.
                    LanmeNo.Revit.Extentions.Utilities.ProgressUtilities.ShowProgress(Localization.GetString("globalCaptionLoadingFamiliesForAllConfigurations"), true, false);
                    try
                    {
                        Family originalFamily = GetFamily(element);

                        // The saved failure handling options let the restart below reuse the
                        // caller's settings.
                        FailureHandlingOptions failureHandlingOptions = TransactionUtilities.Commit(_currentDocumentTransaction);

                        Family newFamily;
                        try
                        {
                            newFamily = FamilyLoaderUtilities.LoadFamilyToOtherDocument(originalFamily, currentDocument);
                        }
                        finally
                        {
                            // Runs even when loading throws, so the caller's transaction is open
                            // again whatever happens.
                            TransactionUtilities.Start(_currentDocumentTransaction, failureHandlingOptions);
                        }

                        // A null family falls through to the final null return.
                        if (newFamily is Family)
                        {
                            SmartDetailsCacheController.AddToCache(newFamily);
                            // Symbols are activated before the lookup so the returned type is
                            // already active.
                            ActivateTypes(newFamily);
                            return SmartDetailsCacheController.CheckElementInDocument(currentDocument, typeUid, familyName, typeName, validCategories, true);
                        }
                    }
                    catch { }
                    finally
                    {
                        ProgressUtilities.Hide(true);
                    }
                }
            }
            catch { }
            // Reached on any exception, a missing source element or a failed load.
            return null;
        }

        private void ActivateTypes(Family familyInCurrentDoc)
        {
            try
            {
                // Elements that are not FamilySymbol are skipped by the null-conditional call, and
                // an exception silently stops the remaining activations.
                foreach (ElementId id in familyInCurrentDoc.GetFamilySymbolIds())
                {
                    (familyInCurrentDoc.Document.GetElement(id) as FamilySymbol)?.Activate();
                }
            }
            catch { }
        }

        private Family GetFamily(Element element)
        {
            // A symbol gives its own family and an instance gives its symbol's family; any other
            // element gives null.
            if (element is FamilySymbol)
            {
                return (element as FamilySymbol).Family;
            }
            else if (element is FamilyInstance)
            {
                return (element as FamilyInstance).Symbol.Family;
            }

            return null;
        }
    }
}
