// Stands in for Revit's Autodesk.Revit.DB.AssemblyInstance: an assembly and its member elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        private readonly List<ElementId> _members = new List<ElementId>();

        public ElementId NamingCategoryId { get; set; } = ElementId.InvalidElementId;

        public string AssemblyTypeName
        {
            get => Document?.GetElement(GetTypeId())?.Name ?? Name;
            set { if (Document?.GetElement(GetTypeId()) is Element type) type.Name = value; else Name = value; }
        }

        public ICollection<ElementId> GetMemberIds() => _members.ToList();

        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (ElementId id in memberIds.Where(i => !_members.Contains(i)))
            {
                _members.Add(id);
                if (Document?.GetElement(id) is Element member) member.AssemblyInstanceId = Id;
            }
        }

        public void RemoveMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (ElementId id in memberIds)
            {
                if (_members.Remove(id) && Document?.GetElement(id) is Element member) member.AssemblyInstanceId = ElementId.InvalidElementId;
            }
        }

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            AssemblyInstance assembly = document.AddElement(new AssemblyInstance { NamingCategoryId = namingCategoryId, Category = Category.GetCategory(document, BuiltInCategory.OST_Assemblies) });
            assembly.AddMemberIds(assemblyMemberIds);
            return assembly;
        }

        /// <summary>Frees the members and removes the assembly from the document; returns the former members.</summary>
        public ICollection<ElementId> Disassemble()
        {
            List<ElementId> members = GetMemberIds().ToList();
            RemoveMemberIds(members);
            Document?.Delete(Id);
            return members;
        }

        private Transform _transform;

        public Transform GetTransform() => _transform ?? Transform.Identity;

        public void SetTransform(Transform transform) => _transform = transform;

        /// <summary>Stand-in only: the assembly's geometry is not known, so its centre is the origin of its transform.</summary>
        public XYZ GetCenter() => GetTransform().Origin;

        public bool AllowsAssemblyViewCreation() => GetMemberIds().Count > 0;

        /// <summary>An assembly is named after the category of one of its members.</summary>
        public static bool IsValidNamingCategory(Document document, ElementId namingCategoryId, ICollection<ElementId> assemblyMemberIds) =>
            assemblyMemberIds.Any(id => document.GetElement(id)?.Category?.Id == namingCategoryId);

        /// <summary>Elements may form an assembly when they are all in the document, not element types and in no assembly yet.</summary>
        public static bool AreElementsValidForAssembly(Document document, ICollection<ElementId> assemblyMemberIds, ElementId assemblyInstanceId) =>
            assemblyMemberIds.Count > 0 && assemblyMemberIds.All(id => document.GetElement(id) is Element e && !(e is ElementType)
                && (e.AssemblyInstanceId == ElementId.InvalidElementId || e.AssemblyInstanceId == assemblyInstanceId));
    }
}
