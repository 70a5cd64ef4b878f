using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Config;

namespace LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Controllers
{
    /// <summary>
    /// Reads the swing of a door or window instance as the left or right mark of the settings.
    /// GetMark takes the swing as seen from the facing side: flipping the hand or the facing each
    /// turn it over, so a left-hand instance flipped once swings right. GetFlip reads the hand flip
    /// alone. InversedSwingDirection swaps both readings; anything but a family instance gets no mark.
    /// </summary>
    public static class SwingDirectionAnalizer
    {
        public static string GetMark(FamilyInstance familyInstance, SDConfig config)
        {
            if (familyInstance == null)
            {
                return string.Empty;
            }
            return ToMark(familyInstance.HandFlipped ^ familyInstance.FacingFlipped, config);
        }

        public static string GetFlip(FamilyInstance familyInstance, SDConfig config)
        {
            if (familyInstance == null)
            {
                return string.Empty;
            }
            return ToMark(familyInstance.HandFlipped, config);
        }

        private static string ToMark(bool right, SDConfig config)
        {
            return right ^ config.InversedSwingDirection ? config.MarkRight : config.MarkLeft;
        }
    }
}
