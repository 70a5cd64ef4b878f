/*
 * Describes one parameter the add-in can show, group by, filter by or set: where it is read from,
 * its value type, how its value is read and written, and how values are converted between what the
 * user sees and what the Revit API holds.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enumerations;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueChecking;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Models.Parameters
{
    public interface IParamInfo
    {
        /// <summary>Identifier; an entry standing for several parameters joins theirs with AlternativeParamInfoHelper.UidDivider.</summary>
        string Uid { get; set; }
        string Name { get; set; }
        /// <summary>Name followed by the caption of the source, as lists show the parameter.</summary>
        string NameSource { get; }
        ParameterSource Source { get; set; }
        Parameter P { get; set; }
        BuiltInParameter BiP { get; set; }
        StorageType ParamStorageType { get; set; }
        ParameterValueType ValueType { get; set; }
        /// <summary>Data type (spec) of the parameter.</summary>
        ForgeTypeId Type { get; set; }
        /// <summary>Unit type (spec) the value is measured in.</summary>
        ForgeTypeId UT { get; set; }
        /// <summary>Unit the value is shown in.</summary>
        ForgeTypeId DUT { get; set; }
        bool IsReadOnly { get; set; }
        /// <summary>Id of the parameter group the parameter is listed under.</summary>
        string BiPgId { get; }
        /// <summary>Caption of that group.</summary>
        string Group { get; }
        DisplayGroupType DisplayGroup { get; set; }
        IValueConverter<object, object> ValueConverterFromApi { get; set; }
        IValueConverter<object, object> ValueConverterToApi { get; set; }
        IValueCheckForObject ValueChecker { get; set; }
        IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; }
        /// <summary>When set, reads the value from the element the parameter's value is (a material, a type ...).</summary>
        IValueGeterAndSetter<Element, Parameter, object> UnderlingElementParameterProvider { get; set; }
        ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        /// <summary>
        /// The element's value. apiValue: as the API holds it, else converted for display (appendUnitSymbol passed to the
        /// converter). throwOnError: let a failure through, else a failed read gives null and a failed write does nothing.
        /// </summary>
        // Callers that pass the element alone read its display value, without unit symbol, and never throw.
        object this[Element e, bool apiValue = false, bool appendUnitSymbol = false, bool throwOnError = false] { get; set; }
        object this[IBimElement e, bool apiValue, bool appendUnitSymbol, bool throwOnError] { get; set; }

        /// <summary>True when the wrapped element has the parameter.</summary>
        bool IsValidForElement(IBimElement item);
        List<string> GetAllUniqueIdentifiers();
        /// <summary>True when the uid is this parameter's or one of the parameters it stands for.</summary>
        bool SameOrAlternativeUid(string uid);
    }
}
