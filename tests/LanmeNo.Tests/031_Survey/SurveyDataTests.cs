/*
 * Tests SurveyData's decision to offer a survey, and the SurveyViewModel built on top of it.
 * SurveyFor fills the survey's public properties and private fields by reflection. It then loads
 * stored answers from a per-test JSON file in a temp folder, which Dispose deletes.
 * UpdateDismissInfo writes the user's choices to that file. The tests read those choices back
 * directly, or through new instances pointed at the same path.
 */
using System;
using System.IO;
using System.Reflection;
using LanmeNo.Survey.BusinessLogic;
using LanmeNo.Survey.Model;
using LanmeNo.Survey.ViewModel;
using Newtonsoft.Json;
using Xunit;

namespace LanmeNo.Tests.Survey
{
    public class SurveyDataTests : IDisposable
    {
        private const string Url = "https://survey.example/cnc";
        /// <summary>
        /// A fresh GUID folder keeps each test's stored answers apart, since xUnit creates a new
        /// instance of the class for every test.
        /// </summary>
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "UserSurveyData.json");

        public void Dispose()
        {
            // The folder exists only if SurveyFor ran, so a test that never called it leaves
            // nothing to delete.
            if (Directory.Exists(Path.GetDirectoryName(_dataPath)))
                Directory.Delete(Path.GetDirectoryName(_dataPath), true);
        }

        // SurveyData finds its product only online, through a licence's subscription: this sets what
        // GetSurveyInfo sets for a product with a survey, and loads the user's answers from the test's file.
        private SurveyData SurveyFor(string url, string duration = "1")
        {
            var survey = new SurveyData();
            Directory.CreateDirectory(Path.GetDirectoryName(_dataPath));
            typeof(SurveyData).GetProperty(nameof(SurveyData.SurveyUrl)).SetValue(survey, url);
            typeof(SurveyData).GetProperty(nameof(SurveyData.SurveyDuration)).SetValue(survey, duration);
            typeof(SurveyData).GetProperty(nameof(SurveyData.SurveyName)).SetValue(survey, "CNC Export");
            typeof(SurveyData).GetProperty(nameof(SurveyData.SurveyText)).SetValue(survey, "Export;Nailing");
            // The id is computed only after the properties are set. A later test shows that a
            // changed URL leads to a separate stored answer.
            Field("_surveyId").SetValue(survey, Method("GetSurveyId").Invoke(survey, null));
            Field("_surveyDataPath").SetValue(survey, _dataPath);
            // Loading comes last, after the path is pointed at the test's file, so answers saved
            // there by an earlier instance are read back.
            Method("LoadUserSurveyData").Invoke(survey, null);
            return survey;
        }

        private static FieldInfo Field(string name) => typeof(SurveyData).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        private static MethodInfo Method(string name) => typeof(SurveyData).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void Without_licence_files_no_survey_is_offered()
        {
            var survey = new SurveyData();

            Assert.Equal(string.Empty, survey.SurveyUrl);
            Assert.False(survey.CanOpenSurveyView());
        }

        [Fact]
        public void New_survey_is_offered_until_the_user_declines_it_and_the_answer_is_kept_per_survey()
        {
            SurveyData survey = SurveyFor(Url);
            Assert.True(survey.CanOpenSurveyView());

            // Declining is saved to the file, so a freshly loaded instance with the same URL is
            // not offered the survey either. A survey with a different URL still is.
            survey.UpdateDismissInfo(null, true, false);

            Assert.False(survey.CanOpenSurveyView());
            Assert.False(SurveyFor(Url).CanOpenSurveyView());
            Assert.True(SurveyFor(Url + "/2025").CanOpenSurveyView());
        }

        [Fact]
        public void Survey_waits_for_its_reminder_time_and_stops_once_completed()
        {
            SurveyData survey = SurveyFor(Url);

            // A reminder an hour ahead holds the survey back. One a minute in the past lets it
            // show again, and marking it completed stops it for good.
            survey.UpdateDismissInfo(DateTime.Now.AddHours(1), false, false);
            Assert.False(survey.CanOpenSurveyView());

            survey.UpdateDismissInfo(DateTime.Now.AddMinutes(-1), false, false);
            Assert.True(survey.CanOpenSurveyView());

            survey.UpdateDismissInfo(null, false, true);
            Assert.False(survey.CanOpenSurveyView());
        }

        [Fact]
        public void View_model_words_the_survey_and_remind_later_stores_the_reminder_and_closes()
        {
            var viewModel = new SurveyViewModel(SurveyFor(Url));
            bool? closed = null;
            viewModel.Close += result => closed = result;

            // A duration of "1" is worded in the singular, while "5" below takes the plural.
            Assert.Equal("1 minute", viewModel.SurveyDuration);
            Assert.Equal(("Take ", " to tell us how you use our ", " tools. Your direct feedback will help us:"),
                (viewModel.PlainTextBefore, viewModel.PlainTextMiddle, viewModel.PlainTextAfter));
            // The semicolon-separated survey text becomes one bullet line per item.
            Assert.Equal("• Export\n• Nailing", viewModel.SurveyText);
            Assert.Equal("5 minutes", new SurveyViewModel(SurveyFor(Url, "5")).SurveyDuration);

            // The one-day reminder closes the view with true. It also writes a single record whose
            // reminder lies about 24 hours ahead, with neither dismissal flag set.
            viewModel.Set1DayCommand.Execute(null);

            Assert.True(closed);
            SurveyInfo saved = Assert.Single(JsonConvert.DeserializeObject<UserSurveyData>(File.ReadAllText(_dataPath)).SurveyInfos);
            // The lower bound of 23.9 hours allows for the time that passes between the command
            // and this check.
            Assert.InRange(saved.NextReminderTime.Value, DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24));
            Assert.False(saved.DontShowAgain || saved.Completed);
        }
    }
}
