/*
 * Shares one ridge plate gap switch between several settings screens. The first call to
 * CreateRuleParameters makes the editable parameter and listens to its changes. Every later call
 * makes a read-only copy, keeps it in a list, and receives each change of the first parameter so
 * all screens show the same value. UpdateRuleParameters writes the value found in the given
 * collection back to TopPlatesConnected on the shared settings object.
 */
using System.ComponentModel;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View;

public class OtherRidgeSettingsVm {
	private readonly OtherRidgeStudsSettings _otherSettings;
    private readonly ObservableCollectionEx<RuleParameterExtended> _secondary = new ObservableCollectionEx<RuleParameterExtended>();
	private RuleParameterExtended _main;
    
	public OtherRidgeSettingsVm( OtherRidgeStudsSettings settings ) {
		_otherSettings = settings;
	}

	public void CreateRuleParameters( ObservableCollectionEx<RuleParameterExtended> ruleParameters ) {
		// The first parameter starts from the stored TopPlatesConnected value; every copy starts from
		// the first parameter's current value, so copies begin in step with it.
		RuleParameterExtended ridgeGap = RuleParameterExtended.CreateBooleanParameter( "enableRidgePlatesGap", Localization.GetString( "globalCaptionEnableRidgePlatesGap" ), _main != null ? _main.GetValueBoolean() : _otherSettings.TopPlatesConnected, GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE );
        if( _main == null ) {
            _main = ridgeGap;
            _main.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>( PropertyChangedMy, h => _main.PropertyChanged -= h );
		} else {
            ridgeGap.ReadOnly = true;
            _secondary.Add( ridgeGap );
		}
		ruleParameters?.Add( ridgeGap );
	}

	public void UpdateRuleParameters( ObservableCollectionEx<RuleParameterExtended> ruleParameters ) {
		_otherSettings.TopPlatesConnected = ruleParameters.FindParameter( "enableRidgePlatesGap" ).GetValueBoolean();
	}

	/// <summary>
	/// Only the boolean value is compared, and copies that already match are skipped. Any exception
	/// while copying is swallowed.
	/// </summary>
	private void PropertyChangedMy( object sender, PropertyChangedEventArgs e ) {
		try {
			if( sender is RuleParameterExtended parameter ) {
				bool value = parameter.GetValueBoolean();
				foreach( RuleParameterExtended secondary in _secondary ) {
					if( secondary.GetValueBoolean() != value ) {
						secondary.ValueString = value.ToString();
					}
				}
			}
		} catch {
		}
	}
}
