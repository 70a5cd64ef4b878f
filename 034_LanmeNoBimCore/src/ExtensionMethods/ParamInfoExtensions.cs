/*
 * Classifies parameter descriptors (IParamInfo) by their Source, maps Revit storage types to the
 * add-in's value types and back, and reads a stored value in the form that matches its value type.
 * IsEnumerable holds a fixed map from built-in parameters to Revit enum types. IsEnum builds on
 * that map, and GetValueTypeByStorageType builds on IsEnum, so integer parameters in the map
 * become EnumerationAsInt. GroupParameters and CombineByOriginalBuiltInParameterId collapse
 * related parameters into single entries made by AlternativeParamInfoHelper.Create. A
 * SameOrAlternativeUid check keeps a parameter that an earlier entry already covers from being
 * added again.
 */
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.ExtensionMethods;
public static class ParamInfoExtensions
{
    /// <summary>
    /// True only for type-level and family-level sources, plain or shared, including their host
    /// variants; null, instance, host-instance and calculated sources all give false.
    /// </summary>
    public static bool IsFamilyCommonParameter(this Models.Parameters.IParamInfo pI)
    {
        try
        {
            if(pI!=null)
                switch (pI.Source)
                {
                    case Enums.ParameterSource.Type:
                    case Enums.ParameterSource.TypeShared:
                    case Enums.ParameterSource.Family:
                    case Enums.ParameterSource.FamilyShared:
                    case Enums.ParameterSource.HostType:
                    case Enums.ParameterSource.HostTypeShared:
                    case Enums.ParameterSource.HostFamily:
                    case Enums.ParameterSource.HostFamilyShared:
                        return true;
                    default:
                        break;
                }
        }
        catch { }

        return false;
    }
    //Просто перечисления через reflection не выдергиваются
    //Обходной путь
    public static bool IsEnumerable(this BuiltInParameter bip, out Type enumType)
    {
        // Outputs the Revit enum type whose integer values the given built-in parameter stores, or
        // null for any parameter not listed below; the return value only tells whether a type was
        // found.
        enumType = null;
        switch (bip)
        {
            case BuiltInParameter.Z_JUSTIFICATION:
                enumType = typeof(Autodesk.Revit.DB.Structure.ZJustification);
                break;
            case BuiltInParameter.Y_JUSTIFICATION:
                enumType = typeof(Autodesk.Revit.DB.Structure.YJustification);
                break;
            case BuiltInParameter.YZ_JUSTIFICATION:
                enumType = typeof(Autodesk.Revit.DB.Structure.YZJustificationOption);
                break;
            case BuiltInParameter.VIEW_DISCIPLINE:
                enumType = typeof(Autodesk.Revit.DB.ViewDiscipline);
                break;
            case BuiltInParameter.STRUCTURAL_STICK_SYMBOL_LOCATION:
                enumType = typeof(Autodesk.Revit.DB.StickSymbolLocation);
                break;
            case BuiltInParameter.INSTANCE_STRUCT_USAGE_PARAM:
                enumType = typeof(Autodesk.Revit.DB.Structure.StructuralInstanceUsage);
                break;
            case BuiltInParameter.WALL_STRUCTURAL_USAGE_PARAM:
                enumType = typeof(Autodesk.Revit.DB.Structure.StructuralWallUsage);
                break;
            case BuiltInParameter.WALL_KEY_REF_PARAM:
                enumType = typeof(Autodesk.Revit.DB.WallLocationLine);
                break;
            case BuiltInParameter.REBAR_ELEM_HOOK_STYLE_PROP:
                enumType = typeof(Autodesk.Revit.DB.Structure.RebarStyle);
                break;
            case (BuiltInParameter)(-1114106):
                enumType = typeof(Autodesk.Revit.DB.Fabrication.FabricationPartJustification);
                break;
            case (BuiltInParameter)(-1114105):
                enumType = typeof(Autodesk.Revit.DB.Architecture.StairsNumberSystemReferenceOption);
                break;
            case BuiltInParameter.FUNCTION_PARAM:
                enumType = typeof(Autodesk.Revit.DB.WallFunction);
                break;
        }
        return enumType != null;
    }

