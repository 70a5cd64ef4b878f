/*
 * Chooses an equality comparer for a parameter's values based on its storage type. It has the
 * comparison-factory shape that ParamInfoProvider accepts.
 */
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class
    ParameterValueEqaulityComparerFactory : IFactory<
    ICriteriaComparer<Element, Parameter, object>, Parameter> {
    public ICriteriaComparer<Element, Parameter, object> Construct(Parameter p) {
        // Fallback for a null parameter or for a storage type not listed below, such as
        // StorageType.None. Because of it, the result is never null.
        ICriteriaComparer<Element, Parameter, object> res = new EmptyCriteriaComparer<Element, Parameter>();
        if (p != null) {
            switch (p.StorageType) {
                case StorageType.Double: {
                    res = new IsDoubleEqual<Element, Parameter>();
                    break;
                }
                case StorageType.Integer: {
                    // Integer storage uses the same double comparer as Double storage.
                    res = new IsDoubleEqual<Element, Parameter>();
                    break;
                }
                case StorageType.ElementId: {
                    res = new IsEqualByElementIdByParamValueProvider();
                    break;
                }
                case StorageType.String: {
                    res = new IsStringEqual<Element, Parameter>();
                    break;
                }
            }
        }

        return res;
    }
}
