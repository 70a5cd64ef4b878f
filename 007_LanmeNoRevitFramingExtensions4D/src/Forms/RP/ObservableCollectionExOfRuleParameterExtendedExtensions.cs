/*
 * Extension methods that find rule parameters by name inside a nested tree of parameter
 * collections, then read or write their properties. FindParameter walks each collection
 * depth-first and returns the first exact name match. It descends into RuleParameterGroup members,
 * both columns of RuleParametersTwoColumnsGroup, and any ValueObject that is itself a parameter
 * collection. The setters and the Update readers all go through FindParameter, so a missing name
 * means no change or a fallback value. The prefix and substring searches collect every match into
 * a list but do not descend into ValueObject collections.
 */
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.RP
{
    public static class ObservableCollectionExOfRuleParameterExtendedExtensions
    {
        /// <summary>
        /// Writes to the first parameter whose Name equals name anywhere in the nested structure.
        /// When nothing matches, the call quietly does nothing, so a misspelled name gives no
        /// error. The three setters below behave the same way.
        /// </summary>
        public static void SetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string valueString)
        {
            RuleParameterExtended parameter = parameters.FindParameter(name);

            if (parameter != null) parameter.ValueString = valueString;
        }

        public static void SetReadOnlyForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool readOnly)
        {
            RuleParameterExtended parameter = parameters.FindParameter(name);

            if (parameter != null) parameter.ReadOnly = readOnly;
        }

        public static void SetVisibilityForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            RuleParameterExtended parameter = parameters.FindParameter(name);

            if (parameter != null) parameter.IsVisible = isVisible;
        }

        public static void SetCaptionForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string caption)
        {
            RuleParameterExtended parameter = parameters.FindParameter(name);

            if (parameter != null) parameter.Caption = caption;
        }

        /// <summary>
        /// Changes every match, including nested group and column members, because
        /// FindParameterStartingWith returns all of them. An empty prefix matches every parameter
        /// with a non-blank name.
        /// </summary>
        public static void SetVisibilityForParametersStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            parameters.FindParameterStartingWith(name).ForEach(rp => { rp.IsVisible = isVisible; });
        }

        public static void SetVisibilityForParametersContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            // Uses an ordinal substring test, so matching is case-sensitive and an empty name
            // again matches every named parameter.
            parameters.FindParameterContaining(name).ForEach(rp => { rp.IsVisible = isVisible; });
        }

        /// <summary>
        /// Returns string.Empty when nothing matches, so callers cannot tell a missing parameter
        /// from one whose value is empty.
        /// </summary>
        public static string GetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            RuleParameterExtended parameter = parameters.FindParameter(name);

            if (parameter != null) return parameter.ValueString;

            return string.Empty;
        }



        /// <summary>
        /// Search order is item name first, then group members, then ColumnOne, then ColumnTwo,
        /// then a nested ValueObject collection. With duplicate names, the earliest in this order
        /// wins.
        /// </summary>
        public static RuleParameterExtended FindParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // A null collection yields null. This check also lets the recursive calls below run
            // safely on a null GroupParameters, since an extension method can be called on a null
            // receiver.
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // Items with blank names, such as group containers, skip the comparison
                        // but are still searched for children. The == comparison is ordinal and
                        // case-sensitive.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name))
                        {
                            if (parameters[i].Name == name)
                                return parameters[i];
                        }

                        // The as cast gives null for non-group items, and ?. then skips the
                        // recursion, so rp stays null.
                        RuleParameterExtended rp = (parameters[i] as RuleParameterGroup)?.GroupParameters.FindParameter(name);
                        if (rp != null) return rp;

                        // If the same name appears in both columns, ColumnOne is searched first
                        // and its parameter is returned.
                        if (parameters[i] is RuleParametersTwoColumnsGroup tc)
                        {
                            rp = tc.ColumnOne?.GroupParameters.FindParameter(name);
                            if (rp != null) return rp;

                            rp = tc.ColumnTwo?.GroupParameters.FindParameter(name);
                            if (rp != null) return rp;
                        }

                        // A parameter whose value holds another parameter collection is treated as
                        // a container and searched recursively.
                        if (parameters[i].ValueObject is ObservableCollectionEx<RuleParameterExtended> rps)
                        {
                            rp = rps.FindParameter(name);
                            if (rp != null) return rp; ;
                        }
                    }
                }

            return null;
        }

        /// <summary>
        /// Returns the index of the top-level item that is, or contains, the match, not a position
        /// inside the nested collection. For example, a name found inside the group at position 3
        /// gives 3. Only the item's own name, group members and column members are checked. A miss
        /// gives -1.
        /// </summary>
        public static int GetIndexOfParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name))
                        {
                            if (parameters[i].Name == name) return i;
                        }

                        if ((parameters[i] as RuleParameterGroup)?.GroupParameters.FindParameter(name) != null) return i;

                        if (parameters[i] is RuleParametersTwoColumnsGroup tc)
                        {
                            if (tc.ColumnOne?.GroupParameters.FindParameter(name) != null) return i;
                            if (tc.ColumnTwo?.GroupParameters.FindParameter(name) != null) return i;
                        }
                    }
                }

            return -1;
        }



        /// <summary>
        /// Builds a flat list in walk order: each item, then its group members, then ColumnOne,
        /// then ColumnTwo. StartsWith(string) compares using the current culture. A null prefix
        /// throws once a named item is reached.
        /// </summary>
        public static List<RuleParameterExtended> FindParameterStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            List<RuleParameterExtended> list = new List<RuleParameterExtended>();

            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name))
                        {
                            if (parameters[i].Name.StartsWith(name))
                                list.Add(parameters[i]);
                        }

                        var l = (parameters[i] as RuleParameterGroup)?.GroupParameters.FindParameterStartingWith(name);
                        if (l != null) list.AddRange(l);

                        if (parameters[i] is RuleParametersTwoColumnsGroup tc)
                        {
                            l = tc.ColumnOne?.GroupParameters.FindParameterStartingWith(name);
                            if (l != null) list.AddRange(l);

                            l = tc.ColumnTwo?.GroupParameters.FindParameterStartingWith(name);
                            if (l != null) list.AddRange(l);
                        }
                    }
                }

            return list;
        }

        /// <summary>
        /// Builds the full match list before taking its head, so the result matches the first entry
        /// FindParameterStartingWith would return.
        /// </summary>
        public static RuleParameterExtended FindParameterStartingWithFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var list = parameters.FindParameterStartingWith(name);
            if (list.Any()) return list.First();
            return null;
        }

        public static RuleParameterExtended FindParameterContainingFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // FirstOrDefault gives null when there is no match, the same as the StartsWith
            // variant.
            return parameters.FindParameterContaining(name).FirstOrDefault();
        }

        public static List<RuleParameterExtended> FindParameterContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            List<RuleParameterExtended> list = new List<RuleParameterExtended>();

            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name))
                        {
                            if (parameters[i].Name.Contains(name))
                                list.Add(parameters[i]);
                        }

                        var l = (parameters[i] as RuleParameterGroup)?.GroupParameters.FindParameterContaining(name);
                        if (l != null) list.AddRange(l);

                        if (parameters[i] is RuleParametersTwoColumnsGroup tc)
                        {
                            l = tc.ColumnOne?.GroupParameters.FindParameterContaining(name);
                            if (l != null) list.AddRange(l);

                            l = tc.ColumnTwo?.GroupParameters.FindParameterContaining(name);
                            if (l != null) list.AddRange(l);
                        }
                    }
                }

            return list;
        }


        /// <summary>
        /// Returns the parameter's value for the caller to assign, or defaulValue when the
        /// collection is null or the name is absent. Conversion of the stored value is done by
        /// GetValueBoolean.
        /// </summary>
        public static bool UpdateBoolean(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool defaulValue = false)
        {
            RuleParameterExtended rp = parameters?.FindParameter(name);
            if (rp != null) return rp.GetValueBoolean();

            return defaulValue;
        }

        public static int UpdateInt(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, int defaultValue)
        {
            RuleParameterExtended rp = parameters?.FindParameter(name);
            // defaultValue is also passed on to GetValueInteger, which receives it for the case
            // where the found parameter's value is not used directly.
            if (rp != null) return rp.GetValueInteger(defaultValue);

            return defaultValue;
        }

        public static double UpdateDoubleLength(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            RuleParameterExtended rp = parameters?.FindParameter(name);
            // The document and the fallback are passed on to the parameter's own conversion, so
            // the result's units come from that method, not from this lookup.
            if (rp != null) return rp.GetLenghtValueDoubleFromDoubleOfFractional(doc, defaultValue);

            return defaultValue;
        }

        public static double UpdateDoubleAngle(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            RuleParameterExtended rp = parameters?.FindParameter(name);
            // This is the angle counterpart of UpdateDoubleLength, with the same fallback whether
            // the name is missing or the conversion fails.
            if (rp != null) return rp.GetAngleValueDoubleFromDoubleOfFractional(doc, defaultValue);

            return defaultValue;
        }

        public static T UpdateEnum<T>(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, T defaulValue) where T : struct
        {
            // For a non-enum struct T, the lookup is skipped and the default is returned.
            if (typeof(T).IsEnum)
            {
                RuleParameterExtended rp = parameters.FindParameter(name);
                if (rp != null)
                {
                    try
                    {
                        // Enum.Parse here is case-sensitive and accepts member names or numeric
                        // strings. For example, "2" parses even if no member has that value. Any
                        // parse failure, including null or unknown text, is swallowed, and the
                        // code falls through to the default.
                        return (T)Enum.Parse(typeof(T), rp.GetValueString());
                    }
                    catch { }
                }
            }

            return defaulValue;
        }

        public static string UpdateText(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string defaultValue)
        {
            // Only a missing parameter produces defaultValue. A found parameter returns its
            // ValueString as-is, even if that is null or empty.
            RuleParameterExtended rp = parameters?.FindParameter(name);
            if (rp != null) return rp.ValueString;

            return defaultValue;
        }

        
    }
}
