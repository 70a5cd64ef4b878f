/*
 * What is stored of a parameter descriptor to find it again: its identifier, name, source and value
 * type.
 */
using LanmeNo.BimCore.Enums;

namespace LanmeNo.BimCore.Models.Parameters
{
    public class ParamInfoDto
    {
        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public ParameterValueType ValueType { get; set; }

        /// <summary>Null for a null descriptor.</summary>
        public static ParamInfoDto CreateByParamInfo(IParamInfo pi) =>
            pi == null ? null : new ParamInfoDto { Uid = pi.Uid, Name = pi.Name, Source = pi.Source, ValueType = pi.ValueType };
    }
}
