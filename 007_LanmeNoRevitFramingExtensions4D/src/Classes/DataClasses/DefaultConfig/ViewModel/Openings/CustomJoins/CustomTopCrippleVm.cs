/*
 * Edits the placement rules for cripple studs above an opening in two modes. In one mode it edits
 * the settings and custom connection of a regular top-cripple block. In the other it edits a
 * joined opening's cripple settings, and only the joined mode gets a virtual-header toggle and a
 * preview icon. CreateRuleParameters fills the list in a fixed order and then runs
 * PropertyChangedCoOpInfo once by hand so the dependent rows start in the right state.
 * UpdateRuleParameters reads the rows back into the settings object. PropertyChangedCoOpInfo keeps
 * rows locked or unlocked as values change; in joined mode it makes every other row read-only
 * while the virtual-header toggle is off.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using static LanmeNo.Utilities.CollectionUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.CollectionExtensions.EnumerableExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;

public class CustomTopCrippleVm : CustomCrippleVmBase
{
   /// <summary>
   /// Holds the settings in both modes. In joined mode it refers to the same object as
   /// _joinedCrippleSettings, which the second constructor's assignment shows is a
   /// TopCrippleSettings.
   /// </summary>
   private readonly TopCrippleSettings _settings;
   /// <summary>
   /// Non-null only when the second constructor is used, and every joined-versus-block branch in
   /// this class tests it.
   /// </summary>
   private readonly DefaultConfig.OpeningModel.JoinedOpening.JoinedCrippleSettings _joinedCrippleSettings;

   public CustomTopCrippleVm(TopCrippleBlock crippleBlock, bool extendEndsEnabled, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator)
      : base(crippleBlock.Settings, crippleBlock.CustomConnection, extendEndsEnabled, StudType.TopCrippleRidgeStud, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, FrameOpeningType.StandardOpening, WallJoinType.T, false)
   {
      _settings = crippleBlock.Settings;
      GroupName = "Top Cripple";

      DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionTopCripple", "");
   }
   /// <summary>
   /// Joined mode passes no custom connection, disables end extension, forces the instance flag on
   /// and uses TopCrippleStud instead of TopCrippleRidgeStud.
   /// </summary>
   public CustomTopCrippleVm(DefaultConfig.OpeningModel.JoinedOpening.JoinedCrippleSettings crippleSettings, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator)
      : base(crippleSettings, null, false, StudType.TopCrippleStud, true, typesFilter, doc, false, eventAggregator, FrameOpeningType.StandardOpening, WallJoinType.T, false)
   {
      _settings = crippleSettings;
      _joinedCrippleSettings = crippleSettings;
      GroupName = "Top Cripple";

      DisplayName = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionTopCripple", "");
   }

   public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, Classes.DataClasses.Opening.OpeningModel.JoinedOpeningConfig joinedOpeningConfig = null)
   {
      // PropertyChangedCoOpInfo is registered as the list's change handler before any rows are
      // added.
      RuleParameters.SetPropertyChangedEventHandler(PropertyChangedCoOpInfo);

      if (_joinedCrippleSettings != null)
      {
         // Added first in joined mode. The icon inserted below at index 0 can still push it to
         // second place.
         RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleTopCripplesPlacingByVirtualHeader",
            groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader"),
            _joinedCrippleSettings.TopCripplesPlacingByVirtualHeader)
            );
      }

      RuleParameterExtended rpDistributeBySpacing = RuleParameterExtended.CreateBooleanParameter("TopCrippleDistributeBySpacing_Rule", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCrippleDistributeBySpacing"), _settings.DistributeBySpacing);
      RuleParameters.Add(rpDistributeBySpacing);
      // The spacing-type row is built by the shared static helper, so its name is
      // "CrippleSpacingType_Rule" and not a top-specific one.
      RuleParameters.Add(CreateCrippleSpacingTypeRule(groupIdent, _settings.SpacingType));
      RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("TopCrippleStudCount_Rule", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCrippleStudSpacing"), _settings.Spacing, _doc, true, true));
      AddStartOffsetRuleParameter(groupIdent);
      RuleParameters.Add(RuleParameterExtended.CreateIntParameter("TopCrippleNumberOfStuds_Rule", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCrippleNumberOfStuds"), _settings.StudCount));

      // The icon is only added for a joined configuration whose join type is not Invalid. Its
      // image name is the join type's name followed by "TopCripples", for example a type named Foo
      // gives "FooTopCripples".
      if (joinedOpeningConfig is { JoinType: not Classes.DataClasses.Opening.OpeningModel.OpeningOpeningJoinType.Invalid })
      {
         var rpFramingIcon = new RuleParameterExtended();
         rpFramingIcon.Name = "FramingIcon";
         rpFramingIcon.Caption = "FramingIcon";
         rpFramingIcon.IsVisible = true;
         var imageName = joinedOpeningConfig.JoinType + "TopCripples";
         rpFramingIcon.ValueObject = new PreviewImageVm(imageName);
         _ruleParameters.Insert(0, rpFramingIcon);
      }

      // Block mode only: the diagonal, type, offset and header/sill rows and the custom join rows.
      // Joined mode gets none of them.
      if (_joinedCrippleSettings == null)
      {
         // Wood clears the stored diagonal flag before its row is built, so the row starts
         // unchecked. The three diagonal-related rows also receive false as their
         // material-dependent argument for any material other than steel.
         if (mt == StructuralMaterialType.Wood)
         {
            _settings.DiagonalPlacing = false;
         }

         RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("TopCripplePlaceDiagonal_Rule", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCripplePlaceDiagonal"), _settings.DiagonalPlacing, mt == StructuralMaterialType.Steel));
         RuleParameters.Add(RuleParameterExtended.CreateEnumParameter<CrippleType>("TopCrippleType_Rule", groupIdent + Ac.Mui.Localization.GetString("globalCaptionCrippleType"), _settings.PanelType, mt == StructuralMaterialType.Steel));
         RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("TopCrippleDiagonalOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopCrippleDiagonalOffsetTop"), _settings.DiagonalOffset, _doc, mt == StructuralMaterialType.Steel, true));

         RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("CreateVerticalsInHeaderSill", groupIdent + Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionCreateVerticalsInHeaderSill", ""), _settings.CreateVerticalsInHeaderSill));
         CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
      }


      // A null event argument passes the ReadOnly filter in PropertyChangedCoOpInfo, so this
      // applies the starting state that depends on distribute-by-spacing.
      PropertyChangedCoOpInfo(rpDistributeBySpacing, null);

      if (_joinedCrippleSettings != null)
      {
         // Runs after every row exists, so turning the virtual-header toggle off at load locks all
         // the rows added above, including the icon.
         PropertyChangedCoOpInfo(RuleParameters.FindParameter("ruleTopCripplesPlacingByVirtualHeader"), null);
      }
   }

   /// <summary>
   /// Static so other cripple editors can build the same row. OffsetFromStart is listed only when
   /// it is already the current value. For example, a current value other than OffsetFromStart
   /// gives a list without it, so the option cannot be newly chosen but is kept when already set.
   /// </summary>
   public static RuleParameterExtended CreateCrippleSpacingTypeRule(string groupIdent, CrippleSpacingType spacingType)
   {
      RuleParameterExtended rpSpacingType = new RuleParameterExtended()
      {
         Name = "CrippleSpacingType_Rule",
         Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionCrippleSpacingType"),
      };

      foreach (CrippleSpacingType item in Enum.GetValues(typeof(CrippleSpacingType)))
      {
         if (item == CrippleSpacingType.OffsetFromStart && spacingType != CrippleSpacingType.OffsetFromStart)
            continue;

         rpSpacingType.AddKeyValue(Enum.GetName(typeof(CrippleSpacingType), item), CrippleSpacingTypeUtils.GetCaption(item), "");
      }

      // The choice is stored and typed as the enum member's name string, so reading it back means
      // parsing that name.
      rpSpacingType.ValueString = Enum.GetName(typeof(CrippleSpacingType), spacingType);
      rpSpacingType.SetDataType(typeof(string));

      return rpSpacingType;
   }

   public void UpdateRuleParameters()
   {
      try
      {
         // The shared rows go through the base update first, then the top-specific rows, each
         // passed its current value as well as its row name.
         UpdateRuleParametersBase();
         _settings.DiagonalPlacing = RuleParameters.UpdateBoolean("TopCripplePlaceDiagonal_Rule", _settings.DiagonalPlacing);
         _settings.DiagonalOffset = RuleParameters.UpdateDoubleLength("TopCrippleDiagonalOffset", _doc, _settings.DiagonalOffset);
         _settings.CreateVerticalsInHeaderSill = RuleParameters.UpdateBoolean("CreateVerticalsInHeaderSill", _settings.CreateVerticalsInHeaderSill);
         _settings.PanelType = RuleParameters.UpdateEnum<CrippleType>("TopCrippleType_Rule", _settings.PanelType);
         // Joined mode writes back the virtual-header flag; block mode writes back the custom join
         // rows instead, matching what CreateRuleParameters added in each mode.
         if (_joinedCrippleSettings != null)
         {
            _joinedCrippleSettings.TopCripplesPlacingByVirtualHeader = _ruleParameters.UpdateBoolean("ruleTopCripplesPlacingByVirtualHeader", _joinedCrippleSettings.TopCripplesPlacingByVirtualHeader);
         }
         else
         {
            UpdateCustomJoinParameters();
         }
      }
      catch
      {
      }
   }
   public virtual void PropertyChangedCoOpInfo(object sender, System.ComponentModel.PropertyChangedEventArgs e)
   {
      try
      {
         RuleParameterExtended ruleParameter = sender as RuleParameterExtended;

         // Changes to ReadOnly itself are ignored, so the ReadOnly writes further down do not run
         // this handler again if they raise PropertyChanged.
         if (e?.PropertyName == "ReadOnly")
            return;

         if (ruleParameter != null)
         {
            // The shared top-cripple rules see every change first, getting the full list and the
            // changed row.
            TopCripplePropertyChanges(_ruleParameters, sender);
            // Only the visible virtual-header row drives the lock, and that row exists only in
            // joined mode.
            if (ruleParameter.Name == "ruleTopCripplesPlacingByVirtualHeader" && ruleParameter.IsVisible)
            {
               bool isSettingsActive = ruleParameter.GetValueBoolean();
               // Every other row, including the icon, becomes read-only when the toggle is off and
               // editable when it is on.
               _ruleParameters.Where(x => x.Name != "ruleTopCripplesPlacingByVirtualHeader").ForEachExt(x => x.ReadOnly = !isSettingsActive);
               // Unlocking everything would undo the locks those three rows apply to their
               // dependents, so they are run through this handler again to restore them.
               if (isSettingsActive)
               {
                  PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"), e);
                  PropertyChangedCoOpInfo(_ruleParameters.FindParameter("CrippleSpacingType_Rule"), e);
                  PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule"), e);
               }
            }
         }
      }
      catch
      {
      }
   }
}
