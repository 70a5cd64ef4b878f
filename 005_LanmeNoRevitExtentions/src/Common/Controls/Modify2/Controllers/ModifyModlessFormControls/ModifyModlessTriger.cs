/*
 * Keeps the element grid and tree of a modeless Modify form in step with the Revit model by acting
 * as a dynamic model updater. An instance first gets the document, UI application and form through
 * its public fields and SetModifyForm. The instance RegisterUpdater then builds a category filter
 * and attaches addition, deletion and any-change triggers. When a matching transaction commits,
 * Revit calls Execute, which appends rows for added elements, removes rows for deleted ones and
 * refreshes rows for modified ones. The static helpers build a throwaway instance only to get the
 * same UpdaterId, which depends only on the AddInId and a fixed GUID.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>
    /// Implements Revit's IUpdater contract: Revit reads the id, name and priority at registration
    /// and calls Execute after each change that matches a trigger.
    /// </summary>
    public class ModifyModlessTriger : IUpdater
    {
        public static bool m_updateActive;

        private AddInId addinID;

        private UpdaterId updaterID;

        /// <summary>
        /// Document that the instance RegisterUpdater attaches triggers to, and that Execute
        /// resolves added and modified ids against; it must be set before either runs.
        /// </summary>
        public Document _document;

        /// <summary>
        /// Used to list categories in RegisterUpdater and to read the active document's path in
        /// Execute.
        /// </summary>
        public UIApplication _uiApp;

        public ICollection<ElementId> elementIds;

        public EventHandler callbackRefresh;

        /// <summary>
        /// Form whose element browser Execute reads and updates. Execute dereferences it on every
        /// call, so it must be assigned through SetModifyForm before triggers fire, or every call
        /// ends in the swallowed exception.
        /// </summary>
        public MODIFY2_TEST modifyFormModless;

        private UIDocument _uidoc;

        public ModifyModlessTriger(AddInId id)
        {
            addinID = id;
            // The GUID is fixed, so every instance built with the same AddInId yields an equal
            // UpdaterId; the static methods rely on this to find the registered updater.
            updaterID = new UpdaterId(addinID, new Guid("9770da06-e44f-4a97-bb80-3e67150b37fb"));
        }

        public string GetAdditionalInformation()
        {
            return Ac.Mui.Localization.GetString("messageElemetsStateUpdaterAdditionalInformation");
        }

        public ChangePriority GetChangePriority()
        {
            // Revit uses this priority to order this updater relative to other updaters that
            // respond to the same transaction.
            return ChangePriority.FreeStandingComponents;
        }

        public UpdaterId GetUpdaterId()
        {
            return updaterID;
        }

        public string GetUpdaterName()
        {
            return Ac.Mui.Localization.GetString("globalCaptionElemetsStateUpdater");
        }

        /// <summary>
        /// Registers the updater as optional (second argument true) but adds no triggers, so
        /// Execute is not called until triggers are added, for example through
        /// UpdateTriggerCategoriesHandler.
        /// </summary>
        public static void RegisterUpdater(AddInId addInId)
        {
            IUpdater updater = new ModifyModlessTriger(addInId);
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
            }
        }

        public void SetModifyForm(ref MODIFY2_TEST modifyFormModless)
        {
            this.modifyFormModless = modifyFormModless;
        }

        /// <summary>
        /// Registers the given updater and sets its triggers in one step, but only if it is not yet
        /// registered; an already registered updater returns at once and keeps its old triggers.
        /// Category ids come from the first non-empty source: predefinedCategoriesIds resolved
        /// through CategoryUtils, then predefinedCategories, then every category CategoryUtils
        /// returns for a null id set. _uiApp and _document must be set first.
        /// </summary>
        public void RegisterUpdater(IUpdater updater, List<Category> predefinedCategories = null, HashSet<long> predefinedCategoriesIds = null)
        {
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                return;
            }
            UpdaterRegistry.RegisterUpdater(updater, true);
            List<ElementId> categoryIds = new List<ElementId>();
            if (predefinedCategoriesIds != null && predefinedCategoriesIds.Count > 0)
            {
                Dictionary<string, Category> categories = CategoryUtils.ChooseCategory(_uiApp, predefinedCategoriesIds);
                foreach (KeyValuePair<string, Category> pair in categories)
                {
                    if (pair.Value != null && pair.Value.Id != null)
                    {
                        categoryIds.Add(pair.Value.Id);
                    }
                }
            }
            else if (predefinedCategories != null && predefinedCategories.Count > 0)
            {
                foreach (Category predefinedCategory in predefinedCategories)
                {
                    // Categories that carry InvalidElementId are skipped, so the filter holds only
                    // real category ids.
                    if (predefinedCategory != null && predefinedCategory.Id != ElementId.InvalidElementId)
                    {
                        categoryIds.Add(predefinedCategory.Id);
                    }
                }
            }
            else
            {
                Dictionary<string, Category> allCategories = CategoryUtils.ChooseCategory(_uiApp, null);
                foreach (KeyValuePair<string, Category> categoryPair in allCategories)
                {
                    if (categoryPair.Value != null && categoryPair.Value.Id != null)
                    {
                        categoryIds.Add(categoryPair.Value.Id);
                    }
                }
            }
            // All three triggers share one filter: additions, deletions and any change, which
            // covers modifications. Execute sorts the three kinds of ids itself.
            ElementFilter filter = new ElementMulticategoryFilter(categoryIds);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), _document, filter, Element.GetChangeTypeAny());
        }

        /// <summary>
        /// Any exception from the registry is swallowed, so a failed unregister has no visible
        /// effect.
        /// </summary>
        public static void UnregisterUpdater(AddInId addInId)
        {
            try
            {
                IUpdater updater = new ModifyModlessTriger(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                {
                    UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                }
            }
            catch (Exception)
            {
            }
        }

        public void Execute(UpdaterData data)
        {
            try
            {
                // The browser's ExecuteUpdater flag lets the form pause live syncing; when it is
                // false, nothing in the change set is processed.
                if (!modifyFormModless.elementBrowser.ExecuteUpdater)
                {
                    return;
                }
                ICollection<ElementId> addedElementIds = data.GetAddedElementIds();
                List<Element> addedElements = new List<Element>();
                foreach (ElementId addedId in addedElementIds)
                {
                    Element element = CollectorUtils.GetElement(_document, addedId);
                    // Check decides which added elements belong in the browser; the rest are
                    // dropped before any table work.
                    if (modifyFormModless.elementBrowser.Check(element))
                    {
                        addedElements.Add(element);
                    }
                }
                if (addedElements != null && addedElements.Count > 0)
                {
                    try
                    {
                        string fileName = modifyFormModless.elementBrowser._specifiedParametersFileName;
                        // Fields are read through the aggregated parameter groups of the browser's
                        // parameters file, so the new rows are laid out like the existing ones.
                        ElementFieldGroups aggregatedGroups = modifyFormModless.GetAgregattedGroups(fileName, false);
                        ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
                        List<ElementInfoCS> elementInfos = new List<ElementInfoCS>();
                        foreach (Element addedElement in addedElements)
                        {
                            if (!(addedElement == null) && !(addedElement.Document == null))
                            {
                                ElementInfoCS elementInfoCS = new ElementInfoCS(addedElement, false);
                                List<Document> documents = new List<Document>(1) { addedElement.Document };
                                elementInfoCS.InitalizeFieldsByGroups(addedElement, documents, false, aggregatedGroups);
                                // An element whose document path differs from the active
                                // document's is marked read-only. For example, an element from a
                                // model at path B, while the active model is at path A, becomes a
                                // read-only row.
                                if (_uiApp.ActiveUIDocument.Document.PathName != addedElement.Document.PathName)
                                {
                                    elementInfoCS.ReadOnly = true;
                                }
                                elementInfos.Add(elementInfoCS);
                            }
                        }
                        // BuildTable gets the browser's parameter collections by reference, so
                        // building columns for the new elements can change them.
                        DataTable dataTable = elementsToDataTable.BuildTable(elementInfos, modifyFormModless.elementBrowser.hiddenColumns, ref modifyFormModless.elementBrowser.allParameters, ref modifyFormModless.elementBrowser.commonParameters, modifyFormModless.elementBrowser._allDocuments, false, true, ref modifyFormModless.elementBrowser.groupingParameters);
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                DataRow newRow = modifyFormModless.elementBrowser._dataTable.NewRow();
                                // Values are copied by column name into a new row of the browser's
                                // own table. A column the new table lacks throws and is left
                                // unset, so the browser's column layout wins.
                                foreach (DataColumn column in modifyFormModless.elementBrowser._dataTable.Columns)
                                {
                                    try
                                    {
                                        newRow[column.ColumnName] = row[column.ColumnName];
                                    }
                                    catch
                                    {
                                    }
                                }
                                modifyFormModless.elementBrowser._dataTable.Rows.Add(newRow);
                            }
                            modifyFormModless.elementBrowser.bidBrowser.AddNewDataRowentryToTreeView();
                        }
                        // This runs even when the built table is null or empty, unlike the tree
                        // update above.
                        modifyFormModless.elementBrowser.AddNewDataRowsToGrid(dataTable);
                    }
                    catch
                    {
                    }
                }
                ICollection<ElementId> deletedElementIds = data.GetDeletedElementIds();
                if (deletedElementIds != null && deletedElementIds.Count > 0)
                {
                    Document document = data.GetDocument();
                    HashSet<long> deletedIds = new HashSet<long>();
                    foreach (ElementId deletedId in deletedElementIds)
                    {
                        // An id is kept only once, and only if the element no longer resolves in
                        // the document, so ids that still exist stay in the view. Ids are compared
                        // as numbers through IntOrLong.
                        if (deletedId != null && !deletedIds.Contains(deletedId.IntOrLong()) && CollectorUtils.GetElement(document, deletedId) == null)
                        {
                            deletedIds.Add(deletedId.IntOrLong());
                        }
                    }
                    modifyFormModless.elementBrowser.bidBrowser.RemoveElementsFromDataTableTreeView(deletedIds);
                    modifyFormModless.elementBrowser.RemoveDataRowsFromGrid(deletedIds);
                }
                ICollection<ElementId> modifiedElementIds = data.GetModifiedElementIds();
                if (modifiedElementIds == null)
                {
                    return;
                }
                // Each modified id is refreshed unless its element is outside the browser's
                // selected categories or the id also appears in this call's added or deleted sets,
                // which were handled above. For example, an id in both the added and modified sets
                // is only appended.
                foreach (ElementId modifiedId in modifiedElementIds)
                {
                    bool found = false;
                    long modifiedIdValue = modifiedId.IntOrLong();
                    Element modifiedElement = CollectorUtils.GetElement(_document, modifiedId);
                    if (!modifyFormModless.elementBrowser.IsElementInSelectedCategories(modifiedElement))
                    {
                        continue;
                    }
                    if (addedElementIds != null)
                    {
                        foreach (ElementId candidateAddedId in addedElementIds)
                        {
                            if (candidateAddedId.IntOrLong() == modifiedIdValue)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        continue;
                    }
                    if (deletedElementIds != null)
                    {
                        foreach (ElementId candidateDeletedId in deletedElementIds)
                        {
                            if (candidateDeletedId.IntOrLong() == modifiedIdValue)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        modifyFormModless.elementBrowser.UpdateData(modifiedElement);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the triggers of the registered updater in doc with triggers for the given
        /// categories. Nothing changes if any argument is null, the updater is not registered, the
        /// list is empty or every category is invalid; in the last case the old triggers stay.
        /// Exceptions are swallowed.
        /// </summary>
        public static void UpdateTriggerCategoriesHandler(AddInId addInId, Document doc, List<Category> predefinedCategories)
        {
            try
            {
                if (addInId == null || doc == null || predefinedCategories == null)
                {
                    return;
                }
                IUpdater updater = new ModifyModlessTriger(addInId);
                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()) && predefinedCategories != null && predefinedCategories.Count > 0)
                {
                    List<ElementId> categoryIds = new List<ElementId>();
                    foreach (Category predefinedCategory in predefinedCategories)
                    {
                        if (predefinedCategory != null && predefinedCategory.Id != ElementId.InvalidElementId)
                        {
                            categoryIds.Add(predefinedCategory.Id);
                        }
                    }
                    if (categoryIds.Count > 0)
                    {
                        // The document's existing triggers are removed first, so the new filter
                        // replaces the old one instead of adding to it.
                        UpdaterRegistry.RemoveDocumentTriggers(updater.GetUpdaterId(), doc);
                        ElementFilter filter = new ElementMulticategoryFilter(categoryIds);
                        UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), doc, filter, Element.GetChangeTypeElementAddition());
                        UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), doc, filter, Element.GetChangeTypeElementDeletion());
                        UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), doc, filter, Element.GetChangeTypeAny());
                    }
                }
            }
            catch
            {
            }
        }
    }
}
