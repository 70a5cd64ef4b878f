/*
 * Backs a settings window whose code-behind exposes bindable captions, preview images, 3D content
 * and configuration state, raising PropertyChanged by name so the XAML bindings refresh. After
 * construction one Init overload must run. The assembly-view overloads build a
 * ConfigManagerWithCommands and then the shared private Init, which creates the
 * DefaultFrameInfoWPF tree and makes it the DataContext. The framing overloads store the document
 * and beam caches and build a details or plain multi-configuration controller over the
 * configuration combo box and its buttons. Once InitFramingConfigurationWindow subscribes to
 * join-database changes, every listed configuration whose joins change is re-synced and persisted.
 * SetTitle composes the window title from host type, layer and configuration names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CommonControls.UI.View;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.HostLink;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Preload;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HelixToolkit.Wpf;
using Prism.Events;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using Point = System.Drawing.Point;
using RadioButton = System.Windows.Controls.RadioButton;

// ReSharper disable RedundantStringFormatCall

#pragma warning disable 1591
#pragma warning disable 67

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window,
        INotifyPropertyChanged,
        IBindCondigurationToFramingWindow

    {



        /// <summary>
        /// Visuals for the 3D preview; the setter swaps the whole collection and raises a
        /// notification so bindings pick up the new instance.
        /// </summary>
        private ObservableCollection<Visual3D> _Configuration3D = new ObservableCollection<Visual3D>();
        private ModelVisual3D _model3D = new ModelVisual3D();
        /// <summary>
        /// Resource key that the image getters use to load a default picture from the embedded
        /// resources when no image has been assigned yet.
        /// </summary>
        private string _defaultImageName = "OpeningFrame";
        /// <summary>
        /// Built eagerly for every window, for the wood configuration type with both remaining
        /// arguments null.
        /// </summary>
        private MarkConfig _markConf = MarkConfig.GetConfig(ConfigurationType.Wood, null, null);
        private AssemblyViewConfigVisibility _assemblyViewVisibilityConf = new AssemblyViewConfigVisibility();
        /// <summary>
        /// Column widths are read from the named XML file as soon as the window instance is
        /// created.
        /// </summary>
        private ColumnSizePeristance _ColumnSizes = ColumnSizePeristance.Get("WorkshopColumnSizes.xml");
        /// <summary>
        /// Backing field for SetDimensioningConfigsForAllFromFirst; the property setter runs its
        /// copy action without writing this field, so the getter keeps returning its initial false.
        /// </summary>
        private bool _setDimensioningConfigsForAllFromFirst = false;
        public string HelpURl = @"http://www.tools-help.example/framing/";
        /// <summary>
        /// Created only by the two public assembly-view Init overloads; it stays null for framing
        /// windows, which is why the shared Init checks it before touching it.
        /// </summary>
        private ConfigManagerWithCommands _configManager = null;

        private FrameHostType _ft;

        //Plugin configuration in case if object is frame host
        public IMultiConfigController _ConfigController;

        //Current plugin configuration, used to set current definition to model
        private FrameConfigurationInfo _currentConfiguration;

        //Current ranges
        private OpeningConfigurationRanges currentRanges;

        //Image with preview
        private ImageSource _imageFromForm;

        //Preview image
        private ImageSource _imageTypePreview;

        //Preview visible
        private bool imageTypePreviewVisible = false;

        //Assembly view Configurator
        private AssemblyViewSheetConfigItemVM _assembySheetConfigItemVM = null;
        /// <summary>
        /// Holds the tree model created in the shared Init; UpdateDetailsWithFrameUpdate reads and
        /// writes through it.
        /// </summary>
        private string _CurrentConfigName = "";
        private DefaultFrameInfoWPF _WPF = null;

        //Host Link Config
        private FrameHostTypesMegaConfig _frameHostTypesConfig = null;
        /// <summary>
        /// Backing fields for the host-link visibility flags; InitFramingConfigurationWindow turns
        /// the button flag on.
        /// </summary>
        private bool _hostLinkSettingsVisible;
        private bool _hostLinkButtonVisible;
        /// <summary>
        /// Both caches are set by InitDocumentAndBeams, which every framing and join Init calls
        /// first.
        /// </summary>
        private BeamTypesCahce _globalBeams;
        private BeamTypesCahce _globalDetails;

        //Nested openings
        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager OpeningConfigOrJoinedOpeningConfigController =
            null;

        private string currentRangesName = "";


        /// <summary>
        /// Passed by ref into the controller constructors, so the controller itself can store a
        /// refresh callback in this field.
        /// </summary>
        private Action<ConfigurationType, StructuralMaterialType> _RefreshControls;
        /// <summary>
        /// Checked in the framing Init right after the controller is built; when set, caption
        /// localization and the material handler are skipped.
        /// </summary>
        public bool FromWasClosedByMissingTypesReport;
        private CollectionView _MARKS = null;
        public bool DialogOrModlessResult;
        public Action<FrameConfigurationInfo> ConfigurationChanged;
        public Action<IXmlConfigurationBase, FrameConfigurationData> OpenningConfigurationChanged;
        private bool cellValueChanging;
        private Action _afterPick;
        /// <summary>
        /// Passed to Persist when an opening configuration is saved again after a join-database
        /// change.
        /// </summary>
        public FrameConfigurationData OpeningConfData;
        public CustomConnectionBase StudBlock;

        /// <summary>
        /// Loads preloaded resources, builds the XAML components, binds the Help command and hooks
        /// window closing. Any exception during set-up is caught and dropped, so the constructor
        /// never throws.
        /// </summary>
        public MainWindow(FrameHostType ft)
        {
            try
            {
                // Called before InitializeComponent so that whatever it prepares is in place when
                // the XAML is parsed; it is called again after the components exist.
                Preloader.Load();
                InitializeComponent();


                _ft = ft;

                var aa = new BoxVisual3D();

                Preloader.Load();
                var v = new SimpleFilteringView();

                // Routes ApplicationCommands.Help, whose standard gesture is F1, to the
                // CanHelpExecute and HelpExecuted handlers on this window.
                CommandBinding cb = new CommandBinding(ApplicationCommands.Help);
                cb.CanExecute += CanHelpExecute;
                cb.Executed += HelpExecuted;
                CommandBindings.Add(cb);

                // OnWindowClosing is wrapped through EventHandlerUtils.MakeWeakSpecial, with a
                // lambda that removes the wrapper from Closing so the helper can detach it.
                Closing += EventHandlerUtils.MakeWeakSpecial<CancelEventHandler>(OnWindowClosing, h => Closing -= h);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// First half of the non-structural caption, recomputed on every read from the global roof
        /// state.
        /// </summary>
        public string NonBearingWallsCaptionPartial
        {
            get { return GetNonBearingWallsCaptionPartial(); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNonBearingWallsCaptionPartial()
        {
            // In roof mode the roof caption replaces the non-structural frame-host caption.
            if (GLOBAL_STATE.IsRoof())
            {
                return Localization.GetString("globalCaptionRoofs");
            }

            return FramingLocalizationUtils.GetString("globalCaptionNonStructuralFrameHosts", "");
        }

        /// <summary>
        /// Joins the partial caption and the width caption, e.g. a partial of "Roofs" and a width
        /// caption of "Width" give "Roofs. Width:".
        /// </summary>
        public string NonBearingWallsCaption
        {
            get
            {
                string widthCaption = GetWidthCaption(ranges => ranges.NonBearingWalls);
                return NonBearingWallsCaptionPartial + ". " + widthCaption + ":";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetWidthCaption(Func<OpeningConfigurationRanges, ConfigurationRanges> wallRanges)
        {
            string caption = Localization.GetString("globalCaptionWidthOfOpenings");
            // The join-width caption is chosen only when ranges exist and the join type of the
            // given walls (NonBearingWalls or BearingWalls) is a valid opening-to-opening join;
            // otherwise the opening-width caption stays.
            if (currentRanges != null &&
                OpeningOpeningJoinTypeUtils.IsValidOpeningJoinType(wallRanges(currentRanges).OpeningToOpeningJoinType))
            {
                caption = Localization.GetString("globalCaptionWidthOfJoin");
            }

            return caption;
        }

        public string BearingWallsCaption
        {
            get
            {
                string widthCaption = GetWidthCaption(ranges => ranges.BearingWalls);
                return FramingLocalizationUtils.GetString("globalCaptionStructuralFrameHosts", "") + ". " + widthCaption + ":";
            }
        }

        /// <summary>
        /// Setting true copies the dimensioning template GUID of the first dimensionable created
        /// view to all the others and refreshes the preview. Setting false only raises the
        /// notification.
        /// </summary>
        public bool SetDimensioningConfigsForAllFromFirst
        {
            get { return _setDimensioningConfigsForAllFromFirst; }
            set
            {
                try
                {
                    if (value)
                    {
                        // First picks the first view that is created (as a normal or free view)
                        // and is dimensionable. Example: with views A (dimensionable), B (not
                        // created) and C (dimensionable), C receives A's GUID and B is left as is.
                        // First throws when no view matches, and the catch below absorbs it.
                        AssemblyViewConfigItem first = ConfigManager.ASSEMBLY_VIEWS.First(x =>
                            x.IsCreateViewOrCreateFreeView() && x.IsViewDimensionable());
                        if (first != null)
                        {
                            foreach (AssemblyViewConfigItem item in ConfigManager.ASSEMBLY_VIEWS)
                            {
                                if (item.IsCreateViewOrCreateFreeView() && item.IsViewDimensionable())
                                {
                                    item.DimensioningTemplate.DimensioningGUID.GUID =
                                        first.DimensioningTemplate.DimensioningGUID.GUID;
                                }
                            }

                            // Redraws the assembly preview so it shows the shared template.
                            PreviewAssemblyConfig();
                        }
                    }
                }
                catch
                {
                }

                // Raised whether the copy succeeded or not, so bound controls re-read the
                // property.
                OnPropertyChanged("SetDimensioningConfigsForAllFromFirst");
            }
        }

        public Document ProjectDocument { get; set; }

        public ConfigManagerWithCommands ConfigManager
        {
            get { return _configManager; }
            set { _configManager = value; }
        }

        /// <summary>
        /// Builds the window title from the given text, the host type's family name, the main layer
        /// function and the frame and opening configuration names. Without a frame only the
        /// display-name prefix is added. Example: "Frame" with family "Basic Wall", layer function
        /// Structure, a configuration-type description of "Wood" and configuration "Std" becomes
        /// "Frame. Basic Wall. Layer: Structure. Framing Configuration: Wood: Std", prefixed with
        /// the component display name.
        /// </summary>
        public void SetTitle(string title, Document doc = null, TotalFrame frame = null, FrameOpening opening = null)
        {
            if (frame != null)
            {
                try
                {
                    // The host is resolved with a null argument; when it is null the family-name
                    // part is skipped.
                    FramingHost host = frame.CommonWallFrameInfo.GetFrameHost(null);
                    if (host != null)
                    {
                        HostObjAttributes hostType = HostObjectUtilities.GetHostObjectType(host.ParentHost);
                        if (hostType != null)
                        {
                            string typeName = ParameterUtilsAc.GetParameterValueString(hostType,
                                BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
                            if (!string.IsNullOrWhiteSpace(typeName))
                            {
                                title = title + ". " + typeName;
                            }
                        }
                    }

                    if (frame.LayerInfo != null && frame.LayerInfo.MainLayer != null &&
                        frame.LayerInfo.MainLayer.Layer != null)
                    {
                        // The separator is added only to non-empty text, so a null or blank title
                        // starts directly with "Layer: ".
                        if (!string.IsNullOrWhiteSpace(title))
                        {
                            title += ". ";
                        }

                        title = title + "Layer: " + frame.LayerInfo.MainLayer.Layer.Function.ToString();
                    }

                    string configurationPart = ". Framing Configuration: " +
                                               EnumHellper.GetDescription(frame.GetConfigurationType());
                    configurationPart = configurationPart + ": " + frame.CommonWallFrameInfo.InitialConfigurationName;
                    // The opening part is appended only when an opening with a non-blank
                    // configuration name is given; its module type is looked up against
                    // ProjectDocument.
                    if (opening != null && !string.IsNullOrWhiteSpace(opening.InitialConfigurationName))
                    {
                        configurationPart = configurationPart + ". " +
                                            OpeningsFmModuleWriter.GetSingleOpeningFmModuleType(opening, ProjectDocument) +
                                            " Configuration: " + opening.InitialConfigurationName;
                    }

                    // The configuration part is added last, so an exception before this point
                    // keeps the parts already added and drops the rest.
                    title += configurationPart;
                }
                catch
                {
                }
            }

            // Runs for every call, including ones with no frame.
            Title = ConfigAppDomain.GetComponentDisplayName() + ". " + title;
        }

        /// <summary>
        /// The setter also raises both non-bearing caption names so bound captions re-read;
        /// BearingWallsCaption is not raised here.
        /// </summary>
        public FrameConfigurationInfo CurrentConfiguration
        {
            get { return _currentConfiguration; }
            set
            {
                _currentConfiguration = value;
                OnPropertyChanged("CurrentConfiguration");
                OnPropertyChanged("NonBearingWallsCaption");
                OnPropertyChanged("NonBearingWallsCaptionPartial");
            }
        }

        public ObservableCollection<Visual3D> Configuration3D
        {
            get { return _Configuration3D; }
            set
            {
                _Configuration3D = value;
                OnPropertyChanged("Configuration3D");
            }
        }

        public ModelVisual3D Model3D
        {
            get { return _model3D; }
            set
            {
                _model3D = value;
                OnPropertyChanged("Model3D");
            }
        }

        /// <summary>
        /// On the first read while unset, the default resource image is saved as PNG into a memory
        /// stream and converted to an ImageSource. Assigning through the property stores it and
        /// raises a notification, and later reads return the stored value.
        /// </summary>
        public ImageSource ImageFromForm
        {
            get
            {
                if (_imageFromForm == null)
                {
                    System.Drawing.Image image = (System.Drawing.Image)LanmeNo.Revit.FramingExtensions4D.Properties.Resources.ResourceManager.GetObject(_defaultImageName);
                    if (image != null)
                    {
                        Stream stream = new MemoryStream();
                        image.Save(stream, ImageFormat.Png);
                        stream.Position = 0;
                        ImageFromForm = new ImageSourceConverter().ConvertFrom(stream) as ImageSource;
                    }
                }

                return _imageFromForm;
            }
            set
            {
                _imageFromForm = value;
                OnPropertyChanged("ImageFromForm");
            }
        }

        /// <summary>
        /// Flag that drives the visibility of the type-preview image.
        /// </summary>
        public bool ImageTypePreviewVisible
        {
            get { return imageTypePreviewVisible; }
            set
            {
                imageTypePreviewVisible = value;
                OnPropertyChanged("ImageTypePreviewVisible");
            }
        }

        public ImageSource ImageTypePreview
        {
            get
            {
                if (_imageTypePreview == null)
                {
                    System.Drawing.Image image = (System.Drawing.Image)LanmeNo.Revit.FramingExtensions4D.Properties.Resources.ResourceManager.GetObject(_defaultImageName);
                    if (image != null)
                    {
                        Stream stream = new MemoryStream();
                        image.Save(stream, ImageFormat.Png);
                        stream.Position = 0;
                        ImageTypePreview = new ImageSourceConverter().ConvertFrom(stream) as ImageSource;
                    }
                }

                return _imageTypePreview;
            }
            set
            {
                _imageTypePreview = value;
                OnPropertyChanged("ImageTypePreview");
            }
        }

        public MarkConfig MarkConf
        {
            get { return _markConf; }
            set { _markConf = value; }
        }

        public AssemblyViewSheetConfigItemVM AssembySheetConfigItemVM
        {
            get { return _assembySheetConfigItemVM; }
            set { _assembySheetConfigItemVM = value; }
        }

        /// <summary>
        /// Public so collaborating classes can raise notifications for this window; the names are
        /// plain strings and must match binding paths exactly.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Replacing the tree model raises UpdateDetailsWithFrameUpdate rather than WPF, because
        /// that property reads its value through _WPF.
        /// </summary>
        public DefaultFrameInfoWPF WPF
        {
            get { return _WPF; }
            set
            {
                _WPF = value;
                OnPropertyChanged("UpdateDetailsWithFrameUpdate");
            }
        }

        public bool HostLinkSettingsVisible
        {
            get { return _hostLinkSettingsVisible; }
            set
            {
                _hostLinkSettingsVisible = value;
                OnPropertyChanged("HostLinkSettingsVisible");
            }
        }

        public bool HostLinkButtonVisible
        {
            get { return _hostLinkButtonVisible; }
            set
            {
                _hostLinkButtonVisible = value;
                OnPropertyChanged("HostLinkButtonVisible");
            }
        }

        /// <summary>
        /// Reads false when no tree model or no details configuration exists.
        /// </summary>
        public bool UpdateDetailsWithFrameUpdate
        {
            get
            {
                if (_WPF?.DetailsConfiguration == null)
                {
                    return false;
                }

                return _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate;
            }
            set
            {
                // Writing requires _WPF and its DetailsConfiguration to be non-null. A details
                // controller is then told of the change; for any other controller the as-cast
                // yields null and the call is skipped.
                _WPF.DetailsConfiguration.UpdateDetailsWithFrameUpdate = value;
                ((ConfigController as DetailsMultiConfigController))?.UpdateDetailsWithFrameUpdateChanged(value);
            }
        }

        public AssemblyViewConfigVisibility AssemblyViewVisibilityConf
        {
            get { return _assemblyViewVisibilityConf; }
            set { _assemblyViewVisibilityConf = value; }
        }

        public ColumnSizePeristance ColumnSizes
        {
            get { return _ColumnSizes; }
            set { _ColumnSizes = value; }
        }

        /// <summary>
        /// Builds the configuration manager from a configuration name before running the shared
        /// initialization.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc,
            string currentConfigurationName)
        {
            _configManager = new ConfigManagerWithCommands(this, doc, currentConfigurationName);
            Init(assemblyViewVisibilityConf, doc);
        }

        /// <summary>
        /// Builds the manager from an assembly-view instance configuration and then hides the save,
        /// save-as, rename, delete and configuration menu controls.
        /// </summary>
        public void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc,
            AssemblyViewInstanceConfig currentConfiguration)
        {
            _configManager = new ConfigManagerWithCommands(this, doc, currentConfiguration);
            Init(assemblyViewVisibilityConf, doc);
            SetButtonsVisibility(System.Windows.Visibility.Hidden);
        }

        private void SetButtonsVisibility(System.Windows.Visibility visibility)
        {
            btSaveA.Visibility = visibility;
            SaveAsMenuItem.Visibility = visibility;
            DeleteMenuItem.Visibility = visibility;
            RenameMenuItem.Visibility = visibility;
            ConfigButtonsMenu.Visibility = visibility;
        }

        /// <summary>
        /// Shared set-up: applies visibility options to the manager when one exists, refreshes the
        /// preview, creates the tree model and makes its TreeTabs the DataContext. Every later
        /// binding resolves against that object.
        /// </summary>
        private void Init(AssemblyViewConfigVisibility assemblyViewVisibilityConf, Document doc)
        {
            if (_configManager != null)
            {
                _configManager.ShowDimensionigWindow = assemblyViewVisibilityConf.ShowDimensionigWindow;
                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    assViewConfigBorder.Visibility = System.Windows.Visibility.Visible;
                    _configManager.IsSmartAssemblies = true;
                }

                // This assignment alone fixes IsSmartAssemblies, from the tool name only.
                _configManager.IsSmartAssemblies = assemblyViewVisibilityConf.ToolName == "SmartAssemblies";
                PreviewAssemblyConfig();
            }

            AssemblyViewVisibilityConf = assemblyViewVisibilityConf;
            ProjectDocument = doc;
            // Assigning through the property raises the notification for
            // UpdateDetailsWithFrameUpdate.
            WPF = new DefaultFrameInfoWPF(false, doc, _ft);
            DataContext = WPF.TreeTabs;
            // Selects the first list entry so the window opens with something shown.
            listBox.SelectedIndex = 0;
            if (_configManager != null)
            {
                if (assemblyViewVisibilityConf.MultiConfigurationVisible)
                {
                    assViewConfigBorder.Visibility = System.Windows.Visibility.Visible;
                }

                // The preview is rebuilt again now that the DataContext and tree model exist.
                PreviewAssemblyConfig();
            }
        }

        /// <summary>
        /// Sets up the window for a joined-opening configuration. WPF must already exist, that is,
        /// an earlier call to the shared Init, because the new controller is handed to it.
        /// </summary>
        public void InitWindowWindowJoin(FrameConfigurationData confData, Document doc, BeamTypesCahce beamCache,
            string activateConfguration, StructuralMaterialType mt,
            IBindCondigurationToFramingWindow bindConfigImplementation)
        {
            // Passes _globalDetails as it already stands, so the details cache set by an earlier
            // call is kept.
            InitDocumentAndBeams(doc, beamCache, _globalDetails);
            OpeningConfigOrJoinedOpeningConfigController = new JoinedOpeningConfigManager(confData, this, doc,
                activateConfguration, mt, _globalBeams, bindConfigImplementation);
            WPF.CC = OpeningConfigOrJoinedOpeningConfigController;
        }

        public void InitDocumentAndBeams(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            ProjectDocument = doc;
            _globalBeams = beamCache;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// Framing set-up: plain controller with a 170-wide tree column, a visible host-link
        /// button, host-link settings bound to the given configuration and a subscription to
        /// join-database change events.
        /// </summary>
        public void InitFramingConfigurationWindow(Document doc, BeamTypesCahce beamCache,
            BeamTypesCahce globalDetails, FrameHostTypesMegaConfig frameHostTypesConfig)
        {
            Init(doc, beamCache, globalDetails, false, null, null, 170);
            HostLinkButtonVisible = true;
            _frameHostTypesConfig = frameHostTypesConfig;
            HostLinkSettings.DataContext = frameHostTypesConfig;
            EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Subscribe(UpdateCustomFramingJoins);
        }

        /// <summary>
        /// Pushes a changed shared join definition into every configuration listed in the combo box
        /// and saves only those that changed. Nothing happens for a null definition or while the
        /// window is hidden.
        /// </summary>
        private void UpdateCustomFramingJoins(CustomConnectionBaseBase customJoinConfig)
        {
            if (customJoinConfig == null || !IsVisible)
            {
                return;
            }

            foreach (object item in cbConfigs.Items)
            {
                if (item is FrameConfigurationInfo frameConfig)
                {
                    List<CustomConnectionBase> blocks = ElementBlockUtils.GetAllBlocks(frameConfig);
                    bool changed = false;
                    foreach (CustomConnectionBase block in blocks)
                    {
                        // Uses |= rather than a short-circuiting or, so every block is updated
                        // even after an earlier one reports a change.
                        changed |= block.UpdateFromDatabase(customJoinConfig);
                    }

                    if (changed)
                    {
                        // Persisted once per configuration, and only if at least one block
                        // changed.
                        frameConfig.Persist("");
                    }
                }
                else if (item is FrameInfoOpeningConfig openingConfig)
                {
                    List<CustomConnectionBase> blocks = ElementBlockUtils.GetAllBlocks(openingConfig);
                    bool changed = false;
                    foreach (CustomConnectionBase block in blocks)
                    {
                        changed |= block.UpdateFromDatabase(customJoinConfig);
                    }

                    if (changed)
                    {
                        // Opening configurations are saved with OpeningConfData. The cached join
                        // repository for the definition's configuration folder is then reloaded so
                        // it reflects the new data.
                        openingConfig.Persist(OpeningConfData, "", false);
                        CachedCustomJoinVmRepository
                            .GetCachedRepository(CustomJoinVmRepository.GetConfigurationFolderName(customJoinConfig.Identity))
                            .ReLoad();
                    }
                }
            }
        }

        /// <summary>
        /// Main framing set-up: stores the document and caches, sizes the tree column and builds a
        /// details controller when initDetails is true, otherwise a plain one. Unless the
        /// missing-types flag is set, it then localizes captions and runs the material handler.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,
            bool initDetails = false, FrameDetailsConfigurationRepository detailsRepository = null,
            Func<string> getLastUsedConfigurationName = null, int ListViewTreeWidth = 230)
        {
            InitDocumentAndBeams(doc, beamCache, globalDetails);
            // Column 0 holds the configuration tree; its width comes from the argument, 230 by
            // default.
            grid.ColumnDefinitions[0].Width = new GridLength(ListViewTreeWidth);
            if (initDetails)
            {
                _ConfigController = new DetailsMultiConfigController(this, detailsRepository,
                    getLastUsedConfigurationName, doc, cbConfigs, btSave, btSaveAs, btRename, btDelete, beamCache,
                    globalDetails, ref _RefreshControls);
            }
            else
            {
                _ConfigController = new MultiConfigController(doc, cbConfigs, btSave, btSaveAs, btRename, btDelete,
                    beamCache, globalDetails, ref _RefreshControls);
                // Only the plain controller is handed to the opening-configuration tab, and only
                // when the tree model and tab already exist.
                _WPF?._commonOpeningConfigTab?.Create(_ConfigController as MultiConfigController);
            }

            if (FromWasClosedByMissingTypesReport)
            {
                return;
            }

            buttonOk.Content = Localization.GetString("globalCaptionSave");
            buttonCancel.Content = Localization.GetString("globalCaptionClose");
            labelMaterialType.Content = Localization.GetString("globalCaptionMaterial") + ": ";
            labelConfigType.Content = Localization.GetString("labelConfigurationType");
            labelConfiguration1.Content = Localization.GetString("globalCaptionConfigurationName");
            // Runs the material selection handler once directly, with null sender and arguments.
            CbMaterialType_OnSelectionChanged(null, null);
        }

        /// <summary>
        /// Returns the details controller's selection. With any other controller the as-cast yields
        /// null, the call throws, and the catch makes the method return null.
        /// </summary>
        public FrameDetailsConfiguration GetCurrentlySelectedConfiguration()
        {
            try
            {
                return (_ConfigController as DetailsMultiConfigController).GetCurrentlySelectedConfiguration();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns null when nothing is selected or the selection is not an opening configuration.
        /// </summary>
        public FrameInfoOpeningConfig GetCurrentOpeningConfiguration()
        {
            try
            {
                return cbConfigs.SelectedItem as FrameInfoOpeningConfig;
            }
            catch
            {
            }

            return null;
        }
    }
}
