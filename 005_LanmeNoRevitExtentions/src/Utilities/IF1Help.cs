using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// A form that answers F1: its constructor attaches OpenHelp to HelpRequested.
    /// </summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
