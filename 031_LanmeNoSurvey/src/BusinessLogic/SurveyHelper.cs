/*
 * Builds the survey data and shows the survey window only when CanOpenSurveyView allows it; the
 * lookups run on the calling thread.
 */
using LanmeNo.Survey.View;
using LanmeNo.Survey.ViewModel;

namespace LanmeNo.Survey.BusinessLogic;

public class SurveyHelper
{
    private static SurveyHelper _instance;
    
    public static void InitializeSurvey()
    {
        _instance = new SurveyHelper();
        var survey = new SurveyData();
        if (survey.CanOpenSurveyView())
        {
            var surveyViewModel = new SurveyViewModel(survey);
            var surveyView = new SurveyView(surveyViewModel);
            surveyView.ShowSurveyView();
        }
    }
}
