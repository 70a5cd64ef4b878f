/*
 * Extension methods sort CNCElementType values into two groups: stud and web count as studs, plate
 * and chord count as plates, and any other value returns false from both.
 */
using System.Windows.Forms;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public static class CNCElementTypeUtils
    {
        public static bool IsStud(this CNCElementType elementType)
        {
            if (elementType == CNCElementType.stud ||
                elementType == CNCElementType.web) return true;
            else return false;
        }

        public static bool IsPlate(this CNCElementType elementType)
        {
            if (elementType == CNCElementType.plate ||
                elementType == CNCElementType.chord) return true;
            else return false;
        }
    }
}
