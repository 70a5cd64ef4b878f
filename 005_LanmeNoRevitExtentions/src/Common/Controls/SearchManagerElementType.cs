/*
 * Filters a set of Revit element type ids against a user's search request and returns the ids that
 * match. The constructor captures the ids, the request and the active document. Search then loads
 * each id's element and takes either its family name or its type name, depending on the request's
 * search type. It passes that text to CompareType together with the request's text and condition.
 * Search type and condition are matched against localized combo box labels, so the request must
 * carry exactly those localized strings. Matches go into one of two result sets that belong to the
 * instance.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Ac.Mui;
using System.Windows.Forms;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class SearchManagerElementType
    {
        #region Private properties
        /// <summary>
        /// UIApplication
        /// </summary>
        UIApplication _uiApp;

        /// <summary>
        /// Document that was active when the instance was built; every id lookup in Search resolves
        /// against it.
        /// </summary>
        Document doc;

        /// <summary>
        /// Ids supplied by the caller; null entries are skipped in Search.
        /// </summary>
        HashSet<ElementId> Families { get; set; }

        SearchRequestManager SearchSettings { get; set; }
        #endregion

        /// <summary>
        /// Ids whose family name matched. The set is created once per instance and is never
        /// cleared, so a repeated Search call adds to earlier matches.
        /// </summary>
        HashSet<ElementId> FoundFamilies { get; set; } = new HashSet<ElementId>();

        /// <summary>
        /// Ids whose type name matched, kept across calls in the same way as FoundFamilies.
        /// </summary>
        HashSet<ElementId> FoundTypes { get; set; } = new HashSet<ElementId>();

        /// <summary>
        /// SearchManager
        /// </summary>
        /// <param name="families">Ids of element types to search</param>
        public SearchManagerElementType(HashSet<ElementId> families, SearchRequestManager searchSettings, UIApplication uiApp)
        {
            Families = families;
            SearchSettings = searchSettings;
            _uiApp = uiApp;
            // Requires an open active document, which is fixed here and not read again by later
            // searches.
            doc = _uiApp.ActiveUIDocument.Document;
        }

        public HashSet<ElementId> Search() 
        { 
            // The family-name label is fetched once before the loop, while the type-name label in
            // the else branch is fetched again for every id.
            string searchName = Localization.GetString("comboBoxItemSearchControlSearchFamilyName");

            foreach (ElementId id in Families)
            {
                if (id != null)
                {
                    // SearchType does not change during the loop, so a single call fills at most
                    // one of the two result sets.
                    if (SearchSettings.SearchType == searchName)
                    {
                        // Ids that resolve to no element, or to something other than an
                        // ElementType, are passed over without error.
                        Element element = CollectorUtils.GetElement(doc, id);

                        if (element != null && element is ElementType)
                        {
                            ElementType elementType = element as ElementType;
                            // Family-name mode: with the Contains condition, the text "door"
                            // matches a type whose FamilyName is "Single-Flush Door".
                            if (CompareType(SearchSettings.SearchText, elementType.FamilyName, false, SearchSettings.SearchCondition)) 
                            {
                                FoundFamilies.Add(id);
                                continue;
                            }
                        }                        
                    }
                    else if (SearchSettings.SearchType == Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName")) 
                    {
                        Element element = CollectorUtils.GetElement(doc, id);

                        if (element != null && element is ElementType)
                        {
                            ElementType elementFamily = (ElementType)element;
                            if (CompareType(SearchSettings.SearchText, elementFamily.Name, false, SearchSettings.SearchCondition))
                            {
                                FoundTypes.Add(elementFamily.Id);
                                continue;
                            }
                        }
                    }
                }
            }

            // Family matches take priority. No match at all is reported as null rather than as an
            // empty set, so callers must check for null.
            if (FoundFamilies.Count > 0) 
            {
                return FoundFamilies;
            }

            if( FoundTypes.Count > 0)
            {
                return FoundTypes;
            }

            return null;
        }

        /// <summary>
        /// Returns whether fromS satisfies the condition against searchS. The condition is tested
        /// against each localized label in turn, and a value matching none of them yields false.
        /// Search always passes false for isDouble, so its calls use only the text tests.
        /// </summary>
        bool CompareType(string searchS, string fromS, bool isDouble, string condition)
        {
            bool comparedValue = false;
            double searchD = 0;
            bool isSearchSDouble = false;
            double fromDouble = 0;

            if (isDouble) 
            {
                if (searchS.Contains('.')) 
                {
                    searchS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else if(searchS.Contains(','))
                {
                    searchS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }

                if (fromS.Contains('.'))
                {
                    fromS.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
                else
                {
                    fromS.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                }
            }

            // If parsing fails, the number keeps its initial 0, so an unparsable value is compared
            // as zero.
            if (isDouble) 
            {
                if (double.TryParse(searchS, out searchD)) 
                {
                    isSearchSDouble = true;
                }
                if (double.TryParse(fromS, out fromDouble)) 
                {
                    if (isSearchSDouble) 
                    {
                        isSearchSDouble = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchEquals")) 
            {
                if (!isDouble) 
                {
                    // Text equality is exact and case-sensitive, unlike the text conditions
                    // further down, which lowercase both sides.
                    if (fromS == searchS)
                    {
                        comparedValue = true;
                    }
                }                
                else 
                {
                    // Numeric equality allows a tolerance of 0.001: 2.0005 against 2 counts as
                    // equal, while 2.002 does not.
                    if (Math.Abs(fromDouble - searchD) <= 0.001) 
                    {
                        comparedValue = true;
                    }
                }                
            }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEqual")) 
            {
                if (!isDouble) 
                {
                    if (fromS != searchS)
                    {
                        comparedValue = true;
                    }
                }
                else 
                {
                    if (fromDouble != searchD)
                    {
                        comparedValue = true;
                    }
                }
                
            }

            if (condition == Localization.GetString("comboBoxItemSearchContains")) 
            {
                if (!isDouble) 
                {
                    // Case-insensitive match: "wall" finds "Basic Wall". An empty search text is
                    // contained in every string, so Contains matches everything.
                    if (fromS.ToLower().Contains(searchS.ToLower()))
                    {
                        comparedValue = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotContain")) 
            {
                if (!isDouble) 
                {
                    // With an empty search text this is false for every name, so DoesNotContain
                    // matches nothing.
                    if (!fromS.ToLower().Contains(searchS.ToLower())) 
                    {
                        comparedValue = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchBeginsWith")) 
            {
                if (!isDouble) 
                {
                    // "bas" matches "Basic Wall" here, while "wall" does not.
                    if (fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        comparedValue = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotBeginWith")) 
            {
                if (!isDouble) 
                {
                    if (!fromS.ToLower().StartsWith(searchS.ToLower()))
                    {
                        comparedValue = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchEndsWith")) 
            {
                if (!isDouble) 
                {
                    // "wall" matches "Basic Wall" but not "Wall Sweep".
                    if (fromS.ToLower().EndsWith(searchS.ToLower()))
                    {
                        comparedValue = true;
                    }
                }
            }

            if (condition == Localization.GetString("comboBoxItemSearchDoesNotEndWith")) 
            {
                if (!isDouble) 
                {
                    if (!fromS.ToLower().EndsWith(searchS.ToLower())) 
                    {
                        comparedValue = true;
                    }
                }
            }

            // The result stays false unless one of the condition branches above set it.
            return comparedValue;
        }
    }
}
