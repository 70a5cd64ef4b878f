/*
 * Window that shows the survey, takes its view model as DataContext and closes when the view model
 * raises Close. A static instance, cleared on Closed, keeps at most one survey window on screen.
 */
using System.ComponentModel;
using System.Windows;
using LanmeNo.Survey.ViewModel;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Preload;
using Localization = Ac.Mui.Localization;

namespace LanmeNo.Survey.View
{
    public partial class SurveyView : Window
    {
        private static SurveyView? _surveyWindowInstance;
        
        public SurveyView(SurveyViewModel dataContext)
        {
            Preloader.Load();
            DataContext = dataContext;

            Closing += ViewClosing;
            Loaded += View_Loaded;
            dataContext.Close += CloseView;
            InitializeComponent();
        }

        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Set on Loaded, when the named button's parts exist; the second argument is the
            // fallback text.
            MoreOptionsButton.Toggle.Content = Localization.GetString("labelRemindMelater", "Remind Me Later");
        }

        private void ViewClosing(object? sender, CancelEventArgs e)
        {
            var viewModel = (ViewModelBaseWithUIValidation)DataContext;
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            // Unhooked first so the view model's close notification does not call back into this
            // window while it is already closing.
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }

        private void CloseView(bool b)
        {
            ((SurveyViewModel)DataContext).Close -= CloseView;
            Close();
        }

        public void ShowSurveyView()
        {
            if (_surveyWindowInstance == null)
            {
                _surveyWindowInstance = this;
                _surveyWindowInstance.Topmost = true;
                _surveyWindowInstance.Closed += (s, e) =>
                {
                    _surveyWindowInstance = null;
                };
                _surveyWindowInstance.Show();
            }
            else
            {
                // A second window built while one is open is never shown; the existing one is
                // brought forward.
                _surveyWindowInstance.Activate();
            }
        }
    }
}
