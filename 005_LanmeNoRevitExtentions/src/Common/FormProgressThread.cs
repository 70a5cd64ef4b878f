/*
 * The progress window as the older tools drive it: Start opens it with a caption, the status,
 * comment and counter follow, and Finish closes it. Every call goes to ProgressUtilities.
 */
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common
{
    public static class FormProgressThread
    {
        /// <summary>Opens the window afresh with the caption, closing one already open.</summary>
        public static void Start(string caption) => ProgressUtilities.ShowProgress(caption, true);

        public static void Finish() => ProgressUtilities.Hide();

        public static void ProgressStatus(string status) => ProgressUtilities.SetStatus(status);

        public static void ProgressComment(string comment) => ProgressUtilities.SetComment(comment);

        /// <summary>Restarts the counter with the number of steps to come.</summary>
        public static void ProgressInit(int maxCount) => ProgressUtilities.InitCounter(maxCount);

        public static void ProgressNext() => ProgressUtilities.IncrementProgressCounter();
    }
}
