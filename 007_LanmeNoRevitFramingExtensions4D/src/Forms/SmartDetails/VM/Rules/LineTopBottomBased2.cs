/*
 * Subclass of LineTopBottomBased that adds nothing and keeps all its defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineTopBottomBased2 : LineTopBottomBased
    {
        public LineTopBottomBased2()
        {
        }
    }
}
