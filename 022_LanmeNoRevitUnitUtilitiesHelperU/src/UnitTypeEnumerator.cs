using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.UnitUtilities.HelperUtilities;

/// <summary>
/// Looks up the categories and parameter groups that data-file names give ("OST_Rooms",
/// "PG_IDENTITY_DATA"), and lists the parameter groups by their labels.
/// </summary>
public static class UnitTypeEnumerator
{
    /// <summary>The built-in category a name gives, with or without its OST_ prefix; null for none.</summary>
    public static object GetCategoryId(string name)
    {
        foreach (string candidate in new[] { name, "OST_" + name })
        {
            if (Enum.TryParse(candidate, true, out BuiltInCategory category) && Enum.IsDefined(typeof(BuiltInCategory), category) && !int.TryParse(name, out _))
            {
                return category;
            }
        }
        return null;
    }

    /// <summary>
    /// The parameter group (its id) a name gives, as "PG_" and the group's name in words joined by
    /// underscores ("pg_identity_data"); null for none.
    /// </summary>
    public static object GetParameterGroup(string name)
    {
        string key = name.StartsWith("pg_", StringComparison.OrdinalIgnoreCase) ? name.Substring(3) : name;
        key = key.Replace("_", string.Empty);
        return ParameterUtils.GetAllBuiltInGroups().FirstOrDefault(g => string.Equals(g.TypeId.Split(':').Last().Split('-')[0], key, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The parameter group whose label is the given text (case ignored); null for none.</summary>
    public static ForgeTypeId GetParameterGroupByLabel(string label)
    {
        if (string.IsNullOrWhiteSpace(label))
        {
            return null;
        }
        return ParameterUtils.GetAllBuiltInGroups().FirstOrDefault(g => string.Equals(LabelUtils.GetLabelForGroup(g), label, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The labels of the parameter groups (the unnamed "other" group first), each by itself.</summary>
    public static Dictionary<string, string> StandartGroupeNames()
    {
        Dictionary<string, string> names = new Dictionary<string, string>();
        foreach (ForgeTypeId group in new[] { new ForgeTypeId() }.Concat(ParameterUtils.GetAllBuiltInGroups()))
        {
            string label = LabelUtils.GetLabelForGroup(group);
            names[label] = label;
        }
        return names;
    }

    /// <summary>
    /// The specs by discipline, each by its label: every measurable spec under its discipline,
    /// and text, integer and yes/no under the discipline of lengths.
    /// </summary>
    public static Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>> GetGroupedParameterTypesByUnitGroup(Document document)
    {
        var groups = new Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>>();
        ForgeTypeId common = UnitUtils.GetDiscipline(SpecTypeId.Length);
        foreach (ForgeTypeId spec in UnitUtils.GetAllMeasurableSpecs().Concat(new[] { SpecTypeId.String.Text, SpecTypeId.Int.Integer, SpecTypeId.Boolean.YesNo }))
        {
            ForgeTypeId discipline = UnitUtils.IsMeasurableSpec(spec) ? UnitUtils.GetDiscipline(spec) : common;
            if (!groups.TryGetValue(discipline, out Dictionary<string, ForgeTypeId> specs))
            {
                groups[discipline] = specs = new Dictionary<string, ForgeTypeId>();
            }
            specs[LabelUtils.GetLabelForSpec(spec)] = spec;
        }
        return groups;
    }
}
