/*
 * A parameter the add-in calculates whose value is a member of an enumeration. When set, the
 * additional internal converter turns a value given in a list's form into the form the parameter
 * keeps.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Models.Parameters
{
    public class ParamInfoCustomEnum : ParamInfoEnum, IParamInfoCustom
    {
        public ParamInfoCustomEnum(Type enumType, BuiltInParameter originalBiP = BuiltInParameter.INVALID) : base(enumType)
        {
            OriginalBiP = originalBiP;
        }

        public BuiltInParameter OriginalBiP { get; }

        public IValueConverter<object, object> AdditionalInternalConverter { get; set; }
    }
}
