using LanmeNo.CncWood.UI.Converters;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using LanmeNo.Wpf.Extensions.Enums;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// 为XAML输出枚举类型的成员，目的是显示本地化文本名和值
    /// </summary>
    public class LauoutPositionMarking : MultilangEnumerationExtension
    {
        /// <inheritdoc cref="MultilangEnumerationExtension"/>
        public LauoutPositionMarking(Type enumType) : base(enumType) { }

        /// <inheritdoc cref="MultilangEnumerationExtension"/>
        public override object ProvideValue(IServiceProvider serviceProvider) =>
            Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType).Cast<object>().Select(enumValue => new EnumerationMember
            {
                Value = enumValue,
                Description = GetMultilanguageString(enumValue)
            }).ToArray();
    }
}
