/*
 * What an operation reads from the cut it was made from (its faces and main face plane), and the
 * grouping of end cuts by bevel or by angle that the WUP export (003) uses to find the end faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class MachineOperation
{
    /// <summary>The faces the cut left on the beam; null when the operation has no cut data.</summary>
    public List<FaceInfo> CutFaces => CutData?.CutFaces;

    /// <summary>The plane of the cut's main face; null when the operation has no cut data.</summary>
    public Plane MainFacePlane => CutData?.MainFace == null ? null : CutData.MainFacePlane;

    /// <summary>The cuts grouped by their bevel (rounded to 3 decimals), in the order each bevel first appears.</summary>
    public static Dictionary<double, List<MachineOperation>> GroupEndCutsByBevel(List<MachineOperation> cuts) =>
        GroupBy(cuts, c => c.Bevel);

    /// <summary>The cuts grouped by their angle (rounded to 3 decimals), in the order each angle first appears.</summary>
    public static Dictionary<double, List<MachineOperation>> GroupEndCutsByAngle(List<MachineOperation> cuts) =>
        GroupBy(cuts, c => c.Angle);

    private static Dictionary<double, List<MachineOperation>> GroupBy(List<MachineOperation> cuts, Func<MachineOperation, double> value) =>
        (cuts ?? new List<MachineOperation>()).GroupBy(c => Math.Round(value(c), 3)).ToDictionary(g => g.Key, g => g.ToList());
}
