/*
 * Copies parameter values from a source element onto a target element, then regenerates the
 * target's document so the new values take effect. Public Change overloads choose which target
 * parameters to fill, either from a configured name list or by scanning the target's parameters in
 * one group. Each name pair goes to a private Change, which finds the source value and tries the
 * plain, "#" and "##" target names. CopyValue then applies the storage-type and document checks
 * before writing. Every step catches its own exceptions, so one failing parameter does not stop
 * the rest. Rule builds the localized table of insertion rule types for a selection grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.VB;

public class ParameterChanger
{
    /// <summary>
    /// Names copied by the two-element Change overload. Loaded once in the constructor and null
    /// when no list is configured; that overload then copies nothing but still regenerates.
    /// </summary>
    private List<string> _paramNames;
    private bool _checkParameterType;

    public ParameterChanger(DataTable dataGridView, bool checkParameterType = true)
    {
        _checkParameterType = checkParameterType;
        _paramNames = null;

        if (_paramNames == null)
        {
            try
            {
                // A missing entry in the application domain data yields null. A value of another
                // type throws an invalid cast, which is caught and also leaves the list null.
                _paramNames = (List<string>)AppDomain.CurrentDomain.GetData("AppConfig.InsertElementsSelectedFields.");
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Copies each configured name onto the same name on ElementTo, then optionally records the
    /// source element id in a HostID parameter.
    /// </summary>
    public void Change(Element elementFrom, Element ElementTo, bool? addHostId = null)
    {
        try
        {
            if (_paramNames != null)
            {
                foreach (var parameterName in _paramNames)
                    Change(elementFrom, ElementTo, parameterName, parameterName);
                if (addHostId == true)
                    try
                    {
                        // checked makes an id outside the int range throw OverflowException. The
                        // inner catch then skips only HostID and keeps the values already copied.
                        int id = checked((int)ElementIdExtensions.IntOrLong(elementFrom.Id));
                        ParameterUtilsAc.SetParameterValue(ElementTo, "HostID", id);
                    }
                    catch (Exception)
                    {
                    }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            // Runs even when nothing was copied or an earlier step threw, because it sits outside
            // the copy block.
            ElementTo.Document.Regenerate();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Scans detail's parameters in the given group and looks for a source value under the same
    /// name, then, only if that is absent, under the name with "#" removed. A translated built-in
    /// name is tried in addition to these, so one target can be written twice and the later write
    /// stays.
    /// </summary>
    public void Change(Element elementFrom, Element detail, ForgeTypeId group, bool regnerate = true)
    {
        if (detail != null && elementFrom != null)
        {
            try
            {
                // Parameters whose name equals this built-in label in the current UI language, or
                // "Slope", are never copied. The comparison is ordinal, so case matters.
                string param0 = LabelUtils.GetLabelFor((BuiltInParameter)(-1140224L));
                const string param1 = "Slope";
                foreach (Parameter p in ParameterUtilsAc.ParametersSet(detail))
                    try
                    {
                        if (ParameterUtilsAc.GetParameterGroupForgeId(p.Definition) == group)
                            if (string.Compare(p.Definition.Name, param0, StringComparison.Ordinal) != 0)
                                if (string.Compare(p.Definition.Name, param1, StringComparison.Ordinal) != 0)
                                {
                                    if (ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, p.Definition.Name) is not null)
                                        Change(elementFrom, detail, p.Definition.Name, p.Definition.Name);
                                    else if (p.Definition.Name.StartsWith("#"))
                                    {
                                        // Replace removes every "#", not only the leading one, so
                                        // "#A#B" is looked up on the source as "AB".
                                        string param_ = p.Definition.Name.Replace("#", "");
                                        if (ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, param_) is not null)
                                            Change(elementFrom, detail, param_, param_);
                                    }

                                    // Maps the detail name to a host built-in parameter name. An
                                    // empty or blank result means no translation and skips this
                                    // step.
                                    string param = ParameterCopier.GetMepHostBuiltinParameterTranslationFromEnglishDetail(elementFrom, p.Definition.Name);

                                    if (!string.IsNullOrWhiteSpace(param))
                                        if (ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, param) is not null)
                                            Change(elementFrom, detail, p.Definition.Name, param);
                                }
                    }
                    catch (Exception)
                    {
                    }
            }
            catch (Exception)
            {
            }

            // Callers copying many details can pass false and regenerate once at the end.
            if (regnerate)
                try
                {
                    detail.Document.Regenerate();
                }
                catch (Exception)
                {
                }
        }
    }

    /// <summary>
    /// Same scan as the previous overload, but it first drops detail parameters named in except
    /// (ordinal, case-sensitive). It also always strips "#" before the lookups, not only when the
    /// direct name is missing.
    /// </summary>
    public void Change(Element elementFrom, Element detail, ForgeTypeId group, IEnumerable<string> except, bool regnerate = true)
    {
        if (detail != null && elementFrom != null)
        {
            try
            {
                string param0 = LabelUtils.GetLabelFor((BuiltInParameter)(-1140224L));
                const string param1 = "Slope";
                foreach (Parameter p in ParameterUtilsAc.ParametersSet(detail).Cast<Parameter>().Where(p => !except.Any(n => string.Compare(n, p.Definition.Name, StringComparison.Ordinal) == 0)))
                    try
                    {
                        if (ParameterUtilsAc.GetParameterGroupForgeId(p.Definition) == group)
                            if (string.Compare(p.Definition.Name, param0, StringComparison.Ordinal) != 0)
                                if (string.Compare(p.Definition.Name, param1, StringComparison.Ordinal) != 0)
                                {
                                    string paramName = p.Definition.Name;
                                    if (p.Definition.Name.StartsWith("#"))
                                        paramName = p.Definition.Name.Replace("#", "");

                                    // Passing the stripped name as the detail name still reaches
                                    // the "#" parameter, because the private Change also tries "#"
                                    // plus the name. For "#Width" it writes "Width" if present,
                                    // then "#Width".
                                    if (ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, paramName) is not null)
                                        Change(elementFrom, detail, paramName, paramName);

                                    string param = ParameterCopier.GetMepHostBuiltinParameterTranslationFromEnglishDetail(elementFrom, paramName);

                                    if (!string.IsNullOrWhiteSpace(param))
                                        if (ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, param) is not null)
                                            Change(elementFrom, detail, paramName, param);
                                }
                    }
                    catch (Exception)
                    {
                    }
            }
            catch (Exception)
            {
            }

            if (regnerate)
                try
                {
                    detail.Document.Regenerate();
                }
                catch (Exception)
                {
                }
        }
    }

    /// <summary>
    /// Uses a suffix convention: a target parameter named "Width#1" in the group takes the source
    /// value of "Width".
    /// </summary>
    public void Change_(Element elementFrom, Element elementTo, ForgeTypeId group)
    {
        try
        {
            foreach (Parameter p in ParameterUtilsAc.ParametersSet(elementTo))
                try
                {
                    if (ParameterUtilsAc.GetParameterGroupForgeId(p.Definition) == group)
                    {
                        // "Width#1" splits into ["Width","1"] and is copied. "Width" yields a
                        // single part and "#Width" an empty first part, so both are skipped. The
                        // value is written under the full target name.
                        string[] paramNames = p.Definition.Name.Split('#');
                        if (paramNames.Length > 1 && !string.IsNullOrEmpty(paramNames[0]))
                        {
                            string paramName = paramNames[0];
                            object value = ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, paramName);
                            if (value is not null)
                                ParameterUtilsAc.SetParameterValue(elementTo, p.Definition.Name, RuntimeHelpers.GetObjectValue(value));
                        }
                    }
                }
                catch (Exception)
                {
                }
        }
        catch (Exception)
        {
        }

        try
        {
            elementTo.Document.Regenerate();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns the list the instance holds, which is null when no list was configured.
    /// </summary>
    public List<string> GetParametersNames()
    {
        return _paramNames;
    }

    /// <summary>
    /// Resolves the source value and its Parameter once, then offers it to several target names on
    /// detail. Nothing is written if the source has no value or no matching parameter.
    /// </summary>
    private void Change(Element elementFrom, Element detail, string parameterInDetail, string parameterInFrom, bool trySetAsString = false, bool sourceNameHadRemovedBracket = false)
    {
        try
        {
            Parameter parameterInFrom_ = null;
            var objValue = ParameterUtilsAc.GetParameterValueInstaceOrType(elementFrom, parameterInFrom, ref parameterInFrom_);

            if (objValue != null && parameterInFrom_ != null)
            {
                var parameterInDetail_ = ParameterUtilsAc.GetParameter(detail, parameterInDetail);
                // When sourceNameHadRemovedBracket is true, the plain name is skipped and only
                // prefixed names are tried. All calls in this class leave it false.
                if (!sourceNameHadRemovedBracket)
                    CopyValue(elementFrom, parameterInDetail, parameterInFrom_, RuntimeHelpers.GetObjectValue(objValue), detail, parameterInDetail_, trySetAsString);

                // The "#" target is always attempted. If it does not exist, a second "#" is added,
                // so "Width" tries "Width", "#Width", then "##Width".
                parameterInDetail = string.Concat("#" , parameterInDetail);
                parameterInDetail_ = ParameterUtilsAc.GetParameter(detail, parameterInDetail);
                CopyValue(elementFrom, parameterInDetail, parameterInFrom_, RuntimeHelpers.GetObjectValue(objValue), detail, parameterInDetail_, trySetAsString);

                if (parameterInDetail_ is null)
                {
                    parameterInDetail = string.Concat("#" , parameterInDetail);
                    parameterInDetail_ = ParameterUtilsAc.GetParameter(detail, parameterInDetail);
                    CopyValue(elementFrom, parameterInDetail, parameterInFrom_, RuntimeHelpers.GetObjectValue(objValue), detail, parameterInDetail_, trySetAsString);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Writes value to pTo through the parameter name on elementTo. A null pTo means that target
    /// name is absent, and nothing happens.
    /// </summary>
    private void CopyValue(Element elementFrom, string name, Parameter pFrom, object value, Element elementTo, Parameter pTo, bool trySetAsString = false)
    {
        try
        {
            var activeUIDocument = true;

            // Copying is blocked only when IsActiveUIDocument is false for the two documents,
            // string copying is off, and either side stores an ElementId.
            if (!DocumentUtils.IsActiveUIDocument(elementFrom.Document, elementTo.Document) & !trySetAsString && (pFrom.StorageType == StorageType.ElementId | pTo.StorageType == StorageType.ElementId))
                activeUIDocument = false;

            if (activeUIDocument && pTo is not null)
                if (IsValidToCopy(pFrom, pTo, trySetAsString))
                {
                    // With & both operands are evaluated, so TryToCopyAsString runs even when
                    // trySetAsString is false. Only a true flag together with a successful string
                    // copy returns before the typed set.
                    if (trySetAsString & ParameterUtilsAc.TryToCopyAsString(pTo, pFrom, RuntimeHelpers.GetObjectValue(value)))
                        return;

                    ParameterUtilsAc.SetParameterValue(elementTo, name, RuntimeHelpers.GetObjectValue(value));
                }
                else
                {
                    {
                        // When the types do not pass IsValidToCopy, a string copy, made only when
                        // trySetAsString is set, is the only attempt. Its result is discarded.
                        _ = trySetAsString && ParameterUtilsAc.TryToCopyAsString(pTo, pFrom, RuntimeHelpers.GetObjectValue(value));
                    }
                }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Thin wrapper so CopyValue has a single place for the compatibility rule.
    /// </summary>
    private bool IsValidToCopy(Parameter pFrom, Parameter pTo, bool tryToSetAsString)
    {
        var rv = ParameterCopier.IsValidToCopy(pFrom, pTo, tryToSetAsString);
        return rv;
    }
}

public class Rule
{
    public ElementInserRulesType RulesType;
    public List<RuleParameter> RuleParameters;

    /// <summary>
    /// Builds an Id/Name table of insertion rule types with localized names. The rules come from
    /// the library at _libraryLocation or, if none are returned, from a fixed list.
    /// </summary>
    public static DataTable GetElementInserRulesTypes(string _libraryLocation)
    {
        var dt = new DataTable("ElementInserRulesTypes");
        dt.Columns.Add("Id", typeof(int));
        dt.Columns.Add("Name");
        var rules = InsertElementsControler.GetRulesList(_libraryLocation);

        // A null rules result falls back to the built-in list below. The enum values fill the int
        // Id column.
        if (rules != null)
        {
            foreach (var rule in rules.Rules)
                dt.Rows.Add(rule.Rule, Ac.Mui.Localization.GetString(rule.mlCode));
        }
        else
        {
            dt.Rows.Add(ElementInserRulesType.In_CenterLineAndPlinth, Ac.Mui.Localization.GetString("labelLocationPoint"));
            dt.Rows.Add(ElementInserRulesType.Floor_Plinth, Ac.Mui.Localization.GetString("labelPlinth"));
            dt.Rows.Add(ElementInserRulesType.Floor_Ceiling, Ac.Mui.Localization.GetString("labelCeiling"));
            dt.Rows.Add(ElementInserRulesType.Door_Or_Window_Frame, Ac.Mui.Localization.GetString("labelNearDoors"));
            dt.Rows.Add(ElementInserRulesType.FaceCurveIntersection, Ac.Mui.Localization.GetString("labelFaceCurveIntersection"));
            dt.Rows.Add(ElementInserRulesType.In_BottomLineAndPlinth, Ac.Mui.Localization.GetString("labelLocationPointBottom"));
            dt.Rows.Add(ElementInserRulesType.In_TopLineAndPlinth, Ac.Mui.Localization.GetString("labelLocationPointTop"));
            dt.Rows.Add(ElementInserRulesType.LocationPointAdaptiveCommittedType, Ac.Mui.Localization.GetString("labelColumnBeamConnection"));
            dt.Rows.Add(ElementInserRulesType.GenericLineBasedAdaptiveComponentType, Ac.Mui.Localization.GetString("labelLintel"));
            dt.Rows.Add(ElementInserRulesType.LocationLineBaseComponentType, Ac.Mui.Localization.GetString("labelLocationLineBottomFace"));
            dt.Rows.Add(ElementInserRulesType.LocationLineTopComponentType, Ac.Mui.Localization.GetString("labelLocationLineTopFace"));
            dt.Rows.Add(ElementInserRulesType.LocationLineHostHcentered, Ac.Mui.Localization.GetString("labelLocationLine"));
            dt.Rows.Add(ElementInserRulesType.PowerLines, Ac.Mui.Localization.GetString("labelUnderWindowsPower"));
            dt.Rows.Add(ElementInserRulesType.PowerLinesVertical, Ac.Mui.Localization.GetString("labelUnderWindowsPower1"));
            dt.Rows.Add(ElementInserRulesType.PowerLinesVertical2, Ac.Mui.Localization.GetString("labelUnderWindowsPower3"));
            dt.Rows.Add(ElementInserRulesType.LocationCurveVerticalComponentXOY, Ac.Mui.Localization.GetString("labelLocationLineVertical"));
            dt.Rows.Add(ElementInserRulesType.SplitMEPcurvesByElementTypes, Ac.Mui.Localization.GetString("labelSplitMEPcurves"));
            dt.Rows.Add(ElementInserRulesType.ElementsInWall, Ac.Mui.Localization.GetString("labelElementsInWall"));
        }

        // Sorting applies to DefaultView only, so grids bound to the view show names
        // alphabetically while the Rows collection keeps insertion order.
        dt.DefaultView.Sort = "Name";
        return dt;
    }
}
