/*
 * Subclass of LineVerticalSideFaces that adds nothing and keeps all its defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineVerticalSideFaces2 : LineVerticalSideFaces
    {
        public LineVerticalSideFaces2()
        {
        }
    }
}
