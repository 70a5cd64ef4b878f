using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// Groups of placed elements as the schemas record them: a grid member carries its group id
    /// in the placement-grid entity (VGridSchema), an element grouped directly its group name in
    /// the grouping entity (GroupingSchema).
    /// </summary>
    public static class RvtGroup
    {
        public const string InvalidGroupId = "--INVALID--";
        public const string InvalidGroup = "-INVALID_GROUP-";

        /// <summary>
        /// Stamps every placed element as a member of the group: its group id, space, grid
        /// settings, place in the grid, binding and lock state.
        /// </summary>
        public static void MakeGroupSubcomponents(this List<InsertedElement> insertedElements, string groupId, VirtualGridInfo gridInfo, SpatialElement spatialElement, GroupToGroupBinding binding, LockedGroupExtendInfo extendInfo)
        {
            string xmlGridInfo = Serializer.SerializeXml(gridInfo);
            foreach (InsertedElement insertedElement in insertedElements)
            {
                VGridSchema.SetSchemaFieldsSubComponents(insertedElement.Fi, groupId, insertedElement.XIndex, insertedElement.YIndex, xmlGridInfo, spatialElement, binding, extendInfo);
            }
        }

        /// <summary>The group id of a grid member; "--INVALID--" for an element that is none.</summary>
        public static string GetGroupID(FamilyInstance fi)
        {
            return ReadString(fi, VGridSchema.GetSchema(), VGridSchema.groupID) ?? InvalidGroupId;
        }

        /// <summary>The group name of a directly grouped element; "-INVALID_GROUP-" for an element that is none.</summary>
        public static string GetGroup(FamilyInstance fi)
        {
            return ReadString(fi, GroupingSchema.GetSchema(), GroupingSchema.groupName) ?? InvalidGroup;
        }

        /// <summary>The group ids of the grid members among the elements, each once.</summary>
        public static List<string> GetUniqueGroupsFromElements(List<FamilyInstance> elements)
        {
            return VirtualGridSubcomponent.GetUniqueGroupsFromElements(elements);
        }

        /// <summary>
        /// The family instances in the room or space that belong to the group, by group name or,
        /// for grid members, by group id.
        /// </summary>
        public static List<FamilyInstance> GetGroupElementsVG(this SpatialElement spatialElement, string group)
        {
            return new FilteredElementCollector(spatialElement.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => GetGroup(fi) == group || GetGroupID(fi) == group)
                .Where(fi => fi.GetSpatialElement(false)?.UniqueId == spatialElement.UniqueId)
                .ToList();
        }

        static string ReadString(Element element, Schema schema, string fieldName)
        {
            if (element == null || schema == null) return null;
            Entity entity = element.GetEntity(schema);
            if (entity == null || !entity.IsValid()) return null;
            string value = entity.Get<string>(fieldName);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
