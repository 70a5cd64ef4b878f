// Stands in for Revit's Autodesk.Revit.DB.MEPConnectorInfo: whether a family connector is the
// family's primary or secondary connector.
namespace Autodesk.Revit.DB
{
    public class MEPConnectorInfo
    {
        public MEPConnectorInfo(bool isPrimary, bool isSecondary)
        {
            IsPrimary = isPrimary;
            IsSecondary = isSecondary;
        }

        public bool IsPrimary { get; }

        public bool IsSecondary { get; }
    }
}
