/*
 * Settings screen model for a ridge block, built on the shared custom join view model. For ridge
 * studs it adds two switches. When an OtherRidgeSettingsVm is passed in, it also adds the ridge
 * plate gap switch, and then the base class adds its own parameters. UpdateCustomJoinParameters
 * reads the same keys back into the block settings and the shared ridge options, and only then
 * lets the base class read its own.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View;

public class RidgeBlockVm : CustomJoinVmBase {
	private readonly RidgeBlock _block;
	private readonly OtherRidgeSettingsVm _otherSettingsVm;
	private OtherRidgeStudsSettings _otherSettings;

	public RidgeBlockVm( RidgeBlock block, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator,
		WeakFunc<string, bool> elementBelongsPredicate, OtherRidgeSettingsVm otherSettingsVm = null )
		: base( block.Block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, elementBelongsPredicate, FrameOpeningType.StandardOpening, WallJoinType.F ) {
		_otherSettingsVm = otherSettingsVm;
		_block = block;
		GroupName = "RidgeBlock";
	}


	/// <summary>
	/// The ridge parameters are added before the base call, so they come first in the list. The
	/// base is always called with false for read-only, whatever isReadOnly holds.
	/// </summary>
	public override void CreateCustomJoinRuleParameters( BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true ) {
		_connectionType = WallJoinType.T;
		if( StudsType == StudType.RidgeStud ) {
			_ruleParameters.Add( RuleParameterExtended.CreateBooleanParameter( "RotateFacingOfStudToOutsideOfFrame", FramingLocalizationUtils.GetString( "globalCaptionRotateStudToAlignWebWithSideOfFrame" ), _block.BlockSettings.RotateFacingOfStudToOutsideOfFrame, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE ) );
			_ruleParameters.Add( RuleParameterExtended.CreateBooleanParameter( "AllowOnlyOneHighestRidge", FramingLocalizationUtils.GetString( "globalCaptionAllowOnlyOneSteppedHighestRidge" ), _block.BlockSettings.AllowOnlyOneHighestRidge, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE ) );
		}
		// With no shared view model, the gap switch is left out of this screen, and
		// UpdateCustomJoinParameters skips it too.
		_otherSettingsVm?.CreateRuleParameters( _ruleParameters );
		base.CreateCustomJoinRuleParameters( beamCache, ct, mt, false );
	}

	public override void UpdateCustomJoinParameters() {
		// A failure while reading these keys is swallowed, so the base update at the end still
		// runs. The keys are read even when the stud type did not add them.
		try {
			_block.BlockSettings.RotateFacingOfStudToOutsideOfFrame = RuleParameters.UpdateBoolean( "RotateFacingOfStudToOutsideOfFrame", _block.BlockSettings.RotateFacingOfStudToOutsideOfFrame );
			_block.BlockSettings.AllowOnlyOneHighestRidge = RuleParameters.UpdateBoolean( "AllowOnlyOneHighestRidge", _block.BlockSettings.AllowOnlyOneHighestRidge );
			_otherSettingsVm?.UpdateRuleParameters( _ruleParameters );
		} catch {
		}
		base.UpdateCustomJoinParameters();
	}
}
