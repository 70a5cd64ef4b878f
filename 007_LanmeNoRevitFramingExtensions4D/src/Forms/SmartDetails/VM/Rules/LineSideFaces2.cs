/*
 * Subclass of LineSideFaces that adds nothing and keeps all its defaults.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class LineSideFaces2 : LineSideFaces
    {
        public LineSideFaces2()
        {
        }
    }
}
