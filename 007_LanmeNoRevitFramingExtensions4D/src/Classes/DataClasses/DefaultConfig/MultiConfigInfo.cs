/*
 * Passes each rule-parameter call on to every non-null configuration in its list, in list order,
 * so several configurations act as one provider. Each method wraps its whole loop in a catch-all.
 * An exception from one configuration therefore ends the pass and skips the ones after it, and the
 * caller gets no signal.
 */
using System.Collections.Generic;

using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
  public class MultiConfigInfo : IRuleParameterProviderExtended
  {
    private List<IRuleParameterProviderExtended> _configs = new List<IRuleParameterProviderExtended>();
    public MultiConfigInfo(List<IRuleParameterProviderExtended> configurations)
    {
      // The caller's list is kept by reference and replaces the empty initial list. A null
      // argument makes every loop throw, and the catch blocks swallow that.
      _configs = configurations;
    }

    public void AddRuleParameters(ref RuleParameterSet ruleParameterSet, Document doc, string lengthFormat, string groupIdent)
    {
      try
      {
        foreach (var config in _configs)
        {
          config?.AddRuleParameters(ref ruleParameterSet, doc, lengthFormat, groupIdent);
        }
      }
      catch
      {
      }
    }

    public void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters)
    {
      try
      {
        foreach (var config in _configs)
        {
          config?.UpdateFromRuleParameters(doc, rezultParameters);
        }
      }
      catch
      {
        return;
      }
    }

    public void SetCellValueChangedCallbacks(System.Windows.Forms.DataGridView dgv)
    {
      try
      {
        foreach (var config in _configs)
        {
          if (config != null)
          {
            // Removing before adding keeps repeated calls from stacking extra subscriptions for
            // the same configuration.
            dgv.CellValueChanged -= config.CellValueChanged;
            dgv.CellValueChanged += config.CellValueChanged;
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Does nothing itself; cell edits are handled only by the configurations' handlers that
    /// SetCellValueChangedCallbacks hooks up.
    /// </summary>
    public void CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Always reads as empty, and any assigned value is discarded.
    /// </summary>
    public string GroupName
    {
      get
      {
        return "";
      }
      set
      {

      }
    }
  }
}
