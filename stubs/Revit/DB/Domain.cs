// Stands in for Revit's Autodesk.Revit.DB.Domain: the discipline a connector belongs to.
namespace Autodesk.Revit.DB
{
    public enum Domain
    {
        DomainUndefined = 0,
        DomainHvac = 1,
        DomainElectrical = 2,
        DomainPiping = 3,
        DomainCableTrayConduit = 4
    }
}
