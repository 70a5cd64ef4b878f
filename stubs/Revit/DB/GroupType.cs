// Stands in for Revit's Autodesk.Revit.DB.GroupType.
namespace Autodesk.Revit.DB
{
    public class GroupType : ElementType
    {
        public GroupSet Groups
        {
            get
            {
                GroupSet set = new GroupSet();
                foreach (Group group in System.Linq.Enumerable.OfType<Group>(Document.Elements))
                    if (group.GetTypeId() == Id) set.Insert(group);
                return set;
            }
        }
    }
}
