// Stands in for Revit's Autodesk.Revit.DB.Structure.TrussMemberInfo.
namespace Autodesk.Revit.DB.Structure
{
    public class TrussMemberInfo
    {
        internal TrussMemberInfo(ElementId hostTrussId, TrussMemberType memberType)
        {
            HostTrussId = hostTrussId;
            MemberTypeKey = memberType;
        }

        public ElementId HostTrussId { get; }

        public TrussMemberType MemberTypeKey { get; }

        public bool LockedToTruss { get; set; } = true;

        public TrussMemberType memberTypeKey => MemberTypeKey;
    }
}
