using System;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Where a dimension takes its references on a measured element. Left and Right combine, so a
    /// rule can measure both ends at once.
    /// </summary>
    [Flags]
    public enum MeasureSide
    {
        None = 0,
        Left = 1,
        Right = 2,
        LocationLine = 4,
        RebarCenter = 8,
        ReferenceLines = 16,
        MostOutsideReferencePlanes = 32,
        CenterReferencePlanes = 64,
        LeftReferencePlane = 128,
        RightReferencePlane = 256,
        BottomReferencePlane = 512,
        TopReferencePlane = 1024,
        SdimReferencePlane = 2048,
        OpenFaceSide = 4096,
        SolidFaceSide = 8192,
        WallFinishInterior = 16384,
        WallFinishExterior = 32768,
        WallCoreExterior = 65536,
        WallCoreInterior = 131072,
        WallCoreCenterline = 262144,
        Closest = 524288,
        Top = 1048576,
        Desired_Preview = 2097152,
        Desired_Full = 4194304,
        Top_Preview = 8388608,
        Bottom_Preview = 16777216,
        Top_Full = 33554432,
        Location_LineOfElement = 67108864,
        Reference_Planes = 134217728,
    }
}
