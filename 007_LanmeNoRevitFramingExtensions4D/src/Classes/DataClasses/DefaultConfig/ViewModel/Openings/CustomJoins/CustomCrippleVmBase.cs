/*
 * Holds the cripple stud settings logic shared by the top and bottom cripple view models. The
 * constructor keeps a CrippleSettingsBase. The start offset parameter is built from it, and
 * UpdateRuleParametersBase writes the edited spacing fields back into it.
 * TopCripplePropertyChanges is static and takes the parameter collection as an argument, so
 * subclasses call it from their own change handlers. It flips read-only and visibility flags on
 * the stud count, spacing and offset fields according to the distribute-by-spacing flag, the
 * spacing type and the diagonal flag.
 */
using System.Runtime.CompilerServices;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Repository;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
  public class CustomCrippleVmBase : CustomJoinVmBase
  {
    /// <summary>
    /// Settings object whose spacing fields UpdateRuleParametersBase overwrites from the edited
    /// parameters.
    /// </summary>
    private readonly CrippleSettingsBase _settingsBase;
    protected string groupIdent = "    ";

    /// <summary>
    /// The opening element passed on is always KingSimpleAndCustomVm.GetOpeningElementBelongs(),
    /// not a constructor argument.
    /// </summary>
    public CustomCrippleVmBase(CrippleSettingsBase settingsBase, CustomConnectionBase customConnection,bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator,FrameOpeningType openingType = FrameOpeningType.StandardOpening, 
      WallJoinType connectionType = WallJoinType.F,bool isJoinedBottomTrimmerWindowWindow = false) : 
      base(customConnection, extendEndsEnabled, studType,isInstanceConfiguration, typesFilter, doc, isLeft,eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs(), openingType,connectionType, isJoinedBottomTrimmerWindowWindow)
    {
      _settingsBase = settingsBase;
    }

    protected void AddStartOffsetRuleParameter(string groupIdent)
    {
      // The last argument comes from IsStartOffsetVisible, so the offset is shown at creation only
      // for FromStart or FromEnd, the same rule TopCripplePropertyChanges applies when the spacing
      // type changes.
      RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("StartOffset",
        groupIdent + Localization.GetString("globalCaptionOffset"), _settingsBase.StartOffset, _doc, IsStartOffsetVisible(_settingsBase.SpacingType)));
    }

    /// <summary>
    /// Example: FromStart or FromEnd gives true; Centered, FromMiddle or any other type gives
    /// false.
    /// </summary>
    private static bool IsStartOffsetVisible(CrippleSpacingType spacingType)
    {
      return spacingType == CrippleSpacingType.FromStart || spacingType == CrippleSpacingType.FromEnd;
    }



    /// <summary>
    /// Each update call gets a parameter key and the current setting value; the keys must match
    /// those used when the parameters were created.
    /// </summary>
    protected void UpdateRuleParametersBase()
    {
      try
      {
        _settingsBase.UseTrimmerFamilyForTopCripples = RuleParameters.UpdateBoolean("ruleUseTrimmerFamilyForTopCripples", _settingsBase.UseTrimmerFamilyForTopCripples);
        _settingsBase.DistributeBySpacing =
             RuleParameters.UpdateBoolean("TopCrippleDistributeBySpacing_Rule",
             _settingsBase.DistributeBySpacing);

        _settingsBase.SpacingType = RuleParameters.UpdateEnum<CrippleSpacingType>("CrippleSpacingType_Rule", _settingsBase.SpacingType);
        _settingsBase.StudCount = RuleParameters.UpdateInt("TopCrippleNumberOfStuds_Rule", _settingsBase.StudCount);

        _settingsBase.Spacing = RuleParameters.UpdateDoubleLength("TopCrippleStudCount_Rule", _doc,
              _settingsBase.Spacing);
        _settingsBase.StartOffset = RuleParameters.UpdateDoubleLength("StartOffset", _doc, _settingsBase.StartOffset);
      }
      catch
      {

      }
    }



    /// <summary>
    /// Called with the changed parameter as sender; only three names act, and any other name leaves
    /// the collection untouched.
    /// </summary>
    public static void TopCripplePropertyChanges(ObservableCollectionEx<RuleParameterExtended> ruleParameters, object sender)
    {
      try
      {
        RuleParameterExtended parameter = sender as RuleParameterExtended;
        if (parameter != null)
        {
          if (parameter.Name == "TopCrippleDistributeBySpacing_Rule")
          {
            // When distributing by spacing, the count is locked while spacing (stored under
            // TopCrippleStudCount_Rule) and offset are editable. Otherwise it is the reverse, e.g.
            // a fixed count of 3 with spacing and offset locked.
            if (parameter.GetValueBoolean())
            {
              ruleParameters.SetReadOnlyForParameter("TopCrippleNumberOfStuds_Rule", true);
              ruleParameters.SetReadOnlyForParameter("TopCrippleStudCount_Rule", false);
              ruleParameters.SetReadOnlyForParameter("StartOffset", false);
            }
            else
            {
              ruleParameters.SetReadOnlyForParameter("TopCrippleNumberOfStuds_Rule", false);
              ruleParameters.SetReadOnlyForParameter("TopCrippleStudCount_Rule", true);
              ruleParameters.SetReadOnlyForParameter("StartOffset", true);
            }
          }
          else if (parameter.Name == "CrippleSpacingType_Rule")
          {
            // Reads the current spacing type from the collection, with Centered as the fallback.
            CrippleSpacingType spacingType = ruleParameters.UpdateEnum<CrippleSpacingType>("CrippleSpacingType_Rule",
              CrippleSpacingType.Centered);
            // The seven listed types take this path; any other value changes nothing here.
            if (spacingType == CrippleSpacingType.MaxSpacing || spacingType == CrippleSpacingType.Centered ||
              spacingType == CrippleSpacingType.OffsetFromStart || spacingType == CrippleSpacingType.FromEnd
              || spacingType == CrippleSpacingType.FromStart || spacingType == CrippleSpacingType.CenteredCripple ||
              spacingType == CrippleSpacingType.CenteredMaxSpacing)
            {
              // Reapplies the distribute-by-spacing split by recursing with that parameter as
              // sender, then shows the offset only for FromStart or FromEnd; e.g. switching to
              // CenteredCripple hides it.
              TopCripplePropertyChanges(ruleParameters, ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"));
              if(ruleParameters!=null)
                ruleParameters.SetVisibilityForParameter("StartOffset", IsStartOffsetVisible(spacingType));
            }
          }
          else if (parameter.Name == "TopCripplePlaceDiagonal_Rule")
          {
            // Diagonal on unlocks the diagonal offset and the type; diagonal off locks both.
            if (parameter.GetValueBoolean())
            {
              ruleParameters.SetReadOnlyForParameter("TopCrippleDiagonalOffset", false);
              ruleParameters.SetReadOnlyForParameter("TopCrippleType_Rule", false);
            }
            else
            {
              ruleParameters.SetReadOnlyForParameter("TopCrippleDiagonalOffset", true);
              ruleParameters.SetReadOnlyForParameter("TopCrippleType_Rule", true);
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
