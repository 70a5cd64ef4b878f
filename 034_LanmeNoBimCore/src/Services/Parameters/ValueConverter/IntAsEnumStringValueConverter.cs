/*
 * Shows an integer as the caption of the member of the given enumeration it stands for (the caption
 * GetRevitEnumerationMembers gives that member); a value that is no member passes through.
 */
using System;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class IntAsEnumStringValueConverter : IValueConverter<object, object>
    {
        private readonly Type _enumType;

        public IntAsEnumStringValueConverter(Type enumType)
        {
            _enumType = enumType;
        }

        public object Convert(object val, bool appendUnitSymbol = true)
        {
            try
            {
                if (val is IConvertible c && !(val is string))
                {
                    object member = Enum.ToObject(_enumType, c.ToInt32(null));
                    if (Enum.IsDefined(_enumType, member))
                    {
                        return Ac.Mui.Localization.GetString($"labelEnum{member}", member.ToString().AddSapcesBeforeUpper());
                    }
                }
            }
            catch (Exception)
            {
            }
            return val;
        }
    }
}
