/*
 * What a pick of a host returned: the host, the face picked on it (null for a preselected host)
 * and the transform of the link it sits in (null in the current document).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.SplitExtentions.Models
{
    public class HostSplitMSelectionData
    {
        public HostObject Host { get; set; }

        public PlanarFace SelectedFace { get; set; }

        public Transform Transform { get; set; }
    }
}
