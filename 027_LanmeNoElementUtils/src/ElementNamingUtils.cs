/*
 * Works with family type names and with the width and height texts of family instances or types.
 * The name helpers collect, for every type of a family, the suffix that
 * StringUtils.getSymbolsAfterSeparator returns for its name. isValidSymbol checks a candidate
 * suffix against that list. getEarliestSymbol ranks the same suffixes and picks the lowest one.
 * The two dimension readers take width and height from the instance when it has its own values and
 * otherwise from its type. Only GetNameDimensions also returns a length unit symbol.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.Utilities;
using LanmeNo.Revit.UnitUtilities;

using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils {
    public class ElementNamingUtils {
        /// <summary>
        /// Method checks if the symbol (type) name is valid, method checks if the inputted name 
        /// is already occupied by other family type that already exists within the project
        /// </summary>
        /// <param name="symbolToCheck">Name for a new type/symbol/param</param>
        public static bool isValidSymbol(string separator, string symbolToCheck, Autodesk.Revit.DB.Family fam) {
            // Only exact matches count. A candidate is rejected when its all-lowercase or
            // all-uppercase form already appears in the list. For example, candidate "Ab" is
            // blocked by a stored "ab" or "AB", but not by a stored "Ab".
            List<string> myList = findFamilyTypesHavingSeparator(separator, fam);
            bool isValid = true;
            if (myList.Contains(symbolToCheck.ToLower())) { isValid = false; }
            if (myList.Contains(symbolToCheck.ToUpper())) { isValid = false; }
            return isValid;
        }
        
        /// <summary>
        /// Builds the list that isValidSymbol relies on. The order follows the types returned by
        /// ElementInfoUtils.Symbols, and there is one entry per type with a non-empty suffix.
        /// </summary>
        public static List<string> findFamilyTypesHavingSeparator(string separator, Autodesk.Revit.DB.Family _family) {
            List<string> myStringList = new();
            string symbol = "";

            List<FamilySymbol> symbols = ElementInfoUtils.Symbols(_family);
            if (CollectionUtils.IsNullOrEmptyIList(symbols) == false) {
                foreach (FamilySymbol symbol1 in symbols) {
                    symbol = StringUtils.getSymbolsAfterSeparator(symbol1.Name, separator);
                    // Types whose suffix comes back empty are left out, so the list can be shorter
                    // than the family's type count.
                    if (symbol != string.Empty) { myStringList.Add(symbol); }
                    symbol = string.Empty;
                }
            }
            return myStringList;
        }

        /// <summary>
        /// Method returns the earliest symbol (the part after the separator) among the types of the family
        /// </summary>
        public static string getEarliestSymbol(string separator, Autodesk.Revit.DB.Family _family) {
            List<string> myStringList = new List<string>();
            int pos = 0;

            // An empty separator returns an empty string right away, without reading the family.
            if (separator != "") {
                string symbol = "";
                List<Autodesk.Revit.DB.FamilySymbol> symbols = ElementInfoUtils.Symbols(_family);
                if (symbols != null && symbols.Count > 0) {
                    foreach (Autodesk.Revit.DB.FamilySymbol symbol1 in symbols) {
                        symbol = StringUtils.getSymbolsAfterSeparator(symbol1.Name, separator);
                        if (symbol != string.Empty) { myStringList.Add(symbol); }
                        symbol = string.Empty;
                    }
                }

                // 1000 is the starting ceiling. A suffix only becomes the choice when its ranked
                // value is strictly lower, so values of 1000 or more never replace it, and pos
                // stays 0, meaning the first collected suffix is the fallback.
                int miniString = 1000;
                int minString1 = 0;
                foreach (string str in myStringList) {
                    bool Matches = false;
                    int iString = 0;
                    try {
                        // A suffix that Convert.ToInt32 cannot parse throws FormatException. That
                        // leaves Matches false, and the suffix is then ranked by the letter checks
                        // below.
                        iString = Convert.ToInt32(str); Matches = true;
                    }
                    catch (FormatException) { }
                    catch (OverflowException) { }

                    if (Matches) {
                        minString1 = iString;
                        // Numbers and letters share one ranking scale. IndexOf returns the first
                        // occurrence, so duplicate suffixes resolve to the earliest index. For
                        // example, with suffixes "3", "1", "2": "3" sets pos 0 and minimum 3, "1"
                        // sets pos 1 and minimum 1, "2" does not beat 1, and the result is "1".
                        if (minString1 < miniString) { pos = myStringList.IndexOf(str); miniString = minString1; continue; }
                    }
                    if (StringUtils.IsLower(str)) {
                        minString1 = StringUtils.LetterToNumberLower(str);
                        if (minString1 < miniString) {
                            pos = myStringList.IndexOf(str);
                            miniString = minString1;
                        }
                    }
                    else if (StringUtils.IsUpper(str)) {
                        minString1 = StringUtils.LetterToNumber(str);
                        if (minString1 < miniString) {
                            pos = myStringList.IndexOf(str);
                            miniString = minString1;
                        }
                    }
                }
                // With no collected suffixes the method returns an empty string here, before the
                // list is indexed.
                if (myStringList.Count == 0) { return ("");
            }
            }
            else { return ""; }
            return myStringList[pos];
        }
        /// <summary>
        /// Fills the width and height texts and returns the unit symbol of the width parameter. The
        /// text form comes from AsValueString, so the values are formatted with the document's
        /// display units.
        /// </summary>
        public static string GetNameDimensions(Element element, ref string stringWidth, ref string stringHeight) {
            string stringUnits = "";

            FamilySymbol symbol = null;
            if (element is FamilySymbol) { symbol = element as FamilySymbol; }
            // For an instance, the symbol becomes its type, while the parameters below are still
            // read first from the instance itself.
            if (element is FamilyInstance) { symbol = (element as FamilyInstance).Symbol; }

            if (symbol != null) {
                // A missing width parameter counts as 0, so the texts come from the type.
                double width1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsDouble() ?? 0;
                
                // A zero instance width means the instance carries no width of its own. In that
                // case units, width and height all come from the type, and a missing parameter
                // gives the text "0".
                if (DoubleUtilities.IsDoublesEqual(width1, 0d)) {
                    var symbolWidthParam = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM);
                    if (symbolWidthParam != null) { stringUnits = MyUnit.GetLenghtUnitsSymbol(symbolWidthParam.GetUnitTypeId()); }
                    stringWidth = symbolWidthParam?.AsValueString() ?? "0";
                    stringHeight = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";
                }
                else {
                    stringUnits = MyUnit.GetLenghtUnitsSymbol(ParameterUtilsAc.GetParameter(element, BuiltInParameter
                            .FAMILY_WIDTH_PARAM).GetUnitTypeId());
                    
                    stringWidth = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsValueString() ?? "0";
                    stringHeight = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";
                }
            }
            else {
                // For elements that are neither a type nor an instance, both texts are read
                // directly from the element and the returned unit symbol stays empty.
                stringWidth = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsValueString() ?? "0";
                
                stringHeight = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";
            }
            return stringUnits;
        }
        /// <summary>
        /// Makes the same instance-or-type choice as GetNameDimensions but returns no units. It
        /// decides from the instance's numeric width.
        /// </summary>
        public static void GetNameDimensions1(Element element, ref string stringWidth, ref string stringHeight) {

            FamilySymbol symbol = null;
            if (element is FamilySymbol) { symbol = element as FamilySymbol; }
            if (element is FamilyInstance) { symbol = (element as FamilyInstance).Symbol; }

            if (symbol != null) {
                double width1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsDouble() ?? 0;
                double height1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsDouble() ?? 0;

                double width2 = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsDouble() ?? 0;
                double height2 = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsDouble() ?? 0;
                
                string stringWidth1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsValueString() ?? "0";
                string stringHeight1 = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";
                string stringWidth2 = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsValueString() ?? "0";
                string stringHeight2 = ParameterUtilsAc.GetParameter(symbol, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";

                // A zero instance width counts as zero whatever its display formatting, and a
                // missing parameter also reads as zero. Zero takes both texts from the type, and
                // anything else keeps the instance's texts.
                if (DoubleUtilities.IsDoublesEqual(width1, 0d))
                {
                    stringWidth = stringWidth2;
                    stringHeight = stringHeight2;
                }
                else
                {
                    stringWidth = stringWidth1;
                    stringHeight = stringHeight1;
                }
            }
            else {
                stringWidth = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsValueString() ?? "0";
                stringHeight = ParameterUtilsAc.GetParameter(element, BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsValueString() ?? "0";
            }
        }
    }
}
