/*
 * Turns a SurveyData into display text and commands for the survey window. The constructor formats
 * the duration, feature list and main sentence. Each command saves a dismissal choice through
 * SurveyData.UpdateDismissInfo, then closes the view.
 */
using System.Diagnostics;
using LanmeNo.Survey.BusinessLogic;
using LanmeNo.Wpf.Extensions.Base;
using Ac.Mui;

namespace LanmeNo.Survey.ViewModel;

public class SurveyViewModel: ViewModelBaseWithUIValidation
{
    private string _surveyUrl;

    private SurveyData _surveyData;

    public string SurveyDuration { get; set; }
    
    public string PlainTextBefore { get; private set; }
    
    public string PlainTextMiddle { get; private set; }
    
    public string PlainTextAfter { get; private set; }

    public string SurveyText { get; set; }

    public RelayCommand OpenSurveyLink { get; private set; }
    
    public RelayCommand Set1HourCommand { get; private set; }
    
    public RelayCommand Set1DayCommand { get; private set; }
        
    public RelayCommand Set1WeekCommand { get; private set; }
        
    public RelayCommand SetDoNotShowCommand { get; private set; }
    
    public string SurveyName { get; set; } = string.Empty;
    
    public string ToolLogo { get; set; } = string.Empty;
    
    public SurveyViewModel(SurveyData surveyData)
    {
        _surveyData = surveyData;
        _surveyUrl = _surveyData.SurveyUrl;
        ToolLogo = surveyData.IconUrl;
        SurveyDuration = FormatDurationText(surveyData.SurveyDuration);
        SurveyName = surveyData.SurveyName;
        SurveyText = FormatFeatureText(surveyData.SurveyText);
        
        // Must run after SurveyDuration and SurveyName are set, because it splits on their values.
        FormatMainText();
        
        OpenSurveyLink = new RelayCommand(ExecuteOpenSurveyLinkCommand);
        Set1HourCommand = new RelayCommand(ExecuteSet1HourCommand);
        Set1DayCommand = new RelayCommand(ExecuteSet1DayCommand);
        Set1WeekCommand = new RelayCommand(ExecuteSet1WeekCommand);
        SetDoNotShowCommand = new RelayCommand(ExecuteSetDoNotShowCommand);
    }

    private string FormatDurationText(string surveyDuration)
    {
        // Only the exact text "1" is singular: "1" gives "1 minute", "5" gives "5 minutes".
        string minute = surveyDuration == "1" ? Localization.GetString("labelMinute", "minute") : Localization.GetString("labelMinutes", "minutes");
        return surveyDuration + " " + minute;
    }
    
    private void FormatMainText()
    {
        // Named or numbered placeholders are filled, then the text is split on the filled values
        // so the view can style them apart. Example: "3 minutes" and "Foo" give "Take ", " to tell
        // us how you use our " and " tools. Your direct feedback will help us:".
        var textAndStyles = Localization.GetString("labelFeedbackText", $"Take {SurveyDuration} to tell us how you use our {SurveyName} tools. Your direct feedback will help us:").Replace("{SurveyDuration}", SurveyDuration).Replace("{SurveyName}", SurveyName).Replace("{0}", SurveyDuration).Replace("{1}", SurveyName).Split(new[] { SurveyDuration, SurveyName }, StringSplitOptions.None);
        // Any other count, such as a value occurring twice, leaves all three parts null.
        if (textAndStyles.Length == 3)
        {
            PlainTextBefore = textAndStyles[0];
            PlainTextMiddle = textAndStyles[1];
            PlainTextAfter = textAndStyles[2];
        }
        else if (textAndStyles.Length == 2)
        {
            // Only one value was found, so the middle part stays null.
            PlainTextBefore = textAndStyles[0];
            PlainTextAfter = textAndStyles[1];
        }
    }
    
    private string FormatFeatureText(string baseFeatureText)
    {
        string formattedFeatures = "• " + baseFeatureText;
        // Example: "Fast;Easy" becomes "• Fast" and "• Easy" on separate lines.
        formattedFeatures = formattedFeatures.Replace(";", "\n• ");

        return formattedFeatures;
    }
    
    private void ExecuteOpenSurveyLinkCommand(object obj)
    {
        // Only absolute http or https URLs are passed to the shell's default handler.
        if (!string.IsNullOrEmpty(_surveyUrl)
            && Uri.TryCreate(_surveyUrl, UriKind.Absolute, out Uri? surveyUri)
            && (surveyUri.Scheme == Uri.UriSchemeHttps || surveyUri.Scheme == Uri.UriSchemeHttp))
        {
            Process.Start(new ProcessStartInfo { FileName = surveyUri.AbsoluteUri, UseShellExecute = true });
        }
        // Marked completed and never shown again even when no URL was opened.
        UpdateDismissInfo(null, true, true);
    }
    
    private void ExecuteSet1HourCommand(object obj)
    {
        // Local time, matching the DateTime.Now check in CanOpenSurveyView.
        DateTime hourLater = DateTime.Now.AddHours(1);
        UpdateDismissInfo(hourLater, false, false);
    }
    
    private void ExecuteSet1DayCommand(object obj)
    {
        DateTime dayLater = DateTime.Now.AddHours(24);
        UpdateDismissInfo(dayLater, false, false);
    }
    
    private void ExecuteSet1WeekCommand(object obj)
    {
        DateTime weekLater = DateTime.Now.AddHours(24 * 7);
        UpdateDismissInfo(weekLater, false, false);
    }
    
    private void ExecuteSetDoNotShowCommand(object obj)
    {
        // Hidden for good but not marked completed.
        UpdateDismissInfo(null, true, false);
    }

    private void UpdateDismissInfo(DateTime? nextReminderTime, bool dontShowAgain, bool completed)
    {
        _surveyData.UpdateDismissInfo(nextReminderTime, dontShowAgain, completed);
        // The choice is saved before the view is asked to close.
        CloseView(true);
    }
}
