/*
 * Searches a given set of element ids for families whose name, or family types whose type name,
 * match the user's text under a chosen condition. MSearchRequestManager carries the text, the
 * field to search and the condition. MSearchManager takes that request with the ids and the
 * document, and Search resolves each id to an element and passes its names to CompareType. The
 * field and the condition are recognised by comparing them with localized display strings, so the
 * settings must hold those same localized texts. Two static classes hold the settings file names,
 * which can be changed for the whole process.
 */
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ac.Mui;

using _uiApp = Autodesk.Revit.UI.UIApplication;
using _doc = Autodesk.Revit.DB.Document;
using System.Windows;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Holds one search request; Search reads only SearchText, SearchType and SearchCondition.
    /// </summary>
    public class MSearchRequestManager
    {
        /// <summary>
        /// Compared case-sensitively for equals and does-not-equal, and ignoring case for the other
        /// conditions.
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// Must equal the localized family-name or family-type-name item text; any other value
        /// makes Search find nothing and return null.
        /// </summary>
        public string SearchType { get; set; }
        public string SearchCondition { get; set; }

        public string SearchTextAnd { get; set; }
        public string SearchTypeAnd { get; set; }
        public string SearchConditionAnd { get; set; }
    }

    /// <summary>
    /// The file name lives in a static field, so setting it changes it for every later reader in
    /// the process.
    /// </summary>
    public static class XMLFamilySearchContolFileName
    {
        static string _xmlFileName = "FamilySearchContolSettings.xml";
        public static string XmlFileName
        {
            get { return _xmlFileName;}
            set { _xmlFileName = value; }
        }
    }

    /// <summary>
    /// Follows the same pattern as the family search file name but is kept separate, so the
    /// assembly search has its own settings file.
    /// </summary>
    public static class XMLFamilyAssemblySearchContolFileName
    {
        static string _xmlFileName = "FamilySearchAssemblyContolSettings.xml";
        public static string XmlFileName
        {
            get { return _xmlFileName;}
            set { _xmlFileName = value; }
        }
    }

    public class MSearchManager
    {
        _uiApp _uiApp;
        private _doc doc;
        /// <summary>
        /// Ids to search, supplied by the caller; null entries are skipped during Search.
        /// </summary>
        private HashSet<ElementId> Families { get; set; }
        private MSearchRequestManager SearchSettings { get; set; }
        /// <summary>
        /// Created once in the constructor and only ever added to, so results stay on the instance
        /// and grow if Search runs again.
        /// </summary>
        private HashSet<ElementId> FoundFamilies { get; set; }
        private HashSet<ElementId> FoundTypes { get; set; }


        public MSearchManager(HashSet<ElementId> families,
            MSearchRequestManager searchSettings, _uiApp uiApp, _doc document)
        {
            this.FoundFamilies = new HashSet<ElementId>();
            this.FoundTypes = new HashSet<ElementId>();

            this.Families = families;
            this.SearchSettings = searchSettings;
            _uiApp = uiApp;
            doc = document;
        }

        /// <summary>
        /// Returns the found family ids, or else the found type ids, or null when nothing matched;
        /// it never returns an empty set.
        /// </summary>
        public HashSet<ElementId> Search()
        {
            int count = this.Families.Count;

            var strElement = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");

            foreach (var family in Families)
            {
                if (family != null)
                {
                    // Family-name mode: only ids that resolve to a Family are tested, against the
                    // family's own name.
                    if (SearchSettings.SearchType == Localization.GetString("comboBoxItemSearchControlSearchFamilyName"))
                    {
                        Element element = CollectorUtils.GetElement(doc, family);

                        if (element != null)
                            if (element is Family)
                            {
                                Family fam = element as Family;
                                if (CompareType(SearchSettings.SearchText, fam.Name, false, SearchSettings.SearchCondition))
                                {
                                    FoundFamilies.Add(family);
                                }
                            }
                    }
                    else
                    {
                        // Type-name mode: each FamilySymbol of a resolved family is tested, and
                        // the symbol's own id, not the family id, is collected.
                        if (SearchSettings.SearchType == Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName"))
                        {
                            Element element = CollectorUtils.GetElement(doc, family);

                        if (element != null)
                                if (element is Family)
                                {
                                    var symbols = ((element as Family)).Symbols();
                                    foreach (FamilySymbol type in symbols)
                                    {
                                        if (CompareType(SearchSettings.SearchText, type.Name, false, SearchSettings.SearchCondition))
                                        {
                                            FoundTypes.Add(type.Id);
                                        }
                                    }
                                }
                        }
                    }
                }
            }

            // Only one mode runs per call, so at most one of the two sets is filled; families are
            // checked first.
            if (FoundFamilies.Count > 0)
                return FoundFamilies;
            else
            {
                if (FoundTypes.Count > 0)
                {
                    return FoundTypes;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the condition matches one of the localized condition texts and
        /// its test holds; an unknown condition gives false. Search always passes isDouble as
        /// false, so the text tests decide the result.
        /// </summary>
        private bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            bool result = false;

            double n = 0;
            bool isNumericN = false;
            double m = 0;

            if (isDouble)
            {
                if (searchS.Contains('.'))
                    searchS.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                else if (searchS.Contains(','))
                    searchS.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                if (fromS.Contains('.'))
                    fromS.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                else
                    fromS.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }

            if (isDouble)
            {
                if (double.TryParse(searchS, out n))
                {
                    isNumericN = true;
                }
            }

            if (isDouble)
            {
                if (double.TryParse(fromS, out m))
                    if (isNumericN)
                    {
                        isNumericN = true;
                    }
            }

            // Equals is an exact, case-sensitive match: "Door" equals "Door" but not "door".
            if (condition == Localization.GetString("comboBoxItemSearchEquals"))
                if (!isDouble)
                {
                    if (fromS == searchS)
                        result = true;
                }
                else
                {
                    if (Math.Abs(m - n) <= 0.001)
                        result = true;
                }

            // Does-not-equal is also case-sensitive, so "door" against "Door" counts as not equal.
            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEqual"))
                if (!isDouble)
                {
                    if (fromS != searchS)
                        result = true;
                }
                else
                {
                    if (m != n)
                        result = true;
                }

            // Contains and the conditions below lower-case both sides first. For search "door" and
            // the name "Single-Door", contains is true and begins-with is false. An empty search
            // text matches every name under these conditions, and the negated forms then match
            // none.
            if (condition == Localization.GetString("comboBoxItemSearchContains"))
                if (!isDouble)
                {
                    if (fromS.ToLower().Contains(searchS.ToLower()))
                        result = true;
                }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotContain"))
                if (!isDouble)
                {
                    if (!fromS.ToLower().Contains(searchS.ToLower()))
                        result = true;
                }

            if (condition == Localization.GetString("comboBoxItemSearchBeginsWith"))
                if (!isDouble)
                {
                    if (fromS.ToLower().StartsWith(searchS.ToLower()))
                        result = true;
                }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotBeginWith"))
                if (!isDouble)
                {
                    if (!fromS.ToLower().StartsWith(searchS.ToLower()))
                        result = true;
                }

            if (condition == Localization.GetString("comboBoxItemSearchEndsWith"))
                if (!isDouble)
                {
                    if (fromS.ToLower().EndsWith(searchS.ToLower()))
                        result = true;
                }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEndWith"))
                if (!isDouble)
                {
                    if (!fromS.ToLower().EndsWith(searchS.ToLower()))
                        result = true;
                }

            // Stays false unless one of the condition branches above set it.
            return result;
        }
    }
}
