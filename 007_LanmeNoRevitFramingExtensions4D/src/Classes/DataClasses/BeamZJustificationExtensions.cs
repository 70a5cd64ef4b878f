/*
 * Extension methods on BeamZJustification that map it to Revit's structural ZJustification and
 * decide whether a value may be used, where Top depends on GLOBAL_STATE.IsFloor().
 */
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class BeamZJustificationExtensions
    {

        public static ZJustification GetRevitZJustification(this BeamZJustification enu) // metoda rozsireni pro enum
        {
            switch (enu)
            {
                case BeamZJustification.Top:
                    return ZJustification.Top;
                case BeamZJustification.Origin:
                    return ZJustification.Origin;
                case BeamZJustification.Bottom:
                    return ZJustification.Bottom;
                // Any value not matched above falls through to Center.
                default: return ZJustification.Center;
            }
        }

        public static bool IsValidForCurrentTool(this BeamZJustification enu) // metoda rozsireni pro enum
        {
            // Top is valid only when GLOBAL_STATE.IsFloor() returns true, Bottom is never valid,
            // and every other value is always valid.
            if (enu == BeamZJustification.Top)
                return GLOBAL_STATE.IsFloor();
            else
                if (enu == BeamZJustification.Bottom)
                return false;
            return true;
        }
    }
}
