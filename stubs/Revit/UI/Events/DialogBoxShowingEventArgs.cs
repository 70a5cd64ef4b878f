// Stands in for Revit's Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs: passed to DialogBoxShowing handlers; a handler may answer the dialog.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : EventArgs
    {
        /// <summary>The answer a handler gave in the user's place; 0 while none was given.</summary>
        public int OverriddenResult { get; private set; }

        public bool OverrideResult(int resultCode)
        {
            OverriddenResult = resultCode;
            return true;
        }
    }
}
