/*
 * Builds the editable rule list for one blocking block and keeps it in step with the settings
 * behind it. The constructor stores the block and up to four optional sub view models.
 * CreateRuleParameters fills RuleParameters in this order: block-level entries, the inherited
 * custom-join entry, then each present sub model's own entries. It then reorders the list and
 * attaches PropertyChangedMy. UpdateFromRuleParameters writes edited values back to the sub models
 * and to _otherSettingsVm._base1, and PropertyChangedMy forwards changes and toggles read-only
 * state and visibility. Both rely on the list that CreateRuleParameters built, so that method runs
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Preload;
using Prism.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using System.ComponentModel;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings {
	public class NoggingBlockVm : CustomJoinVmBase {
		readonly NoggingBlock _block;
		readonly NoggingInfoVM _otherSettingsVm;
		TypeOfNogging _typeOfNogging;
		readonly CutOpeningsInfoVM _cutOpeningVm;
		readonly HorAdditionalElementVM _horAdditionalVm;
		VerticalFreeNogingInfoVM _oldVertFreeVm;

		
		#region Variables
		/// <summary>
		/// NoggingSettings
		/// </summary>
		public NoggingSettings NoggingSettings;
		/// <summary>
		/// Kept only so that PropertyChangedMy can check for a siding configuration later.
		/// CreateRuleParameters takes its own ct argument, and that argument decides how the
		/// ActAsSiding entry is created.
		/// </summary>
		ConfigurationType _ct;
		#endregion

		#region Constructors
		//--------- constructor -----------
		public NoggingBlockVm (NoggingSettings noggingSettings, NoggingInfoVM otherSettingsVm, NoggingBlock block,
				bool extendEndsEnabed, StudType studType, ConfigurationType ct, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, TypeOfNogging typeOfNogging, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate,
				CutOpeningsInfoVM cutOpeningVm = null,
				HorAdditionalElementVM horAdditionalVm = null,
				VerticalFreeNogingInfoVM oldVertFreeVm = null)
				: base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc,
				false, eventAggregator, elementBelongsPredicate, Classes.Joins.CustomFramingJoins.Model.FrameOpeningType.StandardOpening, WallJoinType.F, false) {
			
			// The base constructor has already read block.Block, so a null block fails before this
			// line. The opening type and join type passed to base are fixed for every blocking
			// block.
			_ct = ct;
			_oldVertFreeVm = oldVertFreeVm;
			NoggingSettings = noggingSettings;
			_horAdditionalVm = horAdditionalVm;
			_cutOpeningVm = cutOpeningVm;
			_typeOfNogging = typeOfNogging;
			_block = block;
			_otherSettingsVm = otherSettingsVm;
			GroupName = "NoggingBlock";
			// TAG is "Nogging" for every nogging type except VerticalNogging.
			TAG = "Nogging";
			if (typeOfNogging == TypeOfNogging.VerticalNogging) {
				TAG = "VerticalNogging";
			}
		}
		#endregion
		
			
		#region Methods
		/// <summary>
		/// Create Nogging Rule Parameters
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="lengthFormat"></param>
		/// <param name="beamCache"></param>
		/// <param name="ct"></param>
		/// <param name="mt"></param>
		public void CreateRuleParameters (Document doc, string lengthFormat,
				BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt ) {

			// A fresh collection replaces any earlier one, so each call rebuilds the whole list
			// from scratch.
			RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
			#region var - rpExternalInternal - ExternalInternalRp - enumerable RuleParameter of ExternalInternal within NoggingBlocks
			// The entry is built on every call but only added under the condition below. It is
			// visible only when GLOBAL_STATE.IsRoof() is true.
			var rpExternalInternal = new RuleParameterExtended () {
				Name = "ExternalInternalType",
				Caption = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString ("globalCaptionExternalInternalIs", ""),
				IsVisible = GLOBAL_STATE.IsRoof ()
			};
			// Left out when there are no other settings or when the stud type is
			// VerticalNoggingStud.
			if ( _otherSettingsVm != null && StudsType != StudType.VerticalNoggingStud ) {

				// Every enum value except ObsoleteOldNoggings becomes an option, keyed by its enum
				// name and shown with a localized caption. The current value is stored as a name
				// too, and UpdateFromRuleParameters reads it back through UpdateEnum.
				foreach ( ExternalInternalType enumValue in Enum.GetValues (typeof (ExternalInternalType))) {
					if ( enumValue != ExternalInternalType.ObsoleteOldNoggings ) {
						rpExternalInternal.AddKeyValue (
								Enum.GetName (typeof (ExternalInternalType), enumValue),
								MultilangEnumerationConv.GetMultilanguageString (
										enumValue
								),
								""
						);
					}
				}
				rpExternalInternal.ValueString =
						Enum.GetName (typeof (ExternalInternalType), _otherSettingsVm._base1.ExternalInternalType);
				rpExternalInternal.SetDataType (typeof (string));

				RuleParameters.Add (rpExternalInternal);
			}
			#endregion
			#region rpThisElementsSplitsOtherNoggings - ThisElementsSplitsOtherNoggings RuleParameter within NoggingBlocks
			// Added only for horizontal nogging stud types. The matching entry for single vertical
			// noggings is added below, so a block normally shows only one of the two split
			// options.
			if ( _otherSettingsVm != null && StudsType.IsHorizontalNogging () ) {

				RuleParameters.Add (
					RuleParameterExtended.CreateBooleanParameter (
						"ThisElementsSplitsOtherNoggings",
						FramingLocalizationUtils.GetString ("labelThisElementsSplitsOtherNoggings", ""),
						_otherSettingsVm._base1.ThisElementsSplitsOtherNoggings,
						true
					)
				);
			}
			#endregion
 #region rpOtherElementsSplitsThisNogging - OtherElementsSplitsThisNogging RuleParameter within NoggingBlocks
			if (_otherSettingsVm != null && StudsType.IsVerticalNoggingSingle()) {

				RuleParameters.Add(
					RuleParameterExtended.CreateBooleanParameter(
						"OtherElementsSplitsThisNogging",
						FramingLocalizationUtils.GetString("labelOtherElementsSplitsThisNogging", ""),
						_otherSettingsVm._base1.OtherElementsSplitsThisNogging,
						true
					)
				);
			}
			#endregion
			#region rpActAsSiding
			// Added whenever other settings exist. Unlike the split options, the last argument
			// here is false in a siding configuration and true otherwise.
			if (_otherSettingsVm != null) {


				RuleParameters.Add(
					RuleParameterExtended.CreateBooleanParameter(
						"ActAsSiding",
						FramingLocalizationUtils.GetString("globalCaptionFrameBnbPlaceAsSiding", ""),
						_otherSettingsVm._base1.ActAsSiding,
						!ct.IsSidingConfiguration()
					)
				);
			}
			#endregion

			// Builds the inherited custom-join entry through the override below. It must come
			// before the lookup of "customJoinRuleParameter" that follows.
			CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            if (_otherSettingsVm != null) {
                SetViewTagName(_typeOfNogging.ToString());
                var customJoinRp =
                    RuleParameters.FindParameter("customJoinRuleParameter");
                _otherSettingsVm.RpCustomJoin = customJoinRp;

                // Each sub model builds its own list, which is then appended. The append order
                // sets the starting order before the reorder step.
                _otherSettingsVm.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt, true);
                RuleParameters.AddRange(_otherSettingsVm.RuleParameters);
                
            }
            if (_cutOpeningVm != null) {
                _cutOpeningVm.CreateRuleParameters(doc, beamCache, mt);
                RuleParameters.AddRange(_cutOpeningVm.RuleParameters);

            }
            if (_horAdditionalVm != null) {
                _horAdditionalVm.CreateRuleParameters(doc, beamCache, mt);
                RuleParameters.AddRange(_horAdditionalVm.RuleParameters);
            }


            if (_oldVertFreeVm != null) {
                // The old vertical free settings receive an empty length format.
                _oldVertFreeVm.CreateRuleParameters(doc, "", beamCache, ct, mt, true);
                RuleParameters.AddRange(_oldVertFreeVm.RuleParameters);

            }
            // Reordering runs only after every entry, including those from sub models, has been
            // added.
            MoveInsertNoggingsSettingToTop();
            // The handler is attached only after the list is complete. With weak events, the
            // wrapper gets a callback that unsubscribes it from _ruleParameters.PropertyChanged.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS) {
                _ruleParameters.SetPropertyChangedEventHandler (EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler> (
                    PropertyChangedMy, (h) => _ruleParameters.PropertyChanged -= h));
            }
            else {
                _ruleParameters.SetPropertyChangedEventHandler (PropertyChangedMy);
            }
            
		}

		/// <summary>
		/// Each MoveSettingToTop call inserts at index 0, so the last call ends up first. On the
		/// old-vertical-free path the list starts: insertNoggings_Rule, alignWithProjectBasePoint,
		/// ruleFrameHostStructuralFilter, BayType, ruleUseShortNoggings,
		/// SillHeaderSplitsNoggingsOnEndPoints, verticalNoggingIntersectsStudResolveType. Names
		/// that are not in the list are skipped.
		/// </summary>
		private void MoveInsertNoggingsSettingToTop () {

			if (_oldVertFreeVm != null) {
				MoveSettingToTop ("verticalNoggingIntersectsStudResolveType");
				MoveSettingToTop ("SillHeaderSplitsNoggingsOnEndPoints");
				MoveSettingToTop ("ruleUseShortNoggings");
				MoveSettingToTop ("BayType");
				MoveSettingToTop ("ruleFrameHostStructuralFilter");
				MoveSettingToTop ("alignWithProjectBasePoint");
				MoveSettingToTop ("insertNoggings_Rule");
				return;
			}

			



			MoveSettingToTop ("ruleUseLastRow");
			MoveSettingToTop ("alignWithProjectBasePoint");
			MoveSettingToTop ("verticalNoggingIntersectsStudResolveType");
			// ruleFrameHostStructuralFilter is moved again further down, and the later move
			// decides its final place.
			MoveSettingToTop ("ruleFrameHostStructuralFilter");


            MoveSettingToTop("ruleFrameHostJoinTypeFilter");

            // Cut-opening entries are pulled up only when that sub model exists. They end up below
            // the diagonal, short-nogging, bay, filter, insert and description entries moved after
            // them.
            if (_cutOpeningVm != null) {
                MoveSettingToTop("cutBracing_Rule");
                MoveSettingToTop("rotateBySlope");
                MoveSettingToTop("ruleCrossTopToStud");
                MoveSettingToTop("ruleCrossDiagonalCripple");
            }

            MoveSettingToTop("ruleDiagonalNoggingPlacementType");
			MoveSettingToTop ("ruleUseShortNoggings");
			MoveSettingToTop ("BayType");
			MoveSettingToTop ("ruleFrameHostStructuralFilter");
			MoveSettingToTop ("insertNoggings_Rule");
			// Moved last, so Description ends up first, followed by insertNoggings_Rule,
			// ruleFrameHostStructuralFilter, BayType, ruleUseShortNoggings and
			// ruleDiagonalNoggingPlacementType.
			MoveSettingToTop ("Description");
		}

		/// <summary>
		/// A name that is not in the list is ignored, and any exception thrown during the lookup or
		/// move is swallowed.
		/// </summary>
		void MoveSettingToTop (string name) {
			try {
				RuleParameterExtended rp = RuleParameters.FindParameter (name);
				if ( rp != null ) {
					RuleParameters.Remove (rp);
					RuleParameters.Insert (0, rp);
				}
			}
			catch {

			}
		}

		/// <summary>
		/// CreateCustomJoinRuleParameters
		/// </summary>
		/// <param name="beamCache"></param>
		/// <param name="ct"></param>
		/// <param name="mt"></param>
		/// <param name="isReadOnly"></param>
		public override void CreateCustomJoinRuleParameters (BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true) {
			// Sets the join type to T before the base builds the entry. The isReadOnly argument is
			// ignored, and false is always passed on.
			base._connectionType = WallJoinType.T;
			base.CreateCustomJoinRuleParameters (beamCache, ct, mt, false);
		}


		/// <summary>
		/// UpdateFromRuleParameters
		/// </summary>
		/// <param name="doc"></param>
		public void UpdateFromRuleParameters (Document doc) {

			// Sub models are updated first, then the custom join, then the block-level values
			// below.
			_otherSettingsVm?.UpdateFromRuleParameters (doc);

			_cutOpeningVm?.UpdateFromRuleParameters (doc);
			_horAdditionalVm?.UpdateFromRuleParameters (doc);
			_oldVertFreeVm?.UpdateFromRuleParameters (doc, false);
			UpdateCustomJoinParameters ();

			// Each value is read in its own try block, so a failure on one does not stop the rest.
			// A value whose read fails keeps its current setting, which can happen for a split
			// option that was not added for this stud type.
			if ( _otherSettingsVm != null ) {
				try {
					_otherSettingsVm._base1.ExternalInternalType = RuleParameters.UpdateEnum<ExternalInternalType> (
						"ExternalInternalType", _otherSettingsVm._base1.ExternalInternalType );
				}
				catch {

				}
				try {
					_otherSettingsVm._base1.ThisElementsSplitsOtherNoggings = RuleParameters.UpdateBoolean (
						"ThisElementsSplitsOtherNoggings", _otherSettingsVm._base1.ThisElementsSplitsOtherNoggings );
				}
				catch {

				}
				try {
					_otherSettingsVm._base1.OtherElementsSplitsThisNogging = RuleParameters.UpdateBoolean (
						"OtherElementsSplitsThisNogging", _otherSettingsVm._base1.OtherElementsSplitsThisNogging );
				}
				catch {

				}

				try {

					_otherSettingsVm._base1.ActAsSiding = RuleParameters.UpdateBoolean (
						"ActAsSiding", _otherSettingsVm._base1.ActAsSiding );
				}
				catch {

				}
			}
		}
		
		/// <summary>
		/// PropertyChangedMy
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void PropertyChangedMy (object sender, PropertyChangedEventArgs e = null) {
			// Every change is passed to all present sub models before this block reacts to it.
			_otherSettingsVm?.PropertyChangedMy(sender, e);
			_cutOpeningVm?.PropertyChangedMy(sender, e);
			_horAdditionalVm?.PropertyChangedMy(sender, e);
			_oldVertFreeVm?.PropertyChangedMy(sender, e);
			var param = sender as RuleParameterExtended;
            if (param?.Name == "insertNoggings_Rule") {
                // Turning insertNoggings_Rule off makes the block-level entries read-only, and
                // turning it on makes them editable again. For example, an unchecked value gives
                // readOnly = true.
                var readOnly = !param.GetValueBoolean();
                RuleParameters.SetReadOnlyForParameter("customJoinRuleParameter", readOnly);
                RuleParameters.SetReadOnlyForParameter("ExternalInternalType", readOnly);
                RuleParameters.SetReadOnlyForParameter("ThisElementsSplitsOtherNoggings", readOnly);
                RuleParameters.SetReadOnlyForParameter("OtherElementsSplitsThisNogging", readOnly);
                RuleParameters.SetReadOnlyForParameter("ActAsSiding", readOnly);

            } else if (param?.Name == "ActAsSiding") {
                // Outside a siding configuration, ruleUseLastRow is shown only while ActAsSiding
                // is on. Switching ActAsSiding on also sets ruleUseLastRow to "True".
                if(!_ct.IsSidingConfiguration()) {
                    RuleParameters.SetVisibilityForParameter("ruleUseLastRow", param.GetValueBoolean());
                    if(param.GetValueBoolean()) {
                        RuleParameters.SetValueStringForParameter("ruleUseLastRow", true.ToString());
                    }
                }
            }
		}

            

            /// <summary>
        /// GetIndexString
        /// </summary>
        /// <returns></returns>
        public string GetIndexString () {
			// Blocks driven by cut-opening, horizontal-additional or old-vertical-free settings
			// get no index label, even when other settings are also present.
			if (_cutOpeningVm != null || _horAdditionalVm != null || _oldVertFreeVm != null) {
				return string.Empty;
			}
			if (_otherSettingsVm != null) {
				return NoggingInfoVM.GetRomanNumberFromIndexSkipFirst (_otherSettingsVm.Index);
			}
			return string.Empty;

		}

		/// <summary>
		/// SetIndex
		/// </summary>
		/// <param name="index"></param>
		public void SetIndex (int index) {
			// Without other settings nothing changes. Otherwise the insertNoggings_Rule caption is
			// refreshed to match the new index. The error raised when that entry is missing, for
			// example before CreateRuleParameters has run, is swallowed.
			if ( _otherSettingsVm != null ) {
				_otherSettingsVm.Index = index;
				try {
					_otherSettingsVm.RuleParameters.FindParameter ("insertNoggings_Rule").Caption = _otherSettingsVm.GetInsertNoggingsCaption ();
				}
				catch {

				}
			}
		}
		#endregion
	}
}
