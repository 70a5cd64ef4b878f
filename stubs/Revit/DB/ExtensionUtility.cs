// Stands in for Revit's Autodesk.Revit.DB.ExtensionUtility: the end extension settings of a framing member.
namespace Autodesk.Revit.DB
{
    public class ExtensionUtility
    {
        private readonly bool[] _extended = { false, false };
        private readonly bool[] _miterLocked = { false, false };
        private readonly double[] _extension = { 0.0, 0.0 };

        public bool get_Extended(int end) => _extended[end];

        public void set_Extended(int end, bool extended) => _extended[end] = extended;

        public bool get_IsMiterLocked(int end) => _miterLocked[end];

        public void set_IsMiterLocked(int end, bool locked) => _miterLocked[end] = locked;

        public double get_Extension(int end) => _extension[end];

        public void set_Extension(int end, double extension) => _extension[end] = extension;
    }
}
