/*
 * Carries a parameter and its source into ParamInfoProvider; both values are set only by the
 * constructor.
 */
using LanmeNo.BimCore.Enums;

using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters;

public class ParamInfoProviderArgs {
    public Parameter P { get; private set; }
    public ParameterSource Source { get; private set; }

    public ParamInfoProviderArgs(Parameter p, ParameterSource source) {
        P = p;
        Source = source;
    }
}
