/*
 * Records each tagging run in a view as a group of tag element ids, stored through the inherited
 * repository keyed by group ID with the view as the holder, and removes such groups together with
 * their tags. Groups come back from the mapping as XML, which is deserialized into DimensionGroup
 * before its tags are deleted. DeleteAll also clears tags kept in ViewTags storage under the key
 * "SmartViewTags".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using LanmeNo.Utilities;
using SerializationUtils = LanmeNo.Utilities.SerializationUtils;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class ViewTagGroupsPersister : DimensionGroupEntityRepository
    {
        private readonly View _view;

        /// <summary>
        /// When customView is null the active view of uiApp is used, so uiApp must then be
        /// supplied; the base provider and _view both get that same view.
        /// </summary>
        public ViewTagGroupsPersister(
            View customView = null,
            UIApplication uiApp = null) : base(
            new QuickProvider<Element>(customView ?? uiApp.ActiveUIDocument.ActiveView),
            new SmartTagsSchemaProvider(new SchemaFactory("SmartTagsRepository")),
            dg => dg.ID)
        {
            _view = customView ?? uiApp.ActiveUIDocument.ActiveView;
        }

        public bool SaveTagInstancesGroup(TaggingConfiguration taggingConfiguration,
            List<ElementInDocument> taggedElements,
            List<ViewTagInstance> tagInstances)
        {
            // An empty run saves nothing and reports false.
            if (tagInstances.Count == 0)
                return false;

            var dimGroup = new DimensionGroup();
            dimGroup.ConfigID = taggingConfiguration.ID;
            dimGroup.ConfigName = taggingConfiguration.Name;
            // ToList copies the list, so later changes to the caller's list do not reach the saved
            // group.
            dimGroup.ElementsInDocument = taggedElements.ToList();


            foreach (var viewTagInstance in tagInstances)
                dimGroup.Dimensions.Add(viewTagInstance.TagID);

            Save(dimGroup);

            return true;
        }

        /// <summary>
        /// id must be a Guid. A missing key or an empty mapping ends the call with nothing deleted;
        /// otherwise the entry is removed, each tag that still exists is deleted, and the reduced
        /// mapping is written back.
        /// </summary>
        public override void Delete(object id)
        {
            var groupId = (Guid)id;

            var dimensionsMapping = GetMapping();

            if (dimensionsMapping.Count == 0)
                return;

            if (!dimensionsMapping.ContainsKey(groupId))
                return;

            var entity =
                SerializationUtils.Serializer.DeserializeXml(dimensionsMapping[groupId], typeof(DimensionGroup), true) as
                    DimensionGroup;

            dimensionsMapping.Remove(entity.ID);

            int eId;
            foreach (long dim in entity.Dimensions)
            {
                eId = (int)dim;
                var elem = CollectorUtils.GetElement(_doc, (long)eId);
                if (elem != null)
                    DocumentUtils.DeleteElement(elem);
            }

            SetMapping(dimensionsMapping);
        }

        private void DleteAllOldStyle()
        {
            const string key = "SmartViewTags";
            ViewTags viewTags = ViewTags.GetViewTags(_view, key);

            // Runs only when stored tags exist: they are deleted and the emptied list is persisted
            // under the same key, so the storage no longer lists them.
            if (viewTags.TagInstances.Count > 0)
            {
                viewTags.DeleteTags(_doc);
                viewTags.TagInstances = null;
                viewTags.Persist(_view, key);
            }
        }

        public void DeleteAll()
        {
            DleteAllOldStyle();

            var dimensionsMapping = GetMapping();

            if (dimensionsMapping.Count == 0)
                return;


            List<DimensionGroup> dGSs = Get();

            // Each group is removed from the mapping even if its XML does not deserialize; its
            // still-existing tags are deleted in one call, and the mapping is written back after
            // every group.
            foreach (var dGS in dGSs)
            {
                Guid dGSId = dGS.ID;

                var entity =
                    SerializationUtils.Serializer.DeserializeXml(dimensionsMapping[dGSId], typeof(DimensionGroup), true)
                        as DimensionGroup;

                dimensionsMapping.Remove(dGSId);

                if (entity != null)
                {
                    var elemIds = new List<ElementId>();

                    int eId;
                    foreach (long dim in entity.Dimensions)
                    {
                        eId = (int)dim;
                        var elem = CollectorUtils.GetElement(_doc, (long)eId);
                        if (elem != null)
                            elemIds.Add(elem.Id);
                    }

                    DocumentUtils.DeleteElements(elemIds, _doc);
                }

                SetMapping(dimensionsMapping);
            }
        }
    }
}
