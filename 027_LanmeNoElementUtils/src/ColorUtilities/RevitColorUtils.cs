/*
 * Turns a hex colour string into a Revit Color and returns null on any failure.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.ColorUtilities;

public class RevitColorUtils
{
    public static Color GenerateRevitColor(string hexCode)
    {
        try
        {
            if (hexCode != "")
            {
                if (hexCode.Length == 8)
                {
                    // Eight-character codes keep characters three to eight, so "FF336699" becomes
                    // "336699".
                    hexCode = hexCode.Substring(2, 6);
                }

                // Each pair is read in base 16, so "336699" gives 51, 102 and 153.
                var red = Convert.ToByte("" + hexCode[0] + hexCode[1], 16);
                var green = Convert.ToByte("" + hexCode[2] + hexCode[3], 16);
                var blue = Convert.ToByte("" + hexCode[4] + hexCode[5], 16);
                return new Color(red, green, blue);
            }
        }
        catch
        {
            return null;
        }

        return null;
    }
}
