// Stands in for Revit's Autodesk.Revit.DB.GroupTypeId: the ids of the parameter groups.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId IdentityData => new ForgeTypeId("autodesk.parameter.group:identityData");

        public static ForgeTypeId Graphics => new ForgeTypeId("autodesk.parameter.group:graphics");

        public static ForgeTypeId AdskModelProperties => new ForgeTypeId("autodesk.parameter.group:adskModelProperties");
    }
}
