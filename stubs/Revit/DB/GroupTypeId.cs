// Stands in for Revit's Autodesk.Revit.DB.GroupTypeId: the ids of the parameter groups.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// These ids lack the version suffix that Revit's own group ids carry.
    /// </summary>
    public static class GroupTypeId
    {
        public static ForgeTypeId Data => new ForgeTypeId("autodesk.parameter.group:data");

        public static ForgeTypeId IdentityData => new ForgeTypeId("autodesk.parameter.group:identityData");

        public static ForgeTypeId General => new ForgeTypeId("autodesk.parameter.group:general");

        public static ForgeTypeId Graphics => new ForgeTypeId("autodesk.parameter.group:graphics");

        public static ForgeTypeId AdskModelProperties => new ForgeTypeId("autodesk.parameter.group:adskModelProperties");

        public static ForgeTypeId Construction => new ForgeTypeId("autodesk.parameter.group:construction");

        public static ForgeTypeId Structural => new ForgeTypeId("autodesk.parameter.group:structural");

        public static ForgeTypeId Mechanical => new ForgeTypeId("autodesk.parameter.group:mechanical");
    }
}
