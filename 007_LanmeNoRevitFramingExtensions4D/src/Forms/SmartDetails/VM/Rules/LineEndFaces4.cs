/*
 * Subclass of LineEndFaces that adds nothing and keeps all its defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineEndFaces4 : LineEndFaces 
    {
        public LineEndFaces4()
        {
        }
    }
}
