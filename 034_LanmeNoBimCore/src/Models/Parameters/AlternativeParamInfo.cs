/*
 * One entry standing for several parameters: it takes its description from the first of them, its
 * Uid joins all their Uids, and each element is read and written through the first alternative the
 * element has.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Models.Parameters
{
    public class AlternativeParamInfo : ParamInfo, IAlternativeParamInfo
    {
        /// <summary>
        /// The parameters this entry stands for, in order of preference; the first one supplies the
        /// description and is the fallback for elements that have none of them.
        /// </summary>
        public List<IParamInfo> Alternatives { get; }

        /// <summary>
        /// Needs at least one alternative, because alternatives[0] is read at once and an empty
        /// list throws.
        /// </summary>
        public AlternativeParamInfo(List<IParamInfo> alternatives)
        {
            Alternatives = alternatives;
            IParamInfo first = alternatives[0];
            // With Uids A and B the Uid is A, the divider, then B, so two entries built from the
            // same alternatives in the same order are equal under ParamInfoComaparer.
            Uid = string.Join(AlternativeParamInfoHelper.UidDivider, alternatives.Select(x => x.Uid));
            Name = first.Name;
            Source = first.Source;
            P = first.P;
            BiP = first.BiP;
            ParamStorageType = first.ParamStorageType;
            ValueType = first.ValueType;
            Type = first.Type;
            UT = first.UT;
            DUT = first.DUT;
            IsReadOnly = first.IsReadOnly;
            ValueConverterFromApi = first.ValueConverterFromApi;
            ValueConverterToApi = first.ValueConverterToApi;
            ValueChecker = first.ValueChecker;
            ParameterProvider = first.ParameterProvider;
            UnderlingElementParameterProvider = first.UnderlingElementParameterProvider;
            CriteriaComparer = first.CriteriaComparer;
        }

        /// <summary>
        /// Picks the first alternative valid for the element; when none is, it falls back to the
        /// first, so reads and writes still go to one parameter.
        /// </summary>
        public IParamInfo GetParameter(IBimElement item) => Alternatives.FirstOrDefault(x => x.IsValidForElement(item)) ?? Alternatives[0];

        public override object this[IBimElement e, bool apiValue, bool appendUnitSymbol, bool throwOnError]
        {
            get => GetParameter(e)[e, apiValue, appendUnitSymbol, throwOnError];
            set => GetParameter(e)[e, apiValue, appendUnitSymbol, throwOnError] = value;
        }

        /// <summary>
        /// A bare element is wrapped with no link instance, so it is treated as a host element.
        /// </summary>
        public override object this[Element e, bool apiValue, bool appendUnitSymbol, bool throwOnError]
        {
            get => this[ElementAndDocInstance.Create(e, null), apiValue, appendUnitSymbol, throwOnError];
            set => this[ElementAndDocInstance.Create(e, null), apiValue, appendUnitSymbol, throwOnError] = value;
        }

        /// <summary>
        /// True when any alternative is valid, matching the choice GetParameter makes.
        /// </summary>
        public override bool IsValidForElement(IBimElement item) => Alternatives.Any(x => x.IsValidForElement(item));

        /// <summary>
        /// The identifiers of every alternative, in their order.
        /// </summary>
        public override List<string> GetAllUniqueIdentifiers() => Alternatives.SelectMany(x => x.GetAllUniqueIdentifiers()).ToList();
    }
}
