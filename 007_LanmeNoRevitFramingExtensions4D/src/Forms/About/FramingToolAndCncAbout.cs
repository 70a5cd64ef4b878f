
/*
 * Shows the standard about dialog modally with the given title, using a fixed compatibility note
 * built from the tool name in place of the default text, and disposes the form after it closes.
 */
using Ac.Products;
namespace LanmeNo.Revit.FramingExtensions4D.Forms.About
{
    public static class FramingToolAndCncAbout
    {
        public static void ShowAboutInfo(InstalledPackageBase ip, Package p, string cid, string defaultAboutText, string currentToolName, string title)
        {
            string newAboutText = string.Format("Note: This {0} release requires the latest release of CNC Exporter", currentToolName);
            FormAbout fa = new FormAbout(ip, p, cid, newAboutText, false);
            fa.Text = title;
            fa.ShowDialog();
            fa.Dispose();
        }
    }
}
