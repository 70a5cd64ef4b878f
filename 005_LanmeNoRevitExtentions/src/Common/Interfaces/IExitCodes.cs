namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser form that can be closed so that its caller collects the data again and reopens it.
    /// </summary>
    public interface IExitCodes
    {
        void CloseDataRefresh();
    }
}
