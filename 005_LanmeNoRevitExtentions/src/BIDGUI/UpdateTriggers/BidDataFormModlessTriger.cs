/*
 * The document triggers of a modeless bid data window's updater: when the window's categories
 * change, the updater (registered under this id by the window's host) is re-pointed at additions,
 * deletions and changes of elements of those categories, as the modify browser's updater is.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.BIDGUI.UpdateTriggers
{
    public static class BidDataFormModlessTriger
    {
        private static readonly Guid UpdaterGuid = new Guid("3f6a2c1e-8b4d-4e7a-9c05-d2b1e6a74f38");

        public static UpdaterId GetUpdaterId(AddInId addInId)
        {
            return new UpdaterId(addInId, UpdaterGuid);
        }

        public static void UpdateTriggerCategoriesHandler(AddInId addInId, Document doc, List<Category> categories)
        {
            try
            {
                if (addInId == null || doc == null || categories == null || categories.Count == 0)
                {
                    return;
                }
                UpdaterId updaterId = GetUpdaterId(addInId);
                if (!UpdaterRegistry.IsUpdaterRegistered(updaterId))
                {
                    return;
                }
                List<ElementId> categoryIds = new List<ElementId>();
                foreach (Category category in categories)
                {
                    if (category != null && category.Id != ElementId.InvalidElementId)
                    {
                        categoryIds.Add(category.Id);
                    }
                }
                if (categoryIds.Count > 0)
                {
                    UpdaterRegistry.RemoveDocumentTriggers(updaterId, doc);
                    ElementFilter filter = new ElementMulticategoryFilter(categoryIds);
                    UpdaterRegistry.AddTrigger(updaterId, doc, filter, Element.GetChangeTypeElementAddition());
                    UpdaterRegistry.AddTrigger(updaterId, doc, filter, Element.GetChangeTypeElementDeletion());
                    UpdaterRegistry.AddTrigger(updaterId, doc, filter, Element.GetChangeTypeAny());
                }
            }
            catch
            {
            }
        }
    }
}
