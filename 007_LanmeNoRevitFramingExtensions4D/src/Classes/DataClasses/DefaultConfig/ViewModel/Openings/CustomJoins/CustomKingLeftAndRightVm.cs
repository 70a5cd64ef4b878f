/*
 * Coordinates the left and right king stud settings of one opening configuration.
 * CreateRuleParameters builds a view model for each side from the configuration's CustomKingType.
 * It then puts a symmetry flag at the top of the left side's list and subscribes to it. Toggling
 * that flag hides or shows the right side and renames the tabs through Sync.
 * UpdateCustomJoinParameters writes both sides back and, when symmetrical, makes the right side
 * follow the left; it needs CreateRuleParameters to have run first, because it uses LeftKingsVm
 * and RightKingsVm.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Prism.Events;
using LanmeNo.Wpf.Extensions.EventsHandlers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
  public class CustomKingLeftAndRightVm
  {
    /// <summary>
    /// Configuration whose CustomKingType is read when building and overwritten on update.
    /// </summary>
    private readonly DefaultOpeningFrameInfoBase _openingConfig;
    private IEventAggregator _eventAggregator;

    public CustomKingVmBase LeftKingsVm { get; set; }
    public CustomKingVmBase RightKingsVm { get; set; }

    public CustomKingLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig, IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      _openingConfig = openingConfig;
    }

    public void Sync(bool kingsAreSymetrical)
    {
      SetVisibilityAndNames(kingsAreSymetrical);
    }

    /// <summary>
    /// When symmetrical, the right side is hidden and the left tab is labelled as both sides;
    /// otherwise the right side is shown and each tab is labelled with its own side.
    /// </summary>
    private void SetVisibilityAndNames(bool kingsAreSymetrical)
    {
      if (RightKingsVm != null)
      {
        RightKingsVm.IsVisible = !kingsAreSymetrical;
      }

      if (kingsAreSymetrical)
      {

        LeftKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " " + FramingLocalizationUtils.GetString("globalCaptionLeftAndRight", "Left & Right");
      }
      else
      {

        LeftKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " " +  FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left");
        RightKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " " +  FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right");
      }
    }


    private void KingsAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // A sender that is not RuleParameterExtended yields null and leaves names and visibility
      // unchanged.
      var isSymetrical = (sender as RuleParameterExtended)?.GetValueBoolean();
      if (isSymetrical.HasValue)
        Sync(isSymetrical.Value);
    }

    public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache,
      ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter,
      bool extendEndsEnabled)
    {
      // isLeft is true here and false for the right side; both sides are built as KingStud with
      // the same filters and flags.
      LeftKingsVm = new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeLeft, extendEndsEnabled,
          StudType.KingStud, isInstanceConfiguration, typesFilter, doc, true, _eventAggregator);
      LeftKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

      RightKingsVm = new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeRight, extendEndsEnabled,
        StudType.KingStud, isInstanceConfiguration, typesFilter, doc, false, _eventAggregator);
      RightKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

      // Only a FrameInfoOpeningConfig supplies an OpeningType for the view tag; other
      // configurations leave the tag unset.
      var frameInfoOpeningConfig = _openingConfig as FrameInfoOpeningConfig;
      if (frameInfoOpeningConfig != null)
      {
        RightKingsVm.SetViewTagName(frameInfoOpeningConfig.OpeningType.ToString());
        LeftKingsVm.SetViewTagName(frameInfoOpeningConfig.OpeningType.ToString());
      }

      RuleParameterExtended rpKingsArerpKingsAreSymetrical =
        RuleParameterExtended.CreateBooleanParameter("rpKingsAreSymetrical",
          FramingLocalizationUtils.GetString("globalCaptionKingsAreSymetrical"),
          _openingConfig.CustomKingType.IsSymetrical, true);
      // Subscribed through EventHandlerUtils.MakeWeakSpecial, which is given an action that
      // detaches the handler from this parameter.
      rpKingsArerpKingsAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(KingsAreSymetricalChanged, (h) => rpKingsArerpKingsAreSymetrical.PropertyChanged -= h);
      // Index 0 puts the flag first in the left list; UpdateCustomJoinParameters reads it from
      // there by name, so it must stay in the left collection.
      LeftKingsVm.RuleParameters.Insert(0, rpKingsArerpKingsAreSymetrical);
      // Applies the saved symmetry state once, since no change event has fired yet.
      SetVisibilityAndNames(_openingConfig.CustomKingType.IsSymetrical);
    }

    /// <summary>
    /// isPreview decides whether the right side gets its own copy or shares the left object.
    /// </summary>
    public void UpdateCustomJoinParameters(bool isPreview)
    {
      LeftKingsVm.UpdateCustomJoinParameters();
      RightKingsVm.UpdateCustomJoinParameters();



      // The symmetry flag is stored in the configuration before it decides what the right side
      // becomes.
      _openingConfig.CustomKingType.IsSymetrical =
        LeftKingsVm.RuleParameters.FindParameter("rpKingsAreSymetrical").GetValueBoolean();

      if (_openingConfig.CustomKingType.IsSymetrical)
      {
        // When saving, the right side becomes an XML clone of the left, so later edits to one
        // leave the other unchanged; in preview, both sides point at the same object.
        if (!isPreview)
        {
          _openingConfig.CustomKingType.CustomKingTypeRight =
     _openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML();

        }
        else
        {
          _openingConfig.CustomKingType.CustomKingTypeRight =  _openingConfig.CustomKingType.CustomKingTypeLeft;
        }

      }
      else
      {
        // With separate sides, the right side takes the right view model's connection directly,
        // in preview and on save alike.
        _openingConfig.CustomKingType.CustomKingTypeRight = RightKingsVm.CustomConnection;
      }
    }

    public void ReTriggerBeamTypesOpening()
    {
      try
      {
        // Picks each side's beam type parameters: those whose names start with the side's
        // GroupName followed by ruleBeamType.
        foreach (var rp in LeftKingsVm.RuleParameters.Where((x) => x.Name.StartsWith(LeftKingsVm.GroupName + "ruleBeamType")))
        {
          // Assigning the same text reruns the ValueString setter without changing the value.
          rp.ValueString = rp.ValueString;
        }
      }
      catch
      {
      }

      // A separate try block, so a failure on the left side does not skip the right.
      try
      {
        foreach (var rp in RightKingsVm.RuleParameters.Where((x) => x.Name.StartsWith(RightKingsVm.GroupName + "ruleBeamType")))
        {
          rp.ValueString = rp.ValueString;
        }
      }
      catch
      {
      }
    }

  }
}