    /// <summary>
    /// Same lookup as IsEnumerable without the flag, so callers get null for parameters outside the
    /// map.
    /// </summary>
    public static Type GetBuiltInParameterEnumType(this BuiltInParameter bip)
    {
        IsEnumerable(bip, out Type enumType);

        return enumType;
    }
    /// <summary>
    /// Counts calculated instance sources as instances, but not host instances.
    /// </summary>
    public static bool IsInstance(this Models.Parameters.IParamInfo pi) => pi.Source == Enums.ParameterSource.CalculatedInstance || pi.Source == Enums.ParameterSource.CalculatedInstanceShared || pi.Source == Enums.ParameterSource.Instance || pi.Source == Enums.ParameterSource.InstanceShared;
    public static bool IsVisible(this Models.Parameters.IParamInfo pi)
    {
        try
		{
            // Only an InternalDefinition carries a Visible flag here; a missing parameter, any
            // other definition type or a thrown exception all leave the parameter treated as
            // visible.
            return (pi.P?.Definition as InternalDefinition)?.Visible ?? true;
        }
        catch(Exception ex)
		{
		}
        return true;
    }
    /// <summary>
    /// Unlike IsInstance, calculated sources are not counted here, and neither are host types.
    /// </summary>
    public static bool IsType(this Models.Parameters.IParamInfo pi) => pi.Source == Enums.ParameterSource.Type || pi.Source == Enums.ParameterSource.TypeShared;
    public static bool IsVisibleInstance(this Models.Parameters.IParamInfo pi) => pi.IsInstance() && pi.IsVisible();
    public static void LoopEnumTypesInRevitAPI()
    {
        List<Type> list = new List<Type>();

        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            if (assembly.GetName().Name == "RevitAPI")
            {
                var types = assembly.GetTypes();
                foreach(var type in types)
                {
                    if (!type.IsEnum)
                        continue;
                    try
                    {
                        foreach (var mem in Enum.GetValues(type))
                        {
                        }
                    }
                    catch
                    {
                    }
                }
            }

    }

    public static Models.Parameters.ParamInfoDto? ToDto(this Models.Parameters.IParamInfo pi) => Models.Parameters.ParamInfoDto.CreateByParamInfo(pi);

    /// <summary>
    /// Универсальный способ вывода значения параметра в зависимости от ValueType
    /// </summary>
    /// <param name="pv"></param>
    /// <param name="pi"></param>
    /// <returns></returns>
    public static object GetValue(this Models.Parameters.ParamInfoValueDto pv, Models.Parameters.IParamInfo pi)
    {
        if (pv == null)
            return null;

        // The value type comes from pi, not from the value record, so pv must hold the field that
        // matches pi's value type.
        var valueType = pi.GetValueTypeByStorageType();

        try
        {
            // Boolean values come back as the stored integer rather than a bool, and both
            // enumeration kinds follow their storage: AsInt for EnumerationAsInt, AsString for
            // EnumerationAsDescription.
            switch (valueType)
            {
                case Enums.ParameterValueType.Boolean:
                    return pv.AsInt;
                case Enums.ParameterValueType.Double:
                    return pv.AsDouble;
                case Enums.ParameterValueType.EnumerationAsDescription:
                    return pv.AsString;
                case Enums.ParameterValueType.EnumerationAsInt:
                    return pv.AsInt;
                case Enums.ParameterValueType.Integer:
                    return pv.AsInt;
                case Enums.ParameterValueType.String:
                    return pv.AsString;
                case Enums.ParameterValueType.NotDefined:
                default:
                    return null;
            }
        }
        catch (Exception ex)
        {
        }

        return null;
    }

