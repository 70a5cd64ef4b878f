namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A tool whose settings are kept as named configurations: the folder they are kept in, the
    /// name they are serialized under, and the name of the one in use.
    /// </summary>
    public interface IMulticonfigurationController
    {
        bool ChangeConfigurationName(string newName);
        string GetConfigurationName();
        string GetLibraryLocation();
        string GetSerializationName();
    }
}
