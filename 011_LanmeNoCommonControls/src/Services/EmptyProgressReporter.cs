/*
 * A progress reporter that reports nothing, for tasks run without a progress window.
 */
namespace LanmeNo.CommonControls.Services
{
    public class EmptyProgressReporter : IProgressReportService
    {
        public static EmptyProgressReporter Empty { get; } = new EmptyProgressReporter();

        public void Show(string caption, string message) { }
        public void SetPercentage(int done, int count) { }
        public void Reset() { }
        public void ProgressMarque() { }
        public void Hide() { }
    }
}
