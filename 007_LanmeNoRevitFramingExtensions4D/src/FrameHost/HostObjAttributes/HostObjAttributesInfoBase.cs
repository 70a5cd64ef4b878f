/*
 * A frame host type (wall, floor or roof type) as a configuration stores it: its unique id, family
 * name and type name. A stored type matches a document's type with the same unique id, or else with
 * the same family and type names (a type copied from another project).
 */
namespace LanmeNo.Revit.FramingExtensions4D.FrameHost.HostObjAttributes
{
    public class HostObjAttributesInfoBase
    {
        public HostObjAttributesInfoBase()
        {
        }

        public HostObjAttributesInfoBase(Autodesk.Revit.DB.HostObjAttributes frameHostType)
        {
            Guid = frameHostType.UniqueId;
            FamilyName = frameHostType.FamilyName;
            TypeName = frameHostType.Name;
        }

        public string Guid { get; set; }

        public string FamilyName { get; set; }

        public string TypeName { get; set; }

        public bool IsEqual(string guid, string familyName, string typeName) =>
            Guid == guid || (FamilyName == familyName && TypeName == typeName);
    }
}
