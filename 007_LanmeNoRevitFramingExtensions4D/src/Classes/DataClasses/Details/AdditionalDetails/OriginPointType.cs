/*
 * Origin points for an additional detail; values are implicit, so StartPoint is 0 and
 * StartAndEndPoint is 5.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public enum OriginPointType
    {
        StartPoint,
        EndPoint,
        StartPointOnFace,
        EndPointOnFace,

        StartEndPointCloserToPickedPoint,
        StartAndEndPoint,

    }
}
