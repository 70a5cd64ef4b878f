/*
 * Pairs a top-cripple editor with a bottom-cripple editor and lets one boolean row decide whether
 * the bottom side is edited on its own. CreateRuleParameters must run first. It builds both child
 * view models from the blocks given to the constructor, puts the shared toggle at the head of the
 * top list and applies the starting visibility and captions. Flipping the toggle reaches Sync
 * through CripplesAreSameChanged, which hides the bottom editor and renames the top one.
 * UpdateRuleParameters writes both sides back and stores the toggle on the top block's settings.
 * Outside previews it also copies the top connection onto the bottom block.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System.ComponentModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;

public class CustomTopBottomCrippleVm
{
   private readonly TopCrippleBlock _topCrippleBlock;
   private readonly BottomCrippleBlock _bottomCrippleBlock;
   private IEventAggregator _eventAggregator;
   private readonly DefaultOpeningFrameInfoBase _openingConfig;

   #region Properties
   public CustomTopCrippleVm TopCrippleVM { get; set; }
   public CustomBottomCrippleVm BottomCrippleVM { get; set; }
   #endregion

   /// <summary>
   /// The opening configuration is optional and is read only in CreateRuleParameters, to tag both
   /// editors with its opening type when it is a FrameInfoOpeningConfig.
   /// </summary>
   public CustomTopBottomCrippleVm(TopCrippleBlock topCrippleBlock, BottomCrippleBlock bottomCrippleBlock, IEventAggregator eventAggregator, DefaultOpeningFrameInfoBase openingConfig = null)
   {
      _eventAggregator = eventAggregator;
      _openingConfig = openingConfig;
      _bottomCrippleBlock = bottomCrippleBlock;
      _topCrippleBlock = topCrippleBlock;
   }

   public void Sync(bool topAndBottomCripplesAreSame)
   {
      SetVisibilityAndNames(topAndBottomCripplesAreSame);
   }

   /// <summary>
   /// Both view models are null-checked because Sync can be called before CreateRuleParameters has
   /// built them.
   /// </summary>
   private void SetVisibilityAndNames(bool topAndBottomCripplesAreSame)
   {
      if (BottomCrippleVM != null)
      {
         // When the sides are equal, the bottom editor is hidden rather than removed, so its rows
         // still exist for UpdateRuleParameters to read.
         BottomCrippleVM.IsVisible = !topAndBottomCripplesAreSame;
      }

      if (topAndBottomCripplesAreSame)
      {
         if (TopCrippleVM != null)
         {
            TopCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopBottomCripples", "");
         }
      }
      else
      {
         if (TopCrippleVM != null)
         {
            TopCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple", "");
         }
         if (BottomCrippleVM != null)
         {
            BottomCrippleVM.DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCripple", "");
         }
      }
   }

   /// <summary>
   /// Senders that are not rule parameters, and values that come back null, leave the screen
   /// unchanged.
   /// </summary>
   private void CripplesAreSameChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
   {
      if (sender is not RuleParameterExtended senderAsRule)
         return;

      bool? valueBool = senderAsRule.GetValueBoolean();
      if (valueBool != null)
      {
         Sync(valueBool.Value);
      }
   }

   /// <summary>
   /// Each child builds its own rows before the toggle is inserted, so the toggle ends up first in
   /// the top list and nothing the top child adds can sit ahead of it.
   /// </summary>
   public void CreateRuleParameters(bool extendEndsEnabled, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
   {
      TopCrippleVM = new CustomTopCrippleVm(_topCrippleBlock, extendEndsEnabled, isInstanceConfiguration, typesFilter, doc, _eventAggregator);
      TopCrippleVM.CreateRuleParameters(beamCache, ct, mt);

      BottomCrippleVM = new CustomBottomCrippleVm(_bottomCrippleBlock, extendEndsEnabled, isInstanceConfiguration, typesFilter, doc, _eventAggregator);
      BottomCrippleVM.CreateRuleParameters(beamCache, ct, mt);
      if (_openingConfig is FrameInfoOpeningConfig frameInfo)
      {
         TopCrippleVM.SetViewTagName(frameInfo.OpeningType.ToString());
         BottomCrippleVM.SetViewTagName(frameInfo.OpeningType.ToString());
      }

      // The leading spaces in the caption indent the toggle under the group heading, and its
      // starting value comes from the top block's settings.
      RuleParameterExtended rpTopAndBottomCripplesAreSame = RuleParameterExtended.CreateBooleanParameter("TopAndBottomCripplesAreSame", "    " + FramingLocalizationUtils.GetString("globalCaptionTopBottomCripplesAreEqual", ""), _topCrippleBlock.Settings.TopAndBottomCripplesAreSame, true, null);
      // The handler is attached through EventHandlerUtils.MakeWeakSpecial and given a callback
      // that removes it from PropertyChanged again.
      rpTopAndBottomCripplesAreSame.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(CripplesAreSameChanged, h => rpTopAndBottomCripplesAreSame.PropertyChanged -= h);
      TopCrippleVM.RuleParameters.Insert(0, rpTopAndBottomCripplesAreSame);

      // Applies the stored flag once, because the toggle's change handler only fires on later
      // edits.
      SetVisibilityAndNames(_topCrippleBlock.Settings.TopAndBottomCripplesAreSame);
   }

   public void UpdateRuleParameters(bool isPreview)
   {
      TopCrippleVM.UpdateRuleParameters();
      BottomCrippleVM.UpdateRuleParameters();

      // The toggle lives in the top list, so it is read from there and stored on the top block's
      // settings only; the current stored value is passed along with the row name.
      _topCrippleBlock.Settings.TopAndBottomCripplesAreSame = TopCrippleVM.RuleParameters.UpdateBoolean("TopAndBottomCripplesAreSame", _topCrippleBlock.Settings.TopAndBottomCripplesAreSame);

      // Previews keep the bottom block's own connection and settings, so only a real save
      // overwrites them.
      if (_topCrippleBlock.Settings.TopAndBottomCripplesAreSame && !isPreview)
      {
         // The bottom block gets the result of ObjectCopier.CloneXML on the top connection rather
         // than the top block's object, and is then marked as aligned with the top cripples.
         _bottomCrippleBlock.CustomConnection = ObjectCopier.CloneXML(_topCrippleBlock.CustomConnection);
         _bottomCrippleBlock.Settings.AlignBottomCripplesWithTopCripples = true;
      }
   }
}
