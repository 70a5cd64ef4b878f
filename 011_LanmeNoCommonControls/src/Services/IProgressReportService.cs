/*
 * Reports the progress of a long task: shown with a caption and a message, advanced by the count of
 * items done, reset, switched to an endless (marquee) bar and hidden.
 */
namespace LanmeNo.CommonControls.Services
{
    public interface IProgressReportService
    {
        void Show(string caption, string message);
        void SetPercentage(int done, int count);
        void Reset();
        void ProgressMarque();
        void Hide();
    }
}
