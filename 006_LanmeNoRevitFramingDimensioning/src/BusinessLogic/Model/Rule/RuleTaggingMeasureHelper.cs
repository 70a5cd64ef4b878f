/*
 * Gives a cloned rule a display name not already used by rules with the same category and group,
 * by appending or raising a trailing number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
	public class RuleTaggingMeasureHelper
	{
		/// <summary>
		/// A name with no trailing number and no existing "name 1" just gets " 1". Otherwise, for
		/// example "Beam 2": the prefix "Beam " is matched against same-category, same-group names,
		/// and "Beam 3", "Beam 4" and so on are tried, up to MaxNumberOfTabs+1 times, until one is
		/// free. If no match exists, or every try is taken, the name stays as it is.
		/// </summary>
		public static void FindNewRuleDisplayName(IRuleTaggingMeasure clonedRule, IEnumerable<IRuleTaggingMeasure> sameRules, int MaxNumberOfTabs)
		{
			int lastInt;
			if (clonedRule.DisplayName.EndsWithInt(out lastInt) || sameRules.Any(x => x.DisplayName.Equals(clonedRule.DisplayName + " " + 1)))
			{
				// Reached when the name has no number but "name 1" exists, so " 1" is appended and
				// the search starts from 1.
				if (!clonedRule.DisplayName.EndsWithInt(out lastInt))
				{
					lastInt = 1;
					clonedRule.DisplayName += " " + lastInt;
				}
				int tempIntCheck = lastInt;
				
				string namePartTillInt = clonedRule.DisplayName.Substring(0, clonedRule.DisplayName.Length - lastInt.ToString().Length);
				var existingNames = sameRules
				.Where(x => x.Category == clonedRule.Category && x.GroupId == clonedRule.GroupId && x.DisplayName.Substring(0, x.DisplayName.Length < namePartTillInt.TrimEnd(' ').Length ? x.DisplayName.Length :
					 namePartTillInt.TrimEnd(' ').Length).TrimEnd(' ').Equals(namePartTillInt.TrimEnd(' '))).Select(x => x.DisplayName).ToArray();
				
				int i = 0;
				while (i <= MaxNumberOfTabs && existingNames.Any())
				{
					string newDisplayName = Regex.Replace(clonedRule.DisplayName, lastInt + "$", (tempIntCheck += 1) + "");
					if (!existingNames.Any(x => x.Equals(newDisplayName)))
					{
						clonedRule.DisplayName = newDisplayName;
						return;
					}
					i++;
				}
			}
			else
			{
				clonedRule.DisplayName += " " + 1;
			}
		}
	}
}
