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

        /// <summary>The family instances in the room or space grouped directly under the group name.</summary>
        public static List<FamilyInstance> GetGroupElements(this SpatialElement spatialElement, string group)
        {
            return new FilteredElementCollector(spatialElement.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => GetGroup(fi) == group)
                .Where(fi => fi.GetSpatialElement(false)?.UniqueId == spatialElement.UniqueId)
                .ToList();
        }

        /// <summary>The grid members among the instances with their place in the grid (VirtualGridManager.GetGroupElementsXYSt).</summary>
        public static List<InsertedElement> GetGroupElementsXY(this List<FamilyInstance> groupElements) =>
            VirtualGridManager.GetGroupElementsXYSt(groupElements);

        /// <summary>
        /// Makes the group hold as many members as the grid has valid coordinates (count): surplus
        /// members are deleted from the end, missing ones are copies of the reference instance put on
        /// the free grid places. With refreshXYs the kept members first take the valid places in
        /// order. The reference instance is replaced by a kept member when it was deleted, and is null
        /// when none is left. The callers move the members onto their coordinates afterwards.
        /// The three flags are passed by callers with meanings not recorded; they are not used here.
        /// </summary>
        public static List<InsertedElement> UpdateGroupElementsXYAuto(IElementInsertion insertManager, ref FamilyInstance familyInstance, List<InsertedElement> groupElements, int count, XYZ[,] coords, Document doc, string groupId, Level level, bool flag1, bool flag2, bool flag3, IVirtualGridManager vgManager, bool refreshXYs)
        {
            var elements = (groupElements ?? new List<InsertedElement>()).Where(e => e?.Fi != null && doc.GetElement(e.Fi.Id) != null).ToList();
            var template = familyInstance ?? elements.FirstOrDefault()?.Fi;
            while (elements.Count > count)
            {
                var last = elements[elements.Count - 1];
                elements.RemoveAt(elements.Count - 1);
                doc.Delete(last.Fi.Id);
            }
            if (familyInstance == null || doc.GetElement(familyInstance.Id) == null)
                familyInstance = elements.FirstOrDefault()?.Fi;

            var places = new List<(int X, int Y)>();
            for (int x = 0; x < coords.GetLength(0); x++)
                for (int y = 0; y < coords.GetLength(1); y++)
                    if (coords[x, y] != null) places.Add((x + 1, y + 1));
            if (refreshXYs)
            {
                for (int i = 0; i < elements.Count && i < places.Count; i++)
                {
                    elements[i].XIndex = places[i].X;
                    elements[i].YIndex = places[i].Y;
                }
            }
            var free = places.Where(p => !elements.Any(e => e.XIndex == p.X && e.YIndex == p.Y)).ToList();

            for (int i = 0; elements.Count < count && template != null && i < free.Count; i++)
            {
                var copy = doc.GetElement(ElementTransformUtils.CopyElement(doc, template.Id, XYZ.Zero).First()) as FamilyInstance;
                if (copy == null) break;
                elements.Add(new InsertedElement(copy, coords[free[i].X - 1, free[i].Y - 1], free[i].X, free[i].Y));
            }
            if (familyInstance == null)
                familyInstance = elements.FirstOrDefault()?.Fi;
            return elements;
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
