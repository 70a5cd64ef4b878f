/*
 * The window whose chrome help button was pressed: its id, and its form function name, the prefix
 * of the help keys of its controls.
 */
using System;

namespace LanmeNo.HelpWindow.Events
{
    public class PressWindowsChromeHelpButtonPayload
    {
        public Guid ViewId { get; set; }

        public string FormFunctionName { get; set; }
    }
}
