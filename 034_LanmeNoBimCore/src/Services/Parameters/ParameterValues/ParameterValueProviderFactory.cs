/*
 * Chooses how a parameter's value is read and written, by its storage type: numbers as doubles in
 * internal units, integers as ints, text as strings; element ids as ElementFilterByFactory reads
 * them (the category for the category parameter, the bare id for built-in -1002100, else the named
 * element). The caller sets which parameter the provider reads (ParameterProvider).
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.Double;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.Integer;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters.ParameterValues
{
    public class ParameterValueProviderFactory : IFactory<IValueGeterAndSetter<Element, Parameter, object>, Parameter>
    {
        public IValueGeterAndSetter<Element, Parameter, object> Construct(Parameter p)
        {
            switch (p?.StorageType)
            {
                case StorageType.Double: return new DoubleByParamValueProvider(null, false);
                case StorageType.Integer: return new IntegerByParamValueProvider(null);
                case StorageType.String: return new StringByParamValueProvider(null);
                case StorageType.ElementId:
                    BuiltInParameter bip = ParameterUtilsAc.GetBuiltInParameterEnum(p);
                    if (bip == BuiltInParameter.ELEM_CATEGORY_PARAM) { return new CategoryIdByParamValueProvider(null); }
                    if (bip == (BuiltInParameter)(-1002100)) { return new ElementIdByParamValueProvider(null); }
                    return new ElementIdAsElementByParamValueProvider(null);
                default: return new EmptyValueProvider<Element, Parameter, object>();
            }
        }
    }
}
