/*
 * Two extension predicates on TopBottomPlateOnFacePlaneRotation that tell whether a bottom plate
 * or a top plate is allowed for a given setting.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TopBottomPlateOnFacePlaneRotationExtensions
    {

        public static bool AllowBottomPlate(this TopBottomPlateOnFacePlaneRotation enu) // metoda rozsireni pro enum
        {
            // None allows a bottom plate but no top plate, and only TopAndBottomPlate allows both.
            if (enu == TopBottomPlateOnFacePlaneRotation.None ||
                enu == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate)
                return true;
            else
                return false;
        }
        public static bool AllowTopPlate(this TopBottomPlateOnFacePlaneRotation enu) // metoda rozsireni pro enum
        {
            // TopPlate allows a top plate only, because it is not accepted by AllowBottomPlate.
            if (enu == TopBottomPlateOnFacePlaneRotation.TopPlate ||
                enu == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate)
                return true;
            else
                return false;
        }

    }
}
