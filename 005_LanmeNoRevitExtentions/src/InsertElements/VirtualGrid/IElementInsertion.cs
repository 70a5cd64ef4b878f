using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Places the elements of a virtual grid: what they are hosted on (a host element, a wall face,
    /// a reference plane or a temporary floor) and the vector from the host towards the space.
    /// </summary>
    public interface IElementInsertion
    {
        Floor TmpFloor { get; set; }

        XYZ VectorToSpace { get; set; }

        bool WallBased { get; set; }

        Element Host { get; set; }

        ReferencePlane RPlane { get; set; }
    }
}
