/*
 * Holds the state of a partial WPF form class that works against a Revit document. That state is a
 * fixed frame host type, a types filter, and many view models and view-model managers for
 * openings, joins, noggings, details, ridge, plates, bracing and filtering. Most members are plain
 * fields or properties with pass-through getters and setters, so setting one only swaps the stored
 * reference and raises no change notification. Each form instance creates its own Prism event
 * aggregator as a shared event channel. The only constructor shown records just the host type and
 * the types filter; any readonly field can be set only by a constructor or field initializer of
 * this class.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using Group = Autodesk.Revit.DB.Group;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        #region variables

        /// <summary>
        /// Readonly, so the host type given to the constructor as ft stays fixed for the life of
        /// the form.
        /// </summary>
        private readonly FrameHostType _frameType;

        private DefaultFrameInfo _defaultsFrameInfo;

        /// <summary>
        /// Imports the Windows GDI function that releases a GDI object handle, such as a bitmap
        /// handle, and reports whether it succeeded. Being public and static, it can be called
        /// without a form instance.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Starts as wall-frame, wood-material tree info, so TreeInfo returns a usable object
        /// before anything is assigned to it. The setter can replace it later with info for another
        /// host or material.
        /// </summary>
        private TreeNodesInfoVM treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, StructuralMaterialType.Wood);

        public TreeNodesInfoVM TreeInfo
        {
            get => treeInfo;
            set => treeInfo = value;
        }

        /// <summary>
        /// Has no initializer, so TreeTabs returns null until something assigns a collection to it.
        /// </summary>
        private ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs;

        public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs
        {
            get => treeTabs;
            set => treeTabs = value;
        }

        #region OpeningsManagers

        private readonly OpeningVmsManager _openingVmsManager;
        private readonly JoindeOpeningVmsManager _joinedOpeningVmsManager;

        #endregion

        private CommonFramingSettingsVM commonSettingsVM;

        public CommonFramingSettingsVM CommonSettingsVm
        {
            get => commonSettingsVM;
            set => commonSettingsVM = value;
        }

        /// <summary>
        /// These two are public mutable fields rather than properties, so outside code can replace
        /// them directly.
        /// </summary>
        public InstanceToolSettingsVM instanceToolSettingsVM;
        public TypeToolSettingsVM typeToolSettingsVM;
        #region filtering

        private readonly FrameConfigurationsFilterVm _configurationsFilter;
        public FilterTypesVm _filterTypesVm;

        #endregion

        #region joins

        private readonly TJoinInfoVm tJoinInfo;

        #region FreeJoin

        private readonly FJoinsVmManager FreeJoinsManager;

        #endregion

        public readonly VJoinsVmManager VJoinsManager;
        public readonly LJoinsVmManager LJoinsManager;
        /// <summary>
        /// Declared nullable, so code that reads this manager should expect null.
        /// </summary>
        public TJoinsVmManager? TJoinsManager;

        #endregion

        #region noggings

        public NoggingInfoVmsManager StandartNoggingsManager;
        public NoggingInfoVmsManager VerticalNoggingsManager;
        public NoggingInfoVmsManager VerticalFreeNoggingsManager;
        private readonly NoggingInfoVmsManager CutOpeningNoggingsManager;
        /// <summary>
        /// Both refresh actions default to an empty lambda, so invoking them before a real action
        /// is assigned does nothing instead of throwing a NullReferenceException.
        /// </summary>
        public System.Action RefreshStandardNoggingManagers = () => { };
        public System.Action RefreshVerticalNoggingManagers = () => { };

        #endregion

        #region details

        public DetailOnStudVmManager DetailsOnStudManager;
        public DetailsOnPlateVmManager DetailsOnPlateManager;
        /// <summary>
        /// Like the manager below it, this is declared nullable and may be null when read.
        /// </summary>
        public DetailsOnPlateVmManager? HolesOnPlateManager;
        public AdditionalDetailVmManager? AdditionalDetailsManager;

        #endregion

        #region ridge

        private readonly RidgeVmsManager _ridgeVmsManager;

        #endregion

        #region plate

       private readonly PlateVmsManager _plateVmsManager;
        #endregion

        #region managers

        private TotalFrame _frame;

        public TotalFrame Frame
        {
            get => _frame;
            set => _frame = value;
        }

        private readonly Document _doc;

        /// <summary>
        /// Mode is a plain int, and its setter accepts any value without range checks.
        /// </summary>
        private int _mode;

        public int Mode
        {
            get => _mode;
            set => _mode = value;
        }

        private readonly FrameOpening _fOpening;
        private readonly DefaultOpeningFrameInfo _fOpeningSettings;

        private readonly TJoinInfo _tJoinInfooo;

        #endregion

        private AdditionalElementCreateData _additionlElementInfo;

        public AdditionalElementCreateData AdditionlElementInfo
        {
            get => _additionlElementInfo;
            set => _additionlElementInfo = value;
        }

        private AdditionalVerticalInfo _additionlVertElementInfo;

        public AdditionalVerticalInfo AdditionlVertElementInfo
        {
            get => _additionlVertElementInfo;
            set => _additionlVertElementInfo = value;
        }

        private readonly EndFrameSegment _endSegment;

        /// <summary>
        /// Nullable, so HorAdditionalElementInfoVm can return null.
        /// </summary>
        private NoggingBlockVm? _horAdditionalElementInfoVM;

        public NoggingBlockVm? HorAdditionalElementInfoVm
        {
            get => _horAdditionalElementInfoVM;
            set => _horAdditionalElementInfoVM = value;
        }

        /// <summary>
        /// Nullable, so VerAdditionalElementInfoVm can return null.
        /// </summary>
        private VerAdditionalElementVM? _verAdditionalElementInfoVM;

        public VerAdditionalElementVM? VerAdditionalElementInfoVm
        {
            get => _verAdditionalElementInfoVM;
            set => _verAdditionalElementInfoVM = value;
        }

        private readonly BracingInfoVM _bracingInfoVM;


        private readonly BracingInfoVM _bracingCornerInfoVM;

       
        private readonly BraceGroupSettingsVM _bracingGroupInfoVM;
        #endregion

        /// <summary>
        /// Created once per form object. Publishers and subscribers that use this aggregator share
        /// events only within the same form instance.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// Nullable, and exposed through FormMultiConfigController with a plain getter and setter.
        /// </summary>
        private IMultiConfigController? _formMultiConfigController;

        public IMultiConfigController? FormMultiConfigController
        {
            get => _formMultiConfigController;
            set => _formMultiConfigController = value;
        }

        public ITemporaryOpeningConfigOrOpeningToOpeningJoinManager CC;

        private readonly MainWindow _formWindow;

        /// <summary>
        /// Readonly delegate that takes a configuration type and a structural material type. It can
        /// be assigned only during construction.
        /// </summary>
        private readonly Action<ConfigurationType, StructuralMaterialType> _refreshControls;

        
        private readonly FrameInfoOpeningConfig _openingConfig;

        private readonly JoinedTrimmerVM _joinedTrimmerVM;
        private readonly JoinedBottomTrimmerVM _joinedBottomTrimmerVm;
        private readonly JoinedBottomTrimmerCustomVm _joinedBottomTrimmerCustomVm;
        private readonly JoinedOpeningConfig _joinedOpeningConfig;
        private readonly BothEndModifyVmManager _bothFrameEndsModifyVm;

        private readonly TypesFilter _typesFilter;

        public CommonOpeningConfigurationVM _commonOpeningConfigTab;

        private bool _valueChanging;


        /// <summary>
        /// Private, so instances can be created only by code inside this class. Field initializers
        /// run before this body, so TreeInfo already holds its wall-frame wood default and the
        /// refresh actions their no-op defaults. The body then stores only the types filter and the
        /// host type.
        /// </summary>
        private DefaultFrameInfoWPF(FrameHostType ft, TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
            _frameType = ft;
        }
    }
}
