/*
 * Extends the stored entity repository for dimension groups so that deleting a group also deletes
 * the Revit elements it lists, but only those in the current view or in no view. The view id is
 * captured once at construction. The mapping from group Guid to serialized XML comes from the base
 * class and is written back after the entry is removed.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using System;
using System.Collections.Generic;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;




namespace LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    public class ViewDependantElementRepository : EntityRepository<DimensionGroup>
    {
        private readonly ElementId _viewId;

        public ViewDependantElementRepository(
            IProvider<Element> viewProvider,
            IProvider<Schema> schemaProvider,
            Func<DimensionGroup, Guid> idProvider)
            : base(viewProvider, schemaProvider, idProvider)
        {
            // Null when the provider yields no view.
            _viewId = viewProvider.Provide()?.Id;
        }

        public override void Delete(object id)
        {
            // Unboxing requires the id to be a Guid; any other type throws InvalidCastException.
            var itemId = (Guid)id;

            var mapping = GetMapping();

            if (!mapping.ContainsKey(itemId))
            {
                return;
            }



            var dimensionGroup = SerializationUtils.Serializer.DeserializeXml(mapping[itemId], typeof(DimensionGroup), true) as DimensionGroup;
            // The entry is removed even when the XML does not yield a group, so the record goes
            // away while its elements stay in the document.
            mapping.Remove(itemId);

            if (dimensionGroup != null)
            {
                //delete the elements in the order of the ids in the dimension group

                foreach (long dimensionId in dimensionGroup.Dimensions)
                {
                    var elementId = (int)dimensionId;
                    var slaveElement = CollectorUtils.GetElement(_doc, elementId);

                    if (slaveElement != null)
                    {
                        if (slaveElement.ViewSpecific && slaveElement.OwnerViewId != _viewId)
                        {
                            continue;//if the view ids don't match then skip it
                        }

                        DocumentUtils.DeleteElement(slaveElement);
                    }
                }
            }

            SetMapping(mapping);
        }
    }
}
