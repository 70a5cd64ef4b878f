/*
 * Root of the saved file; the list starts empty so entries can be added.
 */
namespace LanmeNo.Survey.Model
{
    public class UserSurveyData
    {
        public List<SurveyInfo> SurveyInfos = new List<SurveyInfo>();
    }
}
