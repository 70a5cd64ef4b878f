/*
 * Saved dismissal state for one survey, keyed by its URL's Base64 form.
 */
namespace LanmeNo.Survey.Model
{
    public class SurveyInfo
    {
        public string SurveyId = string.Empty;
        public DateTime? NextReminderTime;
        public bool DontShowAgain;
        public bool Completed;
    }
}
