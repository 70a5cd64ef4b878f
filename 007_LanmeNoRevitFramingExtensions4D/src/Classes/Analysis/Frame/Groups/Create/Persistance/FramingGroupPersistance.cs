/*
 * Records which group is the original of a frame group by saving a FrameGroupInfo on the group
 * element through a schema keyed by a fixed GUID. FrameGroupInfoSchemaProvider builds that schema
 * descriptor, and FrameGroupInfoProvider uses it to save or delete the record. FrameGroupInfo
 * keeps the group id as text. IsOriginalGroup compares that text directly, and GetOriginalGroup
 * parses it back to look the element up.
 */
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Create.Persistance
{
    class FramingGroupPersistance
    {
    }

    public class FrameGroupInfo
    {
        public string OriginalGroupId;

        public FrameGroupInfo() { }

        public FrameGroupInfo(Autodesk.Revit.DB.Group originalGroup)
            : this(originalGroup.Id.ToString())
        {

        }

        public FrameGroupInfo(string originalGroupId)
        {
            OriginalGroupId = originalGroupId;
        }

        public bool IsOriginalGroup(Autodesk.Revit.DB.Group g)
        {
            // Compares the id strings, so a group is the original only when its id prints exactly
            // as stored. A null group gives false.
            return g != null && (g.Id.ToString() == OriginalGroupId);
        }

        /// <summary>
        /// Returns null for a null document, for a stored id that is not an int or is outside int
        /// range (the parse error is caught), and for an element that is not a Group.
        /// </summary>
        public Autodesk.Revit.DB.Group GetOriginalGroup(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                return doc?.GetElement(LanmeNo.Utilities.Extensions.ElementIdWrapper.Create(int.Parse(OriginalGroupId)))
                    as Autodesk.Revit.DB.Group;
            }
            catch
            {
            }
            return null;
        }
    }
    public class FrameGroupInfoSchemaProvider : LanmeNo.Common.ValueProviders.Interfaces.IProvider<ElementUtils.PersistanceUtils.GeneralElementSchema<FrameGroupInfo>>
    {
        public LanmeNo.ElementUtils.PersistanceUtils.GeneralElementSchema<FrameGroupInfo>
            Provide()
        {
            // Every call builds a descriptor with the same GUID and names, so saving and deleting
            // always address one schema.
            return new ElementUtils.PersistanceUtils.GeneralElementSchema<FrameGroupInfo>
            (new Guid("0B793FFF-9E69-4D92-83B1-6FD5BC71D1C7"),
                "Tools4Revit_Framing_Group_Schema",
                "Entity for grouped frame host tracking",
                "GroupInfo");
        }
    }

    public class FrameGroupInfoProvider : Common.Persistance.ExtendedData.InfoFromExtendedDataSchemaProvider<FrameGroupInfo>, Common.ValueProviders.Interfaces.IValueSetter<Element, FrameGroupInfo>
    {
        public FrameGroupInfoProvider() : base(new FrameGroupInfoSchemaProvider())
        {
        }

        /// <summary>
        /// Both methods return true even when no schema provider is set and nothing was written or
        /// deleted.
        /// </summary>
        public bool SetValue(Element element, FrameGroupInfo info)
        {
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        public bool ClearPersistedData(Element element)
        {
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }
    }
}
