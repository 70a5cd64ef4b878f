/*
 * Builds a tree of editable rule parameters from one ToolSettings object, locks or unlocks
 * dependent options while the user edits, and copies the edited values back into that same
 * ToolSettings. CreateRuleParameters must run first. It builds the nested groups and a flat
 * _allParameters index, attaches PropertyChangedMy to the collections, then applies the initial
 * show/hide and dependency state. PropertyChangedMy reacts to single parameter edits and passes
 * each one on to PropertyChangedHandler. UpdateFromRuleParameters later reads every value back by
 * name from _allParameters, keeping the stored value whenever a name is missing or a conversion
 * fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
	/// <summary>
	/// Provides grouped rule parameters for one ToolSettings instance. The settings object given to
	/// the constructor is edited in place, so the caller finds the written-back values on the same
	/// instance it supplied.
	/// </summary>
	public class InstanceToolSettingsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
	{
		/// <summary>
		/// The settings the parameters are seeded from and written back to. Replacing it through
		/// Base after CreateRuleParameters has run leaves the existing parameters holding the old
		/// object's values, and the next UpdateFromRuleParameters writes those values into the new
		/// object.
		/// </summary>
		private ToolSettings _base;

		/// <summary>
		/// Fixed at construction and consulted only for the siding check. That check hides the
		/// formula option at creation and adds both that option and the new-algorithm group to the
		/// ShowHideSettings toggle.
		/// </summary>
		private readonly ConfigurationType _ct;

		/// <summary>
		/// Root collection returned by RuleParameters. It is normally a single wrapper group whose
		/// value is _instanceRuleParameters, or _instanceRuleParameters itself when
		/// CreateRuleParameters is asked for instance settings.
		/// </summary>
		private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

		/// <summary>
		/// Holds only group nodes, each carrying its own child collection in ValueObject. The order
		/// of the Add calls in CreateRuleParameters is the order of the groups in this list.
		/// </summary>
		private ObservableCollectionEx<RuleParameterExtended> _instanceRuleParameters;

		/// <summary>
		/// Flat lookup list holding every leaf parameter plus every group node. Name-based reads,
		/// read-only toggles and visibility changes all go through it. It is null until
		/// CreateRuleParameters runs, so write-back and show/hide depend on that call having
		/// happened first.
		/// </summary>
		private ObservableCollectionEx<RuleParameterExtended> _allParameters;

		/// <summary>
		/// A public delegate field, not an event. PropertyChangedMy invokes it last on every
		/// parameter change, after the dependent toggles, so whoever assigns it sees the settled
		/// state. XmlIgnore keeps it out of XML serialization.
		/// </summary>
		[XmlIgnore]
		public PropertyChangedEventHandler PropertyChangedHandler;

		/// <summary>
		/// Plain pass-through to _base with no change notification; swapping it after parameters
		/// exist follows the rule described on _base.
		/// </summary>
		public ToolSettings Base
		{
			get
			{
				return this._base;
			}
			set
			{
				this._base = value;
			}
		}

		/// <summary>
		/// Setting this replaces only the root reference. _allParameters is left as it is, so
		/// lookups and write-back keep using the parameters built by CreateRuleParameters, not
		/// whatever collection was assigned.
		/// </summary>
		public ObservableCollectionEx<RuleParameterExtended> RuleParameters
		{
			get
			{
				return this._ruleParameters;
			}
			set
			{
				this._ruleParameters = value;
			}
		}

		/// <summary>
		/// Backs IsVisible and starts true.
		/// </summary>
		private bool _isVisible = true;

		/// <summary>
		/// Backs StudsType and starts as StudType.INVALID until a caller sets it.
		/// </summary>
		private StudType _studsType = StudType.INVALID;

		/// <summary>
		/// Only stores the settings and configuration type; no parameter exists yet.
		/// CreateRuleParameters has to run before RuleParameters returns anything or
		/// UpdateFromRuleParameters has values to read.
		/// </summary>
		public InstanceToolSettingsVM(ToolSettings toolSettings, ConfigurationType ct)
		{
			this._base = toolSettings;
			this._ct = ct;
			// UpdateBeforeModify is cleared on the shared settings object as soon as this wrapper
			// is built, before any parameter is created from it.
			this._base.UpdateBeforeModify = false;
		}

		/// <summary>
		/// Lets StudsBetweenOpeningOptions fill the given group with its own parameters, appends
		/// the joined-wall-layers flag, then copies the whole group into _allParameters. That copy
		/// is what lets UpdateTypeParametersStudsBetweenOpenings find the parameters again by name.
		/// </summary>
		private void CreateTypeParametersStudBetweenOpenings(ObservableCollectionEx<RuleParameterExtended> typeParametersStudsBetweenOpenings)
		{
			this._base.StudsBetweenOpeningOptions.CreateRuleParameters(typeParametersStudsBetweenOpenings);
			// The flag is appended before the copy on the next line, so it reaches _allParameters
			// together with the option parameters and is read back by the same name in
			// UpdateTypeParametersStudsBetweenOpenings.
			typeParametersStudsBetweenOpenings.Add(RuleParameterExtended.CreateBooleanParameter("IncludeJoinedWallLayersToConnectionCalculation", FramingLocalizationUtils.GetString("globalCaptionIncludeJoinedWallLayers", ""), this._base.IncludeJoinedWallLayersToConnectionCalculation, GLOBAL_STATE.IsWall(), null, false));
			this.AddToAllParameters(typeParametersStudsBetweenOpenings);
		}

		/// <summary>
		/// Copies group members into the flat index one by one. The group keeps its items, so each
		/// parameter object is referenced from both lists, and a value set through either list is
		/// the same object's value.
		/// </summary>
		private void AddToAllParameters(ObservableCollectionEx<RuleParameterExtended> parameters)
		{
			foreach (RuleParameterExtended parameter in parameters)
			{
				this._allParameters.Add(parameter);
			}
		}

		/// <summary>
		/// Counterpart of CreateTypeParametersStudBetweenOpenings. The options read their own
		/// parameters back from the flat index, and the joined-wall-layers flag keeps its stored
		/// value if its parameter cannot be found.
		/// </summary>
		private void UpdateTypeParametersStudsBetweenOpenings()
		{
			this._base.StudsBetweenOpeningOptions.UpdateFromRuleParameters(this._allParameters);
			this._base.IncludeJoinedWallLayersToConnectionCalculation = this.UpdateBoolean("IncludeJoinedWallLayersToConnectionCalculation", this._base.IncludeJoinedWallLayersToConnectionCalculation);
		}

		/// <summary>
		/// Builds every group and parameter from _base in one pass, seeding each from the current
		/// stored value. The whole build sits in a catch-all. If any step throws, for example when
		/// a nullable setting read with .Value is empty, building stops there and the groups added
		/// so far remain. The show/hide and formula-dependency steps after the try still run.
		/// isInstanceSettings only changes which collection RuleParameters returns, not what is
		/// built.
		/// </summary>
		public void CreateRuleParameters(Document doc, StructuralMaterialType mt, bool isInstanceSettings = false)
		{
			try
			{
				// All three collections are replaced on every call, so a second call discards the
				// earlier parameters along with any edits not yet written back through
				// UpdateFromRuleParameters.
				this._ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
				this._instanceRuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
				this._allParameters = new ObservableCollectionEx<RuleParameterExtended>();
				// With weak events on, each collection gets PropertyChangedMy wrapped by
				// EventHandlerUtils.MakeWeakSpecial. The wrapper also receives a callback that
				// removes the given handler from that same collection's PropertyChanged, so it can
				// detach itself. Otherwise the method is attached directly as an ordinary
				// delegate.
				if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
				{
					this._ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(this.PropertyChangedMy), delegate(PropertyChangedEventHandler h)
					{
						this._ruleParameters.PropertyChanged -= h;
					}));
					this._instanceRuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(this.PropertyChangedMy), delegate(PropertyChangedEventHandler h)
					{
						this._instanceRuleParameters.PropertyChanged -= h;
					}));
					this._allParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(this.PropertyChangedMy), delegate(PropertyChangedEventHandler h)
					{
						this._allParameters.PropertyChanged -= h;
					}));
				}
				else
				{
					this._ruleParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
					this._instanceRuleParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
					this._allParameters.SetPropertyChangedEventHandler(this.PropertyChangedMy);
				}
				// The studs-between-openings group node is the first item added to
				// _instanceRuleParameters, which puts it ahead of every other group. Its children
				// go into _allParameters right away, through
				// CreateTypeParametersStudBetweenOpenings.
				ObservableCollectionEx<RuleParameterExtended> typeParametersStudsBetweenOpenings = new ObservableCollectionEx<RuleParameterExtended>();
				RuleParameterExtended studsBetweenOpeningsGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Green",
					Name = "_typeParametersStudBetweenOpeningsGroup_Rule",
					Caption = FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsGroupbox", ""),
					ValueObject = typeParametersStudsBetweenOpenings
				};
				this._instanceRuleParameters.Add(studsBetweenOpeningsGroup);
				this.CreateTypeParametersStudBetweenOpenings(typeParametersStudsBetweenOpenings);
				// Wraps the whole instance group list. It becomes the single item of
				// _ruleParameters at the end, unless isInstanceSettings asks for the list itself.
				RuleParameterExtended instanceParametersGroup = new RuleParameterExtended();
				// Anything that needs this wrapper by name must use this exact string.
				instanceParametersGroup.Name = "instancearameters_Rule";
				instanceParametersGroup.Caption = Localization.GetString("globalCaptionParametersDependOnConfigurationName");
				instanceParametersGroup.ValueObject = this._instanceRuleParameters;
				// Each of these collections becomes the ValueObject of one group node below.
				// Because a group holds the collection object itself, parameters added later still
				// appear inside the group, even after the group has been placed in
				// _instanceRuleParameters.
				ObservableCollectionEx<RuleParameterExtended> parametersAligning = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersMinimalFrameableSize = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersNewAlgorithm = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersZJustification = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersCutting = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersSplitting = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersNoggingLimit = new ObservableCollectionEx<RuleParameterExtended>();
				// Group nodes carry plain marker strings in ToolTipDescription, either Green or
				// Black in this method. Their Name is the key used by SetVisibility and the other
				// lookups.
				RuleParameterExtended aligningGroup = new RuleParameterExtended();
				aligningGroup.ToolTipDescription = "Black";
				aligningGroup.Name = "instanceAllignGroup_Rule";
				aligningGroup.Caption = "";
				aligningGroup.ValueObject = parametersAligning;
				RuleParameterExtended minimalFrameableSizeGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Green",
					Name = "instanceMinimalFramableOpeningSizesGroup",
					Caption = FramingLocalizationUtils.GetString("labelFrameOpeningsMinimalSizesGroupbox", ""),
					ValueObject = parametersMinimalFrameableSize
				};
				// Starts visible only for the wood tool. ShowHideSettings can override that for
				// the steel tool and for siding configurations.
				RuleParameterExtended newAlgorithmGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Green",
					Name = "instanceNewAlgorithmFamingGroup",
					Caption = FramingLocalizationUtils.GetString("globalCaptionNewAlgorithmGroupbox", ""),
					ValueObject = parametersNewAlgorithm,
					IsVisible = GLOBAL_STATE.IsWoodTool()
				};
				RuleParameterExtended zJustificationGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Green",
					Name = "instanceZJustificationGroup",
					Caption = "",
					ValueObject = parametersZJustification
				};
				// The name string refers to aligning, but this group holds the cutting lengths.
				// Lookups use the name exactly as written.
				RuleParameterExtended cuttingGroup = new RuleParameterExtended();
				cuttingGroup.ToolTipDescription = "Black";
				cuttingGroup.Name = "instanceAllignGroupSecond_Rule";
				cuttingGroup.Caption = "";
				cuttingGroup.ValueObject = parametersCutting;
				// Holds the splitting and length limits despite its name string; as above, only
				// the exact name matters to lookups.
				RuleParameterExtended splittingGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Black",
					Name = "instanceAllignGroupThird_Rule",
					Caption = "",
					ValueObject = parametersSplitting
				};
				RuleParameterExtended noggingLimitGroup = new RuleParameterExtended
				{
					ToolTipDescription = "Black",
					Name = "instanceNoggingLimitGroup",
					Caption = "",
					ValueObject = parametersNoggingLimit
				};
				// Parameters built by hand follow one pattern: name, caption, the stored value
				// rendered with Convert.ToString (a bool becomes "True" or "False"), then
				// SetDataType for how that string is read. The name is the key
				// UpdateFromRuleParameters uses, so both places must spell it the same way.
				RuleParameterExtended autoRecalculateFirstLastStudSpacing = new RuleParameterExtended();
				autoRecalculateFirstLastStudSpacing.Name = "AutoRecalculateFirstLastStudSpacingRule";
				autoRecalculateFirstLastStudSpacing.Caption = FramingLocalizationUtils.GetString("globalCaptionAutoRecalculateFirstLastStudSpacing", "");
				// Calling .Value on the nullable RecalculateFirstLastStudSpacing throws when it is
				// empty. The outer catch would then end the build here, before any group after
				// this point gets content.
				autoRecalculateFirstLastStudSpacing.ValueString = global::System.Convert.ToString(this._base.RecalculateFirstLastStudSpacing.Value);
				autoRecalculateFirstLastStudSpacing.SetDataType(typeof(bool));
				// Each parameter is normally added twice: to _allParameters, which the name-based
				// lookups search, and to its group, which holds it for display.
				this._allParameters.Add(autoRecalculateFirstLastStudSpacing);
				parametersAligning.Add(autoRecalculateFirstLastStudSpacing);
				// First link of a chain handled in PropertyChangedMy. This option unlocks
				// AlignWithMainFramePhysicalElements, which in turn unlocks the copy-parameters
				// and skip-start-studs options.
				RuleParameterExtended allignWithMainFrame = RuleParameterExtended.CreateBooleanParameter("allignWithMainFrameRule", Localization.GetString("globalCaptionAllignWithMainFrame"), this._base.AllignWithMainFrame, true, null, false);
				this._allParameters.Add(allignWithMainFrame);
				parametersAligning.Add(allignWithMainFrame);
				// The last argument seeds the same read-only state that PropertyChangedMy sets
				// later for this name. Example: AllignWithMainFrame false gives true here, so the
				// physical-elements option starts locked.
				RuleParameterExtended alignWithPhysicalElements = RuleParameterExtended.CreateBooleanParameter("AlignWithMainFramePhysicalElements", Localization.GetString("globalCaptionAlignWithMainFramePhysicalElements"), this._base.AlignWithMainFramePhysicalElements, true, null, !this._base.AllignWithMainFrame);
				this._allParameters.Add(alignWithPhysicalElements);
				parametersAligning.Add(alignWithPhysicalElements);
				// Both dependents of the physical-elements option start locked when
				// AlignWithMainFramePhysicalElements is false, the same value PropertyChangedMy
				// applies when that option changes.
				RuleParameterExtended alignWithPhysicalElementsCopyParameters = RuleParameterExtended.CreateBooleanParameter("AlignWithMainFramePhysicalElementsCopyParameters", Localization.GetString("globalCaptionAlignWithMainFramePhysicalElementsCopyParameters"), this._base.AlignWithMainFramePhysicalElementsCopyParameters, true, null, !this._base.AlignWithMainFramePhysicalElements);
				this._allParameters.Add(alignWithPhysicalElementsCopyParameters);
				parametersAligning.Add(alignWithPhysicalElementsCopyParameters);
				RuleParameterExtended alignWithPhysicalElementsSkipStartStuds = RuleParameterExtended.CreateBooleanParameter("AlignWithMainFramePhysicalElementsSkipStartStuds", Localization.GetString("globalCaptionAlignWithMainFramePhysicalElementsSkipStartStuds"), this._base.AlignWithMainFramePhysicalElementsSkipStartStuds, true, null, !this._base.AlignWithMainFramePhysicalElements);
				this._allParameters.Add(alignWithPhysicalElementsSkipStartStuds);
				parametersAligning.Add(alignWithPhysicalElementsSkipStartStuds);
				// Read once and reused by the crippled-stud distance and corner options below.
				bool isWallTool = GLOBAL_STATE.IsWall();
				// The two distance options pass AutoAllignCripplesWithStuds.Value as their final
				// argument, and the two boolean corner options below pass its negation.
				// PropertyChangedMy later sets all four read-only whenever that flag is false.
				RuleParameterExtended minimumStudCrippleDistance = RuleParameterExtended.CreateDoubleLengthParameter("MinimumStudCrippleDistanceFromOpeningEdge", FramingLocalizationUtils.GetString("globalCaptionMinimumStudCrippleDistanceFromOpeningEdge", ""), this._base.MinimumStudCrippleDistanceFromOpeningEdge, doc, isWallTool, this._base.AutoAllignCripplesWithStuds.Value);
				// Carries the marker string DefaultDataTemplateHalfLength, the same one given to
				// the other length parameters in this file.
				minimumStudCrippleDistance.ToolTipDescription = "DefaultDataTemplateHalfLength";
				this._allParameters.Add(minimumStudCrippleDistance);
				parametersAligning.Add(minimumStudCrippleDistance);
				RuleParameterExtended minimumDistanceOnInternalCorner = RuleParameterExtended.CreateDoubleLengthParameter("MinimumDistanceOnInternalCornerSideFromMostExternalPart", FramingLocalizationUtils.GetString("globalCaptionMinimumDistanceOnInternalCornerSideFromMostExternalPart", ""), this._base.MinimumDistanceOnInternalCornerSideFromMostExternalPart, doc, isWallTool, this._base.AutoAllignCripplesWithStuds.Value);
				minimumDistanceOnInternalCorner.ToolTipDescription = "DefaultDataTemplateHalfLength";
				this._allParameters.Add(minimumDistanceOnInternalCorner);
				parametersAligning.Add(minimumDistanceOnInternalCorner);
				RuleParameterExtended createNewStudOnExternalCorner = RuleParameterExtended.CreateBooleanParameter("CreateNewStudForMostExternalPartOnExternalCorner", FramingLocalizationUtils.GetString("globalCaptionCreateNewStudForMostExternalPartOnExternalCorner", ""), this._base.CreateNewStudForMostExternalPartOnExternalCorner, isWallTool, null, !this._base.AutoAllignCripplesWithStuds.Value);
				this._allParameters.Add(createNewStudOnExternalCorner);
				parametersAligning.Add(createNewStudOnExternalCorner);
				RuleParameterExtended createNewStudIfMoved = RuleParameterExtended.CreateBooleanParameter("CreateNewStudIfMovedByDistanceFromOpeningEdge", FramingLocalizationUtils.GetString("globalCaptionCreateNewStudIfMovedByDistanceFromOpeningEdge", ""), this._base.CreateNewStudIfMovedByDistanceFromOpeningEdge, isWallTool, null, !this._base.AutoAllignCripplesWithStuds.Value);
				this._allParameters.Add(createNewStudIfMoved);
				parametersAligning.Add(createNewStudIfMoved);
				// PropertyChangedMy keeps this flag and AutoAllignCripplesWithNearestStudsRule
				// from both being on, but only when one of them changes. Both are seeded
				// independently here, so two stored true values start as two true parameters.
				RuleParameterExtended autoAllignCripplesWithStuds = new RuleParameterExtended();
				autoAllignCripplesWithStuds.Name = "AutoAllignCripplesWithStudsRule";
				autoAllignCripplesWithStuds.Caption = FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithStuds", "");
				autoAllignCripplesWithStuds.ValueString = global::System.Convert.ToString(this._base.AutoAllignCripplesWithStuds.Value);
				autoAllignCripplesWithStuds.SetDataType(typeof(bool));
				this._allParameters.Add(autoAllignCripplesWithStuds);
				parametersAligning.Add(autoAllignCripplesWithStuds);
				RuleParameterExtended autoAllignCripplesWithNearestStuds = new RuleParameterExtended
				{
					Name = "AutoAllignCripplesWithNearestStudsRule",
					Caption = FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithNearestStud", ""),
					ValueString = global::System.Convert.ToString(this._base.AutoAllignCriplesWithNearestLeftStud)
				};
				autoAllignCripplesWithNearestStuds.SetDataType(typeof(bool));
				this._allParameters.Add(autoAllignCripplesWithNearestStuds);
				parametersAligning.Add(autoAllignCripplesWithNearestStuds);
				RuleParameterExtended allowFirstLastSpacingBigger = new RuleParameterExtended
				{
					Name = "AllowFirstLastSpacingBiggerThenStudSpacing",
					Caption = FramingLocalizationUtils.GetString("globalCaptionAllowFirstLastSpacingBiggerThenStudSpacing", ""),
					ValueString = global::System.Convert.ToString(this._base.AllowFirstLastSpacingBiggerThenStudSpacing)
				};
				allowFirstLastSpacingBigger.SetDataType(typeof(bool));
				this._allParameters.Add(allowFirstLastSpacingBigger);
				parametersAligning.Add(allowFirstLastSpacingBigger);
				// The list offers only the enum members that pass IsSupportedEnumForDeleteStud,
				// keyed by enum name with the description as display text. The selected value is
				// the stored member's name even when that member was filtered out of the list.
				RuleParameterExtended intersectsBboxResolveType = new RuleParameterExtended();
				intersectsBboxResolveType.Name = "elIntersectsBboxResolveType";
				intersectsBboxResolveType.Caption = FramingLocalizationUtils.GetString("globalMessageElIntersectsBoxResolveType", "");
				foreach (ElementIntersectsBoundingBoxResolveType resolveType in Enum.GetValues(typeof(ElementIntersectsBoundingBoxResolveType)))
				{
					if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedEnumForDeleteStud(resolveType))
					{
						intersectsBboxResolveType.AddKeyValue(Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), resolveType), EnumHellper.GetDescription(resolveType), "");
					}
				}
				intersectsBboxResolveType.ValueString = Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), this._base.ElementIntersectsBboxResolveType);
				intersectsBboxResolveType.SetDataType(typeof(string));
				this._allParameters.Add(intersectsBboxResolveType);
				parametersAligning.Add(intersectsBboxResolveType);
				// Hidden parameters like this one remain in _allParameters and are written back by
				// UpdateFromRuleParameters like any other. Their stored values therefore pass
				// through an edit session unchanged unless something sets them.
				RuleParameterExtended vJoinPanels = new RuleParameterExtended
				{
					IsVisible = false,
					Name = "makeVJoinPanelsLengthenLShortherFreeRule",
					Caption = FramingLocalizationUtils.GetString("globalCaptionMakeVJoinPanelsLengthenLShortherFree", ""),
					ValueString = global::System.Convert.ToString(this._base.VJoinPanelsLengthenLShorthenF)
				};
				vJoinPanels.SetDataType(typeof(bool));
				this._allParameters.Add(vJoinPanels);
				parametersAligning.Add(vJoinPanels);
				RuleParameterExtended joinsAreToOwnLocationPoint = new RuleParameterExtended();
				joinsAreToOwnLocationPoint.IsVisible = false;
				joinsAreToOwnLocationPoint.Name = "joinsAreToOwnLocationPoint";
				joinsAreToOwnLocationPoint.Caption = Localization.GetString("globalJoinsAreToOwnLocationPoint");
				joinsAreToOwnLocationPoint.ValueString = global::System.Convert.ToString(this._base.JoinsAreToOwnLocationPoint);
				joinsAreToOwnLocationPoint.SetDataType(typeof(bool));
				this._allParameters.Add(joinsAreToOwnLocationPoint);
				parametersAligning.Add(joinsAreToOwnLocationPoint);
				// The group nodes are placed here, before the remaining aligning options are
				// created below. Those later options still land in the aligning group because it
				// holds the same parametersAligning collection object.
				this._instanceRuleParameters.Add(aligningGroup);
				this._instanceRuleParameters.Add(minimalFrameableSizeGroup);
				this._instanceRuleParameters.Add(newAlgorithmGroup);
				this._instanceRuleParameters.Add(zJustificationGroup);
				this._instanceRuleParameters.Add(cuttingGroup);
				this._instanceRuleParameters.Add(splittingGroup);
				this._instanceRuleParameters.Add(noggingLimitGroup);
				RuleParameterExtended connectLongNogging = new RuleParameterExtended
				{
					Name = "ruleConnectLongNoggingToInternalOpeningElement",
					Caption = Localization.GetString("globalCaptionConnectLongNoggingToInternalOpeningElement"),
					ValueString = global::System.Convert.ToString(this._base.ConnectLongNoggingToInternalOpeningElement)
				};
				connectLongNogging.SetDataType(typeof(bool));
				this._allParameters.Add(connectLongNogging);
				parametersAligning.Add(connectLongNogging);
				RuleParameterExtended connectHeaders = new RuleParameterExtended
				{
					Name = "ruleConnectHeadersToInternalKingStuds",
					Caption = Localization.GetString("globalCaptionConnectHeadersToInternalKings"),
					ValueString = global::System.Convert.ToString(this._base.ConnectHeadersToInternalKingStuds)
				};
				connectHeaders.SetDataType(typeof(bool));
				this._allParameters.Add(connectHeaders);
				parametersAligning.Add(connectHeaders);
				RuleParameterExtended connectTopSupportHeaders = new RuleParameterExtended
				{
					Name = "ruleConnectTopSupportHeadersToInternalKingStuds",
					Caption = Localization.GetString("globalCaptionConnectTopSupportHeadersToInternalKings"),
					ValueString = global::System.Convert.ToString(this._base.ConnectTopSupportHeadersToInternalKingStuds)
				};
				connectTopSupportHeaders.SetDataType(typeof(bool));
				this._allParameters.Add(connectTopSupportHeaders);
				parametersAligning.Add(connectTopSupportHeaders);
				// Three combined-width selection flags follow the joined-openings flag. Each maps
				// one-to-one to the ToolSettings property of the same name in
				// UpdateFromRuleParameters.
				RuleParameterExtended separateJoinedOpenings = RuleParameterExtended.CreateBooleanParameter("SeparateJoinedOpeningsFmModules", FramingLocalizationUtils.GetString("labelSeparateJoinedOpeningPreassemblies", ""), this._base.SeparateJoinedOpeningsFmModules, true, null, false);
				this._allParameters.Add(separateJoinedOpenings);
				parametersAligning.Add(separateJoinedOpenings);
				RuleParameterExtended selectTopSupportConfiguration = RuleParameterExtended.CreateBooleanParameter("SelectTopSupportConfigurationByCombinedJoinedOpeningWidth", Localization.GetString("globalLabelSelectTopSupportConfigurationByCombinedJoinedOpeningWidth"), this._base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth, true, null, false);
				this._allParameters.Add(selectTopSupportConfiguration);
				parametersAligning.Add(selectTopSupportConfiguration);
				RuleParameterExtended selectKingAndTrimmerConfiguration = RuleParameterExtended.CreateBooleanParameter("SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth", Localization.GetString("globalLabelSelectKingTrimmerConfigurationByCombinedJoinedOpeningWidth"), this._base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth, true, null, false);
				this._allParameters.Add(selectKingAndTrimmerConfiguration);
				parametersAligning.Add(selectKingAndTrimmerConfiguration);
				RuleParameterExtended selectHeaderConfiguration = RuleParameterExtended.CreateBooleanParameter("SelectHeaderConfigurationByCombinedJoinedOpeningWidth", Localization.GetString("globalLabelSelectHeaderConfigurationByCombinedJoinedOpeningWidth"), this._base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth, true, null, false);
				this._allParameters.Add(selectHeaderConfiguration);
				parametersAligning.Add(selectHeaderConfiguration);
				RuleParameterExtended allowBraceAnOpeningIntersection = RuleParameterExtended.CreateBooleanParameter("AllowBraceAnOpeningIntersection", Localization.GetString("labelAllowBraceAnOpeningIntersection"), this._base.AllowBraceAnOpeningIntersection, true, null, false);
				this._allParameters.Add(allowBraceAnOpeningIntersection);
				parametersAligning.Add(allowBraceAnOpeningIntersection);
				// Takes GLOBAL_STATE.IsFloor() in the argument where the wall-only options pass
				// IsWall().
				RuleParameterExtended reintersectStuds = RuleParameterExtended.CreateBooleanParameter("ReintersectStudsWithPlatesSolids", FramingLocalizationUtils.GetString("globalCaptionReintersectStudsWithPlatesSolids", ""), this._base.ReintersectStudsWithPlatesSolids, GLOBAL_STATE.IsFloor(), null, false);
				this._allParameters.Add(reintersectStuds);
				parametersAligning.Add(reintersectStuds);
				// Starts hidden; its name is one of those ShowHideSettings toggles.
				RuleParameterExtended turnOnRidges = RuleParameterExtended.CreateBooleanParameter("TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", FramingLocalizationUtils.GetString("globalCaptionTurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", ""), this._base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound, true, null, false);
				turnOnRidges.IsVisible = false;
				this._allParameters.Add(turnOnRidges);
				parametersAligning.Add(turnOnRidges);
				// Fills the minimum-opening-size group and registers its members in _allParameters
				// in the same call.
				this.CreateMinimumFrameableOpeningSizes(parametersMinimalFrameableSize, doc);
				// Drives rpZJustification: when on, PropertyChangedMy forces the justification to
				// Origin and locks it. It is hidden for siding configurations, where
				// ShowHideSettings also toggles it.
				RuleParameterExtended enableFormulasForWood = RuleParameterExtended.CreateBooleanParameter("enableFormulasForWood", FramingLocalizationUtils.GetString("globalCaptionNewFramingAlgorithm", ""), this._base.EnableFormulasForWoodElements, true, null, false);
				enableFormulasForWood.IsVisible = !ConfigurationTypeUtils.IsSidingConfiguration(this._ct);
				this._allParameters.Add(enableFormulasForWood);
				parametersNewAlgorithm.Add(enableFormulasForWood);
				// Unlocks RotatePlateByHostFace in PropertyChangedMy. Both parameters depend on
				// GLOBAL_STATE.IsFloorRoof().
				RuleParameterExtended frameLayersByCurrentLayerProfile = RuleParameterExtended.CreateBooleanParameter("frameLayersByCurrentLayerProfile", FramingLocalizationUtils.GetString("labelFrameLayersByCurrentLayerProfile", ""), this._base.FrameLayersByCurrentLayerProfile, true, null, false);
				frameLayersByCurrentLayerProfile.IsVisible = GLOBAL_STATE.IsFloorRoof();
				parametersNewAlgorithm.Add(frameLayersByCurrentLayerProfile);
				this._allParameters.Add(frameLayersByCurrentLayerProfile);
				// The last argument, !FrameLayersByCurrentLayerProfile, is the same value
				// PropertyChangedMy later passes to SetReadOnlyForParameter for this name.
				// Example: with the stored flag false, plate rotation starts locked, and ticking
				// the flag unlocks it.
				RuleParameterExtended rotatePlateByHostFace = RuleParameterExtended.CreateEnumParameter<TopBottomPlateOnFacePlaneRotation>("RotatePlateByHostFace", FramingLocalizationUtils.GetString("labelRotatePlateByHostFace", ""), this._base.RotatePlateByHostFace, GLOBAL_STATE.IsFloorRoof(), !this._base.FrameLayersByCurrentLayerProfile);
				rotatePlateByHostFace.ToolTipDescription = "EnumDataTemplateHalfWidth";
				parametersNewAlgorithm.Add(rotatePlateByHostFace);
				this._allParameters.Add(rotatePlateByHostFace);
				// This and recalculateVConnections are created hidden and read-only. For roofs,
				// ShowHideSettings can make UseAdditionalFormulasRoof visible, but it stays
				// read-only because only IsVisible is changed there.
				RuleParameterExtended useAdditionalFormulasRoof = RuleParameterExtended.CreateBooleanParameter("UseAdditionalFormulasRoof", "Use Additional Formulas", this._base.UseAdditionalFormulasRoof, true, null, false);
				useAdditionalFormulasRoof.IsVisible = false;
				useAdditionalFormulasRoof.ReadOnly = true;
				parametersNewAlgorithm.Add(useAdditionalFormulasRoof);
				this._allParameters.Add(useAdditionalFormulasRoof);
				RuleParameterExtended recalculateVConnections = RuleParameterExtended.CreateBooleanParameter("recalculateVConnections", FramingLocalizationUtils.GetString("globalCaptionRecalculateVConnections", ""), this._base.RecalculateVConnections, true, null, false);
				recalculateVConnections.ReadOnly = true;
				recalculateVConnections.IsVisible = false;
				this._allParameters.Add(recalculateVConnections);
				parametersNewAlgorithm.Add(recalculateVConnections);
				// The list holds only the justification members valid for the current tool. The
				// parameter goes into its own group but is not added to _allParameters directly;
				// only its group node joins _allParameters, at the end of this method.
				RuleParameterExtended zJustification = new RuleParameterExtended
				{
					Name = "rpZJustification",
					Caption = FramingLocalizationUtils.GetString("globalCaptionZJustification", "")
				};
				foreach (BeamZJustification justification in Enum.GetValues(typeof(BeamZJustification)))
				{
					if (justification.IsValidForCurrentTool())
					{
						zJustification.AddKeyValue(Enum.GetName(typeof(BeamZJustification), justification), EnumHellper.GetDescription(justification), "");
					}
				}
				zJustification.SetDataType(typeof(string));
				zJustification.ValueString = Enum.GetName(typeof(BeamZJustification), this._base.ZJustification);
				parametersZJustification.Add(zJustification);
				// The minimal cut lengths are seeded from .Value of nullable settings.
				// UpdateFromRuleParameters reads each back inside its own try block.
				RuleParameterExtended minimalCripleCutLength = RuleParameterExtended.CreateLength(doc, "ruleMinimalCripleCutLength", FramingLocalizationUtils.GetString("globalCaptionMinimalCripleCutLength", ""), this._base.MinimalCripleCutLength.Value, "", true, false, "");
				this._allParameters.Add(minimalCripleCutLength);
				parametersCutting.Add(minimalCripleCutLength);
				RuleParameterExtended minimalBottomCripleCutLength = RuleParameterExtended.CreateLength(doc, "ruleMinimalBottomCripleCutLength", FramingLocalizationUtils.GetString("globalCaptionMinimalBottomCripleCutLength", ""), this._base.MinimalBottomCripleCutLength.Value, "", true, false, "");
				this._allParameters.Add(minimalBottomCripleCutLength);
				parametersCutting.Add(minimalBottomCripleCutLength);
				RuleParameterExtended dontAddCriples = new RuleParameterExtended();
				dontAddCriples.Name = "dontAddCriplesIfLessThenMinimalLength";
				dontAddCriples.Caption = FramingLocalizationUtils.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLength", "");
				dontAddCriples.ValueString = global::System.Convert.ToString(this._base.DeleteCrippleStudsIfLenthLessThenMinimal);
				dontAddCriples.SetDataType(typeof(bool));
				this._allParameters.Add(dontAddCriples);
				parametersCutting.Add(dontAddCriples);
				RuleParameterExtended minimalTopTrimmerCutLength = RuleParameterExtended.CreateLength(doc, "ruleMinimalTopTrimmerCutLength", FramingLocalizationUtils.GetString("ruleMinimalTopTrimmerCutLength", ""), this._base.MinimalTopTrimmerCutLength.Value, "", true, false, "");
				this._allParameters.Add(minimalTopTrimmerCutLength);
				parametersCutting.Add(minimalTopTrimmerCutLength);
				RuleParameterExtended minimalBottomTrimmerCutLength = RuleParameterExtended.CreateLength(doc, "ruleMinimalBottomTrimmerCutLength", FramingLocalizationUtils.GetString("globalCaptionMinimalBottomTrimmerCutLength", ""), this._base.MinimalBottomTrimmerCutLength.Value, "", true, false, "");
				this._allParameters.Add(minimalBottomTrimmerCutLength);
				parametersCutting.Add(minimalBottomTrimmerCutLength);
				RuleParameterExtended dontAddTrimmers = RuleParameterExtended.CreateBooleanParameter("dontAddTrimmersIfLessThenMinimalLength", FramingLocalizationUtils.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLength", ""), this._base.DeleteTrimmerStudsIfLenthLessThenMinimal, true, null, false);
				this._allParameters.Add(dontAddTrimmers);
				parametersCutting.Add(dontAddTrimmers);
				// Written back through UpdateDouble, which keeps the stored distance when no
				// parameter has this name.
				RuleParameterExtended openingDistanceFromBottom = RuleParameterExtended.CreateDoubleLengthParameter("OpeningDistanceFromBottomToCutOutProfile", FramingLocalizationUtils.GetString("globalCaptionOpeningDistanceFromBottomToCutOutProfile", ""), this._base.OpeningDistanceFromBottomToCutOutProfile, doc, GLOBAL_STATE.IsWall(), true);
				openingDistanceFromBottom.ToolTipDescription = "DefaultDataTemplateHalfLength";
				this._allParameters.Add(openingDistanceFromBottom);
				parametersCutting.Add(openingDistanceFromBottom);
				RuleParameterExtended cutLogEnds = RuleParameterExtended.CreateBooleanParameter("CutLogEnds", Localization.GetString("globalCaptionCutLogEnds"), this._base.CutLogEnds, true, null, false);
				// Visible for the wood tool on walls, or for the wood tool on any host when
				// GLOBAL_SETTINGS.OPEN_ALL_TREE is set. Example: wood tool on a floor with
				// OPEN_ALL_TREE false gives (false && true) || (true && false), so the option is
				// hidden.
				cutLogEnds.IsVisible = GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool() || GLOBAL_STATE.IsWoodTool() && GLOBAL_SETTINGS.OPEN_ALL_TREE;
				this._allParameters.Add(cutLogEnds);
				parametersCutting.Add(cutLogEnds);
				// This and specialStudNumbering start hidden and are part of the ShowHideSettings
				// toggle. Their stored values are still written back.
				RuleParameterExtended numberTopBottomPlates = new RuleParameterExtended
				{
					IsVisible = false,
					Name = "ruleNumberTopBottomPlates",
					Caption = FramingLocalizationUtils.GetString("globalCaptionNumberTopBottomPlates", ""),
					ValueString = global::System.Convert.ToString(this._base.NumberTopBottomPlates)
				};
				numberTopBottomPlates.SetDataType(typeof(bool));
				this._allParameters.Add(numberTopBottomPlates);
				parametersSplitting.Add(numberTopBottomPlates);
				RuleParameterExtended specialStudNumbering = new RuleParameterExtended
				{
					IsVisible = false,
					Name = "ruleSpecialStudNumbering",
					Caption = FramingLocalizationUtils.GetString("globalCaptionSpecialStudNumbering", ""),
					ValueString = global::System.Convert.ToString(this._base.SpecialStudNumbering)
				};
				specialStudNumbering.SetDataType(typeof(bool));
				this._allParameters.Add(specialStudNumbering);
				parametersSplitting.Add(specialStudNumbering);
				RuleParameterExtended minimalPlateLength = RuleParameterExtended.CreateDoubleLengthParameter("MinimalPlateLength", FramingLocalizationUtils.GetString("globalCaptionMinimalPlateLength", ""), this._base.MinimalPlateLength, doc, true, true);
				minimalPlateLength.ToolTipDescription = "DefaultDataTemplateHalfLength";
				this._allParameters.Add(minimalPlateLength);
				parametersSplitting.Add(minimalPlateLength);
				// The nogging and stud length parameters are created first and registered
				// afterwards in pairs. The order of those Add calls sets their order in the
				// splitting group.
				RuleParameterExtended minimalNoggingCutLength = RuleParameterExtended.CreateLength(doc, "ruleMinimalNoggingCutLength", FramingLocalizationUtils.GetString("globalCaptionMinimalNoggingCutLength", ""), this._base.MinimalNoggingCutLength.Value, "", true, false, "");
				RuleParameterExtended maximumNoggingCutLength = RuleParameterExtended.CreateDoubleLengthParameter("MaximumNoggingCutLength", FramingLocalizationUtils.GetString("globalCaptionMaximumNoggingCutLength", ""), this._base.MaximumNoggingCutLength.Value, doc, true, true);
				maximumNoggingCutLength.ToolTipDescription = "DefaultDataTemplateHalfLength";
				RuleParameterExtended splitNoggingAtStud = RuleParameterExtended.CreateBooleanParameter("SplitNoggingAtStud", FramingLocalizationUtils.GetString("globalCaptionSplitNoggingAtStud", ""), this._base.SplitNoggingAtStud, true, null, false);
				RuleParameterExtended minimalStudCutLength = RuleParameterExtended.CreateDoubleLengthParameter("MinimalStudCutLength", FramingLocalizationUtils.GetString("globalCaptionMinimalStudCutLength", ""), this._base.MinimalStudCutLength.Value, doc, true, true);
				this._allParameters.Add(minimalNoggingCutLength);
				parametersSplitting.Add(minimalNoggingCutLength);
				this._allParameters.Add(maximumNoggingCutLength);
				parametersSplitting.Add(maximumNoggingCutLength);
				this._allParameters.Add(splitNoggingAtStud);
				parametersSplitting.Add(splitNoggingAtStud);
				this._allParameters.Add(minimalStudCutLength);
				parametersSplitting.Add(minimalStudCutLength);
				string splitSidingCaption = FramingLocalizationUtils.GetString("globalCaptionSplitSidingIfRemainingWidthLessThen", "");
				// Both siding lengths are written back through UpdateDouble, with the stored value
				// as the fallback.
				RuleParameterExtended splitSiding = RuleParameterExtended.CreateLength(doc, "ruleSplitSidingIfRemainingWidthLessThen", splitSidingCaption, this._base.SplitSidingIfRemainingWidthLessThen, "", true, false, "");
				this._allParameters.Add(splitSiding);
				parametersSplitting.Add(splitSiding);
				RuleParameterExtended minimalSidingWithLastRow = RuleParameterExtended.CreateLength(doc, "ruleMinimalSidingWithLastRow", FramingLocalizationUtils.GetString("globalCaptionMinimalSidingWithLastRow", ""), this._base.MinimalSidingWithLastRow, "", true, false, "");
				this._allParameters.Add(minimalSidingWithLastRow);
				parametersSplitting.Add(minimalSidingWithLastRow);
				RuleParameterExtended minimumLegthOfTimberSplit = RuleParameterExtended.CreateLength(doc, "rulMinimumLegthOfTimberSplit", FramingLocalizationUtils.GetString("globalCaptionMinLegthOfTimberSplit", ""), this._base.MinimumLegthOfTimberSplit, "", true, false, "");
				// For the steel tool only the caption changes. The name, and so the ToolSettings
				// property it is written back to, stays the same.
				if (GLOBAL_STATE.IsSteelTool())
				{
					minimumLegthOfTimberSplit.Caption = FramingLocalizationUtils.GetString("globalCaptionMinLegthOfTimberSplitSteel", "");
				}
				this._allParameters.Add(minimumLegthOfTimberSplit);
				parametersSplitting.Add(minimumLegthOfTimberSplit);
				RuleParameterExtended maximumLegthOfTimber = RuleParameterExtended.CreateLength(doc, "ruleMaximumLegthOfTimber", FramingLocalizationUtils.GetString("globalCaptionMaxLegthOfTimber", ""), this._base.MaximumLegthOfTimber.Value, "", true, false, "");
				if (GLOBAL_STATE.IsSteelTool())
				{
					maximumLegthOfTimber.Caption = FramingLocalizationUtils.GetString("globalCaptionMaxLegthOfTimberSteel", "");
				}
				this._allParameters.Add(maximumLegthOfTimber);
				parametersSplitting.Add(maximumLegthOfTimber);
				// Carries the half-length marker; it is written back through UpdateDouble by this
				// name.
				RuleParameterExtended maximumLengthForTopCoverBottomPad = RuleParameterExtended.CreateDoubleLengthParameter("MaximumLengthOfTimberForTopCoverBottomPad", FramingLocalizationUtils.GetString("globalCaptionMaximumLengthOfTimberForTopCoverBottomPad", ""), this._base.MaximumLengthOfTimberForTopCoverBottomPad.Value, doc, true, true);
				maximumLengthForTopCoverBottomPad.ToolTipDescription = "DefaultDataTemplateHalfLength";
				this._allParameters.Add(maximumLengthForTopCoverBottomPad);
				parametersSplitting.Add(maximumLengthForTopCoverBottomPad);
				RuleParameterExtended maximumLegthOfTimberSplitLenthen = RuleParameterExtended.CreateLength(doc, "ruleMaximumLegthOfTimberSplitLenthen", Localization.GetString("globalCaptionMaxLegthOfTimberSplitLenthen"), this._base.MaximumLegthOfTimberSplitLenthen.Value, "", true, false, "");
				this._allParameters.Add(maximumLegthOfTimberSplitLenthen);
				parametersSplitting.Add(maximumLegthOfTimberSplitLenthen);
				// Its tool flag comes from GLOBAL_STATE.IsSplitGapsEnabled(), not from the host
				// checks used by its neighbours.
				RuleParameterExtended splitStudGap = RuleParameterExtended.CreateDoubleLengthParameter("SplitStudGap", FramingLocalizationUtils.GetString("globalCaptionSplitStudGap", ""), this._base.SplitStudGap, doc, GLOBAL_STATE.IsSplitGapsEnabled(), true);
				this._allParameters.Add(splitStudGap);
				parametersSplitting.Add(splitStudGap);
				RuleParameterExtended splitPlatesFromSameSide = RuleParameterExtended.CreateBooleanParameter("SplitTopBottomPlatesFromSameSide", FramingLocalizationUtils.GetString("globalCaptionSplitPlatesFromSameSide", ""), this._base.SplitTopBottomPlatesFromSameSide, true, null, false);
				this._allParameters.Add(splitPlatesFromSameSide);
				parametersSplitting.Add(splitPlatesFromSameSide);
				RuleParameterExtended specialSplitRule = RuleParameterExtended.CreateBooleanParameter("rpUseSplitPlatesWithMinimalLastElementLengthRule", FramingLocalizationUtils.GetString("globalCaptionSpecialSplitRule", ""), this._base.UseSpecialRuleForSplitPlates, true, null, false);
				// Shown for floors, for the Rockwool tool or for walls. IsRockwoolTool is read as
				// a property, unlike the other checks.
				specialSplitRule.IsVisible = GLOBAL_STATE.IsFloor() || GLOBAL_STATE.IsRockwoolTool || GLOBAL_STATE.IsWall();
				this._allParameters.Add(specialSplitRule);
				parametersSplitting.Add(specialSplitRule);
				// The nogging-to-plate limits are created straight into their group and then
				// copied into _allParameters with AddRange. Write-back at the end of
				// UpdateFromRuleParameters looks them up by these bare names.
				parametersNoggingLimit.Add(RuleParameterExtended.CreateBooleanParameter("MeasureDistanceBetweenAxis", FramingLocalizationUtils.GetString("globalCaptionMeasureDistBetweenAxies", ""), this._base.NoggingToPlateLimits.MeasureDistanceBetweenAxis, true, null, false));
				parametersNoggingLimit.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimalDistance", FramingLocalizationUtils.GetString("globalCaptionMinimalDistance", ""), this._base.NoggingToPlateLimits.MinimalDistance, doc, true, true));
				this._allParameters.AddRange(parametersNoggingLimit);
				// Two cutting groups follow. The visible main group holds beam, ridge, same-frame,
				// part-host and nogging cuts. instanceCutGroup_Rule starts hidden and holds the
				// top/bottom plate cut and its inverse, and ShowHideSettings toggles that group as
				// a whole.
				ObservableCollectionEx<RuleParameterExtended> cutting = new ObservableCollectionEx<RuleParameterExtended>();
				ObservableCollectionEx<RuleParameterExtended> parametersBiggerCutingSecond = new ObservableCollectionEx<RuleParameterExtended>();
				RuleParameterExtended ruleParameter = new RuleParameterExtended
				{
					ToolTipDescription = "Black",
					IsVisible = true,
					Name = "instanceCutGroupMain_Rule",
					Caption = "",
					ValueObject = parametersBiggerCutingSecond
				};
				RuleParameterExtended instanceCuttingGroupRuleParameterExtended = new RuleParameterExtended
				{
					ToolTipDescription = "Black",
					IsVisible = false,
					Name = "instanceCutGroup_Rule",
					Caption = "",
					ValueObject = cutting
				};
				RuleParameterExtended cutBeams = new RuleParameterExtended
				{
					Name = "CutBeams_StudsRule",
					Caption = Localization.GetString("globalCaptionCutBeams"),
					ValueString = global::System.Convert.ToString(this._base.CutBeams)
				};
				cutBeams.SetDataType(typeof(bool));
				this._allParameters.Add(cutBeams);
				parametersBiggerCutingSecond.Add(cutBeams);
				RuleParameterExtended cutNonSteepedRidges = RuleParameterExtended.CreateBooleanParameter("CutNonSteepedRidges", FramingLocalizationUtils.GetString("globalCaptionCutUnstepedRidges", ""), this._base.CutNonSteepedRidges, GLOBAL_STATE.IsWoodTool(), null, false);
				this._allParameters.Add(cutNonSteepedRidges);
				parametersBiggerCutingSecond.Add(cutNonSteepedRidges);
				RuleParameterExtended cutOnlyWithSameFrameBeams = new RuleParameterExtended
				{
					Name = "CutOnlyWithSameFrameBeamsRule",
					Caption = Localization.GetString("globalCaptionCutOnlyWithSameFrameBeams"),
					ValueString = global::System.Convert.ToString(this._base.CutOnlyWithSameFrameBeams)
				};
				cutOnlyWithSameFrameBeams.SetDataType(typeof(bool));
				this._allParameters.Add(cutOnlyWithSameFrameBeams);
				parametersBiggerCutingSecond.Add(cutOnlyWithSameFrameBeams);
				RuleParameterExtended cutPartHost = new RuleParameterExtended
				{
					Name = "cutPartHostWithFrameElementsRule",
					Caption = Localization.GetString("globalCaptionCutPartHostWithFrameElements"),
					ValueString = global::System.Convert.ToString(this._base.CutPartHostWithFrameElements)
				};
				cutPartHost.SetDataType(typeof(bool));
				this._allParameters.Add(cutPartHost);
				parametersBiggerCutingSecond.Add(cutPartHost);
				RuleParameterExtended cutNoggingsWithOpenings = RuleParameterExtended.CreateBooleanParameter("ruleCutNoggingsWithOpenings", FramingLocalizationUtils.GetString("globalCaptionCutNoggingsWithOpenings", ""), this._base.CutNoggingsWithOpenings, true, null, false);
				this._allParameters.Add(cutNoggingsWithOpenings);
				parametersBiggerCutingSecond.Add(cutNoggingsWithOpenings);
				RuleParameterExtended cutTopBottomPlates = new RuleParameterExtended();
				cutTopBottomPlates.Name = "CutTopBottomPlates_StudsRule";
				cutTopBottomPlates.Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlateSetting", "");
				cutTopBottomPlates.ValueString = global::System.Convert.ToString(this._base.CutTopBottomPlates);
				cutTopBottomPlates.SetDataType(typeof(bool));
				this._allParameters.Add(cutTopBottomPlates);
				cutting.Add(cutTopBottomPlates);
				RuleParameterExtended inverseTopBottomPlateCut = new RuleParameterExtended();
				inverseTopBottomPlateCut.Name = "inverseTopBottomPlateCut";
				inverseTopBottomPlateCut.Caption = Localization.GetString("globalCutTopBottomPlatesInverse");
				inverseTopBottomPlateCut.ValueString = global::System.Convert.ToString(this._base.InverseTopBottomPlateCut);
				inverseTopBottomPlateCut.SetDataType(typeof(bool));
				this._allParameters.Add(inverseTopBottomPlateCut);
				cutting.Add(inverseTopBottomPlateCut);
				// Both cutting groups go in after the nogging-limit group, which fixes their
				// position in the group list.
				this._instanceRuleParameters.Add(ruleParameter);
				this._instanceRuleParameters.Add(instanceCuttingGroupRuleParameterExtended);
				ObservableCollectionEx<RuleParameterExtended> parametersOtherSettingsFirstGroup = new ObservableCollectionEx<RuleParameterExtended>();
				// The other-settings group gathers rotation, mitering, join and host-reaction
				// options; its collection is filled before the group node is added further down.
				RuleParameterExtended instanceOtherGroupRuleParameterExtended = new RuleParameterExtended();
				instanceOtherGroupRuleParameterExtended.ToolTipDescription = "Black";
				instanceOtherGroupRuleParameterExtended.Name = "instanceOtherGroup_Rule";
				instanceOtherGroupRuleParameterExtended.Caption = "";
				instanceOtherGroupRuleParameterExtended.ValueObject = parametersOtherSettingsFirstGroup;
				RuleParameterExtended writeLeftRightToRotateType = RuleParameterExtended.CreateBooleanParameter("ruleWriteLeftRightToRightSideRotateType", Localization.GetString("globalCaptionWriteLeftRightToRightSideRotateType"), this._base.WriteLeftRightToRightSideRotateType, true, null, false);
				this._allParameters.Add(writeLeftRightToRotateType);
				parametersOtherSettingsFirstGroup.Add(writeLeftRightToRotateType);
				RuleParameterExtended writeLeftRightToFrameEndStuds = RuleParameterExtended.CreateBooleanParameter("WriteLeftRightParametersToFrameEndStuds", Localization.GetString("globalCaptionWriteLeftRightParametersToFrameEndStuds"), this._base.WriteLeftRightParametersToFrameEndStuds, true, null, false);
				this._allParameters.Add(writeLeftRightToFrameEndStuds);
				parametersOtherSettingsFirstGroup.Add(writeLeftRightToFrameEndStuds);
				RuleParameterExtended rotateType = new RuleParameterExtended();
				rotateType.Name = "RotateType";
				rotateType.Caption = Localization.GetString("globalCaptionRightSideRotateType");
				// The right-side list leaves out DoNotRotate, yet the stored value is still
				// written as ValueString, so a stored DoNotRotate is selected by a name that is
				// not among the listed keys.
				foreach (RightSideRotateType sideRotateType in Enum.GetValues(typeof(RightSideRotateType)))
				{
					if (sideRotateType != RightSideRotateType.DoNotRotate)
					{
						rotateType.AddKeyValue(Enum.GetName(typeof(RightSideRotateType), sideRotateType), EnumHellper.GetDescription(sideRotateType), "");
					}
				}
				rotateType.ValueString = Enum.GetName(typeof(RightSideRotateType), this._base.RIGHT_SIDE_ROTATE_TYPE);
				rotateType.SetDataType(typeof(string));
				this._allParameters.Add(rotateType);
				parametersOtherSettingsFirstGroup.Add(rotateType);
				RuleParameterExtended bottomPlateRotateType = new RuleParameterExtended();
				bottomPlateRotateType.Name = "bottomPlateRotateType";
				bottomPlateRotateType.Caption = Localization.GetString("globalCaptionBottomPlateRotateType", "Bottom Plate Rotate Type");
				foreach (RightSideRotateType plateRotateType in Enum.GetValues(typeof(RightSideRotateType)))
				{
					// Offers only the member with underlying value 0 and Flip. Write-back parses
					// the selected name with Enum.Parse, so a name outside the enum throws there
					// and the stored type is kept.
					if (plateRotateType == 0 || plateRotateType == RightSideRotateType.Flip)
					{
						bottomPlateRotateType.AddKeyValue(Enum.GetName(typeof(RightSideRotateType), plateRotateType), EnumHellper.GetDescription(plateRotateType), "");
					}
				}
				bottomPlateRotateType.ValueString = Enum.GetName(typeof(RightSideRotateType), this._base.BottomPlateRotateType);
				bottomPlateRotateType.SetDataType(typeof(string));
				this._allParameters.Add(bottomPlateRotateType);
				parametersOtherSettingsFirstGroup.Add(bottomPlateRotateType);
				RuleParameterExtended mitterTopBottomPlates = new RuleParameterExtended
				{
					Name = "ruleMitterTopBottomPlates",
					Caption = Localization.GetString("ruleMitterTopBottomPlates")
				};
				mitterTopBottomPlates.ValueString = global::System.Convert.ToString(this._base.MitterTopBottomPlates.Value);
				// Plate mitering and the mitre-off option below are hidden on roofs.
				mitterTopBottomPlates.IsVisible = !GLOBAL_STATE.IsRoof();
				mitterTopBottomPlates.SetDataType(typeof(bool));
				this._allParameters.Add(mitterTopBottomPlates);
				parametersOtherSettingsFirstGroup.Add(mitterTopBottomPlates);
				// Created with false in the argument where the wall-only options pass IsWall();
				// its name is also one of those ShowHideSettings toggles.
				RuleParameterExtended miterNoggingEnds = RuleParameterExtended.CreateBooleanParameter("MiterNoggingEndsConnectedToFrameSide", FramingLocalizationUtils.GetString("globalCaptionMiterNoggingConnectingToFrameSide", ""), this._base.MiterNoggingEndsConnectedToFrameSide, false, null, false);
				this._allParameters.Add(miterNoggingEnds);
				parametersOtherSettingsFirstGroup.Add(miterNoggingEnds);
				RuleParameterExtended applyMitterOff = new RuleParameterExtended
				{
					Name = "applyMitterOffToWallToolMitterTopBottomPlates",
					Caption = Localization.GetString("ruleApplyMitterOffToWallToolMitterTopBottomPlates"),
					ValueString = global::System.Convert.ToString(this._base.ApplyMitterOffToWallToolMitterTopBottomPlates),
					IsVisible = !GLOBAL_STATE.IsRoof()
				};
				applyMitterOff.SetDataType(typeof(bool));
				this._allParameters.Add(applyMitterOff);
				parametersOtherSettingsFirstGroup.Add(applyMitterOff);
				RuleParameterExtended doNotMiterPlatesIfNoBeams = RuleParameterExtended.CreateBooleanParameter("DoNotMiterPlatesIfNoBeams", FramingLocalizationUtils.GetString("globalCaptionDoNotMiterPlatesIfNoBeams", ""), this._base.DoNotMiterPlatesIfNoBeams, true, null, false);
				this._allParameters.Add(doNotMiterPlatesIfNoBeams);
				parametersOtherSettingsFirstGroup.Add(doNotMiterPlatesIfNoBeams);
				RuleParameterExtended mitterSideStudPlates = new RuleParameterExtended();
				mitterSideStudPlates.Name = "ruleMitterSideStudPlates";
				mitterSideStudPlates.IsVisible = false;
				mitterSideStudPlates.Caption = Localization.GetString("ruleMitterSideStudPlates");
				mitterSideStudPlates.ValueString = global::System.Convert.ToString(this._base.MitterSideStudPlates.Value);
				mitterSideStudPlates.SetDataType(typeof(bool));
				this._allParameters.Add(mitterSideStudPlates);
				parametersOtherSettingsFirstGroup.Add(mitterSideStudPlates);
				RuleParameterExtended specialMiterPerpendicularPlates = RuleParameterExtended.CreateBooleanParameter("SpecialMiterPerpendicularPlates", FramingLocalizationUtils.GetString("globalCaptionSpecialMiterPerpendicularPlates", "Miter Plate End Points"), this._base.SpecialMiterPerpendicularPlates, true, null, false);
				this._allParameters.Add(specialMiterPerpendicularPlates);
				parametersOtherSettingsFirstGroup.Add(specialMiterPerpendicularPlates);
				// This and disallowJoins start hidden. ruleDisallowJoins also serves as the switch
				// GetShowOrHide reads, so its current visibility decides what every toggled name
				// is set to next.
				RuleParameterExtended calculateDL = new RuleParameterExtended();
				calculateDL.Name = "ruleCalculateDL";
				calculateDL.ReadOnly = true;
				calculateDL.IsVisible = false;
				calculateDL.Caption = Localization.GetString("ruleCalculateDL");
				calculateDL.ValueString = global::System.Convert.ToString(this._base.CalculateDL);
				calculateDL.SetDataType(typeof(bool));
				this._allParameters.Add(calculateDL);
				parametersOtherSettingsFirstGroup.Add(calculateDL);
				RuleParameterExtended disallowJoins = new RuleParameterExtended();
				disallowJoins.Name = "ruleDisallowJoins";
				disallowJoins.IsVisible = false;
				disallowJoins.Caption = Localization.GetString("ruleDisallowJoins");
				disallowJoins.ValueString = global::System.Convert.ToString(this._base.DissallowJoins.Value);
				disallowJoins.SetDataType(typeof(bool));
				this._allParameters.Add(disallowJoins);
				parametersOtherSettingsFirstGroup.Add(disallowJoins);
				// The four react options are built together and added to both lists in the same
				// top/bottom, interior/exterior order. All four take the wall check.
				RuleParameterExtended reactTopInterior = RuleParameterExtended.CreateBooleanParameter("ReactIfFrameHostTopIsAttachedInteriorWall", Localization.GetString("globalCaptionReactIfFrameHostIsAttachedInteriorWalls"), this._base.ReactIfFrameHostTopIsAttachedInteriorWall, GLOBAL_STATE.IsWall(), null, false);
				RuleParameterExtended reactTopExterior = RuleParameterExtended.CreateBooleanParameter("ReactIfFrameHostTopIsAttachedExteriorWall", Localization.GetString("globalCaptionReactIfFrameHostIsAttachedExteriorWalls"), this._base.ReactIfFrameHostTopIsAttachedExteriorWall, GLOBAL_STATE.IsWall(), null, false);
				RuleParameterExtended reactBottomInterior = RuleParameterExtended.CreateBooleanParameter("ReactIfFrameHostBottomIsAttachedInteriorWall", Localization.GetString("globalCaptionReactIfFrameHostBottomIsAttachedInteriorWalls"), this._base.ReactIfFrameHostBottomIsAttachedInteriorWall, GLOBAL_STATE.IsWall(), null, false);
				RuleParameterExtended reactBottomExterior = RuleParameterExtended.CreateBooleanParameter("ReactIfFrameHostBottomIsAttachedExteriorWall", Localization.GetString("globalCaptionReactIfFrameHostBottomIsAttachedExteriorWalls"), this._base.ReactIfFrameHostBottomIsAttachedExteriorWall, GLOBAL_STATE.IsWall(), null, false);
				this._allParameters.Add(reactTopInterior);
				this._allParameters.Add(reactTopExterior);
				this._allParameters.Add(reactBottomInterior);
				this._allParameters.Add(reactBottomExterior);
				parametersOtherSettingsFirstGroup.Add(reactTopInterior);
				parametersOtherSettingsFirstGroup.Add(reactTopExterior);
				parametersOtherSettingsFirstGroup.Add(reactBottomInterior);
				parametersOtherSettingsFirstGroup.Add(reactBottomExterior);
				RuleParameterExtended copyParametersFromHost = RuleParameterExtended.CreateBooleanParameter("CopyParametersFromHost", FramingLocalizationUtils.GetString("globalCaptionCopyParametersFromHost", ""), this._base.CopyParametersFromHost, true, null, false);
				this._allParameters.Add(copyParametersFromHost);
				parametersOtherSettingsFirstGroup.Add(copyParametersFromHost);
				RuleParameterExtended copyParametersFromAlignedElements = RuleParameterExtended.CreateBooleanParameter("CopyParametersFromAlignedElements", FramingLocalizationUtils.GetString("globalCaptionCopyParametersFromAlignedElements", ""), this._base.CopyParametersFromAlignedElements, true, null, false);
				this._allParameters.Add(copyParametersFromAlignedElements);
				parametersOtherSettingsFirstGroup.Add(copyParametersFromAlignedElements);
				this._instanceRuleParameters.Add(instanceOtherGroupRuleParameterExtended);
				ObservableCollectionEx<RuleParameterExtended> parametersMiscFirst = new ObservableCollectionEx<RuleParameterExtended>();
				// Lives in its own misc group; the caption has an English fallback text passed to
				// Localization.GetString.
				RuleParameterExtended considerJoinsAsCrossing = new RuleParameterExtended();
				considerJoinsAsCrossing.Name = "considerJoinsInOnElementBoundsAsCrossing";
				considerJoinsAsCrossing.Caption = Localization.GetString("globalCaptionJoinsOnElementBoundsAreCrossingDet", "Joins on Element Bounds are Crossing (Details)");
				considerJoinsAsCrossing.ValueString = global::System.Convert.ToString(this._base.ConsiderJoinsInOnElementBoundsAsCrossing);
				considerJoinsAsCrossing.SetDataType(typeof(bool));
				this._allParameters.Add(considerJoinsAsCrossing);
				parametersMiscFirst.Add(considerJoinsAsCrossing);
				RuleParameterExtended instanceMiscGroupRuleParameterExtended = new RuleParameterExtended();
				instanceMiscGroupRuleParameterExtended.ToolTipDescription = "Black";
				instanceMiscGroupRuleParameterExtended.Name = "miscInstanceGroup_Rule";
				instanceMiscGroupRuleParameterExtended.Caption = "";
				instanceMiscGroupRuleParameterExtended.ValueObject = parametersMiscFirst;
				this._instanceRuleParameters.Add(instanceMiscGroupRuleParameterExtended);
				ObservableCollectionEx<RuleParameterExtended> parametersSlopedPlateFirst = new ObservableCollectionEx<RuleParameterExtended>();
				// Sloped-plate options go into a separate group that is added last, just before
				// the root is assembled.
				RuleParameterExtended recalculateOpeningProfile = RuleParameterExtended.CreateBooleanParameter("RecalculateOpeningProfileAfterOffset", FramingLocalizationUtils.GetString("globalCaptionRecalculateOpeningProfileAfterOffset", ""), this._base.RecalculateOpeningProfileAfterOffset, GLOBAL_STATE.IsWall(), null, false);
				this._allParameters.Add(recalculateOpeningProfile);
				parametersSlopedPlateFirst.Add(recalculateOpeningProfile);
				RuleParameterExtended enableTopSlopedOffset = new RuleParameterExtended
				{
					Name = "enableTopSlopedOffset",
					Caption = FramingLocalizationUtils.GetString("globalCaptionEnableTopSlopedOffset", ""),
					ValueString = global::System.Convert.ToString(this._base.EnableTopSlopedOffset)
				};
				enableTopSlopedOffset.SetDataType(typeof(bool));
				this._allParameters.Add(enableTopSlopedOffset);
				parametersSlopedPlateFirst.Add(enableTopSlopedOffset);
				RuleParameterExtended item = new RuleParameterExtended
				{
					ToolTipDescription = "Black",
					Name = "slopedPlateParametersGroupBox",
					Caption = "",
					ValueObject = parametersSlopedPlateFirst
				};
				this._instanceRuleParameters.Add(item);
				// Builds the root, then appends every group node to _allParameters after its
				// children. This lets SetVisibility and FindParameter reach groups such as
				// instanceCutGroup_Rule by name.
				this._ruleParameters.Add(instanceParametersGroup);
				foreach (RuleParameterExtended parameter in this._ruleParameters)
				{
					this._allParameters.Add(parameter);
				}
				foreach (RuleParameterExtended item2 in this._instanceRuleParameters)
				{
					this._allParameters.Add(item2);
				}
				// This switch sits inside the try, so if the build failed earlier the root stays
				// the wrapper group. After it runs, the wrapper node is still in _allParameters.
				if (isInstanceSettings)
				{
					this._ruleParameters = this._instanceRuleParameters;
				}
			}
			catch
			{
			}
			// Each call flips the toggled names based on the current visibility of
			// ruleDisallowJoins. Traced from creation: ruleDisallowJoins starts hidden, so the
			// first call shows the whole set and the second hides it again, leaving those names
			// hidden. If ruleDisallowJoins was never built, both calls show them.
			this.ShowHideSettings();
			this.ShowHideSettings();
			// Replays a change of enableFormulasForWood so that rpZJustification starts in the
			// state that flag requires: Origin and read-only when the flag is on. The replay also
			// reaches PropertyChangedHandler. If the build stopped before the flag existed, the
			// sender is not a RuleParameterExtended and the handler returns at once.
			this.PropertyChangedMy(this._allParameters.FindParameter("enableFormulasForWood"), new PropertyChangedEventArgs("enableFormulasForWood"));
		}

		/// <summary>
		/// Adds the four minimum opening sizes and tags only those four with the half-length
		/// marker. The partial-analysis flag is added after the tagging, so it is left untagged.
		/// Finally every item of the group is added to _allParameters.
		/// </summary>
		private void CreateMinimumFrameableOpeningSizes(ObservableCollectionEx<RuleParameterExtended> parameters, Document doc)
		{
			parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimumWindowSize", FramingLocalizationUtils.GetString("labelMinimumWindowSize", ""), this._base.OpeningSizeLimits.MinimumWindowSize, doc, true, true));
			parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimumDoorSize", FramingLocalizationUtils.GetString("labelMinimumDoorSize", ""), this._base.OpeningSizeLimits.MinimumDoorSize, doc, true, true));
			parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimumGenericOpeningSize", FramingLocalizationUtils.GetString("labelMinimumGenericOpeningSize", ""), this._base.OpeningSizeLimits.MinimumGenericOpeningSize, doc, true, true));
			parameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("MinimumSystemOpeningSize", FramingLocalizationUtils.GetString("labelMinimumSystemOpeningSize", ""), this._base.OpeningSizeLimits.MinimumSystemOpeningSize, doc, true, true));
			parameters.ForEachExt(delegate(RuleParameterExtended rp)
			{
				rp.ToolTipDescription = "DefaultDataTemplateHalfLength";
			});
			parameters.Add(RuleParameterExtended.CreateBooleanParameter("EnablePartialOpeningAnalysis", FramingLocalizationUtils.GetString("labelEnablePartialOpeningAnalysis", ""), this._base.OpeningSizeLimits.EnablePartialOpeningAnalysis, true, null, false));
			// ForEachExt passes each group item to _allParameters.Add. It runs after the last Add
			// to the group, so every item is registered for lookup.
			parameters.ForEachExt(new Action<RuleParameterExtended>(this._allParameters.Add));
		}

		/// <summary>
		/// Reads the four sizes and the flag back by name. Each call takes the current stored value
		/// as its fallback, so a parameter that cannot be found leaves that limit unchanged.
		/// </summary>
		private void UpdateMinimumFrameableOpeningSizes(Document doc)
		{
			this._base.OpeningSizeLimits.MinimumWindowSize = this._allParameters.UpdateDoubleLength("MinimumWindowSize", doc, this._base.OpeningSizeLimits.MinimumWindowSize);
			this._base.OpeningSizeLimits.MinimumDoorSize = this._allParameters.UpdateDoubleLength("MinimumDoorSize", doc, this._base.OpeningSizeLimits.MinimumDoorSize);
			this._base.OpeningSizeLimits.MinimumGenericOpeningSize = this._allParameters.UpdateDoubleLength("MinimumGenericOpeningSize", doc, this._base.OpeningSizeLimits.MinimumGenericOpeningSize);
			this._base.OpeningSizeLimits.MinimumSystemOpeningSize = this._allParameters.UpdateDoubleLength("MinimumSystemOpeningSize", doc, this._base.OpeningSizeLimits.MinimumSystemOpeningSize);
			this._base.OpeningSizeLimits.EnablePartialOpeningAnalysis = this._allParameters.UpdateBoolean("EnablePartialOpeningAnalysis", this._base.OpeningSizeLimits.EnablePartialOpeningAnalysis);
		}

		/// <summary>
		/// Copies every edited value back into _base by parameter name. Each read falls back to the
		/// current stored value, and the reads wrapped in try blocks swallow their own failures, so
		/// one bad value does not stop the rest. Hidden and read-only parameters are written back
		/// like any other. doc is passed to every length read.
		/// </summary>
		public void UpdateFromRuleParameters(Document doc)
		{
			// Stud-between-openings values are written first, through the options object and the
			// joined-wall-layers flag.
			this.UpdateTypeParametersStudsBetweenOpenings();
			this._base.ConsiderJoinsInOnElementBoundsAsCrossing = this.UpdateBoolean("considerJoinsInOnElementBoundsAsCrossing", this._base.ConsiderJoinsInOnElementBoundsAsCrossing);
			this._base.EnableTopSlopedOffset = this.UpdateBoolean("enableTopSlopedOffset", this._base.EnableTopSlopedOffset);
			this._base.RecalculateOpeningProfileAfterOffset = this.UpdateBoolean("RecalculateOpeningProfileAfterOffset", this._base.RecalculateOpeningProfileAfterOffset);
			this._base.NumberTopBottomPlates = this.UpdateBoolean("ruleNumberTopBottomPlates", this._base.NumberTopBottomPlates);
			this._base.SpecialStudNumbering = this.UpdateBoolean("ruleSpecialStudNumbering", this._base.SpecialStudNumbering);
			this._base.JoinsAreToOwnLocationPoint = this.UpdateBoolean("joinsAreToOwnLocationPoint", this._base.JoinsAreToOwnLocationPoint);
			this._base.DeleteCrippleStudsIfLenthLessThenMinimal = this.UpdateBoolean("dontAddCriplesIfLessThenMinimalLength", this._base.DeleteCrippleStudsIfLenthLessThenMinimal);
			this._base.CutLogEnds = this.UpdateBoolean("CutLogEnds", this._base.CutLogEnds);
			this._base.DeleteTrimmerStudsIfLenthLessThenMinimal = this.UpdateBoolean("dontAddTrimmersIfLessThenMinimalLength", this._base.DeleteTrimmerStudsIfLenthLessThenMinimal);
			this._base.OpeningDistanceFromBottomToCutOutProfile = this.UpdateDouble("OpeningDistanceFromBottomToCutOutProfile", doc, this._base.OpeningDistanceFromBottomToCutOutProfile);
			this._base.SplitSidingIfRemainingWidthLessThen = this.UpdateDouble("ruleSplitSidingIfRemainingWidthLessThen", doc, this._base.SplitSidingIfRemainingWidthLessThen);
			this._base.MinimalSidingWithLastRow = this.UpdateDouble("ruleMinimalSidingWithLastRow", doc, this._base.MinimalSidingWithLastRow);
			this._base.MinimumLegthOfTimberSplit = this.UpdateDouble("rulMinimumLegthOfTimberSplit", doc, this._base.MinimumLegthOfTimberSplit);
			this._base.MaximumLegthOfTimber = this.UpdateDouble("ruleMaximumLegthOfTimber", doc, this._base.MaximumLegthOfTimber);
			this._base.MaximumLengthOfTimberForTopCoverBottomPad = this.UpdateDouble("MaximumLengthOfTimberForTopCoverBottomPad", doc, this._base.MaximumLengthOfTimberForTopCoverBottomPad);
			// These nullable lengths are read through FindParameter directly. If the name is
			// missing or the conversion throws, the catch keeps the stored value. Their .Value
			// also throws when the stored value is empty, and the same catch absorbs that.
			try
			{
				this._base.MaximumLegthOfTimberSplitLenthen = this._allParameters.FindParameter("ruleMaximumLegthOfTimberSplitLenthen").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MaximumLegthOfTimberSplitLenthen.Value);
			}
			catch
			{
			}
			// From here the collection extension methods are used as well; they take the current
			// value as their fallback in the same way.
			this._base.SplitStudGap = this._allParameters.UpdateDoubleLength("SplitStudGap", doc, this._base.SplitStudGap);
			this._base.SplitTopBottomPlatesFromSameSide = this._allParameters.UpdateBoolean("SplitTopBottomPlatesFromSameSide", this._base.SplitTopBottomPlatesFromSameSide);
			this._base.UseSpecialRuleForSplitPlates = this._allParameters.UpdateBoolean("rpUseSplitPlatesWithMinimalLastElementLengthRule", this._base.UseSpecialRuleForSplitPlates);
			try
			{
				this._base.MinimalCripleCutLength = this._allParameters.FindParameter("ruleMinimalCripleCutLength").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MinimalCripleCutLength.Value);
			}
			catch
			{
			}
			this.UpdateMinimumFrameableOpeningSizes(doc);
			this._base.EnableFormulasForWoodElements = this.UpdateBoolean("enableFormulasForWood", this._base.EnableFormulasForWoodElements);
			this._base.RecalculateVConnections = this.UpdateBoolean("recalculateVConnections", this._base.RecalculateVConnections);
			// A failure reading the selected justification name keeps the stored ZJustification.
			try
			{
				this._base.ZJustification = this._allParameters.UpdateEnum<BeamZJustification>("rpZJustification", this._base.ZJustification);
			}
			catch
			{
			}
			try
			{
				this._base.MinimalTopTrimmerCutLength = this._allParameters.FindParameter("ruleMinimalTopTrimmerCutLength").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MinimalTopTrimmerCutLength.Value);
			}
			catch
			{
			}
			try
			{
				this._base.MinimalBottomTrimmerCutLength = this._allParameters.FindParameter("ruleMinimalBottomTrimmerCutLength").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MinimalBottomTrimmerCutLength.Value);
			}
			catch
			{
			}
			try
			{
				this._base.MinimalBottomCripleCutLength = this._allParameters.FindParameter("ruleMinimalBottomCripleCutLength").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MinimalBottomCripleCutLength.Value);
			}
			catch
			{
			}
			try
			{
				this._base.MinimalNoggingCutLength = this._allParameters.FindParameter("ruleMinimalNoggingCutLength").GetLenghtValueDoubleFromDoubleOfFractional(doc, this._base.MinimalNoggingCutLength.Value);
			}
			catch
			{
			}
			this._base.MinimalPlateLength = this._allParameters.UpdateDoubleLength("MinimalPlateLength", doc, this._base.MinimalPlateLength);
			this._base.MinimalStudCutLength = this.UpdateDouble("MinimalStudCutLength", doc, this._base.MinimalStudCutLength);
			this._base.SplitNoggingAtStud = this._allParameters.UpdateBoolean("SplitNoggingAtStud", this._base.SplitNoggingAtStud);
			this._base.MaximumNoggingCutLength = this.UpdateDouble("MaximumNoggingCutLength", doc, this._base.MaximumNoggingCutLength);
			this._base.MinimalStudCutLength = this.UpdateDouble("MinimalStudCutLength", doc, this._base.MinimalStudCutLength);
			this._base.CutBeams = this.UpdateBoolean("CutBeams_StudsRule", this._base.CutBeams);
			this._base.CutNonSteepedRidges = this.UpdateBoolean("CutNonSteepedRidges", this._base.CutNonSteepedRidges);
			this._base.CutPartHostWithFrameElements = this.UpdateBoolean("cutPartHostWithFrameElementsRule", this._base.CutPartHostWithFrameElements);
			this._base.CutNoggingsWithOpenings = this.UpdateBoolean("ruleCutNoggingsWithOpenings", this._base.CutNoggingsWithOpenings);
			this._base.CutOnlyWithSameFrameBeams = this.UpdateBoolean("CutOnlyWithSameFrameBeamsRule", this._base.CutOnlyWithSameFrameBeams);
			this._base.FrameLayersByCurrentLayerProfile = this.UpdateBoolean("frameLayersByCurrentLayerProfile", this._base.FrameLayersByCurrentLayerProfile);
			this._base.RotatePlateByHostFace = this._allParameters.UpdateEnum<TopBottomPlateOnFacePlaneRotation>("RotatePlateByHostFace", this._base.RotatePlateByHostFace);
			this._base.UseAdditionalFormulasRoof = this._allParameters.UpdateBoolean("UseAdditionalFormulasRoof", this._base.UseAdditionalFormulasRoof);
			try
			{
				// Resolve type, right-side rotate type and bottom-plate rotate type are parsed
				// from the selected key names with Enum.Parse. A missing parameter or an unknown
				// name throws, and the stored enum is kept.
				this._base.ElementIntersectsBboxResolveType = (ElementIntersectsBoundingBoxResolveType)Enum.Parse(typeof(ElementIntersectsBoundingBoxResolveType), this._allParameters.FindParameter("elIntersectsBboxResolveType").GetValueString());
			}
			catch
			{
			}
			try
			{
				this._base.RIGHT_SIDE_ROTATE_TYPE = (RightSideRotateType)Enum.Parse(typeof(RightSideRotateType), this._allParameters.FindParameter("RotateType").GetValueString());
			}
			catch
			{
			}
			this._base.WriteLeftRightToRightSideRotateType = this.UpdateBoolean("ruleWriteLeftRightToRightSideRotateType", this._base.WriteLeftRightToRightSideRotateType);
			this._base.WriteLeftRightParametersToFrameEndStuds = this.UpdateBoolean("WriteLeftRightParametersToFrameEndStuds", this._base.WriteLeftRightParametersToFrameEndStuds);
			try
			{
				this._base.BottomPlateRotateType = (RightSideRotateType)Enum.Parse(typeof(RightSideRotateType), this._allParameters.FindParameter("bottomPlateRotateType").GetValueString());
			}
			catch
			{
			}
			this._base.CutTopBottomPlates = this.UpdateBoolean("CutTopBottomPlates_StudsRule", this._base.CutTopBottomPlates);
			this._base.ConnectHeadersToInternalKingStuds = this.UpdateBoolean("ruleConnectHeadersToInternalKingStuds", this._base.ConnectHeadersToInternalKingStuds);
			this._base.ConnectTopSupportHeadersToInternalKingStuds = this.UpdateBoolean("ruleConnectTopSupportHeadersToInternalKingStuds", this._base.ConnectTopSupportHeadersToInternalKingStuds);
			this._base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth = this.UpdateBoolean("SelectTopSupportConfigurationByCombinedJoinedOpeningWidth", this._base.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth);
			this._base.SeparateJoinedOpeningsFmModules = this.UpdateBoolean("SeparateJoinedOpeningsFmModules", this._base.SeparateJoinedOpeningsFmModules);
			this._base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth = this.UpdateBoolean("SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth", this._base.SelectKingAndTrimmerConfigurationByCombinedJoinedOpeningWidth);
			this._base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth = this.UpdateBoolean("SelectHeaderConfigurationByCombinedJoinedOpeningWidth", this._base.SelectHeaderConfigurationByCombinedJoinedOpeningWidth);
			this._base.AllowBraceAnOpeningIntersection = this.UpdateBoolean("AllowBraceAnOpeningIntersection", this._base.AllowBraceAnOpeningIntersection);
			this._base.ReintersectStudsWithPlatesSolids = this.UpdateBoolean("ReintersectStudsWithPlatesSolids", this._base.ReintersectStudsWithPlatesSolids);
			this._base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound = this.UpdateBoolean("TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", this._base.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound);
			this._base.ConnectLongNoggingToInternalOpeningElement = this.UpdateBoolean("ruleConnectLongNoggingToInternalOpeningElement", this._base.ConnectLongNoggingToInternalOpeningElement);
			this._base.MitterTopBottomPlates = this.UpdateBoolean("ruleMitterTopBottomPlates", this._base.MitterTopBottomPlates);
			this._base.ApplyMitterOffToWallToolMitterTopBottomPlates = this.UpdateBoolean("applyMitterOffToWallToolMitterTopBottomPlates", this._base.ApplyMitterOffToWallToolMitterTopBottomPlates);
			this._base.DoNotMiterPlatesIfNoBeams = this.UpdateBoolean("DoNotMiterPlatesIfNoBeams", this._base.DoNotMiterPlatesIfNoBeams);
			this._base.CalculateDL = this.UpdateBoolean("ruleCalculateDL", this._base.CalculateDL);
			this._base.MitterSideStudPlates = this.UpdateBoolean("ruleMitterSideStudPlates", this._base.MitterSideStudPlates);
			this._base.MiterNoggingEndsConnectedToFrameSide = this.UpdateBoolean("MiterNoggingEndsConnectedToFrameSide", this._base.MiterNoggingEndsConnectedToFrameSide);
			this._base.SpecialMiterPerpendicularPlates = this.UpdateBoolean("SpecialMiterPerpendicularPlates", this._base.SpecialMiterPerpendicularPlates);
			this._base.DissallowJoins = this.UpdateBoolean("ruleDisallowJoins", this._base.DissallowJoins);
			this._base.CopyParametersFromHost = this.UpdateBoolean("CopyParametersFromHost", this._base.CopyParametersFromHost);
			this._base.CopyParametersFromAlignedElements = this.UpdateBoolean("CopyParametersFromAlignedElements", this._base.CopyParametersFromAlignedElements);
			this._base.ReactIfFrameHostTopIsAttachedExteriorWall = this.UpdateBoolean("ReactIfFrameHostTopIsAttachedExteriorWall", this._base.ReactIfFrameHostTopIsAttachedExteriorWall);
			this._base.ReactIfFrameHostTopIsAttachedInteriorWall = this.UpdateBoolean("ReactIfFrameHostTopIsAttachedInteriorWall", this._base.ReactIfFrameHostTopIsAttachedInteriorWall);
			this._base.ReactIfFrameHostBottomIsAttachedExteriorWall = this.UpdateBoolean("ReactIfFrameHostBottomIsAttachedExteriorWall", this._base.ReactIfFrameHostBottomIsAttachedExteriorWall);
			this._base.ReactIfFrameHostBottomIsAttachedInteriorWall = this.UpdateBoolean("ReactIfFrameHostBottomIsAttachedInteriorWall", this._base.ReactIfFrameHostBottomIsAttachedInteriorWall);
			// Both crippled-stud alignment flags are written as they are. PropertyChangedMy stops
			// them both being turned on during editing, but values seeded both true stay both
			// true.
			this._base.AutoAllignCripplesWithStuds = this.UpdateBoolean("AutoAllignCripplesWithStudsRule", this._base.AutoAllignCripplesWithStuds);
			this._base.AutoAllignCriplesWithNearestLeftStud = this.UpdateBoolean("AutoAllignCripplesWithNearestStudsRule", this._base.AutoAllignCriplesWithNearestLeftStud);
			this._base.AllowFirstLastSpacingBiggerThenStudSpacing = this.UpdateBoolean("AllowFirstLastSpacingBiggerThenStudSpacing", this._base.AllowFirstLastSpacingBiggerThenStudSpacing);
			this._base.VJoinPanelsLengthenLShorthenF = this.UpdateBoolean("makeVJoinPanelsLengthenLShortherFreeRule", this._base.VJoinPanelsLengthenLShorthenF);
			this._base.RecalculateFirstLastStudSpacing = this.UpdateBoolean("AutoRecalculateFirstLastStudSpacingRule", this._base.RecalculateFirstLastStudSpacing);
			this._base.AllignWithMainFrame = this.UpdateBoolean("allignWithMainFrameRule", this._base.AllignWithMainFrame);
			this._base.AlignWithMainFramePhysicalElements = this.UpdateBoolean("AlignWithMainFramePhysicalElements", this._base.AlignWithMainFramePhysicalElements);
			this._base.AlignWithMainFramePhysicalElementsCopyParameters = this.UpdateBoolean("AlignWithMainFramePhysicalElementsCopyParameters", this._base.AlignWithMainFramePhysicalElementsCopyParameters);
			this._base.AlignWithMainFramePhysicalElementsSkipStartStuds = this.UpdateBoolean("AlignWithMainFramePhysicalElementsSkipStartStuds", this._base.AlignWithMainFramePhysicalElementsSkipStartStuds);
			this._base.MinimumStudCrippleDistanceFromOpeningEdge = this.UpdateDouble("MinimumStudCrippleDistanceFromOpeningEdge", doc, this._base.MinimumStudCrippleDistanceFromOpeningEdge);
			this._base.MinimumDistanceOnInternalCornerSideFromMostExternalPart = this.UpdateDouble("MinimumDistanceOnInternalCornerSideFromMostExternalPart", doc, this._base.MinimumDistanceOnInternalCornerSideFromMostExternalPart);
			this._base.CreateNewStudIfMovedByDistanceFromOpeningEdge = this.UpdateBoolean("CreateNewStudIfMovedByDistanceFromOpeningEdge", this._base.CreateNewStudIfMovedByDistanceFromOpeningEdge);
			this._base.CreateNewStudForMostExternalPartOnExternalCorner = this.UpdateBoolean("CreateNewStudForMostExternalPartOnExternalCorner", this._base.CreateNewStudForMostExternalPartOnExternalCorner);
			this._base.InverseTopBottomPlateCut = this.UpdateBoolean("inverseTopBottomPlateCut", this._base.InverseTopBottomPlateCut);
			// Written last, into the NoggingToPlateLimits object held by the settings rather than
			// into ToolSettings itself.
			this._base.NoggingToPlateLimits.MeasureDistanceBetweenAxis = this.UpdateBoolean("MeasureDistanceBetweenAxis", this._base.NoggingToPlateLimits.MeasureDistanceBetweenAxis);
			this._base.NoggingToPlateLimits.MinimalDistance = this.UpdateDouble("MinimalDistance", doc, this._base.NoggingToPlateLimits.MinimalDistance);
		}

		/// <summary>
		/// Reads a boolean by name from _allParameters and returns defaulValue when no parameter
		/// has that name.
		/// </summary>
		private bool UpdateBoolean(string name, bool defaulValue)
		{
			RuleParameterExtended ruleParameterExtended = this._allParameters.FindParameter(name);
			if (ruleParameterExtended != null)
			{
				return ruleParameterExtended.GetValueBoolean();
			}
			return defaulValue;
		}

		/// <summary>
		/// Overload used when the stored property is bool?. A found parameter always yields a
		/// non-null value; a missing one returns the stored value, which may be null.
		/// </summary>
		private bool? UpdateBoolean(string name, bool? defaulValue)
		{
			RuleParameterExtended ruleParameterExtended = this._allParameters.FindParameter(name);
			if (ruleParameterExtended != null)
			{
				return ruleParameterExtended.GetValueBoolean();
			}
			return defaulValue;
		}

		/// <summary>
		/// Returns defaultvalue when the name is missing; otherwise the length conversion receives
		/// defaultvalue as its fallback argument.
		/// </summary>
		private double UpdateDouble(string name, Document doc, double defaultvalue)
		{
			RuleParameterExtended ruleParameterExtended = this._allParameters.FindParameter(name);
			if (ruleParameterExtended != null)
			{
				return ruleParameterExtended.GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultvalue);
			}
			return defaultvalue;
		}

		/// <summary>
		/// When the stored value is null but a parameter exists, 0.0 is passed as the fallback. A
		/// stored null therefore comes back as a number, never null, once its parameter exists.
		/// </summary>
		private double? UpdateDouble(string name, Document doc, double? defaultvalue)
		{
			RuleParameterExtended ruleParameterExtended = this._allParameters.FindParameter(name);
			if (ruleParameterExtended != null)
			{
				if (defaultvalue.HasValue)
				{
					return ruleParameterExtended.GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultvalue.Value);
				}
				return ruleParameterExtended.GetLenghtValueDoubleFromDoubleOfFractional(doc, 0.0);
			}
			return defaultvalue;
		}

		/// <summary>
		/// Reacts to one parameter change by name, applies the dependent value and read-only rules,
		/// then passes the original sender and arguments on to PropertyChangedHandler. A sender
		/// that is not a RuleParameterExtended, null included, is ignored and not passed on. The
		/// branches are separate ifs, but each tests a different name, so at most one runs per
		/// call.
		/// </summary>
		public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
		{
			if (!(sender is RuleParameterExtended ruleParameterExtended))
			{
				return;
			}
			// The alignment type of the studs-between-openings options is handled by that options
			// class, which receives the whole flat list so it can adjust its own dependents.
			if (ruleParameterExtended.Name == "StudsBetweenOpeningOptions.AlignmentType")
			{
				StudsBetweenOpeningOptions.AlignTypePropertyChanged(this._allParameters);
			}
			// Plate rotation is editable only while layer-profile framing is on.
			if (ruleParameterExtended.Name == "frameLayersByCurrentLayerProfile")
			{
				this._allParameters.SetReadOnlyForParameter("RotatePlateByHostFace", !ruleParameterExtended.GetValueBoolean());
			}
			// Turning this alignment on clears nearest-stud alignment if that was on. In both
			// directions the four crippled-stud distance and corner options are locked when the
			// flag is off and unlocked when it is on.
			if (ruleParameterExtended.Name == "AutoAllignCripplesWithStudsRule")
			{
				if (ruleParameterExtended.GetValueBoolean())
				{
					RuleParameterExtended nearestStudsRule = this._allParameters.FirstOrDefault((RuleParameterExtended x) => x.Name == "AutoAllignCripplesWithNearestStudsRule");
					if (nearestStudsRule != null && nearestStudsRule.GetValueBoolean())
					{
						// The other flag is cleared only when it is true, so the reverse branch
						// below never sets this one back and no change loop forms. Example:
						// nearest-stud is true, the user ticks this flag, and nearest-stud becomes
						// "False".
						nearestStudsRule.ValueString = false.ToString();
					}
				}
				this._allParameters.SetReadOnlyForParameter("MinimumStudCrippleDistanceFromOpeningEdge", !ruleParameterExtended.GetValueBoolean());
				this._allParameters.SetReadOnlyForParameter("CreateNewStudIfMovedByDistanceFromOpeningEdge", !ruleParameterExtended.GetValueBoolean());
				this._allParameters.SetReadOnlyForParameter("CreateNewStudForMostExternalPartOnExternalCorner", !ruleParameterExtended.GetValueBoolean());
				this._allParameters.SetReadOnlyForParameter("MinimumDistanceOnInternalCornerSideFromMostExternalPart", !ruleParameterExtended.GetValueBoolean());
			}
			// Mirror rule: turning nearest-stud alignment on clears the plain alignment flag, and
			// turning it off changes nothing. The four distance options are not relocked directly
			// by this branch.
			if (ruleParameterExtended.Name == "AutoAllignCripplesWithNearestStudsRule" && ruleParameterExtended.GetValueBoolean())
			{
				RuleParameterExtended alignWithStudsRule = this._allParameters.FirstOrDefault((RuleParameterExtended x) => x.Name == "AutoAllignCripplesWithStudsRule");
				if (alignWithStudsRule != null && alignWithStudsRule.GetValueBoolean())
				{
					alignWithStudsRule.ValueString = false.ToString();
				}
			}
			// Unlocks the physical-elements option only while aligning with the main frame. Its
			// own dependents are relocked only when the physical-elements option itself changes,
			// not by this branch.
			if (ruleParameterExtended.Name == "allignWithMainFrameRule")
			{
				this._allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElements", !ruleParameterExtended.GetValueBoolean());
			}
			if (ruleParameterExtended.Name == "AlignWithMainFramePhysicalElements")
			{
				this._allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElementsCopyParameters", !ruleParameterExtended.GetValueBoolean());
				this._allParameters.SetReadOnlyForParameter("AlignWithMainFramePhysicalElementsSkipStartStuds", !ruleParameterExtended.GetValueBoolean());
			}
			// With formulas on, the Z justification is set to Origin and locked; with formulas off
			// it is unlocked but keeps whatever value it had. Failures here are swallowed, so the
			// forwarding below still happens.
			if (ruleParameterExtended.Name == "enableFormulasForWood")
			{
				try
				{
					bool valueBoolean = ruleParameterExtended.GetValueBoolean();
					RuleParameterExtended zJustificationRule = this._allParameters.FindParameter("rpZJustification");
					if (valueBoolean && zJustificationRule != null)
					{
						zJustificationRule.ValueString = Enum.GetName(typeof(BeamZJustification), BeamZJustification.Origin);
					}
					this._allParameters.SetReadOnlyForParameter("rpZJustification", ruleParameterExtended.GetValueBoolean());
				}
				catch
				{
				}
			}
			// Runs after the local rules, so listeners see any value and read-only changes already
			// applied.
			this.PropertyChangedHandler?.Invoke(sender, e);
		}

		/// <summary>
		/// Localized caption with an English fallback. The setter ignores assignments, so the name
		/// cannot be overridden.
		/// </summary>
		public string GroupName
		{
			get
			{
				return Localization.GetString("globalCaptionModifyConfigurationSettings", "Modify Configuration Settings");
			}
			set
			{
			}
		}

		/// <summary>
		/// Plain stored flag, excluded from XML serialization.
		/// </summary>
		[XmlIgnore]
		public bool IsVisible
		{
			get
			{
				return this._isVisible;
			}
			set
			{
				this._isVisible = value;
			}
		}

		/// <summary>
		/// Parameter changes handled by PropertyChangedMy are passed on through the
		/// PropertyChangedHandler field.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Always returns GroupName and ignores assignments, so it and the group caption stay
		/// identical.
		/// </summary>
		[XmlIgnore]
		public string TAG
		{
			get
			{
				return this.GroupName;
			}
			set
			{
			}
		}

		public string DisplayName { get; set; }

		public StudType StudsType
		{
			get
			{
				return this._studsType;
			}
			set
			{
				this._studsType = value;
			}
		}

		/// <summary>
		/// Flips a fixed set of normally hidden options and groups between shown and hidden,
		/// setting all of them to the one value from GetShowOrHide. The new-algorithm group joins
		/// the set for the steel tool and for siding configurations, the formula flag joins it for
		/// siding, and UseAdditionalFormulasRoof joins it for roofs. ruleDisallowJoins is set
		/// first, and the next call inverts its new visibility, so repeated calls alternate.
		/// </summary>
		internal void ShowHideSettings()
		{
			try
			{
				bool visibility = this.GetShowOrHide();
				this.SetVisibility("ruleDisallowJoins", visibility);
				this.SetVisibility("ruleCalculateDL", visibility);
				this.SetVisibility("instanceCutGroup_Rule", visibility);
				this.SetVisibility("TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound", visibility);
				this.SetVisibility("ruleSpecialStudNumbering", visibility);
				this.SetVisibility("ruleNumberTopBottomPlates", visibility);
				this.SetVisibility("ruleMitterSideStudPlates", visibility);
				this.SetVisibility("MiterNoggingEndsConnectedToFrameSide", visibility);
				if (GLOBAL_STATE.IsSteelTool())
				{
					this.SetVisibility("instanceNewAlgorithmFamingGroup", visibility);
				}
				if (ConfigurationTypeUtils.IsSidingConfiguration(this._ct))
				{
					this.SetVisibility("instanceNewAlgorithmFamingGroup", visibility);
					this.SetVisibility("enableFormulasForWood", visibility);
				}
				if (GLOBAL_STATE.IsRoof())
				{
					this.SetVisibility("UseAdditionalFormulasRoof", visibility);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the inverse of the current visibility of ruleDisallowJoins, or true when that
		/// parameter does not exist. Example: hidden gives true, so the next ShowHideSettings shows
		/// the whole set.
		/// </summary>
		private bool GetShowOrHide()
		{
			bool result = false;
			RuleParameterExtended ruleParameterExtended = this._allParameters.FirstOrDefault((RuleParameterExtended x) => x.Name == "ruleDisallowJoins");
			if (ruleParameterExtended != null)
			{
				result = !ruleParameterExtended.IsVisible;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Looks the name up in the flat list first and then in the group list. A name found in
		/// neither is ignored, and any exception is swallowed.
		/// </summary>
		private void SetVisibility(string name, bool showOrHide)
		{
			try
			{
				RuleParameterExtended ruleParameterExtended = this._allParameters.FindParameter(name);
				if (ruleParameterExtended == null)
				{
					ruleParameterExtended = this._instanceRuleParameters.FindParameter(name);
				}
				if (ruleParameterExtended != null)
				{
					ruleParameterExtended.IsVisible = showOrHide;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Static helper: passes the settings held by commonFrameInfo to their own compatibility
		/// method. It does nothing when either is null and swallows any exception that method
		/// raises.
		/// </summary>
		internal static void CheckAndFixToolSettingsCompatability(CommonFrameInfo commonFrameInfo)
		{
			try
			{
				if (commonFrameInfo != null && commonFrameInfo.ToolsSettings != null)
				{
					commonFrameInfo.ToolsSettings.CheckAndFixToolSettingsCompatability();
				}
			}
			catch
			{
			}
		}
	}
}
