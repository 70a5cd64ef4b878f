/*
 * Shows a modal dialog that lists the given Revit elements, one row each, with the export
 * configurations they can be mapped to. The window binds to its view model, runs ViewLoaded once
 * on first load and closes itself when the view model raises Close, passing the bool on as
 * DialogResult. ViewLoaded must run before Items exists. It reads the configurations from the
 * active location, creates and persists a default one when the repository holds none, and
 * preselects the file's default configuration when it is among them. Highlighting selects the rows
 * marked IsSelected in the model and refreshes the active view.
 */
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping
{
    /// <summary>
    /// Interaction logic for ExportConfigMappingView.xaml
    /// </summary>
    public partial class ExportConfigMappingView : Window
    {
        public ExportConfigMappingView(ExportConfigMappingViewModel vm )
        {
            InitializeComponent();
            DataContext = vm;
            // The handler removes itself, so ViewLoaded runs only on the first Loaded and not when
            // the window is loaded again.
            this.Loaded += this.MainView_Loaded;
            vm.Close += CloseView;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            this.Loaded -= this.MainView_Loaded;
        }

        private void CloseView(bool b)
        {
            // Setting DialogResult is only allowed on a window opened with ShowDialog, and the
            // value becomes the dialog's return value.
            DialogResult = b;
            ((ExportConfigMappingViewModel)DataContext).Close -= CloseView;
            Close();
        }
    }

    public class ExportConfigMappingViewModel : ViewModelBaseWithUIValidation
    {
        private System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<Element>> _items;
        public System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<Element>> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        private List<Element> _elements;


        private bool _anySelected;
        public bool AnySelected
        {
            get => _anySelected;
            set => SetProperty(ref _anySelected, value);
        }

        private object _selectedElement;
        public object SelectedElement
        {
            get => _selectedElement;
            set
            {
                SetProperty(ref _selectedElement, value);
                // Any non-null selection enables the highlight command through AnySelected.
                AnySelected = value != null;
            }
        }

        private LanmeNo.BimCore.Models.Parameters.ParamInfo _configurationParameter;

        private LanmeNo.ElementExtentions.DocumentContainer _docH;

        public RelayCommandWithRS HighlightElementsCommand { get; private set; }
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        private string _cncExportConfigurationParameterName;
        public ExportConfigMappingViewModel(LanmeNo.ElementExtentions.DocumentContainer docH, List<Element> elements, string cncExportConfigurationParameterName)
        {
            _docH = docH;
            _elements = elements;
            _cncExportConfigurationParameterName = cncExportConfigurationParameterName;
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
            HighlightElementsCommand = new RelayCommandWithRS(ExecuteHighlightElementsCommand, CanExecuteHighlightElementsCommand);
        }

        public override void ViewLoaded()
        {
            _configurationParameter = new LanmeNo.BimCore.Models.Parameters.ParamInfo(new LanmeNo.BimCore.Services.Parameters.ParameterValues.String.StringByParamValueProvider(new LanmeNo.BimCore.Services.Parameters.ParameterInstanceOrTypeByParameterNameProvider(_cncExportConfigurationParameterName)));

            var configRep = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
            var configurations = configRep.GetConfigBaseInfo();
            // Configurations?.Count() is null when the repository has no collection, and null == 0
            // is false, so a default is only created for an empty, non-null collection.
            if( configRep.Configurations?.Count() == 0)
            {
                var defaultConfig = new ExportConfiguration() { IsPredefinedConfig = true, ConfigurationName = "Default Configuration" };
                defaultConfig.Persist("Default Configuration");
                configurations.Add(defaultConfig);
            }
            // The first configuration is the fallback. With configurations A and B and a file
            // default whose GUID matches B, every row starts on B; with no match it starts on A,
            // and on null when the list is empty.
            var currentConfiguration = configurations.FirstOrDefault();
            var configurationDefForTheFile = configRep.GetDefaultConfig()?.Item;
            if (configurationDefForTheFile != null && configurations.Any(x => x.GUID == configurationDefForTheFile.GUID))
                currentConfiguration = configurations.Find(x => x.GUID == configurationDefForTheFile.GUID);

            var itemsList = new List<ExportConfigMappingEntryViewModel<Element>>();
            foreach (var element in _elements)
            {
                // A null aggregator means these rows publish no selection events, so highlighting
                // here reads IsSelected directly.
                itemsList.Add(new ExportConfigMappingEntryViewModel<Element>(null, element, configurations, currentConfiguration, _configurationParameter));
            }
            Items = new System.Collections.ObjectModel.ObservableCollection<ExportConfigMappingEntryViewModel<Element>>(itemsList);
        }

        private bool CanExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Any exception while checking yields false and disables the command.
                return !_uiErrors.Any() && AnySelected;
            }
            catch
            {

            }
            return false;
        }

        private void ExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // Items is only set by ViewLoaded. Any failure here, including a call made before
                // ViewLoaded, is reported in a message box rather than thrown.
                LanmeNo.ElementUtils.ViewUtils.ShowAndSelectElements(Items.Where(x => x.IsSelected).Select(x => x.E).ToList());
                _docH.RegenerateWithRefreshActiveView();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private bool CanExecuteOkCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            // VmResult is only set to Ok here, and the close command passes false and leaves it as
            // it was.
            this.VmResult = ViewModelResult.Ok;
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
