/*
 * Exposes a custom framing join, for the king or trimmer on one side of an opening, as rule
 * parameters that a settings UI can edit. The constructor only stores the connection, document and
 * options. CreateCustomJoinRuleParameters then builds the join identity and fills the type combo
 * boxes from the document. It also adds a "-- Select --" placeholder configuration, wires the
 * document and preview data into the items, publishes the connection as one rule parameter and
 * subscribes to database configuration changes. UpdateCustomJoinParameters pushes edits back into
 * the items' type data. The trimmer variant adds extend flags and keeps them consistent whenever
 * rule parameters or join items change.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using WeakAction = LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Media.Media3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using Ac.Mui;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
	/// <summary>
	/// Base view model for one custom join. Its element-belongs predicate goes to
	/// RuleParameterProviderBase, and its rule parameters are built on demand by
	/// CreateCustomJoinRuleParameters rather than in the constructor.
	/// </summary>
	public class CustomJoinVmBase : RuleParameterProviderBase
	{
		protected readonly Document _doc;

		/// <summary>
		/// Connection edited by this view model. Its Definition holds the join items and identity,
		/// and its UiData holds the configuration list and preview shown in the UI.
		/// </summary>
		protected readonly CustomConnectionBase _customJoinConnection;
		private readonly TypesFilter _typesFilter;
		private readonly CustomJoinDrawDirection _drawDirection;
		private readonly bool _extendEndsEnabled;
		private readonly FrameOpeningType _openingType;
		/// <summary>
		/// Passed unchanged into the CustomJoinTypeIdentity built in
		/// CreateCustomJoinRuleParameters.
		/// </summary>
		private bool _isJoinedBottomTrimmerWindowWindow;
		/// <summary>
		/// The initializer is always overwritten by the constructor argument. When true, the "--
		/// Select --" placeholder is inserted even if the definition has no items.
		/// </summary>
		private readonly bool _isInstanceConfiguration = true;

		/// <summary>
		/// Kept out of XML serialization, so the parameters are rebuilt by
		/// CreateCustomJoinRuleParameters rather than restored from XML.
		/// </summary>
		[XmlIgnore]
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

		public CustomConnectionBase CustomConnection
		{
			get { return _customJoinConnection; }
		}
		/// <summary>
		/// Used both to subscribe to JoinDatabaseConfigurationChanged and to hand to the definition
		/// and to AssignConfigurationFromDatabase.
		/// </summary>
		protected IEventAggregator _eventAggregator;
		protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

		/// <summary>
		/// Copied onto the identity's ConnectionType when the rule parameters are created.
		/// </summary>
		protected WallJoinType _connectionType = WallJoinType.F;

		/// <summary>
		/// Writes onto the current Definition.Identity object. CreateCustomJoinRuleParameters
		/// replaces that object with a new identity, so a tag set before that call stays on the
		/// discarded identity.
		/// </summary>
		public void SetViewTagName(string tagName)
		{
			_customJoinConnection.Definition.Identity.ViewTag = tagName;
		}
		/// <summary>
		/// Only stores arguments. TAG is fixed here to "CustomHeaderSill", so the "VerticalNogging"
		/// branch in CreateCustomJoinRuleParameters is taken only if TAG is changed after
		/// construction.
		/// </summary>
		public CustomJoinVmBase(CustomConnectionBase customConnection, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator, WeakAction.WeakFunc<string, bool> elementBelongsPredicate, FrameOpeningType openingType = FrameOpeningType.StandardOpening, WallJoinType connectionType = WallJoinType.F, bool isJoinedBottomTrimmerWindowWindow = false) : base(elementBelongsPredicate)
		{
			this._eventAggregator = eventAggregator;
			this._isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
			this._extendEndsEnabled = extendEndsEnabled;
			this._doc = doc;
			this._typesFilter = typesFilter;
			this._isInstanceConfiguration = isInstanceConfiguration;
			this._customJoinConnection = customConnection;
			this.TAG = "CustomHeaderSill";
			this.StudsType = studType;
			// isLeft true gives CustomJoinDrawDirection.Left and false gives Right; the direction
			// becomes part of the identity.
			this._drawDirection = !isLeft ? CustomJoinDrawDirection.Right : CustomJoinDrawDirection.Left;
			this._openingType = openingType;
			this._connectionType = connectionType;
		}

		/// <summary>
		/// Meant to run once per instance: each call inserts another placeholder, adds another
		/// "customJoinRuleParameter" and subscribes again. The mt and isReadOnly arguments are not
		/// read here; the material type comes from GLOBAL_STATE. Every step runs inside a try whose
		/// catch is empty, so a failure leaves the steps already done in place and skips the rest.
		/// </summary>
		public virtual void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
		{
			try
			{
				RuleParameterExtended p = new RuleParameterExtended();

				CustomJoinTypeIdentity identity = new CustomJoinTypeIdentity(StudsType, _drawDirection, _extendEndsEnabled, _openingType, ct, _isJoinedBottomTrimmerWindowWindow);

				identity.ConnectionType = _connectionType;

				// The same identity instance is shared by UiData, Definition and the preview data
				// built below, so a later change to it is seen by all three.
				this._customJoinConnection.UiData.Identity = identity;
				this._customJoinConnection.Definition.Identity = identity;
				p.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
				// Fills p's fresh ComboBoxRevitVM with the beam family symbols that pass the types
				// filter, the family filter for the configuration type and the strictness chosen
				// by GLOBAL_STATE.
				DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(_doc, this._typesFilter, beamCache, GLOBAL_STATE.GetCurrentStructuralMaterialType(), p, GLOBAL_STATE.GetFamilyFilter(_doc, ct, false, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), false, false);

				// Every item's combo box below is built over this one Items list, so they all
				// offer the same types.
				this._customJoinConnection.ComboBoxRevitVMDataContext = p.ComboBoxRevitVMDataContext;

				// The condition reduces to instance configuration OR at least one item. For
				// example, a type configuration with zero items gets no placeholder, while an
				// instance configuration always gets one.
				if (_isInstanceConfiguration || !_isInstanceConfiguration && _customJoinConnection.Definition.Items.Count > 0)
				{
					// The placeholder is a converted copy of the current definition, relabelled
					// "-- Select --", given GUID "-1" and marked valid. It is inserted at index 0
					// so it heads the list.
					CustomConnectionBaseBase empty = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(_customJoinConnection.Definition, _customJoinConnection.Definition, _customJoinConnection);

					empty.ConfigurationName = Localization.GetString("listItemSelect", "-- Select --");
					empty.GUID = "-1";
					empty.IsConfigurationTypesValid = true;
					this._customJoinConnection.UiData.AllAvailableConfigurations.Insert(0, empty);
				}

				// For each item, the combo box is preselected by UID. If the combo's selected item
				// ends up with a different UID from the stored one, the stored UID, name and
				// family are overwritten with the selection, so the definition matches what the UI
				// shows.
				_customJoinConnection.Definition.Items.ForEachExt(x =>
				{
					ComboBoxRevitItemModel t = this._customJoinConnection.ComboBoxRevitVMDataContext.Items.FirstOrDefault(y => y.Name == x.TypeDefinition.TypeName && y.FamilyName == x.TypeDefinition.TypeFamilyName);
					// The type found by name and family is used for preselection only when TAG is
					// "VerticalNogging"; otherwise the item's stored TypeUID is used.
					x.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(_customJoinConnection.ComboBoxRevitVMDataContext.Items, t != null && TAG == "VerticalNogging" ? t.TypeUID : x.TypeDefinition.TypeUID);
					if (x.ComboBoxRevitVMDataContext.SelectedItem != null && x.TypeDefinition.TypeUID != x.ComboBoxRevitVMDataContext.SelectedItem.TypeUID)
					{
						x.TypeDefinition.TypeUID = x.ComboBoxRevitVMDataContext.SelectedItem.TypeUID;
						x.TypeDefinition.TypeName = x.ComboBoxRevitVMDataContext.SelectedItem.Name;
						x.TypeDefinition.TypeFamilyName = x.ComboBoxRevitVMDataContext.SelectedItem.FamilyName;
					}
				});

				// Each item's type definition gets the document, which UpdateCustomJoinParameters
				// also relies on through UpdateTypeInfo.
				_customJoinConnection.Definition.Items.ForEachExt(x =>
				{
					x.TypeDefinition._doc = this._doc;
				});

				// Items without a nested JoinItemDefinition.TypeDefinition are skipped here, so
				// only existing nested type definitions receive the document.
				_customJoinConnection.Definition.Items.Where(x => x.JoinItemDefinition?.TypeDefinition != null).ForEachExt(x =>
				{
					x.JoinItemDefinition.TypeDefinition._doc = this._doc;
				});

				// Preview shows the items' JoinItemDefinition objects under the shared identity.
				this._customJoinConnection.UiData.PreviewData = new CustomJoinVm()
				{
					Items = new ObservableCollectionEx<ItemInJoinVm>(_customJoinConnection.Definition.Items.Select(x => x.JoinItemDefinition)),
					Identity = identity
				};

				// When the definition reports a change in its configuration list, UiData raises
				// PropertyChanged for "AllAvailableConfigurations" so bound lists refresh.
				this._customJoinConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction.WeakAction(() =>
				{
					this._customJoinConnection.UiData.OnPropertyChanged("AllAvailableConfigurations");
				}, false);

				this._customJoinConnection.Definition._eventAggregator = _eventAggregator;

				// The whole connection is published as the ValueObject of one rule parameter named
				// "customJoinRuleParameter", rather than one parameter per item.
				RuleParameterExtended customJoinProvider = new RuleParameterExtended();

				customJoinProvider.Name = "customJoinRuleParameter";
				customJoinProvider.ValueObject = this._customJoinConnection;
				this.RuleParameters.Add(customJoinProvider);

				// Lets edits saved to the join database flow back into this connection; see
				// JoinConfigurationInDatabaseChanged.
				this._eventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Subscribe(this.JoinConfigurationInDatabaseChanged);
			}
			catch
			{
			}
		}


		/// <summary>
		/// For each item, refreshes the type info of both the item's type and its nested join item
		/// type from the document. It also copies the join item's DepthByLayer flag into
		/// IsDepthDefinedByExternalSources on each. An exception ends the loop at that item and is
		/// caught silently.
		/// </summary>
		public virtual void UpdateCustomJoinParameters()
		{
			try
			{
				foreach (var v in this._customJoinConnection.Definition.Items)
				{
					v.TypeDefinition.UpdateTypeInfo(_doc, false, false);
					v.TypeDefinition.IsDepthDefinedByExternalSources = v.JoinItemDefinition.DepthByLayer;

					if (v.JoinItemDefinition?.TypeDefinition != null)
					{
						v.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(_doc, false, false);
						v.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = v.JoinItemDefinition.DepthByLayer;
					}
				}

			}
			catch
			{
			}
		}

		/// <summary>
		/// Replaces this connection's configuration with the database one only when three
		/// conditions all hold. The definition must be linked with a configuration, the
		/// configuration names must be equal and both identities must map to the same configuration
		/// folder. The connection receives a copy made by ObjectCopier.CloneXML.
		/// </summary>
		private void JoinConfigurationInDatabaseChanged(CustomConnectionBaseBase joinInDatabase)
		{
			try
			{
				if (_customJoinConnection.Definition.LinkWithConfiguration &&
					     joinInDatabase.ConfigurationName == _customJoinConnection.Definition.ConfigurationName &&
					     CustomJoinVmRepository.GetConfigurationFolderName(joinInDatabase.Identity) == CustomJoinVmRepository.GetConfigurationFolderName(_customJoinConnection.Definition.Identity))
				{
					this._customJoinConnection.AssignConfigurationFromDatabase(ObjectCopier.CloneXML<CustomConnectionBaseBase>(joinInDatabase), _eventAggregator);
				}
			}
			catch{}
			 
		}

		/// <summary>
		/// Adds nothing to the base predicate passed in the constructor.
		/// </summary>
		public override bool ElementBelongs(string elementGuid)
		{
			return base.ElementBelongs(elementGuid);
		}
	}

	/// <summary>
	/// King-side join. It sets the group to "King" and a display name of the localized king caption
	/// plus "Left" or "Right", and takes its element-belongs predicate from KingSimpleAndCustomVm.
	/// </summary>
	public class CustomKingVmBase : CustomJoinVmBase
	{
		public CustomKingVmBase(CustomConnectionBase customConnection, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator) : base(customConnection, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs())
		{
			this.GroupName = "King";
			this.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName", "");

			if (isLeft)
			{
				this.DisplayName = this.DisplayName + " " + FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left");
			}
			else
			{
				this.DisplayName = this.DisplayName + " " + FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right");
			}
		}
	}

	/// <summary>
	/// Trimmer-side join. It adds header and sill extend options and keeps them valid against the
	/// trimmer types of the join items and against the presence of kings on that side.
	/// </summary>
	public class CustomTrimmerVmBase : CustomJoinVmBase
	{
		/// <summary>
		/// The same object as the base connection, typed as CustomTrimmerConnection to reach the
		/// extend flags.
		/// </summary>
		private readonly CustomTrimmerConnection _customConnection;
		/// <summary>
		/// Evaluated on every consistency pass; when it returns false, header and sill extends are
		/// both disallowed.
		/// </summary>
		private readonly Func<bool> _hasKingsOnSide;

		public CustomTrimmerVmBase(CustomTrimmerConnection customConnection, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, Func<bool> hasKingsOnSide, IEventAggregator eventAggregator) : base(customConnection, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs())
		{
			this._customConnection = customConnection;
			this._hasKingsOnSide = hasKingsOnSide;
			this.GroupName = "Trimmer";
			this.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer", "");
			if (isLeft)
			{
				this.DisplayName = this.DisplayName + " " + FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left");
			}
			else
			{
				this.DisplayName = this.DisplayName + " " + FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right");
			}
		}

		/// <summary>
		/// Adds the trimmer's boolean rules before the base adds the connection parameter. Each
		/// name is prefixed by GroupName, for example "TrimmerextendSillIfAvailableRule". The
		/// additional-stud rule is hidden.
		/// </summary>
		public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
		{
			this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(this.GroupName + "extendHeaderSillIfAvailableRule", Localization.GetString("globalCaptionExtendHeaderSillIfAvailable"), this._customConnection.ExtendSillAndHeaderIfAvailable, true, this.GroupName, false));
			this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(this.GroupName + "extendHeaderIfAvailableRule", Localization.GetString("globalCaptionExtendHeader"), this._customConnection.ExtendHeader, true, this.GroupName, false));
			this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(this.GroupName + "extendSillIfAvailableRule", Localization.GetString("globalCaptionExtendSill"), this._customConnection.ExtendSill, false, this.GroupName, false));
			RuleParameterExtended xParameter = new RuleParameterExtended
			{
				Group = this.GroupName,
				Name = this.GroupName + "insertSupportStudIfExtendedRule",
				Caption = Localization.GetString("globalCaptionInsertSupportStudIfExtended"),
				ValueString = Convert.ToString(this._customConnection.InsertSupportStudIfExtended)
			};
			xParameter.SetDataType(typeof(bool));
			this._ruleParameters.Add(xParameter);
			RuleParameterExtended vParameter = new RuleParameterExtended
			{
				IsVisible = false,
				Group = this.GroupName,
				Name = this.GroupName + "insertAdditionalStudIfExtendedRule",
				Caption = Localization.GetString("globalCaptionInsertAdditionalStudIfExtended"),
				ValueString = Convert.ToString(this._customConnection.InsertAdditionalStudIfExtended)
			};
			vParameter.SetDataType(typeof(bool));
			this._ruleParameters.Add(vParameter);

			this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(this.GroupName + "ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints", FramingLocalizationUtils.GetString("globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints", ""), this._customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints, true, GroupName, false));

			// The literal true is passed as isReadOnly, whatever this override received.
			base.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
			// Re-checks the extend rules whenever the join items change, since their trimmer types
			// and counts decide what is allowed. The lambda lets the weak handler detach itself
			// from the Items collection.
			this._customConnection.Definition.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => { this._customConnection.Definition.Items.PropertyChanged -= h; });

			RuleParameters.PropertyChanged += PropertyChangedMy;
			// First pass runs with a string as sender. Because the sender is not a
			// RuleParameterExtended, a header flag and a combined flag that are both true resolve
			// to clearing the header flag.
			PropertyChangedMy(this.GroupName + "extendHeaderSillIfAvailableRule", null);
		}

		/// <summary>
		/// Reads every trimmer rule back by name into the connection, then lets the base refresh
		/// item types. The base update runs even when reading the flags fails.
		/// </summary>
		public override void UpdateCustomJoinParameters()
		{
			try
			{
				this._customConnection.ExtendSillAndHeaderIfAvailable = this._ruleParameters.FindParameter(this.GroupName + "extendHeaderSillIfAvailableRule").GetValueBoolean();
				this._customConnection.ExtendHeader = this._ruleParameters.FindParameter(this.GroupName + "extendHeaderIfAvailableRule").GetValueBoolean();
				this._customConnection.ExtendSill = this._ruleParameters.FindParameter(this.GroupName + "extendSillIfAvailableRule").GetValueBoolean();
				this._customConnection.InsertSupportStudIfExtended = this._ruleParameters.FindParameter(this.GroupName + "insertSupportStudIfExtendedRule").GetValueBoolean();
				this._customConnection.InsertAdditionalStudIfExtended = this._ruleParameters.FindParameter(this.GroupName + "insertAdditionalStudIfExtendedRule").GetValueBoolean();
				this._customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints = this._ruleParameters.UpdateBoolean(this.GroupName + "ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints", this._customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);
			}
			catch
			{
			}

			base.UpdateCustomJoinParameters();
		}

		private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				ExtendHeaderSillVisibleChanged(sender);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Rules kept on each pass. Header extend is allowed only if IsExtendHeadersAllowed returns
		/// true, sill extend only if IsExtendSillsAllowed returns true, and combined
		/// header-and-sill extend only if both are allowed. Each disallowed option becomes
		/// read-only and is reset to false.
		/// </summary>
		private void ExtendHeaderSillVisibleChanged(object sender)
		{
			try
			{
				 
				bool haders = IsExtendHeadersAllowed();
				bool sills = IsExtendSillsAllowed();
				bool allowHS = haders && sills;

				RuleParameterExtended hp = _ruleParameters.FindParameter(GroupName + "extendHeaderIfAvailableRule");
				RuleParameterExtended sp = _ruleParameters.FindParameter(GroupName + "extendSillIfAvailableRule");
				RuleParameterExtended hsp = _ruleParameters.FindParameter(GroupName + "extendHeaderSillIfAvailableRule");

				hp?.SetReadOnly(!haders);
				sp?.SetReadOnly(!sills);
				hsp?.SetReadOnly(!allowHS);

				if (!haders && hp?.GetValueBoolean() == true)
				{
					hp.ValueString = false.ToString();
				}

				if (!allowHS && hsp?.GetValueBoolean() == true)
				{
					hsp.ValueString = false.ToString();
				}

				if (!sills && sp?.GetValueBoolean() == true)
				{
					sp.ValueString = false.ToString();
				}

				// Header-only and combined extend exclude each other. If the header parameter was
				// the sender, combined is cleared; any other sender clears the header flag
				// instead.
				if (hp?.GetValueBoolean() == true && hsp?.GetValueBoolean() == true)
				{ 
					if (sender is RuleParameterExtended extendHeader)
					{
						if (extendHeader.Name == GroupName + "extendHeaderIfAvailableRule")
						{
							hsp.ValueString = false.ToString();
						} else {
							hp.ValueString = false.ToString();
						}
					}else{
						hp.ValueString = false.ToString();
					}
					
				}

				// The support-stud rule is editable only while the combined header-and-sill extend
				// is true; otherwise it is made read-only and forced to false.
				bool isExtend = hsp?.GetValueBoolean() ?? false;

				RuleParameterExtended vp = _ruleParameters.FindParameter(GroupName + "insertSupportStudIfExtendedRule");
				vp?.SetReadOnly(!isExtend);
				if (!isExtend && vp?.GetValueBoolean() == true)
				{
					vp.ValueString = false.ToString();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Items whose join item Count is 0 are ignored. With kings present and no items at all,
		/// All returns true, so header extend is allowed; any exception gives false.
		/// </summary>
		bool IsExtendHeadersAllowed()
		{
			bool res = false;
			if (this._hasKingsOnSide())
			{
				try
				{
					res = _customConnection.Definition.Items.All(item => TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(item.JoinItemDefinition.TrimmerData.TrimmerType, StudType.HeaderStud) || item.JoinItemDefinition.Count == 0);
				}
				catch
				{
					res = false;
				}
			}
			return res;
		}

		/// <summary>
		/// Mirrors IsExtendHeadersAllowed using the sill-level trimmer check, which takes no stud
		/// type.
		/// </summary>
		bool IsExtendSillsAllowed()
		{
			bool res = false;
			if (this._hasKingsOnSide())
			{
				try
				{
					res = _customConnection.Definition.Items.All(item => TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(item.JoinItemDefinition.TrimmerData.TrimmerType) || item.JoinItemDefinition.Count == 0);
				}
				catch
				{
					res = false;
				}
			}
			return res;
		}
	}
}
