// Stands in for Revit's Autodesk.Revit.DB.ParameterUtils. The stand-in knows the parameter groups its callers name.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class ParameterUtils
    {
        /// <summary>
        /// A new list is made on each call; Revit returns every built-in group, while this returns
        /// only nine.
        /// </summary>
        public static IList<ForgeTypeId> GetAllBuiltInGroups() => new List<ForgeTypeId>
        {
            new ForgeTypeId("autodesk.parameter.group:constraints-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:construction-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:data-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:dimensions-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:general-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:materials-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:structural-1.0.0"),
            new ForgeTypeId("autodesk.parameter.group:text-1.0.0"),
        };
    }
}
