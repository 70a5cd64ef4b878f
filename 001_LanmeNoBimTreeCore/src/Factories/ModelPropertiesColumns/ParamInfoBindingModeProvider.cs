/*
 * How a parameter's column is bound: one way for a read-only parameter, both ways otherwise.
 */
using System.Windows.Data;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimTreeCore.Factories.ModelPropertiesColumns
{
    public class ParamInfoBindingModeProvider : IValueProvider<IParamInfo, BindingMode>
    {
        public BindingMode Provide(IParamInfo item)
        {
            return item.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay;
        }
    }
}
