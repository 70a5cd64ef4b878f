/*
 * The add-in's one progress indicator, shared by all long-running commands. It keeps what the
 * progress window shows: whether it is shown, its caption, status and comment lines, and a
 * counter that advances from 0 to the maximum given by ProgressInit, or runs as a marquee when no
 * count is known. The window itself (a desktop UI) is not part of this build; the state is.
 */
namespace LanmeNo.ProgressBar
{
    public static class Progress
    {
        public static bool IsShown { get; private set; }
        public static string Caption { get; private set; }
        public static string Status { get; private set; }
        public static string Comment { get; private set; }
        public static bool IsMarquee { get; private set; }
        public static bool IsCancelable { get; private set; }
        public static int Maximum { get; private set; }
        public static int Value { get; private set; }

        public static void Show(string caption, bool isMarquee, bool isCanceleble)
        {
            Caption = caption;
            IsMarquee = isMarquee;
            IsCancelable = isCanceleble;
            Status = Comment = string.Empty;
            Value = Maximum = 0;
            IsShown = true;
        }

        /// <summary>A marquee progress with no caption, not cancelable.</summary>
        public static void Show() => Show(string.Empty, true, false);

        public static void Show(string caption) => Show(caption, true, false);

        public static void Show(string caption, bool isMarquee) => Show(caption, isMarquee, false);

        public static void Show(bool isMarquee, bool isCanceleble = false) => Show(string.Empty, isMarquee, isCanceleble);

        /// <summary>The owner window only places the progress window; the state is the same.</summary>
        public static void Show(string caption, bool isMarquee, System.Windows.Forms.IWin32Window owner) => Show(caption, isMarquee, false);

        /// <summary>Makes the shown progress not cancelable.</summary>
        public static void HideCancelButton() => IsCancelable = false;

        /// <summary>Makes the shown progress cancelable.</summary>
        public static void ShowCancelButton() => IsCancelable = true;

        /// <summary>
        /// force also hides a progress that was opened as not cancelable; showConfirmation lets the user
        /// see the finished progress before it closes. Here there is no window: all end the same way.
        /// </summary>
        public static void Hide(bool force = false, bool showConfirmation = false)
        {
            IsShown = false;
        }

        /// <summary>Shows again a progress that was hidden (for a dialog), with the caption, status and count it had.</summary>
        public static void Reveal()
        {
            IsShown = true;
        }

        /// <summary>
        /// Switches from marquee to a counted progress of count steps.
        /// </summary>
        public static void ProgressInit(int count)
        {
            Maximum = count;
            Value = 0;
            IsMarquee = false;
        }

        /// <summary>
        /// Advances one step, never past the maximum.
        /// </summary>
        public static void ProgressNext()
        {
            if (Value < Maximum)
                Value++;
        }

        public static void ProgressMargue()
        {
            IsMarquee = true;
        }

        public static void SetStatus(string status)
        {
            Status = status;
        }

        public static void SetComment(string comment)
        {
            Comment = comment;
        }

        /// <summary>The window shows itself while the progress is shown.</summary>
        public static bool IsVisible => IsShown;

        /// <summary>Set when the user cancels from the window; with no window here nobody can, so it stays false.</summary>
        public static bool WasTerminatedByUser { get; set; }

        /// <summary>The percentage as text, when a caller gives it that way.</summary>
        public static string PercentageText { get; private set; }

        /// <summary>Raises the window above others; the window is not part of this build.</summary>
        public static void BringToFront()
        {
        }

        public static void SetTitle(string title)
        {
            Caption = title;
        }

        /// <summary>Shows current of total as a counted progress.</summary>
        public static void SetProgressPercentage(int current, int total)
        {
            Maximum = total;
            Value = current;
            IsMarquee = false;
        }

        public static void SetProgressPercentage(string progress)
        {
            PercentageText = progress;
        }
    }
}
