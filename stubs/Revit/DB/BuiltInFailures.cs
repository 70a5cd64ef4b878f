// Stands in for Revit's Autodesk.Revit.DB.BuiltInFailures: the ids of the failures the callers name (the ids are the stand-in's own).
using System;

namespace Autodesk.Revit.DB
{
    public static class BuiltInFailures
    {
        public static class JoinElementsFailures
        {
            public static FailureDefinitionId StructGroupMemberWillDetachFromGrid { get; } = new FailureDefinitionId(new Guid("c1b0eaae-a442-4ba5-9359-8f8326547261"));
        }

        public static class FamilyFailures
        {
            public static FailureDefinitionId CannotMakeTypeCB { get; } = new FailureDefinitionId(new Guid("3f1b2c6e-8d4a-4f7e-9b21-5a0c7e6d9f13"));
        }

        public static class OverlapFailures
        {
            public static FailureDefinitionId DuplicateInstances { get; } = new FailureDefinitionId(new Guid("5b0c8f3e-2a7d-4c61-9e4f-0d3a6b8c1f27"));
        }

        public static class DimensionFailures
        {
            public static FailureDefinitionId DimensionOverrideNearByIsLost { get; } = new FailureDefinitionId(new Guid("7d6b5c29-70a0-4ab0-9f88-557b38e1e32a"));
        }
    }
}