    /// <summary>
    /// Checked in order: an IEnumParamInfo instance, a built-in parameter in the IsEnumerable map,
    /// then a declared ValueType of either enumeration kind. It reads the ValueType property rather
    /// than GetValueTypeByStorageType, because that method calls IsEnum and the two would recurse
    /// endlessly.
    /// </summary>
    public static bool IsEnum(this Models.Parameters.IParamInfo pI)
    {
        return pI switch
        {
            Models.Parameters.IEnumParamInfo => true,
            _ when IsEnumerable(pI.BiP, out _) => true,
            _ when pI.ValueType == Enums.ParameterValueType.EnumerationAsDescription => true,
            _ when pI.ValueType == Enums.ParameterValueType.EnumerationAsInt => true,
            _ => false
        };
    }
    /// <summary>
    /// Конвертировать тип ParamType в StorageType, как это реализовано в Neo TriD
    /// </summary>
    /// <param name="pI"></param>
    /// <returns></returns>
    public static StorageType GetStorageTypeByValueType(this Models.Parameters.IParamInfo pI)
    {
        // Reverse direction of GetValueTypeByStorageType: Boolean and EnumerationAsInt both store
        // as Integer, EnumerationAsDescription stores as String, and any other value type,
        // ElementId included, yields None.
        switch (pI.ValueType)
        {
            case Enums.ParameterValueType.Boolean:
                return StorageType.Integer;
            case Enums.ParameterValueType.Double:
                return StorageType.Double;
            case Enums.ParameterValueType.EnumerationAsInt:
                return StorageType.Integer;
            case Enums.ParameterValueType.EnumerationAsDescription:
                return StorageType.String;
            case Enums.ParameterValueType.Integer:
                return StorageType.Integer;
            case Enums.ParameterValueType.String:
                return StorageType.String;
            case Enums.ParameterValueType.NotDefined:
            default:
                return StorageType.None;
        }
    }
    //Неоптимизированна для перечислений
    public static Enums.ParameterValueType GetValueTypeByStorageType(this Models.Parameters.IParamInfo pI)
    {
        // A custom parameter returns its declared ValueType unchanged; the storage-based mapping
        // below never yields EnumerationAsDescription.
        switch(pI)
        {
            case Models.Parameters.IParamInfoCustom _:
                return pI.ValueType;
            default:
                break;
        }

        switch (pI.ParamStorageType)
        {
            case StorageType.Double:
                return Enums.ParameterValueType.Double;
            case StorageType.ElementId:
                return Enums.ParameterValueType.ElementId;
            case StorageType.Integer:
                // The Yes/No spec check comes before the enum check. An integer parameter
                // therefore becomes Boolean first, then EnumerationAsInt if IsEnum holds, else
                // Integer; for example, WALL_STRUCTURAL_USAGE_PARAM with Integer storage gives
                // EnumerationAsInt.
                if (pI.Type == SpecTypeId.Boolean.YesNo)
                    return Enums.ParameterValueType.Boolean;
                else
                    if (pI.IsEnum())
                    return Enums.ParameterValueType.EnumerationAsInt;

                return Enums.ParameterValueType.Integer;

            case StorageType.String:
                return Enums.ParameterValueType.String;
            case StorageType.None:
            default:
                return Enums.ParameterValueType.NotDefined;
        }
    }

    public static IEnumerable<Wpf.Extensions.Enums.EnumerationMember> GetRevitEnumerationMembers(this Models.Parameters.IEnumParamInfo pi)
    {
        // Yields one member per value of EnumType, in Enum.GetValues order. The description is
        // looked up under the key labelEnum plus the member name, such as labelEnumExterior for
        // WallFunction.Exterior, with the name passed through AddSapcesBeforeUpper as the default
        // text. Value is the member's integer.
        foreach (var value in Enum.GetValues(pi.EnumType))
            yield return new Wpf.Extensions.Enums.EnumerationMember() { Description = Ac.Mui.Localization.GetString($"labelEnum{value}", value.ToString().AddSapcesBeforeUpper()), Value = (Int32)value };
    }

    /// <summary>
    /// Merges the parameters that IsSameButDifferentBuiltInId pairs up.
    /// </summary>
    public static List<Models.Parameters.IParamInfo> GroupParamsByDifferentBuiltInId(this IEnumerable<Models.Parameters.IParamInfo> parameters)
        => parameters.GroupParameters(Models.Parameters.AlternativeParamInfoHelper.IsSameButDifferentBuiltInId);
    /// <summary>
    /// Merges the parameters that IsSameByNameAndValueType pairs up.
    /// </summary>
    public static List<Models.Parameters.IParamInfo> GroupParamsByNameAndValueType(this IEnumerable<Models.Parameters.IParamInfo> parameters)
        => parameters.GroupParameters(Models.Parameters.AlternativeParamInfoHelper.IsSameByNameAndValueType);

