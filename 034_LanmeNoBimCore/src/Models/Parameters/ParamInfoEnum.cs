/*
 * A parameter whose integer value is a member of the given Revit enumeration.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Enums;

namespace LanmeNo.BimCore.Models.Parameters
{
    public class ParamInfoEnum : ParamInfo, IEnumParamInfo
    {
        public Type EnumType { get; }
        public List<EnumerationMember> Members { get; set; } = new List<EnumerationMember>();

        public ParamInfoEnum(Type enumType)
        {
            EnumType = enumType;
        }
    }
}
