/*
 * Settings-screen view model for an additional vertical block placed beside an opening, built on
 * the block's join settings through CustomJoinVmBase. It adds three lock-to parameters (insert
 * direction, lock-to form, offset) ahead of the base join parameters. UpdateCustomJoinParameters
 * writes them back into LockToElementSettings. A change handler reports changes to "ruleLockTo"
 * through a callback and passes them to VerAdditionalElementVM.
 */
using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
  public class AdditionalVerticalBlockVm : CustomJoinVmBase
  {
    private readonly AdditionalVerticalBlockSettings _block;
    private readonly Action<bool> _lockToElementSettingChanged;


    public AdditionalVerticalBlockVm(
      AdditionalVerticalBlockSettings block, bool extendEndsEnabed, StudType studType, 
      bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, Action<bool> lockToElementSettingChanged, bool isLeft, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate)
      : base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator, elementBelongsPredicate)
    {
      _lockToElementSettingChanged = lockToElementSettingChanged;
      _block = block;
      DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalVerticalBlock", "");
      GroupName = "AdditionalVerticalBlock";
    }

    /// <summary>
    /// The lock-to parameters are added before the base builds its own. The connection type is
    /// fixed to T, and the base is always called with isReadOnly false, whatever the argument.
    /// </summary>
    public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
    {
        _ruleParameters.Add(VerAdditionalElementVM.CreateDirectionFromSelectedParameter(_block.LockToElementSettings.DirectionFromSelected));
        _ruleParameters.Add(VerAdditionalElementVM.CreateLockToParameter(_block.LockToElementSettings.LockDirectionForm));
        _ruleParameters.Add(VerAdditionalElementVM.CreateOffsetParameter(_doc, _block.LockToElementSettings.Offset));
      _connectionType = WallJoinType.T;
      base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);

       // The handler is attached through MakeWeakSpecial, which is given the lambda that detaches
       // it from the definition items. RuleParameters is subscribed directly.
       _block.Block.Definition.Items.PropertyChanged +=
        EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h =>
        {
          _block.Block.Definition.Items.PropertyChanged -= h;
        });
      
       RuleParameters.PropertyChanged += PropertyChangedMy;

    }

    public override void UpdateCustomJoinParameters()
    {
      // Lock-to settings are written back before the base writes the join settings.
      _block.LockToElementSettings.DirectionFromSelected = _ruleParameters.UpdateEnum("ruleInsertFromDirection", _block.LockToElementSettings.DirectionFromSelected);
      _block.LockToElementSettings.LockDirectionForm = GetLockDirectionFormValue();
      _block.LockToElementSettings.Offset = RuleParameters.UpdateDoubleLength("ruleOffset",_doc, _block.LockToElementSettings.Offset);
      base.UpdateCustomJoinParameters();
    }

    private MeasureDirection GetLockDirectionFormValue()
    {
      return RuleParameters.UpdateEnum("ruleLockTo", _block.LockToElementSettings.LockDirectionForm);
    }

    /// <summary>
    /// Only a visible "ruleLockTo" parameter triggers a reaction; other senders, including
    /// non-parameter objects, are ignored. The callback receives true exactly when the value is
    /// FromSelectedExternal. Exceptions are swallowed.
    /// </summary>
    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        var param = sender as RuleParameterExtended;
        if (param != null && param.Name == "ruleLockTo" && param.IsVisible)
        {
          var value = GetLockDirectionFormValue();
          if (_lockToElementSettingChanged != null)
          {
            var extendedSelected = value == MeasureDirection.FromSelectedExternal;
            _lockToElementSettingChanged(extendedSelected);
          }

          VerAdditionalElementVM.RuleLockToChanged(this.RuleParameters, value);
        }
      }
      catch {}
    }

    public override string DisplayName => FramingLocalizationUtils.GetString("globalCaptionAdditionalVerticalBlock", "");

    /// <summary>
    /// Marked new static, so which version runs depends on the type named in the call, not on the
    /// instance.
    /// </summary>
    public new static StudType GetStudType()
    {
      return StudType.VerticalBlockStud;
    }
  }
}