    /// <summary>
    /// Комбинирует параметры в одну запись с подстветкой, если BuiltInParameter отличаются а Guid одинаковые
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    private static List<Models.Parameters.IParamInfo> GroupParameters(this IEnumerable<Models.Parameters.IParamInfo> parameters, Func<Models.Parameters.IParamInfo, Models.Parameters.IParamInfo, bool> predicate)
    {
        // Null input yields null, not an empty list.
        if (parameters == null)
            return null;

        var list = new List<Models.Parameters.IParamInfo>();
        // Materialized once because the whole input is scanned again for every parameter.
        var originals = parameters.ToList();


        // Example: A and B are matched by the predicate and C is unmatched. A opens a group, its
        // matches are collected and A is appended last, so the result is [combined(B, A), C] when
        // B is then found covered.
        foreach (var parameter in originals)
        {
            // A parameter whose Uid an existing entry already answers to, directly or as an
            // alternative, is skipped, so input order decides which member starts a group.
            if (!list.Any((x) => x.SameOrAlternativeUid(parameter.Uid)))
            {
                //Выбираем всех, кто имеет одинаковый Guid, но разный BuiltInParameter
                var paramsWithSameGuid = originals.FindAll((x) => predicate(parameter, x));
                //Если таких нет - просто добавляем параметр
                if (paramsWithSameGuid.Count == 0)
                {
                    list.Add(parameter);
                    continue;
                }
                //Создаем единыч запись с перечислением альтернативных параметров
                paramsWithSameGuid.Add(parameter);
                //Создание одной записи по списку имеющихся идентификаторов
                list.Add(Models.Parameters.AlternativeParamInfoHelper.Create(paramsWithSameGuid));
            }
        }

        return list;
    }

    /// <summary>
    /// В случае, если встретился созданный параметр и такой BuiltInParameter уже есть, то добавляем его как альтернативный
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public static List<Models.Parameters.IParamInfo> CombineByOriginalBuiltInParameterId(this IEnumerable<Models.Parameters.IParamInfo> parameters, List<Models.Parameters.IParamInfoCustom> alternativeParameters)
    {
        // Null input yields null; alternativeParameters is searched for every original and must
        // not be null.
        if (parameters == null)
            return null;

        var list = new List<Models.Parameters.IParamInfo>();
        var originals = parameters.ToList();

        foreach (var parameter in originals)
        {
            // Skips a parameter that an entry made earlier already covers.
            if (list.Any((x) => x.SameOrAlternativeUid(parameter.Uid)))
                continue;

            //Выбираем пользовательские с таким же BillInParameter
            var customs = alternativeParameters.FindAll((x) => parameter.BiP == x.OriginalBiP);

            // Each original is matched to the custom parameters whose OriginalBiP equals its BiP;
            // without a match it passes through unchanged.
            if (customs.Count == 0)
            {
                list.Add(parameter);
                continue;
            }

            //Создаем единичную запись с перечислением альтернативных параметров
            var _p = new List<Models.Parameters.IParamInfo>() { parameter };
            // Here the original comes first and its customs follow in alternativeParameters order,
            // whereas GroupParameters appends the starting parameter last.
            _p.AddRange(customs);

            list.Add(Models.Parameters.AlternativeParamInfoHelper.Create(_p));
        }

        return list;
    }
    /// <summary>
    /// True when any identifier of the value record matches this parameter, directly or as an
    /// alternative.
    /// </summary>
    public static bool ValidForDto(this Models.Parameters.IParamInfo paramInfo, Models.Parameters.ParamInfoValueDto valueDto) 
        => valueDto.GetAllUniqueIdentifiers().Any(paramInfo.SameOrAlternativeUid);
}
