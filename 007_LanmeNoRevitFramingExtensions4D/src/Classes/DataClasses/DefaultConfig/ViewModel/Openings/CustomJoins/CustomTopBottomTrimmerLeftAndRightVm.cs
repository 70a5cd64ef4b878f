/*
 * Holds the left and right trimmer editors for either the top or the bottom of an opening, and
 * lets one "symmetrical" row fold them into a single editor. CreateRuleParameters builds both
 * sides from the Left and Right connections of the trimmer type, inserts the toggle at the head of
 * the left list and applies the starting captions and visibility. Toggling reaches Sync through
 * TrimmersAreSymmetricalChanged. UpdateCustomJoinParameters writes both sides back, stores the
 * toggle on the trimmer type and, outside previews, replaces the right connection with a copy of
 * the left.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System.ComponentModel;
using LanmeNo.BimCore.ExtensionMethods;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;

public class CustomTopBottomTrimmerLeftAndRightVm
{
   /// <summary>
   /// Chooses only the caption prefix used in SetVisibilityAndNames: top trimmer when true, bottom
   /// trimmer otherwise.
   /// </summary>
   private bool _isTop = false;
   private readonly DefaultOpeningFrameInfoBase _openingConfig;
   private CustomTopBottomTrimmerType _customTopBottomTrimmerType;
   private IEventAggregator _eventAggregator;
   /// <summary>
   /// A public field rather than a property. CreateRuleParameters reads it for both sides, so it
   /// must be changed before that call to take effect.
   /// </summary>
   public StudType StudTypeForCustomConnectionUI = StudType.TopTrimmerStud;

   #region Properties
   public CustomTopBottomTrimmerVmBase LeftVm { get; set; }
   public CustomTopBottomTrimmerVmBase RightVm { get; set; }
   #endregion

   public CustomTopBottomTrimmerLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig,
      CustomTopBottomTrimmerType customTopBottomTrimmerType, bool isTop, IEventAggregator eventAggregator)
   {
      _eventAggregator = eventAggregator;
      _isTop = isTop;
      _openingConfig = openingConfig;
      _customTopBottomTrimmerType = customTopBottomTrimmerType;
   }

   public void Sync(bool trimmersAreSymmetrical)
   {
      SetVisibilityAndNames(trimmersAreSymmetrical);
   }

   /// <summary>
   /// Runs last in CreateRuleParameters, so the captions set by the CustomTopBottomTrimmerVmBase
   /// constructors are always replaced by these.
   /// </summary>
   private void SetVisibilityAndNames(bool trimmersAreSymmetrical)
   {
      if (RightVm != null)
      {
         RightVm.IsVisible = !trimmersAreSymmetrical;
      }

      string topBottom = GetString("globalCaptionTopTrimmer", "");
      if (!_isTop)
         topBottom = GetString("globalCaptionBottomTrimmer", "");

      // For example, a bottom trimmer that is symmetrical shows a single visible left editor
      // captioned with the bottom-trimmer text plus "Left & Right".
      if (trimmersAreSymmetrical)
      {
         if (LeftVm != null)
         {
            LeftVm.DisplayName = $"{topBottom} {GetString("globalCaptionLeftAndRight", "Left & Right")}";
         }
      }
      else
      {
         if (LeftVm != null)
         {
            LeftVm.DisplayName = $"{topBottom} {GetString("globalCaptionLeftSide", "Left")}";
         }
         if (RightVm != null)
         {
            RightVm.DisplayName = $"{topBottom} {GetString("globalCaptionRightSide", "Right")}";
         }
      }
   }
   private void TrimmersAreSymmetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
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
   /// The side editors are built in full before the toggle is inserted, so the toggle sits first in
   /// the left list.
   /// </summary>
   public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter, bool extendEndsEnabled)
   {
      LeftVm = new CustomTopBottomTrimmerVmBase(_customTopBottomTrimmerType.Left, extendEndsEnabled, StudTypeForCustomConnectionUI, isInstanceConfiguration, typesFilter, doc, false, _eventAggregator);
      LeftVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

      RightVm = new CustomTopBottomTrimmerVmBase(_customTopBottomTrimmerType.Right, extendEndsEnabled, StudTypeForCustomConnectionUI, isInstanceConfiguration, typesFilter, doc, true, _eventAggregator);
      RightVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
      if (_openingConfig is FrameInfoOpeningConfig frameInfo)
      {
         LeftVm.SetViewTagName(frameInfo.OpeningType.ToString());
         RightVm.SetViewTagName(frameInfo.OpeningType.ToString());
      }

      // The row name "rpAreSymetrical" must match the lookup in UpdateCustomJoinParameters, and
      // its starting value is the trimmer type's IsSymetrical.
      RuleParameterExtended rpTrimmersAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpAreSymetrical", GetString("globalCaptionTrimmersAreSymetrical", ""), _customTopBottomTrimmerType.IsSymetrical, true, null);
      rpTrimmersAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(TrimmersAreSymmetricalChanged, h => rpTrimmersAreSymetrical.PropertyChanged -= h);
      // The toggle lives only in the left list, which is the list that stays visible in both
      // modes.
      LeftVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);

      // Applies the stored flag once, since the handler only reacts to later edits.
      SetVisibilityAndNames(_customTopBottomTrimmerType.IsSymetrical);
   }

   public void UpdateCustomJoinParameters(bool isPreview)
   {
      LeftVm.UpdateCustomJoinParameters();
      RightVm.UpdateCustomJoinParameters();
      // Both sides are written back before the flag is read, so the left connection already holds
      // its edited values when it is copied.
      _customTopBottomTrimmerType.IsSymetrical = LeftVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();

      // Symmetrical previews leave the stored right connection alone; only a real save overwrites
      // it, with the result of ObjectCopier.CloneXML on Left. With separate sides the right
      // connection is the right editor's.
      if (_customTopBottomTrimmerType.IsSymetrical && !isPreview)
      {
         _customTopBottomTrimmerType.Right = ObjectCopier.CloneXML(_customTopBottomTrimmerType.Left);
      }
      else if (!_customTopBottomTrimmerType.IsSymetrical)
      {
         _customTopBottomTrimmerType.Right = RightVm.CustomConnection;
      }
   }
}
