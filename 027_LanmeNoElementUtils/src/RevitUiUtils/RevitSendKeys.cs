namespace LanmeNo.ElementUtils.RevitUiUtils
{
    /// <summary>Sends key presses to Revit's window, the active one while a command runs.</summary>
    public static class RevitSendKeys
    {
        /// <summary>Presses Escape, as the user would to end a running Revit tool.</summary>
        public static void PressEscape()
        {
            System.Windows.Forms.SendKeys.SendWait("{ESC}");
        }
    }
}
