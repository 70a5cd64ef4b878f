/*
 * How a detail is connected to an element: found by the standard search around the insert point,
 * or given by the host's own connection (joined or intersecting element).
 */
namespace LanmeNo.Revit.InsertExtensions.Model.Connection
{
    public enum ElementConnectionType
    {
        Standard,
        ByHost
    }
}
