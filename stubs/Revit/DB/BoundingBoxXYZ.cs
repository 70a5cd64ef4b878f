// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxXYZ: a box from Min to Max in the coordinates of its Transform,
// with each of its six sides enabled or not (a section box).
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        private readonly bool[,] _enabled = { { true, true, true }, { true, true, true } };

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;

        public bool Enabled { get; set; } = true;

        /// <summary>Bound 0 is Min, 1 is Max; dimension 0, 1, 2 is X, Y, Z.</summary>
        public bool get_BoundEnabled(int bound, int dimension) => _enabled[bound, dimension];

        public void set_BoundEnabled(int bound, int dimension, bool enabled) => _enabled[bound, dimension] = enabled;

        public bool get_MinEnabled(int dimension) => _enabled[0, dimension];

        public void set_MinEnabled(int dimension, bool enabled) => _enabled[0, dimension] = enabled;

        public bool get_MaxEnabled(int dimension) => _enabled[1, dimension];

        public void set_MaxEnabled(int dimension, bool enabled) => _enabled[1, dimension] = enabled;

        public XYZ get_Bounds(int bound) => bound == 0 ? Min : Max;

        public void set_Bounds(int bound, XYZ value)
        {
            if (bound == 0) Min = value; else Max = value;
        }
    }
}
