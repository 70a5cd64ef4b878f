/*
 * Keeps a per-rule record of edited rule parameter sets in an XML application-data file, and hands
 * a record back only while the rule's configuration still matches it. Deserialize must be called
 * first: it loads the file, throws it away when its Version is not "1.1" or it cannot be read, and
 * otherwise starts an empty list and saves it. Update and GetParameterSet both go through GetItem.
 * GetItem matches entries by RuleUID and drops an entry, rewriting the file, once its stored
 * configuration snapshot no longer equals the current one.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Microsoft.VisualBasic.CompilerServices;
using ApplicationData = LanmeNo.Utilities.AppDomainUtils.ApplicationData;
using RulesConfigurationItem = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem;

namespace LanmeNo.Revit.Extentions.VB;

/// <summary>
/// One saved change: the edited parameter set for a rule, plus the configuration item it was made
/// against, which decides whether the change still applies.
/// </summary>
public class RulesConfigurationChangesItem
{
    public Guid RuleUID;

    public RuleParameterSet ParameterSet;

    public RulesConfigurationItem OldRulesConfigurationItem;

    /// <summary>
    /// True only when a snapshot exists and all nine layout properties equal those of rci. The
    /// non-short-circuit &amp; evaluates every comparison. A null rci throws inside the try and
    /// gives false.
    /// </summary>
    public bool Check(RulesConfigurationItem rci)
    {
        try
        {
            if (OldRulesConfigurationItem == null)
            {
                return false;
            }

            if (OldRulesConfigurationItem.DistributionBy == rci.DistributionBy & OldRulesConfigurationItem.DistributionOn == rci.DistributionOn & OldRulesConfigurationItem.InsertFamilyType == rci.InsertFamilyType & OldRulesConfigurationItem.Justification == rci.Justification & OldRulesConfigurationItem.LayoutDirection == rci.LayoutDirection & OldRulesConfigurationItem.LayoutRule == rci.LayoutRule & OldRulesConfigurationItem.RelatedCategory == rci.RelatedCategory & OldRulesConfigurationItem.Rule == rci.Rule & OldRulesConfigurationItem.SEExtensionOption == rci.SEExtensionOption)
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
        }

        return false;
    }

    /// <summary>
    /// Looks up the current item for the snapshot's RuleUID and compares it with the snapshot. Any
    /// exception from the lookup or the comparison gives false.
    /// </summary>
    public bool Check(RulesConfiguration rulesConfiguration)
    {
        try
        {
            if (OldRulesConfigurationItem == null)
            {
                return false;
            }

            RulesConfigurationItem item = rulesConfiguration.GetItem(OldRulesConfigurationItem.RuleUID);
            if (Check(item))
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
        }

        return false;
    }
}

public class RulesConfigurationChanges
{
    public string Version;

    public List<RulesConfigurationChangesItem> Items;

    public static RulesConfigurationChanges Deserialize()
    {
        RulesConfigurationChanges rulesConfigurationChanges = new RulesConfigurationChanges();
        try
        {
            rulesConfigurationChanges = (RulesConfigurationChanges)ApplicationData.DeserializeXml(rulesConfigurationChanges.GetType(), "_RulesConfigurationChanges.xml");
            // A file with any other version, including one with no Version, is deleted rather than
            // converted, so its change records are dropped.
            if (rulesConfigurationChanges != null && !Operators.CompareString(rulesConfigurationChanges.Version, "1.1", false).Equals(0))
            {
                ApplicationData.DeleteFile("_RulesConfigurationChanges.xml");
                rulesConfigurationChanges = null;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            rulesConfigurationChanges = null;
            ProjectData.ClearProjectError();
        }
        // Reached whenever loading produced no usable object. The fresh empty instance is saved at
        // once, so the file exists for later calls.
        if (rulesConfigurationChanges == null)
        {
            rulesConfigurationChanges = new RulesConfigurationChanges();
            rulesConfigurationChanges.Version = "1.1";
            rulesConfigurationChanges.Items = new List<RulesConfigurationChangesItem>();
            rulesConfigurationChanges.Serialize();
        }
        return rulesConfigurationChanges;
    }

    private void Serialize()
    {
        ApplicationData.SerializeXml(this, "_RulesConfigurationChanges.xml");
    }

    public RuleParameterSet GetParameterSet(RulesConfigurationItem rci)
    {
        try
        {
            RulesConfigurationChangesItem item = GetItem(rci);
            if (item != null)
            {
                return item.ParameterSet;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }

        return null;
    }

    /// <summary>
    /// Every call rewrites the whole XML file. A new entry keeps rci itself as the snapshot that
    /// later Check calls compare against.
    /// </summary>
    public void Update(RuleParameterSet parameterSet, RulesConfigurationItem rci)
    {
        RulesConfigurationChangesItem item = GetItem(rci);
        if (item != null)
        {
            item.ParameterSet = parameterSet;
            Serialize();
        }
        else
        {
            item = new RulesConfigurationChangesItem();
            item.RuleUID = rci.RuleUID;
            item.ParameterSet = parameterSet;
            item.OldRulesConfigurationItem = rci;
            Items.Add(item);
            Serialize();
        }
    }

    /// <summary>
    /// Only the first entry with the same RuleUID is considered. If its snapshot still matches rci,
    /// it is returned. Otherwise it is removed and the file is rewritten, and null is returned, so
    /// GetParameterSet yields null and Update adds a fresh entry. The loop breaks right after
    /// Remove because enumerating a List after changing it throws.
    /// </summary>
    private RulesConfigurationChangesItem GetItem(RulesConfigurationItem rci)
    {
        try
        {
            foreach (RulesConfigurationChangesItem item in Items)
            {
                if (!(item.RuleUID == rci.RuleUID))
                {
                    continue;
                }

                if (item.Check(rci))
                {
                    return item;
                }

                Items.Remove(item);
                Serialize();
                break;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }

        return null;
    }
}
