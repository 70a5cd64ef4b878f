using System.Collections.Generic;

namespace LanmeNo.Utilities.RevitDialogs
{
    /// <summary>
    /// The messages of host dialogs that commands answer by themselves while they run (e.g. while
    /// they unhide elements), so the user isn't asked; whoever knows such a message adds it.
    /// </summary>
    public static class RevitDialogSupressor
    {
        public static List<string> supressDialogTexts = new List<string>();
    }
}
