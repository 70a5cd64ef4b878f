// Stands in for Revit's Autodesk.Revit.DB.Group: a group and its members.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        private readonly List<ElementId> _members = new List<ElementId>();

        public GroupType GroupType
        {
            get => Document?.GetElement(GetTypeId()) as GroupType;
            set => ChangeTypeId(value?.Id);
        }

        /// <summary>A group is named by its type.</summary>
        public override string Name
        {
            get => GroupType?.Name ?? base.Name;
            set { if (GroupType != null) GroupType.Name = value; else base.Name = value; }
        }

        /// <summary>Stand-in only: puts the element into the group.</summary>
        public void AddMember(Element element)
        {
            _members.Add(element.Id);
            element.GroupId = Id;
        }

        public IList<ElementId> GetMemberIds() => _members.ToList();

        public ICollection<ElementId> UngroupMembers()
        {
            foreach (ElementId id in _members)
                if (Document?.GetElement(id) is Element e) e.GroupId = ElementId.InvalidElementId;
            List<ElementId> members = _members.ToList();
            _members.Clear();
            return members;
        }
    }
}
