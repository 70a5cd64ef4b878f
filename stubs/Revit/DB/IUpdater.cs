// Stands in for Revit's Autodesk.Revit.DB.IUpdater: a dynamic model updater an add-in registers.
namespace Autodesk.Revit.DB
{
    public interface IUpdater
    {
        void Execute(UpdaterData data);

        string GetAdditionalInformation();

        ChangePriority GetChangePriority();

        UpdaterId GetUpdaterId();

        string GetUpdaterName();
    }
}
