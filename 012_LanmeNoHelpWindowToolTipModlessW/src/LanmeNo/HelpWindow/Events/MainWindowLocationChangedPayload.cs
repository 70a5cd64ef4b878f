/*
 * The screen position, in device-independent units, at which the help window is placed.
 */
namespace LanmeNo.HelpWindow.Events
{
    public class MainWindowLocationChangedPayload
    {
        public double Top { get; set; }

        public double Left { get; set; }
    }
}
