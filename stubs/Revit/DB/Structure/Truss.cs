// Stands in for Revit's Autodesk.Revit.DB.Structure.Truss: a truss and its members with their kinds, as set.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        private readonly Dictionary<ElementId, TrussMemberInfo> _members = new Dictionary<ElementId, TrussMemberInfo>();

        public TrussType TrussType
        {
            get => Document?.GetElement(GetTypeId()) as TrussType;
            set => ChangeTypeId(value?.Id);
        }

        public ICollection<ElementId> Members => _members.Keys.ToList();

        /// <summary>Stand-in only: adds a member of the given kind.</summary>
        public void AddMember(ElementId memberId, TrussMemberType memberType) => _members[memberId] = new TrussMemberInfo(Id, memberType);

        public TrussMemberInfo GetTrussMemberInfo(ElementId elemId) => _members.TryGetValue(elemId, out TrussMemberInfo info) ? info : null;

        /// <summary>
        /// This ignores sketchPlaneId, whereas Revit lays the truss out on that sketch plane.
        /// </summary>
        public static Truss Create(Document document, ElementId trussTypeId, ElementId sketchPlaneId, Curve curve)
        {
            Truss truss = new Truss { Location = new LocationCurve(curve), Category = Category.GetCategory(document, BuiltInCategory.OST_Truss) };
            truss.ChangeTypeId(trussTypeId);
            return document.AddElement(truss);
        }
    }
}
