/*
 * Builds and maintains the editable parameter tree for ridge-stud settings. CreateRuleParameters
 * loads an InsertRidgeStudsSettings into the tree, UpdateFromRuleParameters writes edited values
 * back, and PropertyChangedMy keeps dependent entries in step. Two collections share the same leaf
 * objects: _ruleParameters holds the four group nodes that are displayed, and _allParameters is a
 * flat list used for lookups by name and for change handling. CreateRuleParameters must run before
 * either of the other two methods, because both use _allParameters. In the bottom group, the
 * rotate and gap entries are read-only copies of the top ones, and the change handler refreshes
 * them.
 */
using Ac.Mui;

using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities.NumericalUtils;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
	public class RidgeInfoVM
		:DefaultOpeningFrameInfoBase
	{
		/// <summary>
		/// Tree root with four group nodes: top, stepped top, bottom and stepped bottom. Each
		/// node's ValueObject is the child collection that holds its leaf parameters.
		/// </summary>
		private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
		/// <summary>
		/// Flat list of all 14 leaf parameters and no group nodes. FindParameter searches it by
		/// Name, and the change handler is attached to it.
		/// </summary>
		private ObservableCollectionEx<RuleParameterExtended> _allParameters;

		public RidgeInfoVM()
		{
			GroupName = "Ridge";
			StudsType = StudType.RidgeStud;
		}

		/// <summary>
		/// XmlSerializer skips this property, so the tree is not saved with the config and stays
		/// unset until it is assigned or CreateRuleParameters rebuilds it.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ObservableCollectionEx<RuleParameterExtended> RuleParameters
		{
			get => _ruleParameters;
			set => _ruleParameters = value;
		}


		/// <summary>
		/// Each call replaces both collections with new parameter objects, so a UI bound to the old
		/// RuleParameters instance keeps showing stale objects.
		/// </summary>
		public void CreateRuleParameters(InsertRidgeStudsSettings ridgeSettings)
		{
			_ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
			_allParameters = new ObservableCollectionEx<RuleParameterExtended>();

			// Chooses between a weak and a strong handler. The lambda passed to MakeWeakSpecial
			// removes the handler from _allParameters.PropertyChanged.
			if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
			{
				_allParameters.SetPropertyChangedEventHandler(EventHandlerUtils
					.MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(
						PropertyChangedMy, h => _allParameters.PropertyChanged -= h));
			}
			else
			{
				_allParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
			}

			var topRidgeCollection = new ObservableCollectionEx<RuleParameterExtended>();
			var topRidge = new RuleParameterExtended
			{
				ToolTipDescription = "Black",
				Name = "groupTopRidgeStuds",
				Caption =
				FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds", ""),
				ValueObject = topRidgeCollection
			};

			// The stepped groups start hidden. Their corner counts still go into _allParameters,
			// so UpdateFromRuleParameters reads them back all the same.
			var topRidgeSteppedCollection = new ObservableCollectionEx<RuleParameterExtended>();
			var topRidgeStepped = new RuleParameterExtended
			{
				IsVisible = false,
				ToolTipDescription = "Black",
				Name = "groupTopSteppedRidgeStuds",
				Caption =
					FramingLocalizationUtils.GetString("globalCaptionSteppedTopRidgeStuds", ""),
				ValueObject = topRidgeSteppedCollection
			};

			var topRidgeCount = RuleParameterExtended.CreateIntParameter("TopRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfRidges", ""),
				ridgeSettings.TopRidgeCount);

			var topCornerRidgeCount = RuleParameterExtended.CreateIntParameter("TopCornerRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfCornerRidges", ""),
				ridgeSettings.TopCornerRidgeCount);

			var topCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("TopCrippleRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfTopCrippleRidges", ""),
				ridgeSettings.TopCrippleRidgeCount);

			var topCornerCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("TopCornerCrippleRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfTopCornerCrippleRidges", ""),
				ridgeSettings.TopCornerCrippleRidgeCount);

			var oRotate180 = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180",
				Localization.GetString("globalCaptionRotate180"), ridgeSettings.Rotate180);

			var oRotate180Second = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180Second",
				Localization.GetString("globalCaptionRotate180Second"), ridgeSettings.Rotate180Second );

			// The bottom dummies start from the same Rotate180 and Rotate180Second values as the
			// top entries, so both groups agree before any edit.
			var oRotate180DummyBottom = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180BottomDummy",
				Localization.GetString("globalCaptionRotate180"), ridgeSettings.Rotate180);

			var oRotate180SecondDummyBottom = RuleParameterExtended.CreateBooleanParameter("ridgeRotate180SecondBottomDummy",
				Localization.GetString("globalCaptionRotate180Second"), ridgeSettings.Rotate180Second);

			var oEnableRidgeStudGapTop = RuleParameterExtended.CreateBooleanParameter("enableRidgePlatesGap",
				Localization.GetString("globalCaptionEnableRidgePlatesGap"), ridgeSettings.TopPlatesConnected);

			var oEnableRidgeStudGapBottom = RuleParameterExtended.CreateBooleanParameter("enableRidgePlatesGapBottomDummy",
				Localization.GetString("globalCaptionEnableRidgePlatesGap"), ridgeSettings.TopPlatesConnected);

			// This alias names the same object as oEnableRidgeStudGapBottom. Setting ReadOnly or
			// IsVisible through either name changes the one bottom gap entry.
			var oEnableRidgeStudGapTopDummyBottom = oEnableRidgeStudGapBottom;

			oRotate180SecondDummyBottom.ReadOnly = oEnableRidgeStudGapTopDummyBottom.ReadOnly = true;
			oRotate180DummyBottom.ReadOnly = true;

			// The rotate entries in both groups are shown only for the steel tool, or when
			// OPEN_ALL_TREE opens the whole tree. The gap entries below follow the same rule.
			oRotate180.IsVisible = oRotate180SecondDummyBottom.IsVisible = oRotate180DummyBottom.IsVisible = oRotate180Second.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
			oEnableRidgeStudGapTopDummyBottom.IsVisible = oEnableRidgeStudGapTop.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;

			// These strings give each count its allowed range as text. For example, corner ridges
			// may be 0 to 3 and corner cripple ridges 0 to 1; the bottom counts below repeat the
			// same ranges.
			topCornerRidgeCount.ToolTipDescription = "maximum3;minimum0";
			topRidgeCount.ToolTipDescription = "maximum5;minimum0";
			topCrippleRidgeCount.ToolTipDescription = "maximum5;minimum0";
			topCornerCrippleRidgeCount.ToolTipDescription = "maximum1;minimum0";

			topRidgeSteppedCollection.Add(topCornerRidgeCount);
			topRidgeSteppedCollection.Add(topCornerCrippleRidgeCount);


			topRidgeCollection.Add(topRidgeCount);
			topRidgeCollection.Add(topCrippleRidgeCount);
			topRidgeCollection.Add(oEnableRidgeStudGapTop);
			topRidgeCollection.Add(oRotate180);
			topRidgeCollection.Add(oRotate180Second);

			var bottomRidgeCollection = new ObservableCollectionEx<RuleParameterExtended>();
			var bottomRidge = new RuleParameterExtended
			{
				ToolTipDescription = "Black",
				Name = "groupBottomRidgeStuds",
				Caption =
				FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds", ""),
				ValueObject = bottomRidgeCollection
			};

			var bottomRidgeSteppedCollection = new ObservableCollectionEx<RuleParameterExtended>();
			var bottomRidgeStepped = new RuleParameterExtended
			{
				IsVisible = false,
				ToolTipDescription = "Black",
				Name = "groupTopSteppedRidgeStuds",
				Caption =
					FramingLocalizationUtils.GetString("globalCaptionSteppedBottomRidgeStuds", ""),
				ValueObject = bottomRidgeSteppedCollection
			};

			var bottomRidgeCount = RuleParameterExtended.CreateIntParameter("BottomRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfRidges", ""),
				ridgeSettings.BottomRidgeCount);

			var bottomCornerRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCornerRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfCornerRidges", ""),
				ridgeSettings.BottomCornerRidgeCount);

			var bottomCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCrippleRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfBottomCrippleRidges", ""),
				ridgeSettings.BottomCrippleRidgeCount);

			var bottomCornerCrippleRidgeCount = RuleParameterExtended.CreateIntParameter("BottomCornerCrippleRidgeCount",
				FramingLocalizationUtils.GetString("globalCaptionNumerOfBottomCornerCrippleRidges", ""),
				ridgeSettings.BottomCornerCrippleRidgeCount);

			bottomRidgeCount.ToolTipDescription = "maximum5;minimum0";
			bottomCornerRidgeCount.ToolTipDescription = "maximum3;minimum0";
			bottomCrippleRidgeCount.ToolTipDescription = "maximum5;minimum0";
			bottomCornerCrippleRidgeCount.ToolTipDescription = "maximum1;minimum0";

			bottomRidgeCollection.Add(bottomRidgeCount);
			bottomRidgeCollection.Add(bottomCrippleRidgeCount);
			bottomRidgeCollection.Add(oEnableRidgeStudGapBottom);
			bottomRidgeCollection.Add(oRotate180DummyBottom);
			bottomRidgeCollection.Add(oRotate180SecondDummyBottom);

			bottomRidgeSteppedCollection.Add(bottomCornerRidgeCount);
			bottomRidgeSteppedCollection.Add(bottomCornerCrippleRidgeCount);

			// The order here does not matter to the code shown, since every lookup goes by Name.
			// Every name that UpdateFromRuleParameters or PropertyChangedMy searches for must be
			// present, including the three BottomDummy names.
			_allParameters.Add(topRidgeCount);
			_allParameters.Add(topCornerRidgeCount);
			_allParameters.Add(topCrippleRidgeCount);
			_allParameters.Add(topCornerCrippleRidgeCount);
			_allParameters.Add(oEnableRidgeStudGapTop);
			_allParameters.Add(oRotate180);
			_allParameters.Add(oRotate180Second);
			_allParameters.Add(oEnableRidgeStudGapBottom);
			_allParameters.Add(oRotate180DummyBottom);
			_allParameters.Add(oRotate180SecondDummyBottom);
			_allParameters.Add(bottomRidgeCount);
			_allParameters.Add(bottomCornerRidgeCount);
			_allParameters.Add(bottomCrippleRidgeCount);
			_allParameters.Add(bottomCornerCrippleRidgeCount);

			// The display order is top, stepped top, bottom, then stepped bottom.
			_ruleParameters.Add(topRidge);
			_ruleParameters.Add(topRidgeStepped);

			_ruleParameters.Add(bottomRidge);
			_ruleParameters.Add(bottomRidgeStepped);

			// Runs the handler once for the loaded top count so that the gap rule applies before
			// the user edits anything. For example, a TopRidgeCount of 3 leaves the gap entry true
			// and read-only right away.
			PropertyChangedMy(topRidgeCount, null);


		}


		/// <summary>
		/// Each count passes the current setting to GetValueInteger as its default argument. Only
		/// the top rotate and gap entries are read back, because the bottom dummies have no fields
		/// of their own in the settings.
		/// </summary>
		public void UpdateFromRuleParameters(InsertRidgeStudsSettings ridgeSettings)
		{
			ridgeSettings.TopRidgeCount = _allParameters.FindParameter("TopRidgeCount").GetValueInteger(ridgeSettings.TopRidgeCount);
			ridgeSettings.TopCornerRidgeCount = _allParameters.FindParameter("TopCornerRidgeCount").GetValueInteger(ridgeSettings.TopCornerRidgeCount);
			ridgeSettings.TopCrippleRidgeCount = _allParameters.FindParameter("TopCrippleRidgeCount").GetValueInteger(ridgeSettings.TopCrippleRidgeCount);
			ridgeSettings.TopCornerCrippleRidgeCount = _allParameters.FindParameter("TopCornerCrippleRidgeCount").GetValueInteger(ridgeSettings.TopCornerCrippleRidgeCount);

			ridgeSettings.BottomRidgeCount = _allParameters.FindParameter("BottomRidgeCount").GetValueInteger(ridgeSettings.BottomRidgeCount);
			ridgeSettings.BottomCornerRidgeCount = _allParameters.FindParameter("BottomCornerRidgeCount").GetValueInteger(ridgeSettings.BottomCornerRidgeCount);
			ridgeSettings.BottomCrippleRidgeCount = _allParameters.FindParameter("BottomCrippleRidgeCount").GetValueInteger(ridgeSettings.BottomCrippleRidgeCount);
			ridgeSettings.BottomCornerCrippleRidgeCount = _allParameters.FindParameter("BottomCornerCrippleRidgeCount").GetValueInteger(ridgeSettings.BottomCornerCrippleRidgeCount);

			ridgeSettings.Rotate180 = _allParameters.FindParameter("ridgeRotate180").GetValueBoolean();
			ridgeSettings.Rotate180Second = _allParameters.FindParameter("ridgeRotate180Second").GetValueBoolean();
			// TopPlatesConnected comes back from the "enableRidgePlatesGap" entry, which
			// CreateRuleParameters seeded from TopPlatesConnected.
			ridgeSettings.TopPlatesConnected = _allParameters.FindParameter("enableRidgePlatesGap").GetValueBoolean();
		}

		/// <summary>
		/// The base handler always runs first. The ridge rules below act only when the sender is a
		/// RuleParameterExtended, and any exception they throw is swallowed by the empty catch.
		/// </summary>
		public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.PropertyChangedMy(sender,e);
			try
			{
				if (sender is RuleParameterExtended rp)
				{
					// Copies the top value into its read-only bottom twin. The twin's name is this
					// name with "BottomDummy" appended, for example "ridgeRotate180" becomes
					// "ridgeRotate180BottomDummy".
					if (rp.Name == "ridgeRotate180" || rp.Name == "ridgeRotate180Second" || rp.Name == "enableRidgePlatesGap")
					{
						var otherParam = _allParameters.FindParameter(rp.Name + "BottomDummy");
						otherParam.ValueString = rp.ValueString;
					}
						
					if (rp.Name == "TopRidgeCount")
					{
						// The gap rule depends on this count with 0 passed as the default
						// argument. A count of 0 or an odd count such as 1, 3 or 5 sets the gap
						// entry to true and locks it. An even count such as 2 or 4 unlocks the
						// entry but leaves its current value unchanged.
						var number = rp.GetValueInteger(0);

						var oEnableRidgeStudGap = _allParameters.FindParameter("enableRidgePlatesGap");

						if (NumberUtils.IsOdd(number) || number == 0)
						{
							oEnableRidgeStudGap.ValueString = true.ToString();
							oEnableRidgeStudGap.ReadOnly = true;
						}
						else
						{
							oEnableRidgeStudGap.ReadOnly = false;
						}
					}

				}
			}
			catch
			{
			}

		}
	}
}
