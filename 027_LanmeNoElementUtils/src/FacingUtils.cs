/*
 * Reports whether an element's facing or hand orientation is flipped by checking its concrete
 * Revit type in turn. Null elements and types other than those listed report false.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils {
    public static class FacingUtils {
        public static bool IsFacingFliped(Autodesk.Revit.DB.Element element) {
            if (element != null) {
                if (element is Panel panel) {
                    return panel.FacingFlipped;
                }
                if (element is FamilyInstance familyInstance) {
                    return familyInstance.FacingFlipped;
                }
                // Walls have only one Flipped flag, and it is used here as their facing state. The
                // hand check has no wall case, so walls always report false there.
                if (element is Wall wall) {
                    return wall.Flipped;
                }
            }
            return false;
        }

        public static bool IsHandFliped(Autodesk.Revit.DB.Element element) {
            if (element != null) {
                if (element is Panel panel) {
                    return panel.HandFlipped;
                }
                if (element is FamilyInstance familyInstance) {
                    return familyInstance.HandFlipped;
                }
            }
            return false;
        }
    }
}
