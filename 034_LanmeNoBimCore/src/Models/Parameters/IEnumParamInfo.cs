/*
 * A parameter whose integer value is a member of a Revit enumeration.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Wpf.Extensions.Enums;

namespace LanmeNo.BimCore.Models.Parameters
{
    public interface IEnumParamInfo : IParamInfo
    {
        Type EnumType { get; }
        List<EnumerationMember> Members { get; set; }
    }
}
