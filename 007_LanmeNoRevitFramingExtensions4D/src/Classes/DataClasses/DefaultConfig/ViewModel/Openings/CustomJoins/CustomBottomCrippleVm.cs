/*
 * Builds and syncs the editable settings for the bottom cripple studs under an opening.
 * CreateRuleParameters fills the rule parameter list from a BottomCrippleSettings object and sets
 * the first read-only states. PropertyChangedCoOpInfo reacts to edits: it locks every field while
 * bottom cripples follow the top ones, and otherwise defers to the shared spacing logic in
 * CustomCrippleVmBase. UpdateRuleParameters copies the edited values back and has to run after
 * CreateRuleParameters, because it looks the parameters up by name.
 */
using System.ComponentModel;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
  public class CustomBottomCrippleVm : CustomCrippleVmBase
  {
    /// <summary>
    /// Same object the base class keeps as its CrippleSettingsBase, since both come from
    /// crippleBlock.Settings, so base and derived updates write into one settings instance.
    /// </summary>
    private BottomCrippleSettings _settings;

    /// <summary>
    /// Passes a fixed standard opening, a T wall join and isLeft false to the base, whatever the
    /// block holds.
    /// </summary>
    public CustomBottomCrippleVm(BottomCrippleBlock crippleBlock, bool extendEndsEnabled, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator) :
      base(crippleBlock.Settings, crippleBlock.CustomConnection, extendEndsEnabled, StudType.BottomCripleStud, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, FrameOpeningType.StandardOpening, WallJoinType.T)
    {
      _settings = crippleBlock.Settings;
      GroupName = "Bottom Cripple";
      DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCripple");
    }

    /// <summary>
    /// Parameter order sets display order, and each parameter name is the key that the handlers and
    /// UpdateRuleParametersBase look up, so renaming one breaks both.
    /// </summary>
    public void CreateRuleParameters(BeamTypesCahce beamCache,ConfigurationType ct, StructuralMaterialType mt)
    {
      RuleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedCoOpInfo));

      // Four spaces are prepended to each caption to indent it.
      var groupIdent ="    "; 

      RuleParameterExtended alignBottomCripplesWithTopCripplesParameter =
        RuleParameterExtended.CreateBooleanParameter("AlignBottomCripplesWithTopCripples",
          groupIdent + Localization.GetString("globalCaptionAlignBottomCripplesWithTopCripples"),
          _settings.AlignBottomCripplesWithTopCripples, true);
      RuleParameters.Add(alignBottomCripplesWithTopCripplesParameter);

      RuleParameterExtended distributeBySpacingParameter =
        RuleParameterExtended.CreateBooleanParameter("TopCrippleDistributeBySpacing_Rule",
          groupIdent + Localization.GetString("globalCaptionBottomCrippleDistributeBySpacing"),
          _settings.DistributeBySpacing, true);
      RuleParameters.Add(distributeBySpacingParameter);


      RuleParameters.Add(CustomTopCrippleVm.CreateCrippleSpacingTypeRule(groupIdent,
                                                                 _settings.SpacingType));

      // Despite its key, this parameter carries the spacing length, which UpdateRuleParametersBase
      // reads back into Spacing.
      RuleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("TopCrippleStudCount_Rule",
        groupIdent + Localization.GetString("globalCaptionBottomCrippleStudSpacing"), _settings.Spacing, _doc, true));

      AddStartOffsetRuleParameter(groupIdent);

      RuleParameters.Add(RuleParameterExtended.CreateIntParameter("TopCrippleNumberOfStuds_Rule",
        groupIdent + Localization.GetString("globalCaptionBottomCrippleNumberOfStuds"), _settings.StudCount));

      this.CreateCustomJoinRuleParameters(beamCache,ct, mt, false);

      // Sets the first read-only states from the loaded values, since no edit event has fired yet.
      // With alignment on, every field but the alignment flag and customJoinRuleParameter is
      // locked; with it off, the distribute-by-spacing split is applied.
      PropertyChangedCoOpInfo(alignBottomCripplesWithTopCripplesParameter,null);
      if (!_settings.AlignBottomCripplesWithTopCripples)
      {
        PropertyChangedCoOpInfo(distributeBySpacingParameter, null);
      }
    }

    /// <summary>
    /// Runs for any changed parameter; senders that are not RuleParameterExtended are ignored.
    /// </summary>
    private void PropertyChangedCoOpInfo(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        RuleParameterExtended parameter = sender as RuleParameterExtended;
        if (parameter != null)
        {
          // The shared spacing rules run first for every parameter, and the alignment branch below
          // overrides them when alignment is on.
          TopCripplePropertyChanges(_ruleParameters, sender);

          if (parameter.Name == "AlignBottomCripplesWithTopCripples")
          {
            bool alignBottomWitTop = parameter.GetValueBoolean();
            // Example: ticking alignment sets ReadOnly true on spacing, count, offset and the
            // rest. Unticking sets them all false, which would leave count and spacing both
            // editable, so the next step restores the spacing split.
            RuleParameters.Where(x => x.Name != "AlignBottomCripplesWithTopCripples" && x.Name != "customJoinRuleParameter").ForEachExt((x) => x.ReadOnly = alignBottomWitTop);
            if (!alignBottomWitTop)
            {
              PropertyChangedCoOpInfo(RuleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"),e);
            }
          }
        }
      }
      catch
      {
        
      }
    }


    /// <summary>
    /// Call after CreateRuleParameters; each named parameter is read back into the settings, with
    /// the current setting value passed to each update call.
    /// </summary>
    public void UpdateRuleParameters()
    {
      try
      {
        UpdateCustomJoinParameters();

        UpdateRuleParametersBase();
        // Only the alignment flag is specific to bottom cripples; the spacing fields were already
        // written by UpdateRuleParametersBase into the same settings object.
        _settings.AlignBottomCripplesWithTopCripples = RuleParameters.UpdateBoolean("AlignBottomCripplesWithTopCripples", _settings.AlignBottomCripplesWithTopCripples);
      }
      catch
      {

      }
    }
  }
}
