// Stands in for Revit's Autodesk.Revit.DB.HostObjAttributes: the type of a host object, with its layers.
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        public CompoundStructure GetCompoundStructure() => _structure?.Copy();

        public void SetCompoundStructure(CompoundStructure structure) => _structure = structure?.Copy();

        protected override ElementType MemberwiseCopy()
        {
            HostObjAttributes copy = (HostObjAttributes)base.MemberwiseCopy();
            copy._structure = _structure?.Copy();
            return copy;
        }
    }
}
