/*
 * Filters a set of element ids by comparing each element type's name with the user's search text
 * under a chosen condition. The constructor captures the ids, the search settings and the
 * document. Search resolves each id to an element and collects the matching ids into one of two
 * sets, depending on the search mode. CompareType does the string test. Modes and conditions are
 * matched against localized UI strings, so the settings must carry exactly those texts.
 */
using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;


using Ac.Mui;

using AcLocalization = Ac.Mui.Localization;



using System;
using System.Collections.Generic;
using System.Globalization;
using LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2;

namespace LanmeNo.Revit.Extentions.Forms
{
    // MElementTypeSearchManager.cs - Manages element type searching logic
    public class MElementTypeSearchManager
    {
        /// <summary>
        /// Ids to examine; Search skips null entries.
        /// </summary>
        private HashSet<ElementId> Families { get; set; }
        private MSearchRequestManager SearchSettings { get; set; }

        private Autodesk.Revit.UI.UIApplication _uiApp;
        private Document doc;
        /// <summary>
        /// The result sets live on the instance, so repeated Search calls add to earlier results
        /// instead of starting fresh.
        /// </summary>
        private HashSet<ElementId> FoundFamilies { get; set; }
        private HashSet<ElementId> FoundTypes { get; set; }

        public MElementTypeSearchManager(HashSet<ElementId> families, MSearchRequestManager searchSettings, Autodesk.Revit.UI.UIApplication uiApp, Document document)
        {
            FoundFamilies = new HashSet<ElementId>();
            FoundTypes = new HashSet<ElementId>();

            Families = families;
            
            SearchSettings = searchSettings;

            _uiApp = uiApp;
            doc = document;
        }

        /// <summary>
        /// Returns FoundFamilies if it has entries, otherwise FoundTypes if non-empty, otherwise
        /// null rather than an empty set, so callers must test for null. Because FoundFamilies is
        /// checked first, it wins when both sets hold entries from earlier calls.
        /// </summary>
        public HashSet<ElementId> Search()
        {
            foreach (var id in Families)
            {
                if (id != null)
                {
                    // The mode is picked by comparing SearchType with the localized combo box
                    // text. If SearchType matches neither string, no id is collected, and on a
                    // fresh instance Search returns null.
                    if (SearchSettings.SearchType == AcLocalization.GetString("comboBoxItemSearchControlSearchFamilyName"))
                    {
                        // This mode tests the element type's family name and keeps the
                        // original id from the input set.
                        var dialog = CollectorUtils.GetElement(doc, id);
                        if (dialog != null)
                            if (dialog is ElementType type)
                                if (CompareType(SearchSettings.SearchText, type.FamilyName, false, SearchSettings.SearchCondition))
                                {
                                    FoundFamilies.Add(id);
                                }
                    }
                    else
                    if (SearchSettings.SearchType == AcLocalization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"))
                    {
                        var dialog = CollectorUtils.GetElement(doc, id);
                        if (dialog != null)
                            if (dialog is ElementType type)
                                if (CompareType(SearchSettings.SearchText, type.Name, false, SearchSettings.SearchCondition))
                                {
                                    FoundTypes.Add(type.Id);
                                }
                    }
                }
            }
            if (FoundFamilies.Count > 0)
                return FoundFamilies;
            if (FoundTypes.Count > 0)
                return FoundTypes;
            return null;
        }

        /// <summary>
        /// Returns true when fromS satisfies the condition against searchS. Search always passes
        /// isDouble as false, so only the string branches apply there. An unrecognized condition
        /// leaves result false.
        /// </summary>
        private bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            var result = false;
            double searchD = 0;
            var success = false;
            double fromD = 0;

            if (isDouble)
            {
                if (searchS.Contains('.'))
                {
                    searchS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else
                if (searchS.Contains(','))
                {
                    searchS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }

                if (fromS.Contains('.'))
                {
                    fromS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else fromS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }

            if (isDouble)
            {
                if (double.TryParse(searchS, out searchD))
                {
                    success = true;
                }

                if (double.TryParse(fromS, out fromD))
                {
                    if (success)
                        success = true;
                }
            }

            // Equals and DoesNotEqual compare with ==, which is case-sensitive: for search "door"
            // and name "Door", Equals gives false and DoesNotEqual gives true.
            if (condition == AcLocalization.GetString("comboBoxItemSearchEquals"))
            {
                if (!isDouble)
                {
                    if (fromS == searchS) result = true;
                }
                else
                {
                    // Numeric values within 0.001 of each other count as equal; for example,
                    // 2.0004 and 2.0 match.
                    if (Math.Abs(fromD - searchD) <= 0.001)
                    {
                        result = true;
                    }
                }
            }

            if (condition == AcLocalization.GetString("comboBoxItemSearchDoesNotEqual"))
            {
                if (!isDouble)
                {
                    if (fromS != searchS) result = true;
                }
                else
                {
                    if (fromD != searchD)
                    {
                        result = true;
                    }
                }
            }

            // The remaining conditions lower-case both strings with the current culture before
            // comparing, so they ignore case. For example, "Single Door" contains "door" and ends
            // with it but does not begin with it. None of these conditions sets result when
            // isDouble is true.
            if (condition == AcLocalization.GetString("comboBoxItemSearchContains"))
                if (!isDouble)
                    if (fromS.ToLower().Contains(searchS.ToLower())) result = true;

            if (condition == AcLocalization.GetString("comboBoxItemSearchDoesNotContain"))
                if (!isDouble)
                    if (!fromS.ToLower().Contains(searchS.ToLower())) result = true;

            if (condition == AcLocalization.GetString("comboBoxItemSearchBeginsWith"))
                if (!isDouble)
                    if (fromS.ToLower().StartsWith(searchS.ToLower())) result = true;

            if (condition == AcLocalization.GetString("comboBoxItemSearchDoesNotBeginWith"))
                if (!isDouble)
                    if (!fromS.ToLower().StartsWith(searchS.ToLower())) result = true;

            if (condition == AcLocalization.GetString("comboBoxItemSearchEndsWith"))
                if (!isDouble)
                    if (fromS.ToLower().EndsWith(searchS.ToLower())) result = true;

            if (condition == AcLocalization.GetString("comboBoxItemSearchDoesNotEndWith"))
                if (!isDouble)
                    if (!fromS.ToLower().EndsWith(searchS.ToLower())) result = true;
            return result;
        }
    }
}
