/*
 * Extension methods on Revit elements and element collections. They copy an ElementSet or
 * ElementArray into a list, check whether an element has a usable category, write parameter values
 * by name or by Parameter, and read a few string values. The name-based setters split a
 * ';'-separated list of names and find the parameter through the multi-language lookups before
 * writing.
 */
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class ElementExtensionMethods
    {
        public static ElementType GetTypeElement(this Element e) => ElementInfoUtils.GetElementType(e);
        /// <summary>
        /// An exception during enumeration is swallowed, and the elements read before it are
        /// returned.
        /// </summary>
        public static List<Element> ConvertToList(this ElementSet elSet)
        {
            List<Element> list = new List<Element>();
            try
            {
                foreach(Element e in elSet)
                {
                    list.Add(e);
                }
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Returns false for a null element, a null category or an invalid category id. Otherwise
        /// the predicate decides, and an exception from the predicate also gives false.
        /// </summary>
        public static bool IsValidCategory(this Element? e, Predicate<Category>? predicate)
        {
            bool valid = false;
            try
            {
                if (e?.Category is not null)
                {
                    if (e?.Category?.Id != ElementId.InvalidElementId)
                    {
                        valid = true;
                        if(predicate != null)
                        {
                            valid = predicate(e.Category);
                        }
                    }
                }
            }
            catch
            {

            }
            return valid;
        }

        public static List<Element> ConvertToList(this ElementArray elArray)
        {
            List<Element> list = new List<Element>();
            try
            {
                foreach (Element e in elArray)
                {
                    list.Add(e);
                }
            }
            catch
            {
            }
            return list;
        }

        public static bool SetDoubleValueIfDifferent(this Element e, string parameterName, double d, bool searchForShared = false)
        {
            // parameterName may hold alternatives, so "A;B" becomes two candidate names for the
            // lookup.
            List<string> bis = parameterName.SplitByCharToList(';');
            Autodesk.Revit.DB.Parameter p;
            if (searchForShared)
            {
                p = e.GetMultiLanguageSharedParameter(bis);
            }
            else
            {
                p = e.GetMultiLanguageParameter(bis);
            }
            return SetDoubleValueIfDifferent(e, p, d);
        }
        /// <summary>
        /// Returns false without writing when the parameter is null, read-only, or already equal
        /// according to IsDoubleEqual. Otherwise it returns the result of SetParameterValue.
        /// </summary>
        public static bool SetDoubleValueIfDifferent(this Element e, Autodesk.Revit.DB.Parameter parameter, double d)
        {
            if (parameter is null || parameter.IsReadOnly)
                return false;
            if (d.IsDoubleEqual(parameter.AsDouble())) return false;
            return parameter.SetParameterValue(d);
        }

        /// <summary>
        /// Unlike the double setter, this writes without comparing against the current value. A
        /// null or read-only parameter returns false.
        /// </summary>
        public static bool SetParameterValue(this Element e, string parameterName, object value, bool searchForShared = false)
        {
            List<string> bis = parameterName.SplitByCharToList(';');
            Autodesk.Revit.DB.Parameter? p = null;
            if (searchForShared)
            {
                p = e.GetMultiLanguageSharedParameter(bis);
            }
            else
            {
                p = e.GetMultiLanguageParameter(bis);
            }
            if (p is null || p.IsReadOnly)
                return false;
            return p.SetParameterValue(value);
        }

        /// <summary>
        /// Delegates with the roles reversed: CopyParameterValues is called on the source element,
        /// and the target is passed in.
        /// </summary>
        public static void CopyValuesFrom(this Element to, Element from, ForgeTypeId parametersGroup, string startsWith, bool takeNamesFromToElement = false, bool trySetAsString = false)
        {
            //takeNamesFromToElement is not working when the 2 documents follow different body of languages, for instance from NBS-SfB to UniFormat
            from.CopyParameterValues(to, parametersGroup, startsWith, takeNamesFromToElement, trySetAsString);
        }

        public static string GetIfcGuid(this Element e) => e.GetParameterValueString(BuiltInParameter.IFC_GUID);

        public static string GetFamilyAndTypeName(this Element e) => ElementInfoUtils.GetFamilyAndTypeName(e, true);
        public static string GetBeamUsage(this Element beam)
            => beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage");

        /// <summary>
        /// Lower-casing makes the match case-insensitive, so Usage values "Log" and "LOG" both
        /// count.
        /// </summary>
        public static bool IsLog(this Element beam) => beam.GetBeamUsage()?.ToLower() == "log";
    }
}
