/*
 * Builds a tree of rule parameters from one ToolSettings object, lets the user edit them, and
 * copies the edited values back into that object. CreateRuleParameters fills a single top-level
 * group. That group's ValueObject holds sub-group entries, each wrapping its own collection of
 * on/off or numeric parameters. Every leaf is also appended to the flat _allParameters list, and
 * all later lookups go by parameter Name through that list. PropertyChangedMy reacts to edits,
 * ShowHideSettings flips the advanced options each time it runs, and UpdateFromRuleParameters
 * writes the values into Base. CreateRuleParameters has to run before any of the other methods,
 * because it creates the collections they read.
 */
#region Usings

using System;
using System.Linq;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig {
  /// <summary>
  /// Wraps one ToolSettings instance (_base), which is both the source of every initial value and
  /// the target of UpdateFromRuleParameters. In this class _base is only assigned to in the Update
  /// methods, so edits stay in the parameters until UpdateFromRuleParameters is called.
  /// </summary>
  public class TypeToolSettingsVM : IRuleParameterExtendedProvider, System.ComponentModel.INotifyPropertyChanged {
    private ToolSettings _base;
    /// <summary>
    /// Holds exactly one entry after a successful CreateRuleParameters: the top-level group. The
    /// nested groups and leaves are reached through that group's ValueObject.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    /// <summary>
    /// Flat list of every leaf parameter, gathered by AddToAllParameters. The group entries
    /// themselves are never added here, so a name lookup for a group name finds nothing.
    /// GetShowOrHide, SetVisibility, PropertyChangedMy and the Update methods all search this list.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _allParameters;

    #region Properties
    /// <summary>
    /// External callback that PropertyChangedMy calls for every change coming from a
    /// RuleParameterExtended. CreateTypeAllowToRenameType also calls it once, with null event args,
    /// so receivers must accept a null second argument. XmlIgnore keeps this field out of
    /// XmlSerializer output.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler;

    /// <summary>
    /// Group entries kept as fields so ShowHideSettings can change their IsVisible after creation.
    /// The other groups are local to CreateRuleParameters and keep the visibility they were created
    /// with.
    /// </summary>
    private RuleParameterExtended _typeParametersMiscGroup;
    private RuleParameterExtended _typeParametersOptimizationGroup;
    private RuleParameterExtended _typeParametersZJustificationGroup;
    private RuleParameterExtended _typeParametersVirtualLayersGroup;
    private RuleParameterExtended _typeParametersRoofFramingOptionsGroup;
    private RuleParameterExtended _typeParametersCreateNewTypesGroup;
    private RuleParameterExtended _typeParametersAllowToRenameTypesGroup;
    private RuleParameterExtended _typeParametersCustomStudOptionsGroup;
    /// <summary>
    /// Receives the boolean value of the activateTypesFilter parameter each time it changes;
    /// PropertyChangedMy null-checks it before the call.
    /// </summary>
    private Action<bool> _showHideTypesFilterTab;
    /// <summary>
    /// Built from the document in the constructor. It supplies the initial values of the two
    /// project-level virtual layer options and is told about changes after write-back.
    /// </summary>
    private ProjectVirtualLayerSettingsManager _projectVirtualLayerSettingsManager;

    public ToolSettings Base {
      get { return _base; }
      set { _base = value; }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters {
      get { return _ruleParameters; }
      set { _ruleParameters = value; }
    }

    /// <summary>
    /// The getter always returns the localized caption and the setter discards its value. TAG
    /// returns the same text.
    /// </summary>
    public string GroupName {
      get { return Localization.GetString("globalCaptionModifySettings", "Modify Settings"); }
      set { }
    }

    [System.Xml.Serialization.XmlIgnore]
    public bool IsVisible {
      get { return _isVisible; }
      set { _isVisible = value; }
    }

    [System.Xml.Serialization.XmlIgnore]
    public string TAG {
      get { return GroupName; }
      set { }
    }

    public string DisplayName { get; set; }
    private bool _isVisible = true;
    /// <summary>
    /// Starts at INVALID. Only the StudsType setter changes it.
    /// </summary>
    private StudType _studsType = StudType.INVALID;

    public StudType StudsType {
      get { return _studsType; }
      set { _studsType = value; }
    }
    #endregion

    /// <summary>
    /// Only stores its arguments and creates the virtual layer manager. No parameters exist until
    /// CreateRuleParameters is called, so ShowHideSettings or UpdateFromRuleParameters called
    /// earlier would work on null collections.
    /// </summary>
    public TypeToolSettingsVM(ToolSettings toolSettings, Document doc, Action<bool> showHideTypesFilterTab) {
      _showHideTypesFilterTab = showHideTypesFilterTab;
      _base = toolSettings;
      _projectVirtualLayerSettingsManager = new ProjectVirtualLayerSettingsManager(doc);
    }

    #region Create Parameters

    /// <summary>
    /// Rebuilds the whole parameter tree on every call and replaces both lists with new ones, so
    /// earlier references to RuleParameters no longer receive new items. If anything inside the try
    /// throws, the exception is swallowed and building stops with whatever was added so far.
    /// ShowHideSettings still runs afterwards.
    /// </summary>
    public void CreateRuleParameters(Document doc, StructuralMaterialType mt, bool isInstanceSettings = false) {
      try {
        _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        _allParameters = new ObservableCollectionEx<RuleParameterExtended>();


        ObservableCollectionEx<RuleParameterExtended> typeParameters = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersRoofFramingOptions = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersCreateNewTypes = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersCustomStudOptions = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersAllowToRenameTypes = new ObservableCollectionEx<RuleParameterExtended>();
        ObservableCollectionEx<RuleParameterExtended> typeParametersVirtualLayers = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersFrameProblemsResolutions = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersAssembly = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersAssemblySecond = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersMisc = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersOptimization = new ObservableCollectionEx<RuleParameterExtended>();

        ObservableCollectionEx<RuleParameterExtended> typeParametersZJustification = new ObservableCollectionEx<RuleParameterExtended>();

        // The only entry that ends up in _ruleParameters. Its ValueObject is the typeParameters
        // collection, which holds the sub-group entries created below.
        RuleParameterExtended typeParametersGroup = new RuleParameterExtended()
                                                      {Name = "typeParameters_Rule", Caption = Localization.GetString("globalCaptionCommonSettingsForAllConfigurations", "Common Settings for All Configurations"), ValueObject = typeParameters};

        _typeParametersVirtualLayersGroup = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "typeParametersVirtualLayers_Rule", Caption = "", ValueObject = typeParametersVirtualLayers};

        // Roof framing options are shown only when the global state reports a floor or roof tool.
        // The create-new-types group on the next statement is shown only for the steel tool.
        _typeParametersRoofFramingOptionsGroup = new RuleParameterExtended() {ToolTipDescription = "Green", IsVisible = GLOBAL_STATE.IsFloorRoof(), Caption = " ", Name = "_typeParametersRoofFramingOptionsGroup", ValueObject = typeParametersRoofFramingOptions};

        _typeParametersCreateNewTypesGroup = new RuleParameterExtended() {ToolTipDescription = "Green", IsVisible = GLOBAL_STATE.IsSteelTool(), Caption = " ", Name = "_typeParametersCreateNewTypesGroup", ValueObject = typeParametersCreateNewTypes};

        _typeParametersCustomStudOptionsGroup = new RuleParameterExtended() {ToolTipDescription = "Green", Caption = " ", Name = "_typeParametersCustomStudOptionsGroup", ValueObject = typeParametersCustomStudOptions};

        _typeParametersAllowToRenameTypesGroup = new RuleParameterExtended() {ToolTipDescription = "Green", Caption = " ", Name = "_typeParametersAllowToRenameTypesGroup", ValueObject = typeParametersAllowToRenameTypes};

        var typeParametersFrameProblemsResolutionsGroup = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "typeParametersFrameProblemsResolutionsGroup", Caption = "", ValueObject = typeParametersFrameProblemsResolutions};

        var typeParametersAssemblyGroup = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "typeParametersAssemblyGroup_Rule", Caption = "", ValueObject = typeParametersAssembly};

        var typeParametersAssemblyGroupSecond = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "typeParametersAssemblyGroupSecond_Rule", Caption = "", ValueObject = typeParametersAssemblySecond};

        _typeParametersMiscGroup = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "typeParametersMiscGroup_Rule", Caption = "", ValueObject = typeParametersMisc};
        // The optimization group starts hidden. ShowHideSettings later sets its visibility to the
        // show/hide state.
        _typeParametersOptimizationGroup = new RuleParameterExtended() {ToolTipDescription = "Green", Name = "typeParametersOptimizationGroup", Caption = "", ValueObject = typeParametersOptimization, IsVisible = false};

        _typeParametersZJustificationGroup = new RuleParameterExtended() {ToolTipDescription = "Black", Name = "_typeParametersZJustificationGroup", Caption = "", ValueObject = typeParametersZJustification};

        // Routes change notifications from these collections to PropertyChangedMy, either as a
        // weak handler or as a direct one. In the weak case, the lambda given to MakeWeakSpecial
        // removes the handler from the same collection it was attached to. The misc, optimization
        // and Z justification collections are not in this list, so edits there do not reach
        // PropertyChangedMy through these subscriptions.
        if (GLOBAL_SETTINGS.USE_WEAK_EVENTS) {
          _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
          typeParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParameters.PropertyChanged -= h));
          typeParametersAssembly.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersAssembly.PropertyChanged -= h));
          typeParametersAssemblySecond.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersAssemblySecond.PropertyChanged -= h));
          typeParametersRoofFramingOptions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersRoofFramingOptions.PropertyChanged -= h));
          typeParametersCreateNewTypes.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersCreateNewTypes.PropertyChanged -= h));
          typeParametersCustomStudOptions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersCustomStudOptions.PropertyChanged -= h));
          typeParametersAllowToRenameTypes.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersAllowToRenameTypes.PropertyChanged -= h));
          typeParametersVirtualLayers.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersVirtualLayers.PropertyChanged -= h));
          typeParametersFrameProblemsResolutions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(PropertyChangedMy, h => typeParametersFrameProblemsResolutions.PropertyChanged -= h));
        }
        else {
          _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersAssembly.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersAssemblySecond.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersRoofFramingOptions.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersCreateNewTypes.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersCustomStudOptions.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersAllowToRenameTypes.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersVirtualLayers.SetPropertyChangedEventHandler(PropertyChangedMy);
          typeParametersFrameProblemsResolutions.SetPropertyChangedEventHandler(PropertyChangedMy);
        }

        // The order of these Add calls sets the order of the sub-groups inside typeParameters. The
        // groups are added while their collections are still empty. Each group holds a reference
        // to its collection object, so the items the Create methods add below appear inside it.
        typeParameters.Add(_typeParametersCreateNewTypesGroup);
        typeParameters.Add(_typeParametersCustomStudOptionsGroup);
        typeParameters.Add(_typeParametersAllowToRenameTypesGroup);
        typeParameters.Add(_typeParametersRoofFramingOptionsGroup);
        typeParameters.Add(_typeParametersZJustificationGroup);
        typeParameters.Add(_typeParametersVirtualLayersGroup);
        typeParameters.Add(typeParametersFrameProblemsResolutionsGroup);
        typeParameters.Add(typeParametersAssemblyGroup);
        typeParameters.Add(typeParametersAssemblyGroupSecond);
        typeParameters.Add(_typeParametersMiscGroup);
        typeParameters.Add(_typeParametersOptimizationGroup);
        // Each Create method fills one collection and then appends its items to _allParameters, so
        // the call order decides the order in _allParameters. Lookups there use FirstOrDefault, so
        // if two parameters shared a name, the one added first would be found.
        CreateTypeParametersAssembly(typeParametersAssembly, typeParametersAssemblySecond, doc);

        CreateTypeParametersVirtualLayers(typeParametersVirtualLayers);

        CreateTypeRoofFramingOptions(typeParametersRoofFramingOptions);

        CreateTypeCreateNewType(typeParametersCreateNewTypes);

        CreateStudOptionsParameters(typeParametersCustomStudOptions);

        CreateTypeAllowToRenameType(typeParametersAllowToRenameTypes);

        CreateTypeParametersResolveFrameProblemsResolutions(typeParametersFrameProblemsResolutions);

        CreateTypeParametersMisc(doc, mt, typeParametersMisc);

        CreateTypeParametersOptimization(doc, mt, typeParametersOptimization);

        CreateTypeParametersZJustification(typeParametersZJustification);

        // Added last, so _ruleParameters stays empty when any step above throws.
        _ruleParameters.Add(typeParametersGroup);
      }
      catch {
        // ignored
      }


      // Runs even after a failed build. On the first call after building, OpenAllSettingsRule is
      // still hidden, so GetShowOrHide returns true and the advanced options are shown.
      ShowHideSettings();
    }

    /// <summary>
    /// The frame-problem options come entirely from ResolveFramingQuestions, which fills the given
    /// collection. Whatever it added is then copied into _allParameters so that PropertyChangedMy
    /// and the write-back can find it by name.
    /// </summary>
    private void CreateTypeParametersResolveFrameProblemsResolutions(ObservableCollectionEx<RuleParameterExtended> typeParametersFrameProblemsResolutions) {
      _base.ResolveFramingQuestions.CreateRuleParameters(typeParametersFrameProblemsResolutions);

      AddToAllParameters(typeParametersFrameProblemsResolutions);
    }

    /// <summary>
    /// Fills the misc group. Most entries start hidden, and ShowHideSettings shows or hides them by
    /// name. The doc argument is not read here.
    /// </summary>
    private void CreateTypeParametersMisc(Document doc, StructuralMaterialType mt, ObservableCollectionEx<RuleParameterExtended> typeParametersMisc) {
      // The split option exists only for wood. For other materials no parameter of that name is
      // created, so SetVisibility skips the name and UpdateBoolean leaves
      // _base.SplitTopBottomPlatesPerpendicular unchanged.
      if (mt == StructuralMaterialType.Wood) {
        var splitTopBottomPlatesPerpendicular = new RuleParameterExtended();
        splitTopBottomPlatesPerpendicular.Name = "SplitTopBottomPlatesPerpendicular_Rule";
        splitTopBottomPlatesPerpendicular.Caption = FramingLocalizationUtils.GetString("globalCaptionSplitTopBottomPlatesPerpendicular", "");
        // Convert.ToString on a bool yields "True" or "False". SetDataType(bool) on the next line
        // marks how that string is to be read back.
        splitTopBottomPlatesPerpendicular.ValueString = Convert.ToString(_base.SplitTopBottomPlatesPerpendicular);
        splitTopBottomPlatesPerpendicular.SetDataType(typeof(bool));

        typeParametersMisc.Add(splitTopBottomPlatesPerpendicular);
      }

      var extendAnalyticalLines = new RuleParameterExtended();
      // Visible only for the steel tool, and then only for walls or when OPEN_ALL_TREE is set. For
      // example, a steel floor without OPEN_ALL_TREE gives false, and any non-steel tool gives
      // false. This parameter is not in ShowHideSettings' name list, but the misc group it lives
      // in is.
      extendAnalyticalLines.IsVisible = (GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsSteelTool()) || (GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.OPEN_ALL_TREE);
      extendAnalyticalLines.Name = "ExtendAnalyticalLines_Rule";
      extendAnalyticalLines.Caption = Localization.GetString("globalCaptionExtendAnalyticalLines");
      extendAnalyticalLines.ValueString = Convert.ToString(_base.ExtendAnalyticalLines);
      extendAnalyticalLines.SetDataType(typeof(bool));

      typeParametersMisc.Add(extendAnalyticalLines);

      // A double-valued option, in contrast to the booleans around it. It starts hidden and is
      // written back through UpdateDouble, which keeps the old value when the text cannot be read.
      var thinLongOpeningWithOnlyCrriplesWidthToHeightRatio = new RuleParameterExtended() {Name = "thinLongOpeningWithOnlyCrriplesWidthToHeightRatio", Caption = Localization.GetString("globalCaptionThinLongOpeningOnlyWithCripples"), ValueString = Convert.ToString(_base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio), IsVisible = false};
      thinLongOpeningWithOnlyCrriplesWidthToHeightRatio.SetDataType(typeof(double));

      typeParametersMisc.Add(thinLongOpeningWithOnlyCrriplesWidthToHeightRatio);

      // Besides carrying _base.OpenAllSettings, this parameter's IsVisible flag is the show/hide
      // state itself. GetShowOrHide reads it and ShowHideSettings sets it, so it must start hidden
      // for the first toggle to show the advanced options.
      var openAllSettings = new RuleParameterExtended();
      openAllSettings.Name = "OpenAllSettingsRule";
      openAllSettings.Caption = "OPEN ALL SETTINGS";
      openAllSettings.ValueString = Convert.ToString(_base.OpenAllSettings);
      openAllSettings.SetDataType(typeof(bool));
      openAllSettings.IsVisible = false;


      typeParametersMisc.Add(openAllSettings);

      // This and the following hidden options appear in ShowHideSettings' name list. They become
      // visible only when the advanced options are shown, and their names must match those strings
      // and the Update methods character for character.
      var flipHandForDetail = new RuleParameterExtended();
      flipHandForDetail.Name = "flipHandForDetailRule";
      flipHandForDetail.Caption = Localization.GetString("globalCaptionFlipHandForStrConn");
      flipHandForDetail.ValueString = Convert.ToString(_base.FlipHandForStructuralConnection);
      flipHandForDetail.SetDataType(typeof(bool));
      flipHandForDetail.IsVisible = false;

      typeParametersMisc.Add(flipHandForDetail);

      var filterDetailsByMaterial = new RuleParameterExtended();
      filterDetailsByMaterial.Name = "filerDetailsByMaterial";
      filterDetailsByMaterial.Caption = Localization.GetString("globalCaptionFilterStrConnectionsByMaterial");
      filterDetailsByMaterial.ValueString = Convert.ToString(_base.FilterDetailsByMaterial);
      filterDetailsByMaterial.SetDataType(typeof(bool));
      filterDetailsByMaterial.IsVisible = false;

      typeParametersMisc.Add(filterDetailsByMaterial);


      var ruleJoinTopBottomPlateToSideWithEndPoints = new RuleParameterExtended();
      ruleJoinTopBottomPlateToSideWithEndPoints.Name = "ruleJoinTopBottomPlateToSideWithEndPoints";
      ruleJoinTopBottomPlateToSideWithEndPoints.Caption = Localization.GetString("globalCaptionJoinTopBottomPlateToSideWithEndPoints");
      ruleJoinTopBottomPlateToSideWithEndPoints.ValueString = Convert.ToString(_base.JoinTopBottomPlateToSideWithEndPoints);
      ruleJoinTopBottomPlateToSideWithEndPoints.SetDataType(typeof(bool));
      ruleJoinTopBottomPlateToSideWithEndPoints.IsVisible = false;


      typeParametersMisc.Add(ruleJoinTopBottomPlateToSideWithEndPoints);

      var allowCenterOnFreeBoth = new RuleParameterExtended();
      allowCenterOnFreeBoth.IsVisible = false;
      allowCenterOnFreeBoth.Name = "allowCenterOnFreeBoth";
      allowCenterOnFreeBoth.Caption = "Allow Center for FreeBoth";
      allowCenterOnFreeBoth.ValueString = Convert.ToString(_base.AllowCenterForFreeBoth);
      allowCenterOnFreeBoth.SetDataType(typeof(bool));
      typeParametersMisc.Add(allowCenterOnFreeBoth);

      var allowAllignToSetNewCenter = new RuleParameterExtended();
      allowAllignToSetNewCenter.IsVisible = false;
      allowAllignToSetNewCenter.Name = "allowAllignToSetNewCenter";
      allowAllignToSetNewCenter.Caption = "Allow Align to Set new Center";
      allowAllignToSetNewCenter.ValueString = Convert.ToString(_base.AllowAllignToSetNewCenter);
      allowAllignToSetNewCenter.SetDataType(typeof(bool));

      typeParametersMisc.Add(allowAllignToSetNewCenter);

      var cutFacesFroSolidSolidCut = new RuleParameterExtended();
      cutFacesFroSolidSolidCut.IsVisible = false;
      cutFacesFroSolidSolidCut.Name = "cutFacesFroSolidSolidCut";
      cutFacesFroSolidSolidCut.Caption = "Mark Elements for Frame Assembly";
      cutFacesFroSolidSolidCut.ValueString = Convert.ToString(_base.CutFacesFroSolidSolidCut);
      cutFacesFroSolidSolidCut.SetDataType(typeof(bool));

      typeParametersMisc.Add(cutFacesFroSolidSolidCut);

      // Created visible. For floor and roof tools, however, ShowHideSettings sets every misc item
      // and the misc group itself to the show/hide state, so this option is hidden too when the
      // advanced options are hidden.
      var ruleIncreaseSpeedOfFramingAndUpdating = new RuleParameterExtended();
      ruleIncreaseSpeedOfFramingAndUpdating.IsVisible = true;
      ruleIncreaseSpeedOfFramingAndUpdating.Name = "ruleIncreaseSpeedOfFramingAndUpdating";
      ruleIncreaseSpeedOfFramingAndUpdating.Caption = FramingLocalizationUtils.GetString("globalCaptionIncreaseSpeedOfFramingAndUpdating", "");
      ruleIncreaseSpeedOfFramingAndUpdating.ValueString = Convert.ToString(_base.IncreaseSpeedOfFramingAndUpdating);
      ruleIncreaseSpeedOfFramingAndUpdating.SetDataType(typeof(bool));

      typeParametersMisc.Add(ruleIncreaseSpeedOfFramingAndUpdating);

      AddToAllParameters(typeParametersMisc);
    }

    /// <summary>
    /// Two performance options. The first passes extra arguments (true, null, true) to
    /// CreateBooleanParameter. The second's fourth argument is the same kind of per-tool condition
    /// as elsewhere, here IsWall. The whole group is shown only while the advanced options are
    /// shown.
    /// </summary>
    private void CreateTypeParametersOptimization(Document doc, StructuralMaterialType mt, ObservableCollectionEx<RuleParameterExtended> parameters) {
      parameters.Add(RuleParameterExtended.CreateBooleanParameter("rpOptimizeRegenerate", Localization.GetString("globalCaptionMinimizeRegenerations", "Minimize Regenerations (Beta)"), _base.OptimizeRegenerateUsage, true, null, true));
      parameters.Add(RuleParameterExtended.CreateBooleanParameter("UseOldLayerJoiner", Localization.GetString("globalCaptionUseOldLayerJoinRules", "Use Old Layer Join Rules"), _base.UseOldLayerJoiner, GLOBAL_STATE.IsWall()));

      AddToAllParameters(parameters);
    }


    /// <summary>
    /// Beam justification options. Top justification uses the floor or OPEN_ALL_TREE condition, and
    /// bottom-face framing uses the floor/roof condition. ShowHideSettings additionally ties this
    /// group's visibility to floor/roof tools.
    /// </summary>
    private void CreateTypeParametersZJustification(ObservableCollectionEx<RuleParameterExtended> typeParametersZjustification) {
      typeParametersZjustification.Add(RuleParameterExtended.CreateBooleanParameter("useTopJustificationForAllBeamsRule", FramingLocalizationUtils.GetString("globalCaptionUseTopJustificationForAllBeams", ""), _base.UseTopJustificationForAllBeams, GLOBAL_SETTINGS.OPEN_ALL_TREE || GLOBAL_STATE.IsFloor()));
      typeParametersZjustification.Add(RuleParameterExtended.CreateBooleanParameter("ruleFrameLayersByBottomFace", FramingLocalizationUtils.GetString("globalCaptionFrameLayersByBottomFace", ""), _base.FrameLayersByBottomFace, GLOBAL_STATE.IsFloorRoof()));

      AddToAllParameters(typeParametersZjustification);
    }

    /// <summary>
    /// Copies only the items present at the moment of the call. Parameters added to a collection
    /// afterwards would never reach _allParameters and so could not be found by name, which is why
    /// every Create method calls this last.
    /// </summary>
    private void AddToAllParameters(ObservableCollectionEx<RuleParameterExtended> parameters) {
      foreach (var item in parameters) {
        _allParameters.Add(item);
      }
    }

    /// <summary>
    /// Fills both assembly collections. The fourth CreateBooleanParameter argument carries the same
    /// TreeNodesInfoVM.IsConcreteVisible condition that splitPartsWithFrameCommand below assigns to
    /// IsVisible directly.
    /// </summary>
    private void CreateTypeParametersAssembly(ObservableCollectionEx<RuleParameterExtended> typeParametersAssembly, ObservableCollectionEx<RuleParameterExtended> typeParametersAssemblySecond, Document doc) {
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("splitTopBottomPlatesWithFrameCommand", FramingLocalizationUtils.GetString("globalSplitTopBottomPlatesWithFrameCommand", ""), _base.SplitTopBottomPlatesWithFrameCommand, TreeNodesInfoVM.IsConcreteVisible()));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("SplitBridgingWithFrameCommand", FramingLocalizationUtils.GetString("globalCaptionSplitBridgingWithFrameCommand", ""), _base.SplitBridgingWithFrameCommand, TreeNodesInfoVM.IsConcreteVisible()));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("SplitStudsWithFrameCommand", FramingLocalizationUtils.GetString("globalCaptionSplitStudsWithFrameCommand", ""), _base.SplitStudsWithFrameCommand, TreeNodesInfoVM.IsConcreteVisible()));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("addDetailsWithFrameCommand", FramingLocalizationUtils.GetString("globalAddDetailsWithFrameCommand", ""), _base.AddDetailsWithFrameCommand, TreeNodesInfoVM.IsConcreteVisible()));

      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("CreatePartsWithFrameCommand", FramingLocalizationUtils.GetString("globalCaptionCreatePartsWithFrameCommand", ""), _base.CreatePartsWithFrameCommand));

      // The last argument is the negation of CreatePartsWithFrameCommand. PropertyChangedMy keeps
      // the same rule later by setting this parameter read-only whenever the create-parts option
      // is false.
      var excludePartWithFrameWallCommand = RuleParameterExtended.CreateBooleanParameter("ExcludePartWithFrameWallCommand", FramingLocalizationUtils.GetString("globalCaptionExcludePartWithFrameWallCommand", ""), _base.ExcludePartWithFrameWallCommand, true, null, !_base.CreatePartsWithFrameCommand);
      excludePartWithFrameWallCommand.SetDataType(typeof(bool));
      typeParametersAssembly.Add(excludePartWithFrameWallCommand);

      var splitPartsWithFrameCommand = new RuleParameterExtended();
      splitPartsWithFrameCommand.Name = "splitPartsWithFrameCommand";
      splitPartsWithFrameCommand.Caption = FramingLocalizationUtils.GetString("globalSplitPartsWithFrameCommand", "");
      splitPartsWithFrameCommand.ValueString = Convert.ToString(_base.SplitPartsWithFrameCommand);
      splitPartsWithFrameCommand.SetDataType(typeof(bool));
      splitPartsWithFrameCommand.IsVisible = TreeNodesInfoVM.IsConcreteVisible();
      typeParametersAssembly.Add(splitPartsWithFrameCommand);

      // Both numbering options are created first and added only afterwards, so they come after
      // splitPartsWithFrameCommand in the collection.
      var sortNumberElementsWithFrameCommand = RuleParameterExtended.CreateBooleanParameter("numeringElementsWithFrameCommand", FramingLocalizationUtils.GetString("globalNumeringElementsWithFrameCommand", ""), _base.SortNumberElementsWithFrameCommand, true);

      var sortNumberPartsWithFrameCommand = RuleParameterExtended.CreateBooleanParameter("SortNumberPartsWithFrameCommand", FramingLocalizationUtils.GetString("globalNumberingPartsWithFrameCommand", ""), _base.SortNumberPartsWithFrameCommand, true);

      typeParametersAssembly.Add(sortNumberElementsWithFrameCommand);
      typeParametersAssembly.Add(sortNumberPartsWithFrameCommand);
      var useShortUpateWerePossible = new RuleParameterExtended();
      useShortUpateWerePossible.Name = "useShortUpateWerePossible";
      useShortUpateWerePossible.Caption = FramingLocalizationUtils.GetString("globalCaptionUseShortUpateWerePossible", "");
      useShortUpateWerePossible.ValueString = Convert.ToString(_base.UseShortUpdateWerePossible);
      useShortUpateWerePossible.SetDataType(typeof(bool));

      typeParametersAssembly.Add(useShortUpateWerePossible);
      var autoFixFrameCopies = new RuleParameterExtended();
      autoFixFrameCopies.Name = "autoFixFrameCopies";
      autoFixFrameCopies.Caption = FramingLocalizationUtils.GetString("globalCaptionAutoFixFrameCopies", "");
      autoFixFrameCopies.ValueString = Convert.ToString(_base.AutoFixFrameCopies);
      autoFixFrameCopies.SetDataType(typeof(bool));
      // Shown only when OPEN_ALL_TREE is set, but its value is always written back by
      // UpdateTypeParametersAssembly.
      autoFixFrameCopies.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

      typeParametersAssembly.Add(autoFixFrameCopies);


      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("deleteCantMakeTypeErrors", Localization.GetString("labelDeleteCantMakeTypeErrors"), _base.DeleteCantMakeTypeErrors, true));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("activateTypesFilter", Localization.GetString("labelActivateTypesFilter"), _base.ActivateTypesFilter, true));
      // Visibility is overwritten on the next statement with the wall check, whatever the fourth
      // argument set.
      var checkForWallSweepsAndReveals = RuleParameterExtended.CreateBooleanParameter("checkForWallSweepsAndReveals", Localization.GetString("labelCheckForWallSweepsAndReveals"), _base.CheckForWallSweepsAndReveal, true);
      checkForWallSweepsAndReveals.IsVisible = GLOBAL_STATE.IsWall();

      typeParametersAssembly.Add(checkForWallSweepsAndReveals);

      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("excludeBuildInPlaceElementsForCncMarking", Localization.GetString("labelExcludeBuildInPlaceElementsForCncMarking"), _base.ExcludeBuildInPlaceElementsForCncMarking, TreeNodesInfoVM.IsConcreteVisible()));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("CopyMaterialFromLayerToElements", Localization.GetString("globalCaptionCopyMaterialFromLayerToElements"), _base.CopyMaterialFromLayerToElements, true));
      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("NoOpeningSplitLinesForParts", Localization.GetString("globalCaptionPreventAddingOpeningSplitLinesForParts"), _base.NoOpeningSplitLinesForParts, true));

      typeParametersAssembly.Add(RuleParameterExtended.CreateBooleanParameter("AllowSeparateCutsOnEnd", Localization.GetString("globalCaptionAutomaticallySwitchCuts"), _base.AllowSeparateCutsOnEnd, GLOBAL_STATE.IsSteelTool()));

      #region Assembly group 2

      // The second assembly collection starts here. Its first entry is also in ShowHideSettings'
      // name list, so it follows the show/hide state, while the other entries in this collection
      // keep the visibility set below.
      var enableMainAssemblyAndCopiesSystem = new RuleParameterExtended();
      enableMainAssemblyAndCopiesSystem.Name = "enableMainAssemblyAndCopiesSystem";
      enableMainAssemblyAndCopiesSystem.Caption = FramingLocalizationUtils.GetString("globalCaptionEnableMainAssemblyAndCopiesSystem", "");
      enableMainAssemblyAndCopiesSystem.ValueString = Convert.ToString(_base.EnableMainAssemblyAndCopiesSystem);
      enableMainAssemblyAndCopiesSystem.SetDataType(typeof(bool));

      typeParametersAssemblySecond.Add(enableMainAssemblyAndCopiesSystem);

      var createSameAssembliesForEqualFrames = new RuleParameterExtended();
      createSameAssembliesForEqualFrames.Name = "createSameAssembliesForEqualFrames";
      createSameAssembliesForEqualFrames.Caption = FramingLocalizationUtils.GetString("globalCaptionCreateSameAssemblies", "");
      createSameAssembliesForEqualFrames.ValueString = Convert.ToString(_base.CreateSameAssembliesForEqualFrames);
      createSameAssembliesForEqualFrames.SetDataType(typeof(bool));

      typeParametersAssemblySecond.Add(createSameAssembliesForEqualFrames);


      var includeFrameHostToAssembly = new RuleParameterExtended();
      includeFrameHostToAssembly.Name = "includeFrameHostToAssembly";
      includeFrameHostToAssembly.Caption = FramingLocalizationUtils.GetString("globalCaptionIncludeFrameHostToAssembly", "");
      includeFrameHostToAssembly.ValueString = Convert.ToString(_base.AddFrameHostToAssembly);
      includeFrameHostToAssembly.SetDataType(typeof(bool));


      typeParametersAssemblySecond.Add(includeFrameHostToAssembly);

      var includeInsertsToAssembly = new RuleParameterExtended();
      includeInsertsToAssembly.Name = "includeInsertsToAssembly";
      includeInsertsToAssembly.Caption = FramingLocalizationUtils.GetString("globalCaptionIncludeInsertsToAssembly", "");
      includeInsertsToAssembly.ValueString = Convert.ToString(_base.AddInsertsToAssembly);
      includeInsertsToAssembly.SetDataType(typeof(bool));


      typeParametersAssemblySecond.Add(includeInsertsToAssembly);

      var calculateInsertsMass = new RuleParameterExtended();
      calculateInsertsMass.Name = "calculateInsertsMass";
      calculateInsertsMass.Caption = FramingLocalizationUtils.GetString("globalCaptionCalculateInsertsMass", "");
      calculateInsertsMass.ValueString = Convert.ToString(_base.CalculateInsertsMass);
      calculateInsertsMass.SetDataType(typeof(bool));


      typeParametersAssemblySecond.Add(calculateInsertsMass);

      var includeMainFramePartToAssembly = new RuleParameterExtended();
      includeMainFramePartToAssembly.Name = "includeMainFramePartToAssembly";
      includeMainFramePartToAssembly.Caption = FramingLocalizationUtils.GetString("globalCaptionMainFramePartToAssembly", "");
      includeMainFramePartToAssembly.ValueString = Convert.ToString(_base.AddMainFramePartToAssembly);
      includeMainFramePartToAssembly.SetDataType(typeof(bool));
      // Starts hidden and is not in ShowHideSettings' name list, so nothing here shows it. Its
      // value is still written back to AddMainFramePartToAssembly.
      includeMainFramePartToAssembly.IsVisible = false;

      typeParametersAssemblySecond.Add(includeMainFramePartToAssembly);

      var addPartHostedElementsToAssembly = new RuleParameterExtended();
      addPartHostedElementsToAssembly.Name = "addPartHostedElementsToAssembly";
      addPartHostedElementsToAssembly.Caption = FramingLocalizationUtils.GetString("globalAddPartHostedElementsToAssembly", "");
      addPartHostedElementsToAssembly.ValueString = Convert.ToString(_base.AddPartHostedElementsToAssembly);
      addPartHostedElementsToAssembly.SetDataType(typeof(bool));


      typeParametersAssemblySecond.Add(addPartHostedElementsToAssembly);

      var addFramingHostedElementsToAssembly = new RuleParameterExtended();
      addFramingHostedElementsToAssembly.Name = "addFramingHostedElementsToAssembly";
      addFramingHostedElementsToAssembly.Caption = FramingLocalizationUtils.GetString("globalAddFramingHostedElementsToAssembly", "");
      addFramingHostedElementsToAssembly.ValueString = Convert.ToString(_base.AddFramingHostedElementsToAssembly);
      addFramingHostedElementsToAssembly.SetDataType(typeof(bool));


      typeParametersAssemblySecond.Add(addFramingHostedElementsToAssembly);

      var calculateAssemblyMass = new RuleParameterExtended();
      calculateAssemblyMass.Name = "calculateAssemblyMass";
      calculateAssemblyMass.Caption = FramingLocalizationUtils.GetString("globalCalculateAssemblyMass", "");
      calculateAssemblyMass.ValueString = Convert.ToString(_base.CalculateAssemblyMass);
      calculateAssemblyMass.SetDataType(typeof(bool));

      typeParametersAssemblySecond.Add(calculateAssemblyMass);

      // The only numeric entry in this group. It is read back with UpdateDouble under the same
      // name, and the current setting is the fallback.
      var partAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage = RuleParameterExtended.CreateDoubleParameterNonConverted("PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage", FramingLocalizationUtils.GetString("globalCaptionPartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage", ""), _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage);

      partAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage.ToolTipDescription = "DefaultDataTemplateHalfLength";

      typeParametersAssemblySecond.Add(partAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage);

      typeParametersAssemblySecond.Add(RuleParameterExtended.CreateBooleanParameter("AllowHeaderToTopPlateTrimmerType", FramingLocalizationUtils.GetString("globalCaptionAllowHeaderToTopPlateTrimmerType", ""), _base.AllowHeaderToTopPlateTrimmerType, false));
      #endregion

      // The primary collection is appended before the second one, so its items come first in
      // _allParameters.
      AddToAllParameters(typeParametersAssembly);
      AddToAllParameters(typeParametersAssemblySecond);
    }

    /// <summary>
    /// Receives the roof framing collection from CreateRuleParameters. The span-direction order
    /// option is added second, right after frame-by-span-direction, even though it is created
    /// fourth. Its fourth argument is the floor condition.
    /// </summary>
    private void CreateTypeRoofFramingOptions(ObservableCollectionEx<RuleParameterExtended> typeParametersStudsBetweenOpenings) {
      var rpFrameRoofBySpanDirection = RuleParameterExtended.CreateBooleanParameter("rpFrameRoofBySpanDirection", FramingLocalizationUtils.GetString("globalCaptionFrameRoofBySpanDirection", ""), _base.FrameRoofBySpanDirection, true);
      var rpRotateRoofSpanDirection90DegreeClockwise = RuleParameterExtended.CreateBooleanParameter("rpRotateRoofSpanDirection90DegreeClockwise", FramingLocalizationUtils.GetString("globalCaptionRotateRoofSpanDirection90DegreeClockwise", ""), _base.RotateRoofSpanDirection90DegreeClockwise, true);
      var AlwaysSetStartEndSlopesOnFramePlane = RuleParameterExtended.CreateBooleanParameter("AlwaysSetStartEndSlopesOnFramePlane", "Always set Start/End Slopes on Frame Plane", _base.AlwaysSetStartEndSlopesOnFramePlane, false);
      var spanDirectionGoesYThenX = RuleParameterExtended.CreateBooleanParameter("SpanDirectionGoesYThenX", FramingLocalizationUtils.GetString("globalCaptionSpanDirectionGoesYThenX", ""), _base.SpanDirectionGoesYThenX, GLOBAL_STATE.IsFloor());
      typeParametersStudsBetweenOpenings.Add(rpFrameRoofBySpanDirection);
      typeParametersStudsBetweenOpenings.Add(spanDirectionGoesYThenX);
      typeParametersStudsBetweenOpenings.Add(rpRotateRoofSpanDirection90DegreeClockwise);
      typeParametersStudsBetweenOpenings.Add(AlwaysSetStartEndSlopesOnFramePlane);
      AddToAllParameters(typeParametersStudsBetweenOpenings);
    }

    /// <summary>
    /// Both type-creation options are written back in UpdateTypeParametersMisc. That works because
    /// the write-back searches the flat list, whatever group a parameter sits in.
    /// </summary>
    private void CreateTypeCreateNewType(ObservableCollectionEx<RuleParameterExtended> typeParametersCreateNewType) {
      typeParametersCreateNewType.Add(RuleParameterExtended.CreateBooleanParameter("ruleAutomaticallyLoadTypesByNameFromLibrary", Localization.GetString("globalCaptionAutomaticalyCreateNewTypes"), _base.AutomaticallyLoadTypesByNameFromLibrary, true));
      typeParametersCreateNewType.Add(RuleParameterExtended.CreateBooleanParameter("ruleAllowToCreateNewTypes", Localization.GetString("globalCaptionAllowToCreateTypes"), _base.AllowToCreateNewTypes, true));


      AddToAllParameters(typeParametersCreateNewType);
    }


    /// <summary>
    /// Holds the type-lookup and configuration options, all written back in
    /// UpdateTypeParametersMisc.
    /// </summary>
    private void CreateTypeAllowToRenameType(ObservableCollectionEx<RuleParameterExtended> typeParametersAllowToRename) {
      var findTypesById = RuleParameterExtended.CreateBooleanParameter("ruleFindTypesById", Localization.GetString("globalCaptionFindTypesById"), _base.FindTypesById, true);
      typeParametersAllowToRename.Add(findTypesById);
      // Notifies the external handler right after adding the find-by-id option, with the parameter
      // as sender and null event args. Nothing in the class is subscribed to the collection's own
      // events when this runs.
      PropertyChangedHandler?.Invoke(findTypesById, null);
      typeParametersAllowToRename.Add(RuleParameterExtended.CreateBooleanParameter("AllowGenericModelsInTypesList", FramingLocalizationUtils.GetString("globalCaptionAllowGenericModelsInTypesList", ""), _base.AllowGenericModelsInTypesList, false));
      typeParametersAllowToRename.Add(RuleParameterExtended.CreateBooleanParameter("EnableCommonOpeningConfigurations", FramingLocalizationUtils.GetString("globalCaptionEnableCommonOpeningConfigurations", ""), _base.EnableCommonOpeningConfigurations, true));
      typeParametersAllowToRename.Add(RuleParameterExtended.CreateBooleanParameter("EnableLinkToConfiguration", FramingLocalizationUtils.GetString("globalCaptionUpdateByDatabaseInCustomLayouts", ""), _base.EnableLinkToConfiguration, true));
      typeParametersAllowToRename.Add(RuleParameterExtended.CreateBooleanParameter("SeparateCustomJoinConfigsByFrameType", FramingLocalizationUtils.GetString("globalCaptionSeparateCustomJoinConfigsByFrameType", ""), _base.SeparateCustomJoinConfigsByFrameType, true));
      AddToAllParameters(typeParametersAllowToRename);
    }


    /// <summary>
    /// A single wood-related option. Its group is shown only when the advanced options are shown
    /// and the tool is the wood tool.
    /// </summary>
    private void CreateStudOptionsParameters(ObservableCollectionEx<RuleParameterExtended> typeParametersStudOptions) {
      typeParametersStudOptions.Add(RuleParameterExtended.CreateBooleanParameter("Rotate180StudVisibleInWoodTools", FramingLocalizationUtils.GetString("globalCaptionRotate180VisibleForVerticalElementsInWoodTools", ""), _base.Rotate180StudVisibleInWoodTools, true));


      AddToAllParameters(typeParametersStudOptions);
    }

    /// <summary>
    /// The two virtual external layer options take their initial values from the project-level
    /// settings returned by _projectVirtualLayerSettingsManager.Get(_base), not directly from
    /// _base. The part-assembly option reads _base. The first two are shown for walls or when
    /// OPEN_ALL_TREE is set.
    /// </summary>
    private void CreateTypeParametersVirtualLayers(ObservableCollectionEx<RuleParameterExtended> typeParametersVirtualLayers) {
      var addVirtualExternalLayerToFrameHostLink = RuleParameterExtended.CreateBooleanParameter("addVirtualExternalLayerToFrameHostLink", FramingLocalizationUtils.GetString("globalCaptionAddVirtualExternalLayerToFrameHostLink", ""), _projectVirtualLayerSettingsManager.Get(_base).AddVirtualExternalLayerToExternalWalls, true);
      addVirtualExternalLayerToFrameHostLink.IsVisible = GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
      typeParametersVirtualLayers.Add(addVirtualExternalLayerToFrameHostLink);
      var addVirtualExternalLayersFroInteriorWallsToFrameHostLink = RuleParameterExtended.CreateBooleanParameter("addVirtualExternalLayersFroInteriorWallsToFrameHostLink", FramingLocalizationUtils.GetString("globalCaptionAddVirtualExternalLayersFroInteriorWallsToFrameHostLink", ""), _projectVirtualLayerSettingsManager.Get(_base).AddBothVirtualLayersForInternalWalls, true);
      addVirtualExternalLayersFroInteriorWallsToFrameHostLink.IsVisible = GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
      typeParametersVirtualLayers.Add(addVirtualExternalLayersFroInteriorWallsToFrameHostLink);
      var addPartAssemblyForFaliteLayersRule = RuleParameterExtended.CreateBooleanParameter("AllowPartAssembliesForAllLayerTypes", FramingLocalizationUtils.GetString("globalCaptionAllowPartAssembliesForAllLayerTypes", ""), _base.AllowPartAssembliesForAllLayerTypes, false);
      typeParametersVirtualLayers.Add(addPartAssemblyForFaliteLayersRule);

      AddToAllParameters(typeParametersVirtualLayers);
    }
    #endregion

    #region Events
    /// <summary>
    /// Ignores senders that are not a RuleParameterExtended. Every accepted change is forwarded to
    /// PropertyChangedHandler first, then checked against the three names below, each in its own
    /// independent if.
    /// </summary>
    public void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      var cur = sender as RuleParameterExtended;

      if (cur != null) {
        PropertyChangedHandler?.Invoke(sender, e);
        // Passes the new value of the types-filter option straight to the window callback, so the
        // tab follows the checkbox before anything is written back to _base.
        if (cur.Name == "activateTypesFilter") {
          _showHideTypesFilterTab?.Invoke(cur.GetValueBoolean());
        }

        // This name is not created in this class. The call gets the whole flat list, so it can
        // reach any parameter ResolveFramingQuestions added.
        if (cur.Name == "rpSolveFrameProblemsAutomatically") {
          ResolveFramingQuestionsOptions.AutoSolvePropertyChanged(_allParameters);
        }

        // Keeps the exclude option editable only while creating parts is switched on. For example,
        // if CreatePartsWithFrameCommand is set to false, ExcludePartWithFrameWallCommand is made
        // read-only with value true.
        if (cur.Name == "CreatePartsWithFrameCommand") {
          this._allParameters.SetReadOnlyForParameter("ExcludePartWithFrameWallCommand", !cur.GetValueBoolean());
        }
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Each call flips the advanced options. OpenAllSettingsRule starts hidden, so the first call
    /// computes true and shows them, including OpenAllSettingsRule itself. The next call sees it
    /// visible, computes false, and hides them again. Any exception is swallowed, which can leave
    /// some entries already changed.
    /// </summary>
    internal void ShowHideSettings() {
      try {
        var showOrHide = GetShowOrHide();
        SetVisibility("OpenAllSettingsRule", showOrHide);
        SetVisibility("SplitTopBottomPlatesPerpendicular_Rule", showOrHide);
        SetVisibility("filerDetailsByMaterial", showOrHide);
        SetVisibility("flipHandForDetailRule", showOrHide);
        SetVisibility("ruleJoinTopBottomPlateToSideWithEndPoints", showOrHide);
        // SetVisibility skips names that are not in _allParameters. This name and
        // overrideFrameSettingsGroup_Rule are not created in this class, so they take effect only
        // if ResolveFramingQuestions adds them.
        SetVisibility("MoveHeaderIfHeaderFrameExists_Rule", showOrHide);
        SetVisibility("allowCenterOnFreeBoth", showOrHide);
        SetVisibility("allowAllignToSetNewCenter", showOrHide);
        SetVisibility("cutFacesFroSolidSolidCut", showOrHide);
        SetVisibility("thinLongOpeningWithOnlyCrriplesWidthToHeightRatio", showOrHide);
        SetVisibility("enableMainAssemblyAndCopiesSystem", showOrHide);

        // The misc group itself follows the show/hide state. When the advanced options are hidden,
        // even its visible items such as ruleIncreaseSpeedOfFramingAndUpdating disappear with it.
        _typeParametersMiscGroup.IsVisible = showOrHide;

        // The Z justification group depends only on the floor/roof check, not on the show/hide
        // state.
        _typeParametersZJustificationGroup.IsVisible = GLOBAL_STATE.IsFloorRoof();
        // For floor and roof tools, every misc item is forced to the show/hide state, overriding
        // the per-item visibility set at creation, and the virtual layers group is tied to the
        // same state. An exception in the item loop is swallowed, so the group visibility still
        // gets set.
        if (GLOBAL_STATE.IsFloorRoof()) {
          try {
            _typeParametersMiscGroup.IsVisible = showOrHide;
            (_typeParametersMiscGroup.ValueObject as ObservableCollectionEx<RuleParameterExtended>)?.ForEachExt(x => { x.IsVisible = showOrHide; });
          }
          catch {
          }

          _typeParametersVirtualLayersGroup.IsVisible = showOrHide;
        }

        if (GLOBAL_STATE.IsSteelTool()) {
          SetVisibility("overrideFrameSettingsGroup_Rule", showOrHide);
        }

        // The group entry is not in _allParameters, so this name lookup finds nothing. The group's
        // visibility comes from the direct assignment below, which also requires the wood tool.
        SetVisibility("_typeParametersCustomStudOptionsGroup", showOrHide);
        SetVisibility("AllowGenericModelsInTypesList", showOrHide);
        SetVisibility("AllowPartAssembliesForAllLayerTypes", showOrHide);
        _typeParametersCustomStudOptionsGroup.IsVisible = showOrHide && GLOBAL_STATE.IsWoodTool();
        _typeParametersOptimizationGroup.IsVisible = showOrHide;
      }
      catch {
      }
    }

    /// <summary>
    /// Returns the opposite of OpenAllSettingsRule's current visibility: hidden gives true and
    /// visible gives false. If that parameter is missing, for example after a failed build, it
    /// returns true, so the options are shown.
    /// </summary>
    private bool GetShowOrHide() {
      var res = false;
      var itm = _allParameters.FirstOrDefault(x => x.Name == "OpenAllSettingsRule");
      if (itm != null) {
        res = !itm.IsVisible;
      }
      else {
        res = true;
      }

      return res;
    }

    /// <summary>
    /// Sets IsVisible on the first parameter with this exact name in _allParameters. An unknown
    /// name, or any exception, leaves everything unchanged.
    /// </summary>
    private void SetVisibility(string name, bool showOrHide) {
      try {
        var itm = _allParameters.FirstOrDefault(x => x.Name == name);
        if (itm != null) {
          itm.IsVisible = showOrHide;
        }
      }
      catch {
        // ignored
      }
    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Writes every option back into _base by looking each one up by name in the flat list, so it
    /// reflects edits only after CreateRuleParameters has built that list. The virtual layer step
    /// runs first and is the only one that also passes the values to the project-level manager.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc) {
      UpdateTypeParametersVirtualLayers(doc);
      UpdateTypeParametersRoofFramingOptions();
      UpdateTypeParametersAssembly();
      UpdateTypeParametersResolveFrameProblemsResolutions();
      UpdateTypeParametersMisc();
      UpdateTypeParametersOptimizations();
    }

    private void UpdateTypeParametersResolveFrameProblemsResolutions() {
      _base.ResolveFramingQuestions.UpdateFromRuleParameters(_allParameters);
    }

    /// <summary>
    /// Copies the three virtual layer options into _base, then hands the updated settings to the
    /// manager to sync with the project settings. The values are written under _base property names
    /// that differ from the ones read at creation from the manager.
    /// </summary>
    private void UpdateTypeParametersVirtualLayers(Document doc) {
      _base.AddVirtualExternalLayerToFrameHostLink = UpdateBoolean("addVirtualExternalLayerToFrameHostLink", _base.AddVirtualExternalLayerToFrameHostLink);
      _base.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink = UpdateBoolean("addVirtualExternalLayersFroInteriorWallsToFrameHostLink", _base.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink);
      _base.AllowPartAssembliesForAllLayerTypes = UpdateBoolean("AllowPartAssembliesForAllLayerTypes", _base.AllowPartAssembliesForAllLayerTypes);

      _projectVirtualLayerSettingsManager.ToolSettingsChangedSyncWithProjectSettings(_base);
    }

    /// <summary>
    /// Uses the UpdateBoolean extension on the collection rather than the private UpdateBoolean
    /// below, with the same name-and-current-value pattern.
    /// </summary>
    private void UpdateTypeParametersRoofFramingOptions() {
      _base.FrameRoofBySpanDirection = _allParameters.UpdateBoolean("rpFrameRoofBySpanDirection", _base.FrameRoofBySpanDirection);
      _base.RotateRoofSpanDirection90DegreeClockwise = _allParameters.UpdateBoolean("rpRotateRoofSpanDirection90DegreeClockwise", _base.RotateRoofSpanDirection90DegreeClockwise);
      _base.SpanDirectionGoesYThenX = _allParameters.UpdateBoolean("SpanDirectionGoesYThenX", _base.SpanDirectionGoesYThenX);
      _base.AlwaysSetStartEndSlopesOnFramePlane = _allParameters.UpdateBoolean("AlwaysSetStartEndSlopesOnFramePlane", _base.AlwaysSetStartEndSlopesOnFramePlane);
    }

    /// <summary>
    /// Each line keeps the current _base value when its parameter was not created. Parameter names
    /// must match the ones used at creation exactly, otherwise the edit is silently lost.
    /// </summary>
    private void UpdateTypeParametersAssembly() {
      _base.SplitTopBottomPlatesWithFrameCommand = UpdateBoolean("splitTopBottomPlatesWithFrameCommand", _base.SplitTopBottomPlatesWithFrameCommand);
      _base.SplitBridgingWithFrameCommand = UpdateBoolean("SplitBridgingWithFrameCommand", _base.SplitBridgingWithFrameCommand);
      _base.SplitStudsWithFrameCommand = UpdateBoolean("SplitStudsWithFrameCommand", _base.SplitStudsWithFrameCommand);
      _base.CreatePartsWithFrameCommand = UpdateBoolean("CreatePartsWithFrameCommand", _base.CreatePartsWithFrameCommand);

      _base.AddDetailsWithFrameCommand = UpdateBoolean("addDetailsWithFrameCommand", _base.AddDetailsWithFrameCommand);
      _base.SortNumberElementsWithFrameCommand = UpdateBoolean("numeringElementsWithFrameCommand", _base.SortNumberElementsWithFrameCommand);
      _base.SortNumberPartsWithFrameCommand = UpdateBoolean("SortNumberPartsWithFrameCommand", _base.SortNumberPartsWithFrameCommand);
      _base.UseShortUpdateWerePossible = UpdateBoolean("useShortUpateWerePossible", _base.UseShortUpdateWerePossible);
      _base.SplitPartsWithFrameCommand = UpdateBoolean("splitPartsWithFrameCommand", _base.SplitPartsWithFrameCommand);
      _base.ExcludePartWithFrameWallCommand = UpdateBoolean("ExcludePartWithFrameWallCommand", _base.ExcludePartWithFrameWallCommand);
      _base.AutoFixFrameCopies = UpdateBoolean("autoFixFrameCopies", _base.AutoFixFrameCopies);
      _base.ActivateTypesFilter = UpdateBoolean("activateTypesFilter", _base.ActivateTypesFilter);
      _base.CheckForWallSweepsAndReveal = UpdateBoolean("checkForWallSweepsAndReveals", _base.CheckForWallSweepsAndReveal);
      _base.ExcludeBuildInPlaceElementsForCncMarking = UpdateBoolean("excludeBuildInPlaceElementsForCncMarking", _base.ExcludeBuildInPlaceElementsForCncMarking);

      _base.CopyMaterialFromLayerToElements = UpdateBoolean("CopyMaterialFromLayerToElements", _base.CopyMaterialFromLayerToElements);
      _base.NoOpeningSplitLinesForParts = UpdateBoolean("NoOpeningSplitLinesForParts", _base.NoOpeningSplitLinesForParts);
      _base.AllowSeparateCutsOnEnd = UpdateBoolean("AllowSeparateCutsOnEnd", _base.AllowSeparateCutsOnEnd);
      _base.DeleteCantMakeTypeErrors = UpdateBoolean("deleteCantMakeTypeErrors", _base.DeleteCantMakeTypeErrors);
      _base.EnableMainAssemblyAndCopiesSystem = UpdateBoolean("enableMainAssemblyAndCopiesSystem", _base.EnableMainAssemblyAndCopiesSystem);
      _base.CreateSameAssembliesForEqualFrames = UpdateBoolean("createSameAssembliesForEqualFrames", _base.CreateSameAssembliesForEqualFrames);

      _base.AddFrameHostToAssembly = UpdateBoolean("includeFrameHostToAssembly", _base.AddFrameHostToAssembly);
      _base.AddInsertsToAssembly = UpdateBoolean("includeInsertsToAssembly", _base.AddInsertsToAssembly);
      _base.CalculateInsertsMass = UpdateBoolean("calculateInsertsMass", _base.CalculateInsertsMass);
      _base.AddMainFramePartToAssembly = UpdateBoolean("includeMainFramePartToAssembly", _base.AddMainFramePartToAssembly);
      _base.AddPartHostedElementsToAssembly = UpdateBoolean("addPartHostedElementsToAssembly", _base.AddPartHostedElementsToAssembly);
      _base.AddFramingHostedElementsToAssembly = UpdateBoolean("addFramingHostedElementsToAssembly", _base.AddFramingHostedElementsToAssembly);
      _base.CalculateAssemblyMass = UpdateBoolean("calculateAssemblyMass", _base.CalculateAssemblyMass);
      // The only numeric value in this step. It goes through UpdateDouble, so unreadable text
      // keeps the old percentage.
      _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage = UpdateDouble("PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage", _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage);
    }

    /// <summary>
    /// Besides the misc options, this also writes back options created in the Z justification,
    /// create-new-types, allow-rename and stud groups. Lookup is by name across the flat list, so
    /// group membership does not matter here.
    /// </summary>
    private void UpdateTypeParametersMisc() {
      _base.UseTopJustificationForAllBeams = UpdateBoolean("useTopJustificationForAllBeamsRule", _base.UseTopJustificationForAllBeams);

      _base.FrameLayersByBottomFace = UpdateBoolean("ruleFrameLayersByBottomFace", _base.FrameLayersByBottomFace);

      _base.SplitTopBottomPlatesPerpendicular = UpdateBoolean("SplitTopBottomPlatesPerpendicular_Rule", _base.SplitTopBottomPlatesPerpendicular);

      _base.ExtendAnalyticalLines = UpdateBoolean("ExtendAnalyticalLines_Rule", _base.ExtendAnalyticalLines);

      _base.AllowToCreateNewTypes = UpdateBoolean("ruleAllowToCreateNewTypes", _base.AllowToCreateNewTypes);
      _base.AutomaticallyLoadTypesByNameFromLibrary = UpdateBoolean("ruleAutomaticallyLoadTypesByNameFromLibrary", _base.AutomaticallyLoadTypesByNameFromLibrary);

      _base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = UpdateDouble("thinLongOpeningWithOnlyCrriplesWidthToHeightRatio", _base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio);

      // Stores the parameter's value, not its visibility. The show/hide state kept in IsVisible by
      // ShowHideSettings is not saved here.
      _base.OpenAllSettings = UpdateBoolean("OpenAllSettingsRule", _base.OpenAllSettings);


      _base.FlipHandForStructuralConnection = UpdateBoolean("flipHandForDetailRule", _base.FlipHandForStructuralConnection);
      _base.FilterDetailsByMaterial = UpdateBoolean("filerDetailsByMaterial", _base.FilterDetailsByMaterial);
      _base.JoinTopBottomPlateToSideWithEndPoints = UpdateBoolean("ruleJoinTopBottomPlateToSideWithEndPoints", _base.JoinTopBottomPlateToSideWithEndPoints);


      _base.AllowCenterForFreeBoth = UpdateBoolean("allowCenterOnFreeBoth", _base.AllowCenterForFreeBoth);
      _base.AllowAllignToSetNewCenter = UpdateBoolean("allowAllignToSetNewCenter", _base.AllowAllignToSetNewCenter);
      _base.CutFacesFroSolidSolidCut = UpdateBoolean("cutFacesFroSolidSolidCut", _base.CutFacesFroSolidSolidCut);

      _base.IncreaseSpeedOfFramingAndUpdating = UpdateBoolean("ruleIncreaseSpeedOfFramingAndUpdating", _base.IncreaseSpeedOfFramingAndUpdating);

      _base.FindTypesById = UpdateBoolean("ruleFindTypesById", _base.FindTypesById);
      _base.AllowHeaderToTopPlateTrimmerType = UpdateBoolean("AllowHeaderToTopPlateTrimmerType", _base.AllowHeaderToTopPlateTrimmerType);

      _base.Rotate180StudVisibleInWoodTools = UpdateBoolean("Rotate180StudVisibleInWoodTools", _base.Rotate180StudVisibleInWoodTools);
      _base.AllowGenericModelsInTypesList = UpdateBoolean("AllowGenericModelsInTypesList", _base.AllowGenericModelsInTypesList);
      _base.EnableCommonOpeningConfigurations = UpdateBoolean("EnableCommonOpeningConfigurations", _base.EnableCommonOpeningConfigurations);
      _base.EnableLinkToConfiguration = UpdateBoolean("EnableLinkToConfiguration", _base.EnableLinkToConfiguration);
      _base.SeparateCustomJoinConfigsByFrameType = UpdateBoolean("SeparateCustomJoinConfigsByFrameType", _base.SeparateCustomJoinConfigsByFrameType);
    }

    /// <summary>
    /// Writes back the two performance options created in CreateTypeParametersOptimization.
    /// </summary>
    private void UpdateTypeParametersOptimizations() {
      _base.OptimizeRegenerateUsage = UpdateBoolean("rpOptimizeRegenerate", _base.OptimizeRegenerateUsage);
      _base.UseOldLayerJoiner = UpdateBoolean("UseOldLayerJoiner", _base.UseOldLayerJoiner);
    }

    /// <summary>
    /// Returns the parameter's value read as a double, with defaultvalue passed on as the fallback.
    /// It also returns defaultvalue when no parameter has that name, for example for the percentage
    /// option after a build that failed early.
    /// </summary>
    private double UpdateDouble(string name, double defaultvalue) {
      var item = _allParameters.FindParameter(name);
      if (item != null) {
        return item.GetValueDouble(defaultvalue);
      }

      return defaultvalue;
    }

    /// <summary>
    /// Returns the parameter's boolean value when it exists; otherwise it keeps defaulValue. For
    /// example, for a non-wood material SplitTopBottomPlatesPerpendicular_Rule is never created, so
    /// the stored setting is returned unchanged.
    /// </summary>
    private bool UpdateBoolean(string name, bool defaulValue) {
      var item = _allParameters.FindParameter(name);
      if (item != null) {
        return item.GetValueBoolean();
      }

      return defaulValue;
    }
    #endregion
  }
}
