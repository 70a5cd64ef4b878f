/*
 * Captures an assembly instance's center, location point and transform at one moment, so a later
 * snapshot can be compared with it to get how far the instance moved.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    public class AssemblyInstanceLocationState
    {
        #region Properties
        public XYZ Center { get; set; }
        public XYZ LocationPoint { get; set; }
        public Transform Transform { get; set; }

        #endregion

        #region Constructor
        public AssemblyInstanceLocationState(AssemblyInstance assemblie)
        {
            // A null assembly leaves all three properties null.
            if (assemblie != null)
            {
                Center = assemblie.GetCenter();
                LocationPoint = assemblie.GetLocationPointPoint();
                Transform = assemblie.GetTransform();
            }
        }
        #endregion

        internal XYZ GetDelata(AssemblyInstanceLocationState mainAssemblyLocationStateAfter)
        {
            // The delta runs from this state to the given one: before at (0,0,0) and after at
            // (2,1,0) gives (2,1,0).
            return mainAssemblyLocationStateAfter.LocationPoint - LocationPoint;
        }
    }
}
