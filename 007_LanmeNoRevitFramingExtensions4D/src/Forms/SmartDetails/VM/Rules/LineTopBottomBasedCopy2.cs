/*
 * Subclass of LineTopBottomBasedCopy that adds nothing and keeps all its defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineTopBottomBasedCopy2 : LineTopBottomBasedCopy
    {
        public LineTopBottomBasedCopy2()
        {
        }
    }
}
